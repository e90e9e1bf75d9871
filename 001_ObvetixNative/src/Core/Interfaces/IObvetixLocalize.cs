/*
 * Has the same members as IObvetixLanguage, plus LoadTokensFromFile, which takes a file name and a
 * list of sections.
 */
using Obvetix.Native.Core.Enums;

namespace Obvetix.Native.Core.Interfaces;

public interface IObvetixLocalize
{
    string Localize(I18NTokenSection section, I18NToken token, string defaultValue);

    void CacheTokenValuesForSections(params I18NTokenSection[] sections);

    void CacheTokenValuesForSections(List<I18NTokenSection> sections);

    void LoadTokensFromFile(string fileName, List<I18NTokenSection> internalSections);

    void MoveLocalizationFilesToLocal();
}

/*
 * Token localization with a fallback default, section caching by array or list, and a file move.
 */
using Obvetix.Native.Core.Enums;

namespace Obvetix.Native.Core.Interfaces;

public interface IObvetixLanguage
{
    string Localize(I18NTokenSection section, I18NToken token, string defaultValue);

    void CacheTokenValuesForSections(params I18NTokenSection[] sections);

    void CacheTokenValuesForSections(List<I18NTokenSection> sections);

    void MoveLocalizationFilesToLocal();
}

using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;

namespace Obvetix.Native.Resources;

/// <summary>
/// Text looked up by key, for the screens that ask for it by name; answered from the app's localization.
/// </summary>
public static class Strings
{
    /// <summary>
    /// The localized text of the token named by <paramref name="key"/>; the key itself where no token has that name.
    /// </summary>
    public static string Get(string key)
    {
        if (string.IsNullOrEmpty(key) || !Enum.TryParse<I18NToken>(key, true, out var token))
            return key;

        return API.Language.Localize(I18NTokenSection.general, token, key);
    }
}

using Obvetix.Native.Core.Utilities;

namespace Obvetix.Native.Core;

/// <summary>
/// Placed on AppFeature enum members, which are fields, to give each one its flag keys.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class AppFeatureLaunchDarklyAttribute : System.Attribute
{
    /// <summary>
    /// The global key for the toggle used to enable this feature for all users
    /// </summary>
    public string GlobalKeyName { get; private set; }

    /// <summary>
    /// The mobile key for the toggle used to enable this feature for only mobile
    /// </summary>
    public string MobileKeyName { get; private set; }

    /// <summary>
    /// Whether to check the global toggle for if this feature is enabled or not
    /// </summary>
    public bool CheckGlobalKeyForEnabled { get; private set; }

    /// <summary>
    /// Whether the global key has variations of what should be returned
    /// </summary>
    public bool DoesGlobalKeyHaveVariations { get; private set; }

    /// <summary>
    /// Whether this feature should only be enabled for mobile
    /// </summary>
    public bool IsMobileOnly => string.IsNullOrWhiteSpace(GlobalKeyName) || !CheckGlobalKeyForEnabled;

    /// <summary>
    /// The defaults leave both keys empty and check the global toggle. An empty global key makes
    /// IsMobileOnly true whatever checkGlobalKeyForEnabled says.
    /// </summary>
    public AppFeatureLaunchDarklyAttribute(string globalKeyName = "", string mobileKeyName = "", bool checkGlobalKeyForEnabled = true, bool doesGlobalKeyHaveVariations = false)
    {
        GlobalKeyName = globalKeyName;
        MobileKeyName = mobileKeyName;
        CheckGlobalKeyForEnabled = checkGlobalKeyForEnabled;
        DoesGlobalKeyHaveVariations = doesGlobalKeyHaveVariations;
    }

    public bool IsForKey(string key)
    {
        return CoreUtility.ExecuteFunction(nameof(AppFeatureLaunchDarklyAttribute) + "." + nameof(IsForKey), delegate
        {
            // Case is ignored, so a key matches either the mobile or the global name.
            return key.ToLower() == this.MobileKeyName.ToLower() || key.ToLower() == this.GlobalKeyName.ToLower();
        }, null,
        false);
    }
}

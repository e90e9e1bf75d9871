/*
 * Gives five theme colors, each looked up by resource key through ResourcesUtility along with a
 * fixed hex color passed as the second argument.
 */
using Obvetix.Native.Core.Utilities;

namespace Obvetix.Native.Core.AppColors;

public static class AppThemeColors
{
    public static Color Primary
    {
        // Nothing is cached here, so each read of a property calls the lookup again.
        get => ResourcesUtility.GetColorResource(@"ThemePrimary", Color.FromArgb("#24232B"));
    }
    
    public static Color Secondary
    {
        get => ResourcesUtility.GetColorResource(@"ThemeSecondary", Color.FromArgb("#141414"));
    }
    
    public static Color Accent
    {
        get => ResourcesUtility.GetColorResource(@"ThemeAccent", Color.FromArgb("#444444"));
    }
    
    public static Color Accent2
    {
        get => ResourcesUtility.GetColorResource(@"ThemeAccent2", Color.FromArgb("#3A3940"));
    }
    
    public static Color Text
    {
        get => ResourcesUtility.GetColorResource(@"ThemeText", Color.FromArgb("#FFFFFF"));
    }
}

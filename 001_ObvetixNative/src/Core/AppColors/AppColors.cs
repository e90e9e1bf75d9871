/*
 * Holds the active theme, which starts as Dark, and five color strings that only this class can
 * assign. SetTheme currently assigns nothing.
 */
using Obvetix.Native.Core.Enums;

namespace Obvetix.Native.Core.AppColors;

public static class AppColors
{
    /// <summary>
    /// A public field, so any code can change it without going through SetTheme.
    /// </summary>
    public static Themes CurrentTheme = Themes.Dark;
    
    public static string Primary { get; private set; }
    public static string Secondary { get; private set; }
    public static string Accent { get; private set; }
    public static string Accent2 { get; private set; }
    public static string Text { get; private set; }
    
    public static void SetTheme(Themes theme)
    {
    }
}

/*
 * Light-theme palette as #RRGGBB hex strings, mirroring the dark theme's five names so either set
 * can be used.
 */
namespace Obvetix.Native.Core.AppColors
{
    public static class AppColorsLightTheme
    {
        public const string Primary = "#FAFAFA";
        public const string Secondary = "#E5E5E5";
        public const string Accent = "#CECECE";
        public const string Accent2 = "#DBDADE";
        public const string Text = "#1A152E";
    }
}

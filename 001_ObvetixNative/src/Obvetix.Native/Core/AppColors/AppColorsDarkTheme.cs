/*
 * Dark-theme palette as #RRGGBB hex strings, using the same five names as the light theme.
 */
namespace Obvetix.Native.Core.AppColors
{
    public static class AppColorsDarkTheme
    {
        public const string Primary = "#24232B";
        public const string Secondary = "#141414";
        public const string Accent = "#444444";
        public const string Accent2 = "#3A3940";
        public const string Text = "#FFFFFF";
    }
}

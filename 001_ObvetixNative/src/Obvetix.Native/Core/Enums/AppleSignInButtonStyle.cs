/*
 * Three visual styles for a sign-in button; Black is the zero default.
 */
namespace Obvetix.Native.Core.Enums
{
    public enum AppleSignInButtonStyle
    {
        Black,
        White,
        WhiteOutline,
    }
}

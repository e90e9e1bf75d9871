/*
 * Three-member enum; None is zero, so default(Themes) is None.
 */
namespace Obvetix.Native.Core.Enums
{
    public enum Themes
    {
        None,
        Dark,
        Light,
    }
}

/*
 * Four-member enum whose first member, Unknown, is zero and so the default.
 */
namespace Obvetix.Native.Core.Enums
{
    public enum ShadowWeightKind
    {
        Unknown,
        DarkmodeXLight,
        DarkmodeLight,
        DarkmodeDark,
    }
}

/*
 * Special tile styles a mission can take; None is the default value, zero.
 */
namespace Obvetix.Native.Data.Models.UI;

public enum SpecialMissionTileType
{
    None,
    Birthday,
    Profile,
    Sparkle,
    DollarSignCircle
}

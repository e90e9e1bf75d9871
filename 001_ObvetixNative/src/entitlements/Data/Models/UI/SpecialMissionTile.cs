/*
 * Pairs a mission ID with the special tile style to display.
 */
using Obvetix.Native.Shared;

namespace Obvetix.Native.Data.Models.UI;

public class SpecialMissionTile
{
    public Guid MissionID { get; set; }
    public SpecialMissionTileType TileType { get; set; }
}

/*
 * Records, for one mission ID, whether its tile tooltip has been shown.
 */
using System;

namespace Obvetix.Native.Shared
{
    public class TileTooltipMission
    {
        public Guid MissionID { get; set; }
        public bool HasShownTooltip { get; set; }
    }
}

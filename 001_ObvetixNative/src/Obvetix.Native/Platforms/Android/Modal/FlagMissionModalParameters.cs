/*
 * Carries the mission and tile that a flag-mission popup works on.
 */
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Core.Parameters
{
    public class FlagMissionPopupParameters
    {
        public MissionSlimEx Mission { get; set; }
        public Tile Tile { get; set; }
    }
}

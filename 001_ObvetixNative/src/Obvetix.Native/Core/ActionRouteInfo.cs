using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Core
{
    /// <summary>
    /// The route of an action page: its mission, its tile and its callbacks.
    /// </summary>
    public class ActionRouteInfo
    {
        public MissionSlimEx Mission { get; set; }
        public Tile Tile { get; set; }
        public Color ActionColor { get; set; }
        public Func<MissionSlimEx, Task> TileOutroAction { get; set; }
        public Func<ActionRouteInfo, Task> OnContinueAction { get; set; }
        public Func<ActionRouteInfo, Task> OnCompleteAction { get; set; }
        public Func<ActionRouteInfo, Task> OnSkipAction { get; set; }
        public Func<ActionRouteInfo, Task> OnCancelAction { get; set; }
        public Func<ActionRouteInfo, Task> OnErrorAction { get; set; }
    }
}

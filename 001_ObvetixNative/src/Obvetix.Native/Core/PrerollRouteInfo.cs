using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Core
{
    /// <summary>
    /// The route of a pre-roll page: an action route that also knows how to open the action after the pre-roll.
    /// </summary>
    public class PrerollRouteInfo : ActionRouteInfo
    {
        public Func<Tile, MissionSlimEx, Func<MissionSlimEx, Task>, bool, Task> OpenAction { get; set; }
    }
}

/*
 * Generic parameter object carrying one route of ActionRouteInfo or a subtype.
 */
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Core.Parameters
{
    public class ActionPageParameters<TRoute> where TRoute:ActionRouteInfo
    {
        public TRoute Route { get; set; }
    }
}

using Obvetix.Native.ViewModels;
using Obvetix.Native.ViewModels.Actions;

namespace Obvetix.Native.Core.Parameters
{
    public class ParentActionPageParameters
    {
        public ActionViewModel<ActionRouteInfo> ActionViewModel { get; set; }
        public ParentActionFragmentType FragmentType { get; set; }
    }
}

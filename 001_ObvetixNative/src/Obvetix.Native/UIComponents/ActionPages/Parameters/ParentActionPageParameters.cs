using Obvetix.Native.ViewModels;
using Obvetix.Native.ViewModels.Actions;

namespace Obvetix.Native.Core.Parameters
{
#if OTHER_VERSIONS
    public enum ParentActionFragmentType
    {
        None=0,
        ReceiptBarcode=1,
        SendReceiptPage=2,
        NativeStandardForm=3,
        ReturnPolicies
    }
#endif
    public class ParentActionPageParameters
    {
        public ActionViewModel<ActionRouteInfo> ActionViewModel { get; set; }
        public ParentActionFragmentType FragmentType { get; set; }
    }
}

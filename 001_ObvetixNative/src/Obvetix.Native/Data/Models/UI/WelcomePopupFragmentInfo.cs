using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Data.Models.UI
{
    public class WelcomePopupFragmentInfo
    {
        public WelcomePopupFragmentKind FragmentKind { get; set; }
        public WelcomePopupViewModel ViewModel { get; set; }
    }
}

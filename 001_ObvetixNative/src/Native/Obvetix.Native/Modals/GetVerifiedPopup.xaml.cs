/*
 * Popup page that passes its injected view model to the generic base popup, then loads its
 * XAML-declared layout.
 */
using Sentry;

using Mopups.Pages;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Modals
{
    public partial class GetVerifiedPopup : BasePopupPage<GetVerifiedPopupViewModel>
    {
        public GetVerifiedPopup(GetVerifiedPopupViewModel viewModel) : base(viewModel)
        {
            InitializeComponent();
        }
    }
}

/*
 * Popup page that passes its view model to the generic base popup page, then builds its layout
 * from XAML.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;
using Mopups.Animations;

namespace Obvetix.Native.Modals
{
    public partial class PushNotificationPermissionPopup : BasePopupPage<PushNotificationPermissionPopupViewModel>
    {
        public PushNotificationPermissionPopup(PushNotificationPermissionPopupViewModel viewModel) : base(viewModel)
        {
            // Runs after the base constructor has already received the view model.
            InitializeComponent();
        }
    }
}

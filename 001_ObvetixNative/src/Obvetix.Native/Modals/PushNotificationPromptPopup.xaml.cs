/*
 * Popup page code-behind: takes its view model through the constructor, passes it to the base
 * popup page, then builds its XAML layout.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Modals;
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PushNotificationPromptPopup : BasePopupPage<PushNotificationPermissionPopupViewModel>
{
    public PushNotificationPromptPopup(PushNotificationPermissionPopupViewModel viewModel) : base(viewModel)
    {
        // Runs after the base constructor has received the view model, so layout is built only
        // then.
        InitializeComponent();
    }
}

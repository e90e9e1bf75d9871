/*
 * Code-behind for a XAML page that passes its injected view model to the generic base page.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Pages;

public partial class PushNotificationPermissionPage : BaseContentPage<PushNotificationPermissionModalViewModel>
{
    public PushNotificationPermissionPage(PushNotificationPermissionModalViewModel viewModel) : base(viewModel)
    {
        // Builds the XAML layout, after the base constructor has already received the view model.
        InitializeComponent();
    }
}

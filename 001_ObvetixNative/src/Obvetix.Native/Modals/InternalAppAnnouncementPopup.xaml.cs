/*
 * Popup page for an announcement view model; tapping outside the popup closes it by running the
 * view model's close command inside the base class's ExecuteMethod wrapper.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Modals;

public partial class InternalAppAnnouncementPopup : BasePopupPage<InternalAppAnnouncementViewModel>
{
    public InternalAppAnnouncementPopup(InternalAppAnnouncementViewModel viewModel) : base(viewModel) => InitializeComponent();
    
    private void PopupPage_BackgroundClicked(object sender, EventArgs e)
    {
        ExecuteMethod(nameof(PopupPage_BackgroundClicked), () =>
        {
            // Closing goes through the view model's command instead of being done here in the
            // page.
            ViewModel.CloseAnnouncementCommand.Execute(null);
        }, null, false);
    }
}

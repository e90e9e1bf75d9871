/*
 * Error popup page whose content comes from the supplied view model and its XAML layout.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Modals;

public partial class GenericErrorPopup : BasePopupPage<ErrorPopupViewModel>
{
    public GenericErrorPopup(ErrorPopupViewModel errorPopupViewModel) : base(errorPopupViewModel)
    {
        // Runs after the base constructor has received the view model.
        InitializeComponent();
    }
}

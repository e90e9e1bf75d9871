/*
 * Popup page that passes its view model to the generic base popup page, then builds its XAML
 * layout.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Modals;

public partial class RedemptionErrorPopup : BasePopupPage<RedemptionErrorPopupViewModel>
{
    public RedemptionErrorPopup(RedemptionErrorPopupViewModel viewModel) : base(viewModel)
    {
        // Loads the controls declared in the matching XAML file.
        InitializeComponent();
    }
}

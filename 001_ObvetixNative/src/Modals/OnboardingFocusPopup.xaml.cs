/*
 * Popup page that takes its view model through the constructor and hands it to the generic base
 * popup.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Modals;

public partial class OnboardingFocusPopup : BasePopupPage<OnboardingFocusPopupViewModel>
{
    public OnboardingFocusPopup(OnboardingFocusPopupViewModel viewModel) : base(viewModel)
    {
        // Builds the controls declared in the page's XAML markup.
        InitializeComponent();
    }
}

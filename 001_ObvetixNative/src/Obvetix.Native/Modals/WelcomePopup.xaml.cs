/*
 * Popup page that hands its injected view model to the base popup type and builds its layout from
 * paired XAML.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages.Fragments.Welcome;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels;
using Microsoft.Maui.Controls.Internals;
using Mopups.Animations;

namespace Obvetix.Native.Modals;

public partial class WelcomePopup : BasePopupPage<WelcomePopupViewModel>
{
    public WelcomePopup(WelcomePopupViewModel viewModel)
        : base(viewModel)
    {
        // Builds the controls declared in the XAML; named elements stay unset until this runs.
        InitializeComponent();
    }
}

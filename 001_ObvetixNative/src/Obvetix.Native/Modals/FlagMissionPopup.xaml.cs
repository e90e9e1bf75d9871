/*
 * Popup page that passes its injected view model to the generic base popup page.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels;
using Mopups.Animations;

namespace Obvetix.Native.Modals;

public partial class FlagMissionPopup : BasePopupPage<FlagMissionPopupViewModel>
{
    public FlagMissionPopup(FlagMissionPopupViewModel viewModel) : base(viewModel)
    {
        // Loads the paired XAML layout; runs after the base constructor has taken the view model.
        InitializeComponent();
    }
}

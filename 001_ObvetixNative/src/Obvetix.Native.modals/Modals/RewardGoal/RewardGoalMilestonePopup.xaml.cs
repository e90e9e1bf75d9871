/*
 * Popup code-behind that hands its view model to the shared base popup page.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Modals.RewardGoal;

public partial class RewardGoalMilestonePopup : BasePopupPage<RewardGoalMilestonePopupViewModel>
{
    public RewardGoalMilestonePopup(RewardGoalMilestonePopupViewModel viewModel)
        : base(viewModel)
    {
        // Builds the layout from the matching XAML; named elements are unset before this call.
        InitializeComponent();
    }
}

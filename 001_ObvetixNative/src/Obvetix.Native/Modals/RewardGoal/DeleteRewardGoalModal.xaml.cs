/*
 * Popup page that hands its delete-reward-goal view model to the base constructor, then loads its
 * XAML layout.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Modals.RewardGoal;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DeleteRewardGoalModal : BasePopupPage<DeleteRewardGoalViewModel>
{
	public DeleteRewardGoalModal(DeleteRewardGoalViewModel viewModel) : base(viewModel)
	{
		// Runs only after the base constructor has received the view model.
		InitializeComponent();
	}
}

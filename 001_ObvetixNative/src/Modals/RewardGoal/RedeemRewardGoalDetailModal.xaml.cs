/*
 * Code-behind for a popup page whose view model is supplied through the constructor and passed to
 * its generic base page.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.UITests;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Modals.RewardGoal
{
	public partial class RedeemRewardGoalDetailModal : BaseFullPopupPage<RedeemRewardGoalDetailViewModel>

	{
		public RedeemRewardGoalDetailModal(RedeemRewardGoalDetailViewModel viewModel) : base(viewModel)
		{
			// Builds the controls declared in the paired XAML; the base constructor has already
			// run with the view model.
			InitializeComponent();
		}
	}
}

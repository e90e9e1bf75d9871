/*
 * Popup code-behind that hands its view model to the generic base page, then builds the XAML
 * layout.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Modals.RewardGoal;

public partial class SaveRewardGoalModal : BaseFullPopupPage<SaveRewardGoalViewModel>
{
	#region Constructors
	public SaveRewardGoalModal(SaveRewardGoalViewModel viewModel) : base(viewModel)
	{
		// Creates the controls declared in the paired XAML file.
		InitializeComponent();
	}
	#endregion
}

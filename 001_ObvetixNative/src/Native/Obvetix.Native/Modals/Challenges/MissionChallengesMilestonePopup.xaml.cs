/*
 * Defines a popup page whose XAML layout is compiled at build time and whose view model is passed
 * to its base class.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Fragments;

using Microsoft.Maui.Controls.Xaml;

namespace Obvetix.Native.Modals.Challenges;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MissionChallengesMilestonePopup: BasePopupPage<MissionChallengesMilestonePopupViewModel>
{
	public MissionChallengesMilestonePopup(MissionChallengesMilestonePopupViewModel viewModel) : base(viewModel)
	{
		// Builds the controls declared in the paired XAML file, after the base constructor has
		// received the view model.
		InitializeComponent();
	}
}

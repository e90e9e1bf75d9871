/*
 * Code-behind for a milestone popup that passes its view model to the generic base popup page and
 * loads its XAML layout.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;
using SkiaSharp.Extended.UI.Controls;

namespace Obvetix.Native.Modals.Challenges;

public partial class ChallengesMilestonePopup : BasePopupPage<ChallengeMilestonePopupViewModel>
{
	public ChallengesMilestonePopup(ChallengeMilestonePopupViewModel viewModel) : base(viewModel)
    {
		// Builds the XAML-defined elements, so named controls exist only after this call.
		InitializeComponent();
	}
}

/*
 * Popup page that takes its view model through the constructor, hands it to the base popup class,
 * then builds its XAML layout.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Modals.Challenges;


public partial class ChallengesIntroPopup : BasePopupPage<ChallengesIntroPopupViewModel>
{
	public ChallengesIntroPopup(ChallengesIntroPopupViewModel viewModel)  : base(viewModel)
	{
        InitializeComponent();
	}
}

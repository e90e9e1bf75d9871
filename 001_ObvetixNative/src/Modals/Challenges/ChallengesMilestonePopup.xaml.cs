using Obvetix.Native.Core.ExtensionMethods;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;
using Obvetix.Native.Core.Services;
using Obvetix.Native.Services;
using Obvetix.Native.Core.Data;
using SkiaSharp.Extended.UI.Controls;

namespace Obvetix.Native.Modals.Challenges;

public partial class ChallengesMilestonePopup : BasePopupPage<ChallengeMilestonePopupViewModel>
{
	public ChallengesMilestonePopup(ChallengeMilestonePopupViewModel viewModel) : base(viewModel)
    {
		InitializeComponent();
	}
}

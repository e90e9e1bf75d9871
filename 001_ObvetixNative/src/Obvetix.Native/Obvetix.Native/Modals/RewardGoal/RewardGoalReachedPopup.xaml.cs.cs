/*
 * Runs a staged entrance animation when this reward-goal popup appears: the progress bar shows,
 * then the confetti, then the reward details scale in, then the controls fade in.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core;
using Obvetix.Native.Modals.RewardGoal;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Modals.RewardGoal;

public partial class RewardGoalReachedPopup : BasePopupPage<RewardGoalReachedPopupViewModel>
{
    public RewardGoalReachedPopup(RewardGoalReachedPopupViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        // The async body runs through ExecuteMethodOnUIAsync and is fired without awaiting, so
        // OnAppearing returns before the animations end.
        this.ExecuteMethodOnUIAsync(
            nameof(this.OnAppearing),
            async () =>
            {
                base.OnAppearing();
                this.progressBar.IsVisible = true;
                await Task.Delay(1250);
                this.confetti.IsVisible = true;

                // The animations in each group run together for 250 ms, and the next group waits
                // for them, so the whole sequence takes about 1250 + 250 + 250 = 1750 ms.
                await Task.WhenAll(
                    this.rewardImage.ScaleTo(1, 250),
                    this.rewardNameLbl.ScaleTo(1, 250),
                    this.rewardNameLbl.TranslateTo(0, 0, 250),
                    this.progressBar.ScaleTo(1, 250),
                    this.progressBar.TranslateTo(0, 0, 250));
                
                await Task.WhenAll(
                    this.closeIcon.FadeTo(1, 250),
                    this.titleLbl.FadeTo(1, 250),
                    this.subTitleLbl.FadeTo(1, 250),
                    this.goalReachedLbl.FadeTo(1, 250),
                    this.claimBtn.FadeTo(1, 250),
                    this.claimBtn.TranslateTo(0, 0, 250));
            }, null, false).SafeFireAndForget(null);
    }
}

/*
 * Holds the challenges shown in the pill modal and refreshes their display. ApplyChallengeProgress
 * goes through ExecuteBeginMethodOnUI and dereferences both Challenges and
 * ChallengePillModalVisual, so both must be set before it runs. Close hands the closing to the
 * dashboard view model, which it gets from the running MainApp.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Obvetix.Native.Data.Models.UI.Interfaces;
using Obvetix.Native.Modals.Challenges;

namespace Obvetix.Native.ViewModels;

public class ChallengesPillModalViewModel : BaseViewModel
{
    private ObservableCollection<IChallenge> _challenges;

    public ChallengesPillModalViewModel(INavigation navigation)
        : base(nameof(ChallengesPillModalViewModel), navigation, callOnInit: false)
    {
    }

    #region Properties

    public IPillModalVisual ChallengePillModalVisual { get; set; }

    public ObservableCollection<IChallenge> Challenges
    {
        get { return _challenges; }
        set { SetProperty(ref _challenges, value); }
    }

    #endregion

    #region Initial Method

    public void ApplyChallengeProgress()
    {
        ExecuteBeginMethodOnUI(nameof(ApplyChallengeProgress), () =>
        {
            foreach (IChallenge challenge in Challenges)
            {
                // Only time-constrained challenges have a countdown: a completed one stops its
                // timer, and any other starts one.
                if (challenge is IChallengeTimeConstrained timeConstrainedChallenge)
                {
                    if (timeConstrainedChallenge.HasCompletedChallenge)
                    {
                        timeConstrainedChallenge.StopCountdownTimer();
                    }
                    else
                    {
                        // Start a timer to refresh the UI the second the challenge expires
                        timeConstrainedChallenge.StartCountdownTimer();
                    }
                }

                // Every challenge applies its own changes, whether or not it is time-constrained.
                challenge.ApplyChanges();
            }

            // The visual is refreshed once, after all the challenges have applied their changes.
            ChallengePillModalVisual.ApplyChanges();
        });
    }

    #endregion

    #region Commands

    public ICommand CloseCommand => _closeCommand ??= new Command(Close);
    private ICommand _closeCommand;

    public void Close()
    {
        ExecuteMethod(nameof(Close), () =>
        {
            (Microsoft.Maui.Controls.Application.Current as MainApp).GetDashboardViewModel().CloseChallengesModal();
        });
    }

    #endregion
}

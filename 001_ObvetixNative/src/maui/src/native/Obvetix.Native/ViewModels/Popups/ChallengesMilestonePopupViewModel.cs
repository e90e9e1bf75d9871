/*
 * Shows a challenge's progress popup: it derives a progress count, a bar percentage, a colour, an
 * image, a title, a subtitle and a button label from one UserTrackChallenge. The constructor
 * stores the challenge and calls ApplyChallengeProgress, which picks the in-progress or the
 * completed layout. For an unfinished challenge it starts a one-second timer that refreshes the
 * subtitle's time-left text, and the shared _shouldContinueTimer flag ends that timer once
 * StopCountdownTimer clears it. OnAppearing sends an analytics event that includes the already
 * computed TitleText, and the close and continue commands stop the timer and dismiss the popup.
 */
#region Usings

using Obvetix.Native.Core;

#endregion

namespace Obvetix.Native.ViewModels;

public class ChallengesMilestonePopupViewModel : BaseViewModel
{
    #region Private Variables

    /// <summary>
    /// Source of every displayed value; it is replaced only when ApplyChallengeProgress gets a
    /// non-null argument.
    /// </summary>
    Suzy.SDK.Models.UserTrackChallenge _userTrackChallenge;

    /// <summary>
    /// Returned by the countdown callback on each tick; StopCountdownTimer clears it, and only the
    /// constructor sets it to true.
    /// </summary>
    bool _shouldContinueTimer;

    /// <summary>
    /// Chooses which dismissal path CloseAsync takes.
    /// </summary>
    readonly bool _isInModal;

    #endregion

    #region Public Properties

    public ChallengesMilestonePopupViewModel(Microsoft.Maui.Controls.INavigation navigation, Suzy.SDK.Models.UserTrackChallenge userTrackChallenge, bool isInModal = false) : base(nameof(ChallengesMilestonePopupViewModel), navigation, true)
    {
        _userTrackChallenge = userTrackChallenge;
        _shouldContinueTimer = true;
        _isInModal = isInModal;

        // Fills the display properties from the given challenge, including TitleText, which
        // OnAppearing later passes to analytics.
        Initialize();
    }

    /// <summary>
    /// Filled with the clamped progress count and the required count, so 3 of 5 missions reads
    /// "3/5" with the default text.
    /// </summary>
    public string Text_CurrentAndTotalMissionCountFormat => API.Language.Localize(Core.Enums.I18NTokenSection.dashboard, Core.Enums.I18NToken.Challenges_Modal_MilestoneCurrentAndTotalMissionsCountFormat, "{0}/{1}");
    /// <summary>
    /// Used below the first milestone: {0} is the required mission count and {1} the award points,
    /// not the progress count.
    /// </summary>
    public string Text_MilestoneZeroTitleTextFormat => API.Language.Localize(Core.Enums.I18NTokenSection.dashboard, Core.Enums.I18NToken.Challenges_Modal_MilestoneZeroTitleTextFormat, "Complete {0} surveys for {1} bonus points!");

    public string Text_MilestoneOneTitleTextFormat => API.Language.Localize(Core.Enums.I18NTokenSection.dashboard, Core.Enums.I18NToken.Challenges_Modal_MilestoneOneTitleTextFormat, "Nice work! You've completed {0}/{1} surveys.");
    public string Text_MilestoneTwoTitleTextFormat => API.Language.Localize(Core.Enums.I18NTokenSection.dashboard, Core.Enums.I18NToken.Challenges_Modal_MilestoneTwoTitleTextFormat, "Way to go! You've completed {0}/{1} surveys.");
    public string Text_CompleteTitleTextFormat => API.Language.Localize(Core.Enums.I18NTokenSection.dashboard, Core.Enums.I18NToken.Challenges_Modal_MilestoneCompleteTitleTextFormat, "Congratulations! You earned {0} bonus points!");

    public string Text_TimeLeftTextFormat => API.Language.Localize(Core.Enums.I18NTokenSection.dashboard, Core.Enums.I18NToken.Challenges_Modal_MilestoneTimeLeftTextFormat, "Hurry! This challenge ends in {0}");

    public string Text_ButtonText => API.Language.Localize(Core.Enums.I18NTokenSection.dashboard, Core.Enums.I18NToken.Challenges_Modal_MilestoneButtonText, "Keep going");

    public string Text_CompleteButtonText => API.Language.Localize(Core.Enums.I18NTokenSection.dashboard, Core.Enums.I18NToken.Challenges_Modal_MilestoneCompleteButtonText, "Got it");

    public string Text_CompleteSubtitle => API.Language.Localize(Core.Enums.I18NTokenSection.dashboard, Core.Enums.I18NToken.Challenges_Modal_MilestoneCompleteSubtitleText, "Check back often for more challenges.");

    string _titleText;
    public string TitleText
    {
        get => _titleText;
        set => SetProperty(ref _titleText, value);
    }

    string _subtitleText;
    public string SubtitleText
    {
        get => _subtitleText;
        set => SetProperty(ref _subtitleText, value);
    }

    string _buttonText;
    public string ButtonText
    {
        get => _buttonText;
        set => SetProperty(ref _buttonText, value);
    }

    string _imageSource;
    public string ImageSource
    {
        get => _imageSource;
        set => SetProperty(ref _imageSource, value);
    }

    string _progressCount;
    public string ProgressCount
    {
        get => _progressCount;
        set => SetProperty(ref _progressCount, value);
    }

    double _progressPercentage;
    public double ProgressPercentage
    {
        get => _progressPercentage;
        set => SetProperty(ref _progressPercentage, value);
    }

    Microsoft.Maui.Graphics.Color _progressColor;
    public Microsoft.Maui.Graphics.Color ProgressColor
    {
        get => _progressColor;
        set => SetProperty(ref _progressColor, value);
    }
    #endregion

    #region Public Methods


    public void Initialize()
    {
        ExecuteMethod(nameof(Initialize), () =>
        {
            ApplyChallengeProgress();
        });
    }

    public override void OnAppearing()
    {
        ExecuteMethod(nameof(OnAppearing), () =>
        {
            base.OnAppearing();

            try
            {
                // Compares raw progress with the required count to choose between the completed
                // event and the in-progress event.
                var missionProgressCount = _userTrackChallenge.progress.mission.mission_count;
                var requiredMissionsCount = _userTrackChallenge.track_challenge.track_challenge_config.mission.required_mission_count;
                if (missionProgressCount == requiredMissionsCount)
                {
                    // Challenge Completed Modal Viewed
                    API.SegmentAnalytics.TrackChallengeCompletedModalViewed(_userTrackChallenge);
                }
                else
                {
                    // Challenge In Progress Modal Viewed
                    API.SegmentAnalytics.TrackChallengeInProgressMilestoneModalViewed(_userTrackChallenge, TitleText);
                }
            }
            catch (System.Exception exception)
            {
                // Errors while reading the challenge or tracking are logged and not rethrown, so
                // appearing goes on.
                API.Logger.LogError($"{nameof(ChallengesMilestonePopupViewModel)}.{nameof(OnAppearing)}", exception);
            }
        });
    }


    #endregion

    #region Overridden Methods

    /// <summary>
    /// Only the dashboard section is requested, because every localized text in this class comes
    /// from it.
    /// </summary>
    protected override System.Collections.Generic.List<Core.Enums.I18NTokenSection> GetLanguageSections()
    {
        return ExecuteFunction<System.Collections.Generic.List<Core.Enums.I18NTokenSection>>(nameof(GetLanguageSections), () =>
        {
            return new System.Collections.Generic.List<Core.Enums.I18NTokenSection>
            {
                Core.Enums.I18NTokenSection.dashboard
            };
        });
    }

    #endregion

    #region Timer Methods

    public void StartCountdownTimer()
    {
        ExecuteMethod(nameof(StartCountdownTimer), () =>
        {
            // Each one-second tick recomputes the time-left subtitle.
            StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                // SubtitleText is a bound property, so the update is posted to the main thread
                // rather than set from the timer callback.
                Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() =>
                {
                    ApplySubtitleText();
                });
                // Returns false once StopCountdownTimer has run, which ends the repetition on the
                // next tick.
                return _shouldContinueTimer;
            });
        });
    }

    public void StopCountdownTimer()
    {
        ExecuteMethod(nameof(StopCountdownTimer), () =>
        {
            _shouldContinueTimer = false;
        });
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Optionally swaps in a newer challenge, then recomputes every display property; completed
    /// challenges stop the timer and save prompt data through the challenge protocol, unfinished
    /// ones refresh the subtitle and start the countdown.
    /// </summary>
    public void ApplyChallengeProgress(Suzy.SDK.Models.UserTrackChallenge userTrackChallenge = null)
    {
        ExecuteBeginMethodOnUI(nameof(ApplyChallengeProgress), () =>
        {
            if (userTrackChallenge != null)
            {
                _userTrackChallenge = userTrackChallenge;
            }

            var missionsProgressCount = _userTrackChallenge.progress.mission.mission_count;
            var requiredMissionsCount = _userTrackChallenge.track_challenge.track_challenge_config.mission.required_mission_count;
            // A missing award value becomes 0 for the milestone-zero title; the completed title
            // reads award_points directly.
            var pointsAwarded = _userTrackChallenge.track_challenge.award_points ?? 0;

            // Progress at or above the requirement counts as complete and is clamped, so 7 of 5
            // shows "5/5" instead of "7/5".
            var isCompleted = missionsProgressCount >= requiredMissionsCount;
            if (isCompleted)
            {
                missionsProgressCount = requiredMissionsCount;
            }

            ProgressCount = string.Format(Text_CurrentAndTotalMissionCountFormat, missionsProgressCount, requiredMissionsCount);
            // Worked example: 3 of 5 missions gives 3.0 / 5.0 * 100 = 60.
            ProgressPercentage = (double)missionsProgressCount / (double)requiredMissionsCount * 100;

            if (!isCompleted)
            {
                ProgressColor = Core.Utilities.ResourcesUtility.GetColorResource("ColorBlue", Microsoft.Maui.Graphics.Color.FromArgb("#3589F9"), null);

                ImageSource = "challenge_large_bolt.png";

                // Picks milestone one or two from the percentage thresholds in AppAssumptions;
                // anything matching neither band, such as zero progress, uses the milestone-zero
                // text.
                if (ProgressPercentage >= Core.AppAssumptions.MISSION_CHALLENGES_MILESTONE_PERCENTS_TO_CROSS[0] && ProgressPercentage < Core.AppAssumptions.REWARD_GOAL_MILESTONE_PERCENTS_TO_CROSS[1])
                {
                    TitleText = string.Format(Text_MilestoneOneTitleTextFormat, missionsProgressCount, requiredMissionsCount);
                }
                else if (ProgressPercentage >= Core.AppAssumptions.MISSION_CHALLENGES_MILESTONE_PERCENTS_TO_CROSS[1] && ProgressPercentage < 100)
                {
                    TitleText = string.Format(Text_MilestoneTwoTitleTextFormat, missionsProgressCount, requiredMissionsCount);
                }
                else
                {
                    TitleText = string.Format(Text_MilestoneZeroTitleTextFormat, requiredMissionsCount, pointsAwarded);
                }

                ButtonText = Text_ButtonText;

                // Sets the subtitle at once so it is not empty until the first timer tick.
                ApplySubtitleText();

                StartCountdownTimer();
            }
            else
            {
                // Stopping first keeps a pending tick from replacing the completion subtitle with
                // a countdown.
                StopCountdownTimer();

                ProgressPercentage = 150; // 100+50 to take the bar 100% using extra margin.

                ProgressColor = Core.Utilities.ResourcesUtility.GetColorResource("ColorDarkPurple", Microsoft.Maui.Graphics.Color.FromArgb("#654CFF"), null);

                ImageSource = "challenge_complete.png";

                TitleText = string.Format(Text_CompleteTitleTextFormat, _userTrackChallenge.track_challenge.award_points);
                SubtitleText = Text_CompleteSubtitle;
                ButtonText = Text_CompleteButtonText;

                // Hands the completed challenge to the challenge protocol to store its
                // milestone-complete prompt data.
                API.Application.ChallengeProtocol.SaveMissionChallengeMilestoneCompletePromptData(_userTrackChallenge);
            }
        });
    }

    /// <summary>
    /// Works out the next reset time in UTC from the challenge period and writes the remaining time
    /// into the subtitle.
    /// </summary>
    void ApplySubtitleText()
    {
        ExecuteMethod(nameof(ApplySubtitleText), () =>
        {
            DateTime? resetDateTime;
            switch (_userTrackChallenge.track_challenge.challenge_period)
            {
                case Suzy.SDK.Models.ChallengePeriod.monthly:
                    // Midnight UTC on the first day of next month; at 10:00 on 15 March the reset
                    // is 1 April 00:00.
                    resetDateTime = new DateTime(DateTime.UtcNow.AddMonths(1).Year, DateTime.UtcNow.AddMonths(1).Month, 1, 0, 0, 0, DateTimeKind.Utc);
                    break;

                case Suzy.SDK.Models.ChallengePeriod.weekly:
                    // Moves seven days ahead and takes the start of that week, as computed by
                    // GetStartOfWeek.
                    resetDateTime = DateTime.UtcNow.AddDays(7).GetStartOfWeek();
                    break;

                default:
                    // Any other period resets at the next UTC midnight.
                    resetDateTime = DateTime.UtcNow.AddDays(1).Date;
                    break;
            }

            var timeSpanUntilReset = resetDateTime.Value - DateTime.UtcNow;
            // The day part is shown only when at least one day remains: 2 days 5 hours 7 minutes
            // becomes "2d 05h 07m", and 5 hours 7 minutes becomes "05h 07m".
            SubtitleText = string.Format(Text_TimeLeftTextFormat, timeSpanUntilReset.ToString(timeSpanUntilReset.Days > 0 ? @"d\d\ hh\h\ mm\m" : @"hh\h\ mm\m"));
        });
    }


    #endregion

    #region Commands
    CommunityToolkit.Mvvm.Input.IAsyncRelayCommand _closeCommand;
    /// <summary>
    /// The command is created lazily on first access and reused after that.
    /// </summary>
    public CommunityToolkit.Mvvm.Input.IAsyncRelayCommand CloseCommand => _closeCommand ?? (_closeCommand = new CommunityToolkit.Mvvm.Input.AsyncRelayCommand(CloseAsync));

    public System.Threading.Tasks.Task CloseAsync()
    {
        return ExecuteMethodAsync(nameof(CloseAsync), async () =>
        {
            // Inside the dashboard's modal the dashboard view model closes it, and this path does
            // not stop the countdown.
            if (_isInModal)
            {
                (Microsoft.Maui.Controls.Application.Current as MainApp).GetDashboardViewModel().CloseChallengesModal();
            }
            else
            {
                StopCountdownTimer();

                // As a standalone popup it stops the timer and pops all open popups.
                await API.PopupNavigation.PopAllIfNecessaryAsync();
            }
        });
    }

    CommunityToolkit.Mvvm.Input.IAsyncRelayCommand _continueCommand;
    public CommunityToolkit.Mvvm.Input.IAsyncRelayCommand ContinueCommand => _continueCommand ?? (_continueCommand = new CommunityToolkit.Mvvm.Input.AsyncRelayCommand(ContinueAsync));

    /// <summary>
    /// Ends the countdown before dismissing, so the callback stops refreshing a closed popup.
    /// </summary>
    public System.Threading.Tasks.Task ContinueAsync()
    {
        return ExecuteMethodAsync(nameof(ContinueAsync), async () =>
        {
            StopCountdownTimer();

            await API.PopupNavigation.PopAllIfNecessaryAsync();
        });
    }
    #endregion
}

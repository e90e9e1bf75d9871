/*
 * Shows how far a user is through a mission challenge, with the challenge taken either from the
 * constructor or from the navigation parameter in OnInit. ApplyChallengeProgress turns the mission
 * count into the count text, percentage, colour, image, title and button text. While the challenge
 * is unfinished, a one-second timer keeps refreshing the countdown subtitle until
 * StopCountdownTimer clears the shared _shouldContinueTimer flag. On completion it stops the timer
 * and saves a prompt record instead. OnAppearing sends one of two analytics events, and the close
 * and continue commands stop the timer and dismiss the popup.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Core.Utilities;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Text;
using Suzy.SDK.Models;
using API = Obvetix.Native.Core.API;

namespace Obvetix.Native.ViewModels.Fragments
{
    public class MissionChallengesMilestonePopupViewModel : BaseViewModel<MissionChallengesMilestonePopupParameters>
    {
        private UserTrackChallenge _userTrackChallenge;
        /// <summary>
        /// Read by the countdown callback on every tick as its return value, so setting it false is
        /// how StopCountdownTimer reaches a running timer.
        /// </summary>
        private bool _shouldContinueTimer;
        /// <summary>
        /// When true, CloseAsync asks the dashboard view model to close its challenges modal
        /// instead of popping popups.
        /// </summary>
        private bool _isInModal;

        #region Constructor

        /// <summary>
        /// Leaves all state unset until OnInit copies it from Parameter, so this path depends on
        /// OnInit running before anything reads _userTrackChallenge.
        /// </summary>
        public MissionChallengesMilestonePopupViewModel()
        {
        }

        public MissionChallengesMilestonePopupViewModel(
            INavigation navigation,
            UserTrackChallenge userTrackChallenge,
            bool isInModal = false)
            : base(nameof(MissionChallengesMilestonePopupViewModel), navigation)
        {
            _userTrackChallenge = userTrackChallenge;
            _shouldContinueTimer = true;
            _isInModal = isInModal;
            
            // Runs the same setup as OnInit, so the view model is filled in as soon as it is
            // built.
            Initialize();
        }

        #endregion
        
        #region Text

        /// <summary>
        /// Each text property calls Localize on every read, passing an English format as the last
        /// argument; the {0} and {1} slots are filled by string.Format in ApplyChallengeProgress
        /// and ApplySubtitleText.
        /// </summary>
        public string Text_CurrentAndTotalMissionCountFormat =>
            API.Language.Localize(
                I18NTokenSection.dashboard,
                I18NToken.Challenges_Modal_MilestoneCurrentAndTotalMissionsCountFormat,
                "{0}/{1}");

        /// <summary>
        /// Unlike the other milestone titles, this one takes the required mission count and the
        /// award points, not current progress.
        /// </summary>
        public string Text_MilestoneZeroTitleTextFormat =>
            API.Language.Localize(
                I18NTokenSection.dashboard,
                I18NToken.Challenges_Modal_MilestoneZeroTitleTextFormat,
                "Complete {0} surveys for {1} bonus points!");
        
        public string Text_MilestoneOneTitleTextFormat =>
            API.Language.Localize(
                I18NTokenSection.dashboard,
                I18NToken.Challenges_Modal_MilestoneOneTitleTextFormat,
                "Nice work! You've completed {0}/{1} surveys.");
        
        public string Text_MilestoneTwoTitleTextFormat =>
            API.Language.Localize(
                I18NTokenSection.dashboard,
                I18NToken.Challenges_Modal_MilestoneTwoTitleTextFormat,
                "Way to go! You've completed {0}/{1} surveys.");
        
        public string Text_CompleteTitleTextFormat =>
            API.Language.Localize(
                I18NTokenSection.dashboard,
                I18NToken.Challenges_Modal_MilestoneCompleteTitleTextFormat,
                "Congratulations! You earned {0} bonus points!");
        
        public string Text_TimeLeftTextFormat =>
            API.Language.Localize(
                I18NTokenSection.dashboard,
                I18NToken.Challenges_Modal_MilestoneTimeLeftTextFormat,
                "Hurry! This challenge ends in {0}");
        
        public string Text_ButtonText =>
            API.Language.Localize(
                I18NTokenSection.dashboard,
                I18NToken.Challenges_Modal_MilestoneButtonText,
                "Keep going");

        public string Text_CompleteButtonText =>
            API.Language.Localize(
                I18NTokenSection.dashboard,
                I18NToken.Challenges_Modal_MilestoneCompleteButtonText,
                "Got it");
        
        public string Text_CompleteSubtitle =>
            API.Language.Localize(
                I18NTokenSection.dashboard,
                I18NToken.Challenges_Modal_MilestoneCompleteSubtitleText,
                "Check back often for more challenges.");
        
        #endregion

        #region Binding Properties

        private string _titleText;
        public string TitleText
        {
            get => _titleText;
            set => SetProperty(ref _titleText, value);
        }
        
        private string _subtitleText;
        public string SubtitleText
        {
            get => _subtitleText;
            set => SetProperty(ref _subtitleText, value);
        }

        private string _buttonText;
        public string ButtonText
        {
            get => _buttonText;
            set => SetProperty(ref _buttonText, value);
        }

        private string _imageSource;
        public string ImageSource
        {
            get => _imageSource;
            set => SetProperty(ref _imageSource, value);
        }
        
        private string _progressCount;
        public string ProgressCount
        {
            get => _progressCount;
            set => SetProperty(ref _progressCount, value);
        }

        private double _progressPercentage;
        public double ProgressPercentage
        {
            get => _progressPercentage;
            set => SetProperty(ref _progressPercentage, value);
        }
        
        private Color _progressColor;
        public Color ProgressColor
        {
            get => _progressColor;
            set => SetProperty(ref _progressColor, value);
        }

        #endregion

        #region Lifecycle

        public override void OnInit()
        {
            ExecuteMethod(nameof(OnInit), () =>
            {
                base.OnInit();

                // Re-arms the timer flag, because an earlier StopCountdownTimer on this instance
                // would otherwise leave the next timer stopped after its first tick.
                _userTrackChallenge = Parameter.UserTrackChallenge;
                _shouldContinueTimer = true;
                _isInModal = Parameter.IsInModal;
                
                Initialize();
            });
        }
        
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
                    // Completion here is tested with equality, and ApplyChallengeProgress runs
                    // before this, so TitleText already holds the milestone title that is sent
                    // with the in-progress event.
                    int userProgressTotalMissions = _userTrackChallenge.progress.mission.mission_count;
                    int totalMissions = _userTrackChallenge.track_challenge.track_challenge_config.mission.required_mission_count;
                    if (userProgressTotalMissions == totalMissions)
                    {
                        API.SegmentAnalytics.TrackChallengeCompletedModalViewed(_userTrackChallenge);
                    }
                    else
                    {
                        API.SegmentAnalytics.TrackChallengeInProgressMilestoneModalViewed(_userTrackChallenge, TitleText);
                    }
                }
                catch (Exception ex)
                {
                    API.Logger.LogError($"{nameof(MissionChallengesMilestonePopupViewModel)}.{nameof(OnAppearing)}", ex);
                }
            });
        }

        protected override List<I18NTokenSection> GetLanguageSections()
        {
            // Only the dashboard section is listed, which is the section every Localize call in
            // this class uses.
            return ExecuteFunction(
                nameof(GetLanguageSections),
                () => new List<I18NTokenSection>
                {
                    I18NTokenSection.dashboard,
                });
        }

        public void StartCountdownTimer() => ExecuteMethod(nameof(StartCountdownTimer), () =>
        {
            // The callback returns _shouldContinueTimer, so a stop request is picked up by the
            // timer on its next tick rather than at once.
            StartTimer(TimeSpan.FromSeconds(1.0), () =>
            {
                // SubtitleText is a bound property, so the update is sent to the main thread
                // instead of running on the timer's thread.
                MainThread.BeginInvokeOnMainThread(() => 
                {
                    ApplySubtitleText();
                });
                
                return _shouldContinueTimer;
            });
        });
        
        public void StopCountdownTimer() => ExecuteMethod(nameof(StopCountdownTimer), () =>
        {
            _shouldContinueTimer = false;
        });
        
        #endregion

        #region Logic Methods

        public void ApplyChallengeProgress(UserTrackChallenge userTrackChallenge = null)
        {
            ExecuteBeginMethodOnUI(nameof(ApplyChallengeProgress), () =>
            {
                if (userTrackChallenge != null)
                {
                    // A null argument keeps the stored challenge, which lets Initialize redraw
                    // from existing state.
                    _userTrackChallenge = userTrackChallenge;
                }
                
                int userProgressTotalMissions = _userTrackChallenge.progress.mission.mission_count;
                int totalMissions = _userTrackChallenge.track_challenge.track_challenge_config.mission.required_mission_count;
                int totalPointsToEarn = _userTrackChallenge.track_challenge.award_points ?? 0; 
                
                // Counts above the required number are clamped so the view never shows more than
                // the total, e.g. 12 of 10 becomes "10/10".
                bool hasCompletedChallenge = userProgressTotalMissions >= totalMissions; 
                if (hasCompletedChallenge)
                {
                    userProgressTotalMissions = totalMissions;
                }
                
                ProgressCount = string.Format(Text_CurrentAndTotalMissionCountFormat, userProgressTotalMissions, totalMissions);
                // For example, 3 of 10 missions gives "3/10" and 30.0. If the required count is 0,
                // the challenge counts as complete, and the NaN from 0/0 is overwritten with 150.0
                // below.
                ProgressPercentage = ((double)userProgressTotalMissions / (double)totalMissions) * 100.0;
                
                if (hasCompletedChallenge == false)
                {
                    ProgressColor = ResourcesUtility.GetColorResource("ColorBlue", Color.FromArgb("#3589F9"));
                    ImageSource = "challenge_large_bolt.png";

                    // Chooses the title by percentage band: the first band gets milestone one, the
                    // band up to 100 gets milestone two, and anything else, such as a percentage
                    // below the first bound, falls back to the starting title.
                    if (ProgressPercentage >= AppAssumptions.MISSION_CHALLENGES_MILESTONE_PERCENTS_TO_CROSS[0]
                        && ProgressPercentage < AppAssumptions.REWARD_GOAL_MILESTONE_PERCENTS_TO_CROSS[1])
                    {
                        TitleText = string.Format(Text_MilestoneOneTitleTextFormat, userProgressTotalMissions, totalMissions);
                    }
                    else if (ProgressPercentage >= AppAssumptions.MISSION_CHALLENGES_MILESTONE_PERCENTS_TO_CROSS[1]
                             && ProgressPercentage < 100.0)
                    {
                        TitleText = string.Format(Text_MilestoneTwoTitleTextFormat, userProgressTotalMissions, totalMissions);
                    }
                    else
                    {
                        TitleText = string.Format(Text_MilestoneZeroTitleTextFormat, totalMissions, totalPointsToEarn);
                    }
                    
                    ButtonText = Text_ButtonText;
                    ApplySubtitleText();
                    // Runs on every call that finds the challenge unfinished, after the subtitle
                    // has been set once so it is not blank before the first tick.
                    StartCountdownTimer();
                }
                else
                {
                    StopCountdownTimer();
                    
                    // Set above 100 after the count text is built, so only the bound progress
                    // value sees 150.
                    ProgressPercentage = 150.0;
                    ProgressColor = ResourcesUtility.GetColorResource("ColorDarkPurple", Color.FromArgb("#654CFF"));
                    ImageSource = "challenge_complete.png";

                    // award_points is passed as it is here, so a null value becomes an empty slot
                    // in the title rather than 0 as in the starting title.
                    TitleText = string.Format(Text_CompleteTitleTextFormat, _userTrackChallenge.track_challenge.award_points);
                    SubtitleText = Text_CompleteSubtitle;
                    ButtonText = Text_CompleteButtonText;
                    
                    API.Application.ChallengeProtocol.SaveMissionChallengeMilestoneCompletePromptData(_userTrackChallenge);
                }
            });
        }

        private void ApplySubtitleText()
        {
            ExecuteMethod(nameof(ApplySubtitleText), () =>
            {
                // Computes the end as a UTC instant: next month's first day at midnight for
                // monthly challenges, GetStartOfWeek applied to a date a week from now for weekly
                // ones, and the next UTC midnight otherwise.
                DateTime endDateAt = _userTrackChallenge.track_challenge.challenge_period switch
                {
                    ChallengePeriod.week => DateTime.UtcNow.AddDays(7).GetStartOfWeek(),
                    ChallengePeriod.month => new DateTime(DateTime.UtcNow.AddMonths(1).Year, DateTime.UtcNow.AddMonths(1).Month, 1, 0, 0, 0, DateTimeKind.Utc),
                    _ => DateTime.UtcNow.AddDays(1).Date,
                };
                
                TimeSpan timeLeft = endDateAt - DateTime.UtcNow;
                // Days appear only when at least one whole day remains, e.g. 2 days 3 hours 5
                // minutes gives "2d 03h 05m" while 3 hours 5 minutes gives "03h 05m".
                SubtitleText = string.Format(Text_TimeLeftTextFormat, timeLeft.ToString(format: timeLeft.Days > 0 ? @"d\d\ hh\h\ mm\m" : @"hh\h\ mm\m"));
            });
        }

        #endregion

        #region Commands
        
        private IAsyncRelayCommand _closeCommand;
        /// <summary>
        /// The command is created on first access and then reused.
        /// </summary>
        public IAsyncRelayCommand CloseCommand =>
            _closeCommand ??= new AsyncRelayCommand(CloseAsync);

        public async Task CloseAsync()
        {
            await ExecuteMethodAsync(nameof(CloseAsync), async () =>
            {
                // The modal path returns before StopCountdownTimer and the popup pop below are
                // reached.
                if (_isInModal)
                {
                    (Microsoft.Maui.Controls.Application.Current as MainApp)
                        .GetDashboardViewModel()
                        .CloseChallengesModal();
                    return;
                }
                
                StopCountdownTimer();
                // ConfigureAwait(false) is harmless here because nothing after the await needs the
                // UI thread.
                await API.PopupNavigation.PopAllIfNecessaryAsync().ConfigureAwait(false);
            });
        }
        
        private IAsyncRelayCommand _continueCommand;
        public IAsyncRelayCommand ContinueCommand =>
            _continueCommand ??= new AsyncRelayCommand(ContinueAsync);

        public async Task ContinueAsync()
        {
            await ExecuteMethodAsync(nameof(ContinueAsync), async () =>
            {
                // The timer is stopped first so no subtitle update is queued while the popup is
                // being removed.
                StopCountdownTimer();
                await API.PopupNavigation.PopAllIfNecessaryAsync().ConfigureAwait(false);
            });
        }

        #endregion
    }
}

/*
 * Builds the text, badge image and flags for a popup about challenge milestones from the
 * challenges passed in its parameter, then reports analytics and closes. OnInit copies the
 * challenge list and picks a single or multiple layout by its count. For one challenge it switches
 * on its type, and a shared fallback fills the button and subtitle only where the case left
 * ButtonText blank. Countdown timers on time-constrained challenges start during OnInit and are
 * stopped by the close and continue commands. OnAppearing sends a viewed event for each challenge,
 * and ContinueAsync sends tapped events for completed ones before popping.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Data.Models.UI.Interfaces;
using CommunityToolkit.Mvvm.Input;

namespace Obvetix.Native.ViewModels;

public class ChallengeMilestonePopupViewModel : BaseViewModel<ChallengesMilestonePopupParameters>
{
    /// <summary>
    /// Each localized text is fetched again on every read, and each one's literal shows the
    /// placeholders it is formatted with: here CurrentProgress and ChallengeTotal, so 4 and 10 give
    /// "4/10".
    /// </summary>
    public string Text_CurrentAndTotalMissionCountFormat => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_MilestoneCurrentAndTotalMissionsCountFormat, "{0}/{1}");

    public string Text_MilestoneSurveyTitleFormat => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_MilestoneOneTitleTextFormat, "Nice work! You've completed {0}/{1} surveys.");

    /// <summary>
    /// Filled with the streak's CurrentProgress and ChallengeTotal, so 3 of 7 days reads "…3/7
    /// days!".
    /// </summary>
    public string Text_MilestoneStreakTitleFormat => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Milestone_Modal_Streak_Title_Format, "Nice work, you've answered surveys for {0}/{1} days!");
    public string Text_CompleteTitleTextFormat => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_MilestoneCompleteTitleTextFormat, "Congratulations, you just earned {0} bonus points!");

    public string Text_TimeLeftTextFormat => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_MilestoneTimeLeftTextFormat, "Hurry! This challenge ends in {0}");

    public string Text_ButtonText => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_MilestoneButtonText, "Keep going");

    public string Text_CompleteButtonText => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_MilestoneCompleteButtonText, "Got it");

    public string Text_StreakInfiniteButtonText => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_StreakInfinite_Button_Text, "Got It");
    public string Text_CompleteSubtitle => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_MilestoneCompleteSubtitleText, "Check back often for more challenges.");

    public string Text_MultipleChallengesTitle => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_MultipleMilestonesTitle, "Your Challenge updates!");

    public string Text_MultipleChallengesSubtitle => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_MultipleMilestonesSubtitle, "Hurry, some challenges may expire soon!");

    /// <summary>
    /// Intro titles take only the milestone's award_points, while the intro subtitles take
    /// required_streak_count first and award_points second.
    /// </summary>
    public string Text_MilestoneStreakInfiniteIntroThanksgivingTitleFormat => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_StreakInfinite_Intro_Thanksgiving_Title_Format, "Get {0} points for Taps-Giving!");

    public string Text_MilestoneStreakInfiniteIntroThanksgivingSubtitleFormat => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_StreakInfinite_Intro_Thanksgiving_Subtitle_Format, "For the next {0} days, answer a survey each day to build a streak and unlock {1} bonus points.");

    public string Text_MilestoneStreakInfiniteIntroChristmasTitleFormat => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_StreakInfinite_Intro_Christmas_Title_Format, "Tappy Holidays, get {0} points!");

    public string Text_MilestoneStreakInfiniteIntroChristmasSubtitleFormat => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_StreakInfinite_Intro_Christmas_Subtitle_Format, "For the next {0} days, answer a survey each day to build a streak and unlock {1} bonus points.");

    /// <summary>
    /// Completed streak titles all take required_streak_count then award_points, so 10 and 500 give
    /// "…10 day streak! Here's 500 points…".
    /// </summary>
    public string Text_MilestoneStreakInfiniteCompletedThanksgivingTitleFormat => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_StreakInfinite_Completed_Thanksgiving_Title_Format, "Congrats on your {0} day streak! Here's {1} points for your dedication.");

    public string Text_MilestoneStreakInfiniteCompletedChristmasTitleFormat => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_StreakInfinite_Completed_Christmas_Title_Format, "Congrats on your {0} day streak! Here's {1} points for your dedication.");

    public string Text_MilestoneStreakInfiniteCompletedTitleFormat => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_StreakInfinite_Completed_Title_Format, "Congrats on your {0} day streak! Here's {1} points for your dedication.");

    /// <summary>
    /// Prefixes the points with a plus sign, so 500 shows as "+500" next to the fire logo.
    /// </summary>
    public string Text_MilestoneStreakInfinitePointsFormat => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_StreakInfinite_Points_Format, "+{0}");

    public string Text_InstantRedemption_Subtitle_Format => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_InstantRedemption_SubtitleFormat, "Answer {0} questions, unlock instant redemptions.");

    public string Text_InstantRedemption_PermanentUnlock => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_InstantRedemption_PermanentUnlock, "Permanent Unlock");

    public string Text_InstantRedemption_RapidRewards => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_InstantRedemption_RapidRewards, "Rapid Rewards");

    public string Text_InstantRedemption_ButtonText => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_InstantRedemption_ButtonText, "Unlock Instant Redemptions");

    public string Text_InstantRedemption_ChallengeComplete => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Challenges_Modal_InstantRedemption_ChallengeComplete, "Challenge Complete!");

    /// <summary>
    /// Assigned only in the single-challenge layout, so in the multiple layout it stays null and
    /// the timer calls made with it do nothing.
    /// </summary>
    IChallenge _challenge;
    public IChallenge Challenge
    {
        get { return _challenge; }
        set { SetProperty(ref _challenge, value); }
    }

    string _titleText;
    public string TitleText
    {
        get { return _titleText; }
        set { SetProperty(ref _titleText, value); }
    }

    string _subtitleText;
    public string SubtitleText
    {
        get { return _subtitleText; }
        set { SetProperty(ref _subtitleText, value); }
    }

    /// <summary>
    /// The StreakInfinite case and a completed InstantRedemption set this inside the switch, and
    /// that non-blank value is what makes OnInit skip its shared button and subtitle fallback.
    /// </summary>
    string _buttonText;
    public string ButtonText
    {
        get { return _buttonText; }
        set { SetProperty(ref _buttonText, value); }
    }

    string _imageSource;
    public string ImageSource
    {
        get { return _imageSource; }
        set { SetProperty(ref _imageSource, value); }
    }

    string _progressText;
    public string ProgressText
    {
        get { return _progressText; }
        set { SetProperty(ref _progressText, value); }
    }

    /// <summary>
    /// True only when the parameter holds more than one challenge; it also stops the timer methods
    /// from rewriting SubtitleText with a single countdown.
    /// </summary>
    bool _hasMultipleChallenges;
    public bool HasMultipleChallenges
    {
        get { return _hasMultipleChallenges; }
        set { SetProperty(ref _hasMultipleChallenges, value); }
    }

    /// <summary>
    /// A new collection built from the parameter's challenges, used for the multiple layout, for
    /// OnAppearing tracking and for tapped events in ContinueAsync.
    /// </summary>
    ObservableCollection<IChallenge> _challenges;
    public ObservableCollection<IChallenge> Challenges
    {
        get { return _challenges; }
        set { SetProperty(ref _challenges, value); }
    }

    /// <summary>
    /// Set only for a StreakInfinite challenge that is neither the Thanksgiving nor the Christmas
    /// one, together with PointsDisplay.
    /// </summary>
    bool _useFireLogo;
    public bool UseFireLogo
    {
        get { return _useFireLogo; }
        set { SetProperty(ref _useFireLogo, value); }
    }

    string _pointsDisplay;
    public string PointsDisplay
    {
        get { return _pointsDisplay; }
        set { SetProperty(ref _pointsDisplay, value); }
    }

    bool _isInstantRedemption;
    public bool IsInstantRedemption
    {
        get { return _isInstantRedemption; }
        set { SetProperty(ref _isInstantRedemption, value); }
    }

    /// <summary>
    /// Taken from IsCompleted(), which is a different check from the HasCompletedChallenge flag
    /// that most switch cases use to choose their texts.
    /// </summary>
    bool _isComplete;
    public bool IsComplete
    {
        get { return _isComplete; }
        set { SetProperty(ref _isComplete, value); }
    }

    public override void OnInit()
    {
        ExecuteMethod(nameof(OnInit), () =>
        {
            base.OnInit();

            // Two or more challenges select the list layout; a single challenge takes the typed
            // path below.
            Challenges = new ObservableCollection<IChallenge>(Parameter.Challenges);
            HasMultipleChallenges = Challenges.Count > 1;

            // Single Challenge Milestone
            if (!HasMultipleChallenges)
            {
                Challenge = Parameter.Challenges.FirstOrDefault();
                IsComplete = Challenge.IsCompleted();

                // Each case sets the badge image and title, and some set the subtitle, button or
                // progress text; whatever is still blank is filled after the switch.
                switch (Challenge.Type)
                {
                    case ChallengeType.Streak:
                    {
                        ImageSource = "streak_challenge_badge.png";
                        // HasCompletedChallenge chooses between the progress title and the
                        // bonus-points title built from AwardPoints.
                        if (!Challenge.HasCompletedChallenge)
                        {
                            TitleText = string.Format(Text_MilestoneStreakTitleFormat, Challenge.CurrentProgress,
                                Challenge.ChallengeTotal);
                        }
                        else
                        {
                            TitleText = string.Format(Text_CompleteTitleTextFormat, Challenge.AwardPoints);
                        }

                        break;
                    }
                    case ChallengeType.StreakInfinite:
                    {
                        // The StreakInfinite type is read as StreakInfiniteChallenge to reach its
                        // milestone and holiday flags.
                        var streakInfiniteChallenge = Challenge as StreakInfiniteChallenge;
                        var streakMilestone = streakInfiniteChallenge.StreakInfiniteMilestone;

                        // Setting the button text here makes the post-switch fallback skip every
                        // StreakInfinite branch, so no countdown is started and the subtitle set
                        // below is kept.
                        ButtonText = Text_StreakInfiniteButtonText;

                        // Thanksgiving is tested before Christmas, so a challenge flagged as both
                        // gets the Thanksgiving texts.
                        if (streakInfiniteChallenge.IsThanksgivingChallenge)
                        {
                            // Before completion the intro texts invite the user to build the
                            // streak; after it the title congratulates and the subtitle is blank.
                            if (!Challenge.IsCompleted())
                            {
                                ImageSource = "streak_infinite_challenge_thanksgiving_intro.png";
                                TitleText = string.Format(Text_MilestoneStreakInfiniteIntroThanksgivingTitleFormat,
                                    streakMilestone.award_points);
                                SubtitleText = string.Format(
                                    Text_MilestoneStreakInfiniteIntroThanksgivingSubtitleFormat,
                                    streakMilestone.required_streak_count, streakMilestone.award_points);
                            }
                            else
                            {
                                ImageSource = "streak_infinite_challenge_thanksgiving_complete.png";
                                TitleText = string.Format(Text_MilestoneStreakInfiniteCompletedThanksgivingTitleFormat,
                                    streakMilestone.required_streak_count, streakMilestone.award_points);
                                SubtitleText = string.Empty;
                            }
                        }
                        else if (streakInfiniteChallenge.IsChristmasChallenge)
                        {
                            if (!Challenge.IsCompleted())
                            {
                                ImageSource = "streak_infinite_challenge_christmas_intro.png";
                                TitleText = string.Format(Text_MilestoneStreakInfiniteIntroChristmasTitleFormat,
                                    streakMilestone.award_points);
                                SubtitleText = string.Format(Text_MilestoneStreakInfiniteIntroChristmasSubtitleFormat,
                                    streakMilestone.required_streak_count, streakMilestone.award_points);
                            }
                            else
                            {
                                ImageSource = "streak_infinite_challenge_christmas_complete.png";
                                TitleText = string.Format(Text_MilestoneStreakInfiniteCompletedChristmasTitleFormat,
                                    streakMilestone.required_streak_count, streakMilestone.award_points);
                                SubtitleText = string.Empty;
                            }
                        }
                        else
                        {
                            // Outside the two holidays only the completed title is used, whatever
                            // the completion state, with the points shown separately beside the
                            // fire logo.
                            ImageSource = "streak_infinite_fire_points.png";
                            TitleText = string.Format(Text_MilestoneStreakInfiniteCompletedTitleFormat,
                                streakMilestone.required_streak_count, streakMilestone.award_points);
                            SubtitleText = string.Empty;

                            UseFireLogo = true;
                            PointsDisplay = string.Format(Text_MilestoneStreakInfinitePointsFormat,
                                streakMilestone.award_points);
                        }

                        break;
                    }
                    case ChallengeType.InstantRedemption:
                    {
                        // Marks the popup for its instant-redemption layout; the progress text
                        // below is set whether or not the challenge is complete.
                        IsInstantRedemption = true;
                        ImageSource = "instant_redemption_badge.png";
                        if (!Challenge.HasCompletedChallenge)
                        {
                            TitleText = string.Format(Text_MilestoneSurveyTitleFormat, Challenge.CurrentProgress,
                                Challenge.ChallengeTotal);
                        }
                        else
                        {
                            // A completed instant redemption sets its own button text, so the
                            // fallback after the switch does not override these texts.
                            TitleText = Text_InstantRedemption_ChallengeComplete;
                            ButtonText = Text_InstantRedemption_ButtonText;
                            SubtitleText = string.Format(Text_InstantRedemption_Subtitle_Format,
                                Challenge.ChallengeTotal);
                        }

                        // Progress is shown for both states, for example 4 of 10 answered gives
                        // "4/10".
                        ProgressText = $"{string.Format(Text_CurrentAndTotalMissionCountFormat, Challenge.CurrentProgress, Challenge.ChallengeTotal)}";
                        break;
                    }
                    // Survey and every type not handled above share the survey badge and texts.
                    case ChallengeType.Survey:
                    default:
                    {
                        ImageSource = "survey_challenge_badge.png";
                        if (!Challenge.HasCompletedChallenge)
                        {
                            TitleText = string.Format(Text_MilestoneSurveyTitleFormat, Challenge.CurrentProgress,
                                Challenge.ChallengeTotal);
                        }
                        else
                        {
                            TitleText = string.Format(Text_CompleteTitleTextFormat, Challenge.AwardPoints);
                        }

                        ProgressText = $"{string.Format(Text_CurrentAndTotalMissionCountFormat, Challenge.CurrentProgress, Challenge.ChallengeTotal)}";
                        break;
                    }
                }

                // Reached with a blank button only by Streak, Survey or other types, and by an
                // InstantRedemption that is not yet complete.
                if (string.IsNullOrWhiteSpace(ButtonText))
                {
                    if (!Challenge.HasCompletedChallenge)
                    {
                        ButtonText = Text_ButtonText;
                        // This sets the subtitle to the time left, or clears it for challenges
                        // without a deadline, so the instant-redemption subtitle must be written
                        // after it to win.
                        StartCountdownTimerIfNecessary(Challenge);

                        if (Challenge.Type == ChallengeType.InstantRedemption)
                        {
                            SubtitleText = string.Format(Text_InstantRedemption_Subtitle_Format,
                                Challenge.ChallengeTotal);
                        }
                    }
                    else
                    {
                        // Stopping writes the time left into the subtitle in this layout, so the
                        // completion subtitle is assigned afterwards to replace it.
                        StopCountdownTimer(Challenge);
                        SubtitleText = Text_CompleteSubtitle;
                        ButtonText = Text_CompleteButtonText;
                    }
                }
            }
            // Multiple Challenge Milestones
            else
            {
                // The first challenge's completion state decides the layout for the whole list, in
                // progress or a combined reward.
                if (!Challenges.FirstOrDefault().IsCompleted())
                {
                    TitleText = Text_MultipleChallengesTitle;
                    SubtitleText = Text_MultipleChallengesSubtitle;
                    ButtonText = Text_ButtonText;

                    // Timers are started directly on each time-constrained challenge instead of
                    // through StartCountdownTimerIfNecessary, leaving the shared subtitle
                    // untouched.
                    var challengeTimeConstrainedChallenges = Challenges.OfType<IChallengeTimeConstrained>();
                    foreach (var cc in challengeTimeConstrainedChallenges)
                    {
                        cc.StartCountdownTimer();
                    }
                }
                else
                {
                    // The reward title adds up every challenge's AwardPoints, so 100 and 250 show
                    // as 350 bonus points.
                    var pointsSum = Challenges.Sum(t => t.AwardPoints);
                    TitleText = string.Format(Text_CompleteTitleTextFormat, pointsSum);
                    SubtitleText = Text_CompleteSubtitle;
                    ButtonText = Text_CompleteButtonText;
                }
            }
        });
    }

    /// <summary>
    /// Sends one viewed event per challenge each time the popup appears; either completion flag
    /// counts as completed, and in-progress events carry the current TitleText.
    /// </summary>
    public override void OnAppearing()
    {
        ExecuteMethod(nameof(OnAppearing), () =>
        {
            base.OnAppearing();

            // An error from tracking any challenge is caught and logged here, which ends the loop
            // for the challenges that remain.
            try
            {
                foreach (var c in Challenges)
                {
                    if (c.IsCompleted() || c.HasCompletedChallenge)
                    {
                        API.SegmentAnalytics.TrackChallengeCompletedModalViewed(c.UserTrackChallenge);
                    }
                    else
                    {
                        API.SegmentAnalytics.TrackChallengeInProgressMilestoneModalViewed(c.UserTrackChallenge, TitleText);
                    }
                }
            }
            catch(Exception ex)
            {
                API.Logger.LogError($"{nameof(ChallengeMilestonePopupViewModel)}.{nameof(OnAppearing)}", ex);
            }
        });
    }

    /// <summary>
    /// Only the dashboard section is requested, which is the section every localized text in this
    /// view model reads from.
    /// </summary>
    protected override List<I18NTokenSection> GetLanguageSections()
    {
        return ExecuteFunction(nameof(GetLanguageSections), () =>
        {
            return new List<I18NTokenSection>()
            {
                I18NTokenSection.dashboard
            };
        });
    }
        
    /// <summary>
    /// Starts the countdown for a time-constrained challenge and, in the single layout, shows its
    /// CountdownText read right after starting; any other challenge gets an empty subtitle.
    /// </summary>
    public void StartCountdownTimerIfNecessary(IChallenge challenge)
    {
        ExecuteMethod(nameof(StartCountdownTimerIfNecessary), () =>
        {
            if (challenge is IChallengeTimeConstrained cc)
            {
                cc.StartCountdownTimer();
                if (!HasMultipleChallenges)
                {
                    SubtitleText = string.Format(Text_TimeLeftTextFormat, cc.CountdownText);
                }
            }
            else
            {
                SubtitleText = string.Empty;
            }
        });
    }

    /// <summary>
    /// Unlike the start method, a challenge without a deadline leaves the subtitle unchanged, and
    /// in the single layout the subtitle is rewritten with the stopped timer's CountdownText.
    /// </summary>
    public void StopCountdownTimer(IChallenge challenge)
    {
        ExecuteMethod(nameof(StopCountdownTimer), () =>
        {
            if (challenge is IChallengeTimeConstrained cc)
            {
                cc.StopCountdownTimer();
                if (!HasMultipleChallenges)
                {
                    SubtitleText = string.Format(Text_TimeLeftTextFormat, cc.CountdownText);
                }
           }
        });
    }

    IAsyncRelayCommand _closeCommand;
    /// <summary>
    /// The command is created on first read and reused on later reads.
    /// </summary>
    public IAsyncRelayCommand CloseCommand => _closeCommand ?? (_closeCommand = new AsyncRelayCommand(CloseAsync));

    /// <summary>
    /// Stops the single challenge's timer and calls PopIfNecessaryAsync without sending any tapped
    /// events; in the multiple layout Challenge is null, so no timer is stopped.
    /// </summary>
    public Task CloseAsync()
    {
        return ExecuteMethodAsync(nameof(CloseAsync), async () =>
        {
            StopCountdownTimer(Challenge);
            await API.PopupNavigation.PopIfNecessaryAsync();
        });
    }

    IAsyncRelayCommand _continueCommand;
    public IAsyncRelayCommand ContinueCommand => _continueCommand ?? (_continueCommand = new AsyncRelayCommand(ContinueAsync));

    /// <summary>
    /// Stops the single challenge's timer, sends tapped events for completed challenges, then calls
    /// PopAllIfNecessaryAsync rather than the single pop used by CloseAsync.
    /// </summary>
    public Task ContinueAsync()
    {
        return ExecuteMethodAsync(nameof(ContinueAsync), async () =>
        {
            StopCountdownTimer(Challenge);

            // The single layout tracks only Challenge, while the multiple layout loops over the
            // collection, using the same two completion flags as OnAppearing.
            if (!HasMultipleChallenges)
            {
                if (Challenge.IsCompleted() || Challenge.HasCompletedChallenge)
                {
                    API.SegmentAnalytics.TrackChallengeCompletedModalTapped(Challenge.UserTrackChallenge);
                }
            }
            else
            {
                foreach (var c in Challenges)
                {
                    if (c.IsCompleted() || c.HasCompletedChallenge)
                    {
                        API.SegmentAnalytics.TrackChallengeCompletedModalTapped(c.UserTrackChallenge);
                    }
                }
            }
            
            await API.PopupNavigation.PopAllIfNecessaryAsync();
        });
    }
}

/*
 * Drives the main tabbed dashboard. OnInit builds the four tab items and the fragment view models
 * behind them, and SwitchTab and ChangeActiveTab move the selection and wake the chosen fragment.
 * Each time the page appears it subscribes to app messages, refreshes points, and loads
 * reward-goal, challenge and streak data in parallel before deciding whether the challenges pill
 * is shown. Message handlers for points, missions, reward goals, challenges, feature flags and
 * verification then keep the pills, empty state, verification banner and milestone popups in step.
 * Many follow-up calls are fire-and-forget, so handlers can overlap, and tooltip and auto-launch
 * missions are recorded in app preferences so each fires once per mission.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Data.Models.UI.Interfaces;
using Obvetix.Native.Data.Models.UI.Rewards;
using Obvetix.Native.Modals;
using Obvetix.Native.Modals.Challenges;
using Obvetix.Native.Modals.RewardGoal;
using Obvetix.Native.Pages;
using Obvetix.Native.Pages.Fragments.Dashboard;
using Obvetix.Native.Pages.Verify;
using Obvetix.Native.Shared;
using Obvetix.Native.ViewModels.Fragments;
using Obvetix.Native.ViewModels.Interfaces;
using DynamicData;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Suzy.SDK.Models;
using GestureElement = Microsoft.Maui.Controls.GestureElement;
using InputView = Microsoft.Maui.Controls.InputView;
using ReCaptchaParameters = Obvetix.Native.Core.Parameters.ReCaptchaParameters;
using TapGestureRecognizer = Microsoft.Maui.Controls.TapGestureRecognizer;
using ChallengeType = Obvetix.Native.Data.Models.UI.ChallengeType;

namespace Obvetix.Native.ViewModels
{
    /// <summary>
    /// Page parameters arrive typed as DashboardPageParameters through Parameter.
    /// IsNewUserFromRegistration arms the welcome popup, and IsAlreadyLoggedIn drives the loading,
    /// bottom bar and logo animations.
    /// </summary>
    public class DashboardViewModel : BaseViewModel<DashboardPageParameters>
    {
        #region private properties

        /// <summary>
        /// Gate for EnsureUserUpToDateAsync: true means a user refresh may run. OnInit sets it, a
        /// refresh clears it, and WaitForUpdateToUserAsync sets it back five seconds later.
        /// </summary>
        private bool _hasWaitedToUpdateUser;

        /// <summary>
        /// The reward-goal load currently in flight. GetRewardGoalDataAsync hands this same task to
        /// overlapping callers instead of starting a second load.
        /// </summary>
        private Task _getRewardGoalDataTask;

        /// <summary>
        /// Set in OnInit from the registration flag and cleared once the welcome popup has been
        /// awaited, so the popup appears at most once per OnInit.
        /// </summary>
        private bool _showWelcomePopup;

        private Color _colorBlue;

        private ObservableCollection<DashboardItem> _dashboardItems;

        private ChallengePillProgressData _challengePillProgressData;

        private PointsPillProgressData _pointsPillProgressData;

        private RewardGoalFragmentItem _rewardGoalFragmentItem;

        private StreaksProgressData _streaksProgressData;

        private ChallengesPillModalViewModel _challengeModalViewModel;

        /// <summary>
        /// Index into DashboardItems of the selected tab. OnInit resets it to 0, and
        /// CurrentDashboardItem reads through it.
        /// </summary>
        private int _currentPagePosition;

        private string _notificationMessage;

        private MessageViewIconKind _notificationIcon;

        private bool _shouldShowRewardGoalModal;

        private bool _shouldShowChallengesModal;

        private bool _shouldShowChallengesPill;

        private VerifyBanner _verifyBanner;

        private bool _isShowingVerificationPromptModal;

        private bool _allowMissionRefresh;

        private Color _cancelledTileColor;

        #endregion

        #region public properties

        /// <summary>
        /// Turned on for this page, which makes the base class's connection handling apply here;
        /// the connectivity overrides further down pause or reload the active tab.
        /// </summary>
        protected override bool ShouldHandleConnectionChanges => true;

        #region Text Properties

        // Dashboard Tab

        public string Text_Play_Title => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.DashboardItem_Play_Title, "Actions");

        /// <summary>
        /// Each Text_ property is computed, so every get goes back through API.Language.Localize
        /// with its section, token and the English text passed beside them. A language change is
        /// picked up on the next read without any cached copy.
        /// </summary>
        public string Text_InProgress_Title => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_InProgress_Title, "In Progress");

        public string Text_Redeem_Title => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.DashboardItem_Redeem_Title, "Rewards");

        public string Text_Profile_Title => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.DashboardItem_Profile_Title, "Profile");

        public string Text_Redeem_Reward_Goal_Title
        {
            get
            {
                return API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Reward_Goal_Title, "Keep track of your progress");
            }
        }

        public string Text_Redeem_Reward_Goal_Detail
        {
            get
            {
                return API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Reward_Goal_Detail, "Stay motivated by setting a reward goal.");
            }
        }

        public string Text_Redeem_Reward_Button_Text => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Reward_Goal_Button_Text, "Set goal");

        public string Text_Redeem_Reward_Goal => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Reward_Goal, "Reward Goal");

        public string Text_Redeem_Reward_Goal_Subtitle
        {
            get
            {
                return API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Reward_Goal_Subtitle, "You can change your goal at any time.");
            }
        }

        public string Text_Dashboard_Learn_More => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Learn_More, "Learn More");

        public string Text_Dashboard_Redeem_Title => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Redeem_Empty_Title, "Rewards");

        public string Text_Dashboard_Redeem_Message
        {
            get
            {
                return API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Redeem_Empty_Message, "Turn your points into real opportunity. Redeem gift cards, subscriptions, or donate to charity.");
            }
        }

        // Dashboard Tab Empty State
        public string Text_Dashboard_Refer_Title => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Refer_Empty_Title, "Refer Friends");

        public string Text_Dashboard_Refer_Message
        {
            get
            {
                return API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Refer_Empty_Message, "Invite your friends and we'll give you both 200 points when they claim their first reward!");
            }
        }

        public string Text_Dashboard_Notify_Title => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Notify_Empty_Title, "You're Caught Up");

        public string Text_Dashboard_Notify_Message
        {
            get
            {
                return API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Notify_Empty_Message, "Check back here for new notifications.");
            }
        }

        // Redeem Tab

        public string Text_Points_Progress_Tooltip_Initial => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Points_Progress_Tooltip_Initial, "See your progress towards your reward!");

        public string Text_Points_Progress_Tooltip_Incremental
        {
            get
            {
                return API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Points_Progress_Tooltip_Incremental, "You’ve reached your goal! Ready to redeem?");
            }
        }

        // ToDo Tab

        public string Text_Dashboard_ToDo_Empty_Title => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_ToDo_Empty_Title, "You're all set!");

        public string Text_Dashboard_ToDo_Empty_Message
        {
            get
            {
                return API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_ToDo_Empty_Message, "Come back to finish paused surveys before they expire.");
            }
        }

        public string Text_Dashboard_Moved_to_ToDo_Message
        {
            get
            {
                return API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Moved_to_ToDo_Message, "Moved to \"In Progress\"");
            }
        }

        // Learn More

        public string Text_LearnMore_Title => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_LearnMore_Title, "Want more points?");

        public string Text_LearnMore_Body1
        {
            get
            {
                return API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_LearnMore_Body1, "Some action types are exclusive to the Obvetix® app, while others are only available on our website.");
            }
        }

        public string Text_LearnMore_Body2
        {
            get
            {
                return API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_LearnMore_Body2, "Once you're out of actions on the app, check obvetix.com on your computer's web browser to see what else you're eligible for!");
            }
        }

        public string Text_LearnMore_ThirdParty_Title => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_LearnMore_ThirdParty_Title, "Third-party surveys");

        public string Text_LearnMore_ThirdParty_Body1
        {
            get
            {
                return API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_LearnMore_ThirdParty_Body1, "Once you've run out of actions, you can keep on earning points by taking surveys from our partners.");
            }
        }

        public string Text_LearnMore_ThirdParty_Body2
        {
            get
            {
                return API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_LearnMore_ThirdParty_Body2, "To turn on third-party surveys, visit obvetix.com on your computer.");
            }
        }

        // Connection vars
        public string Text_Connection_Error_Title => API.Language.Localize(I18NTokenSection.general, I18NToken.NetworkError_Title, "Connection error");

        public string Text_Connection_Error_Body => API.Language.Localize(I18NTokenSection.general, I18NToken.NetworkError_Body, "Your device is having trouble connecting.");

        public string Text_TileTooltipTitle => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Tile_Tooltip_Title, "Get started and earn 50 points");

        public string Text_TileTooltipSubtitle => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_Tile_Tooltip_Subtitle, "Click a tile to start sharing your opinions with top brands.");

        #endregion

        // Fragments
        public GameboardViewModel GameboardViewModel { get; set; }

        /// <summary>
        /// The fragment view models are created in OnInit, and each one receives this instance as
        /// its parent. They stay null when OnInit finds no current user, so the methods below that
        /// use them depend on OnInit having found one.
        /// </summary>
        public RedeemViewModel RedeemViewModel { get; set; }

        public SettingsDashboardViewModel SettingsDashboardViewModel { get; set; }

        public DashboardEmptyStateViewModel EmptyStateViewModel { get; set; }

        public ToDoViewModel ToDoViewModel { get; set; }

        /// <summary>
        /// Looked up through API.Application on every access rather than stored in a field.
        /// </summary>
        public IChallengeProtocol ChallengeProtocol => API.Application.ChallengeProtocol;

        // Dashboard
        public ObservableCollection<DashboardItem> DashboardItems
        {
            get
            {
                return _dashboardItems;
            }
            set
            {
                SetProperty(ref _dashboardItems, value);
            }
        }

        public IDashboardVisual Visual { get; set; }

        /// <summary>
        /// Captured only when ApplyChallengesPillProgressAsync first creates the pill modal view
        /// model; assigning it after that point does not reach the existing modal.
        /// </summary>
        public IPillModalVisual ChallengesPillModalVisual { get; set; }

        /// <summary>
        /// Created empty in OnInit. GetChallengeDataAsync merges into its Challenges collection in
        /// place, and the same collection instance is handed to the pill modal view model.
        /// </summary>
        public ChallengePillProgressData ChallengePillProgressData
        {
            get
            {
                return _challengePillProgressData;
            }
            set
            {
                SetProperty(ref _challengePillProgressData, value);
            }
        }

        /// <summary>
        /// Created in OnInit with ShowRewardGoalModalCommand as its tap command.
        /// ApplyPointsProgress fills in its visibility, fraction and colour.
        /// </summary>
        public PointsPillProgressData PointsPillProgressData
        {
            get
            {
                return _pointsPillProgressData;
            }
            set
            {
                SetProperty(ref _pointsPillProgressData, value);
            }
        }

        /// <summary>
        /// Rebuilt by each successful reward-goal load and null until the first one completes.
        /// ShowRewardGoalModalAsync, ApplyPointsProgress and OnPointsChangedAsync all check it for
        /// null.
        /// </summary>
        public RewardGoalFragmentItem RewardGoalFragmentItem
        {
            get
            {
                return _rewardGoalFragmentItem;
            }
            set
            {
                SetProperty(ref _rewardGoalFragmentItem, value);
            }
        }

        /// <summary>
        /// Filled by ApplyStreakInfiniteChallengeDisplay. Its UserTrackChallenge must be set before
        /// ShowStreakInfiniteMilestonesIfNecessaryAsync does anything.
        /// </summary>
        public StreaksProgressData StreaksProgressData
        {
            get
            {
                return _streaksProgressData;
            }
            set
            {
                SetProperty(ref _streaksProgressData, value);
            }
        }
        public ChallengesPillModalViewModel ChallengesPillModalViewModel
        {
            get
            {
                return _challengeModalViewModel;
            }
            set
            {
                SetProperty(ref _challengeModalViewModel, value);
            }
        }

        public int CurrentPagePosition
        {
            get
            {
                return _currentPagePosition;
            }
            set
            {
                SetProperty(ref _currentPagePosition, value);
            }
        }

        //NotificationBar
        public string NotificationMessage
        {
            get
            {
                return _notificationMessage;
            }
            set
            {
                SetProperty(ref _notificationMessage, value);
            }
        }

        public MessageViewIconKind NotificationIcon
        {
            get
            {
                return _notificationIcon;
            }
            set
            {
                SetProperty(ref _notificationIcon, value);
            }
        }

        /// <summary>
        /// Returns the tab at CurrentPagePosition, or null when the list is missing or the index is
        /// out of range. For example, position 4 with four tabs yields null, and callers then skip
        /// their per-tab work.
        /// </summary>
        protected DashboardItem CurrentDashboardItem
        {
            get
            {
                if (DashboardItems != null && CurrentPagePosition < DashboardItems.Count && CurrentPagePosition >= 0)
                {
                    return DashboardItems[CurrentPagePosition];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// SetProperty reports whether the value actually changed, so ApplyTabChanges reruns only
        /// on a real toggle. The tabs stay disabled while either this modal or the challenges modal
        /// is open.
        /// </summary>
        public bool ShouldShowRewardGoalModal
        {
            get
            {
                return _shouldShowRewardGoalModal;
            }
            set
            {
                if (SetProperty(ref _shouldShowRewardGoalModal, value))
                {
                    ApplyTabChanges();
                }
            }
        }

        /// <summary>
        /// Same toggle rule as ShouldShowRewardGoalModal, and it feeds the same tab enable check.
        /// </summary>
        public bool ShouldShowChallengesModal
        {
            get
            {
                return _shouldShowChallengesModal;
            }
            set
            {
                if (SetProperty(ref _shouldShowChallengesModal, value))
                {
                    ApplyTabChanges();
                }
            }
        }

        /// <summary>
        /// Decided by ApplyChallengesPillProgressAsync after each challenge load or flag change.
        /// </summary>
        public bool ShouldShowChallengesPill
        {
            get
            {
                return _shouldShowChallengesPill;
            }
            set
            {
                SetProperty(ref _shouldShowChallengesPill, value);
            }
        }

        #region verification

        /// <summary>
        /// Last verification status acted on by ApplyVerificationBannerAsync. OnInit seeds it with
        /// approved, so a user who is already approved gets no banner work on the first pass.
        /// </summary>
        public VerificationStatus PreviousVerificationStatus { get; set; }

        /// <summary>
        /// Falls back to verified when there is no current user. The banner hides for verified, and
        /// the tap handler has no case for it.
        /// </summary>
        public VerificationStatus VerificationStatus => CurrentUser?.verification_status ?? VerificationStatus.verified;

        /// <summary>
        /// 0 when there is no user. A value of exactly 1 selects the try-again path for denied
        /// users in both the banner and the tap handler.
        /// </summary>
        public int? VerificationAttempts => CurrentUser != null ? CurrentUser.verification_attempts : 0;

        /// <summary>
        /// error when there is no user, and error makes ApplyVerificationBannerAsync return without
        /// touching the banner.
        /// </summary>
        public OnboardingStatus OnboardingStatus => CurrentUser?.onboarding_status ?? OnboardingStatus.error;

        public bool IsProfileOptionalComplete

        {
            get
            {
                // True when the list of missing optional profile fields is null or empty. False
                // sends ApplyEmptyStateAsync to the profile empty state.
                return CurrentUser.profile?.completion_optional_missing == null || !CurrentUser.profile.completion_optional_missing.Any();
            }
        }

        public VerifyBanner VerifyBanner
        {
            get
            {
                return _verifyBanner;
            }
            set
            {
                SetProperty(ref _verifyBanner, value);
            }
        }

        /// <summary>
        /// True while the GetVerifiedPopup is being shown from
        /// ShowGetVerifiedPopupIfNecessaryAsync; OnVerifyTappedAsync clears it when the popup's
        /// after-close command fires.
        /// </summary>
        public bool IsShowingVerificationPromptModal
        {
            get
            {
                return _isShowingVerificationPromptModal;
            }
            set
            {
                SetProperty(ref _isShowingVerificationPromptModal, value);
            }
        }

        public bool AllowMissionRefresh
        {
            get
            {
                return _allowMissionRefresh;
            }
            set
            {
                SetProperty(ref _allowMissionRefresh, value);
            }
        }

        /// <summary>
        /// Set in OnInit to the ColorBlue resource, or to a literal fallback when that resource is
        /// missing.
        /// </summary>
        public Color CancelledTileColor
        {
            get
            {
                return _cancelledTileColor;
            }
            set
            {
                SetProperty(ref _cancelledTileColor, value);
            }
        }
        #endregion

        /// <summary>
        /// The feature flags are evaluated on every read. OnFeaturesUpdated raises change
        /// notifications only for the holiday and spring themes, so bound UI sees a new value for
        /// those two as soon as the flag message arrives.
        /// </summary>
        public bool IsHolidayThemeEnabled => API.AppFeatureFlagService.IsFeatureEnabled(AppFeature.HolidayTheme);

        public bool IsSpringThemeEnabled => API.AppFeatureFlagService.IsFeatureEnabled(AppFeature.SpringTheme);

        public bool IsSummerThemeEnabled => API.AppFeatureFlagService.IsFeatureEnabled(AppFeature.SummerTheme);

        public bool IsFallThemeEnabledWeek1 => API.AppFeatureFlagService.IsFeatureEnabled(AppFeature.FallThemeWeek1);

        public bool IsFallThemeEnabledWeek2 => API.AppFeatureFlagService.IsFeatureEnabled(AppFeature.FallThemeWeek2);

        /// <summary>
        /// Together with IsChallengeStreaksEnabled, this decides in
        /// ApplyChallengesPillProgressAsync whether the challenges pill can show at all; with both
        /// off it stays hidden.
        /// </summary>
        public bool IsChallengeMissionsEnabled => API.AppFeatureFlagService.IsFeatureEnabled(AppFeature.ChallengeMissions);

        public bool IsChallengeStreaksEnabled => API.AppFeatureFlagService.IsFeatureEnabled(AppFeature.StreakChallenges);

        #endregion

        #region Command

        private IAsyncRelayCommand _logoTappedCommand;

        public IAsyncRelayCommand LogoTappedCommand => _logoTappedCommand ??= new AsyncRelayCommand(OnLogoTappedAsync);

        protected Task OnLogoTappedAsync()
        {
            return ExecuteMethodAsync(nameof(OnLogoTappedAsync), async () =>
            {
            });
        }

        #region Switch Tab
        private Command _switchTabCommand;

        /// <summary>
        /// Built lazily as a generic Command so that the bound DashboardItemKind reaches SwitchTab.
        /// The tab items and the tap on the reward-goal bottom text both bind to it.
        /// </summary>
        public Command SwitchTabCommand => _switchTabCommand ??= new Command<DashboardItemKind>(SwitchTab);

        /// <summary>
        /// Casts the kind to an int and uses it both as the TabNumber to select and as the list
        /// index. This works only while each kind's integer value equals the TabNumber and list
        /// position that OnInit gives that kind.
        /// </summary>
        public void SwitchTab(DashboardItemKind dashboardItemKind)
        {
            ExecuteMethod(nameof(SwitchTab), () =>
            {
                ChangeActiveTab((int)dashboardItemKind);
                CurrentPagePosition = (int)dashboardItemKind;
            });
        }

        #endregion

        #region Show/CloseChallengesModalCommand

        private Command _showChallengesModalCommand;

        public Command ShowChallengesModalCommand => _showChallengesModalCommand ??= new Command(ShowChallengesModal);

        /// <summary>
        /// Opens the challenges modal, closes any tile tooltip, then sends one analytics event per
        /// challenge in the pill.
        /// </summary>
        protected void ShowChallengesModal()
        {
            ExecuteMethod(nameof(ShowChallengesModal), () =>
            {
                // Setting this first disables every tab through ApplyTabChanges and opens the
                // modal before any analytics work.
                ShouldShowChallengesModal = true;
                GameboardViewModel.Visual?.CloseTileTooltip();
                // Analytics runs in its own try block, so a failure there is logged while the
                // modal stays open.
                try
                {
                    if(ChallengePillProgressData?.Challenges != null)
                    {
                        foreach(var c in ChallengePillProgressData.Challenges)
                        {
                            // Status precedence: awarded wins over completed, and anything else is
                            // reported as started.
                            var status = "started";
                            if(c.IsAwarded())
                                status = "awarded";
                            else if (c.IsCompleted())
                                status = "completed";
                            API.SegmentAnalytics.TrackChallengePillTapped(c.UserTrackChallenge, status);
                        }
                    }
                }
                catch(Exception ex)
                {
                    API.Logger.LogError(nameof(ShowChallengesModal), ex);
                }
            });
        }

        private Command _closeChallengesModalCommand;

        public Command CloseChallengesModalCommand => _closeChallengesModalCommand ??= new Command(CloseChallengesModal);

        /// <summary>
        /// Closing re-enables the tabs only if the reward-goal modal is not also open, because
        /// ApplyTabChanges checks both flags.
        /// </summary>
        public void CloseChallengesModal()
        {
            ExecuteMethod(nameof(CloseChallengesModal), () =>
            {
                ShouldShowChallengesModal = false;
            });
        }

        #endregion

        #region Show/CloseRewardGoalModalCommand

        private IAsyncRelayCommand _showRewardGoalModalCommand;

        public IAsyncRelayCommand ShowRewardGoalModalCommand => _showRewardGoalModalCommand ??= new AsyncRelayCommand(ShowRewardGoalModalAsync);

        /// <summary>
        /// Opens the reward-goal modal, loading the goal first if no item exists yet, and tracks
        /// the pill tap with the item's current points.
        /// </summary>
        protected Task ShowRewardGoalModalAsync()
        {
            return ExecuteMethodAsync(nameof(ShowRewardGoalModalAsync), async () =>
            {
                GameboardViewModel.Visual?.CloseTileTooltip();
                // A forced refresh happens only when no item exists. The progress pill is then
                // refreshed from the new item before the modal opens.
                if (RewardGoalFragmentItem == null)
                {
                    await GetRewardGoalDataAsync(true);
                    ApplyPointsProgress();
                }
                ShouldShowRewardGoalModal = true;
                // The load can still leave the item null when there is no goal data or no current
                // user. In that case the modal still opens, and only an error is logged instead of
                // the analytics event.
                if (RewardGoalFragmentItem != null)
                {
                    API.SegmentAnalytics.TrackPointsPillTapped(RewardGoalFragmentItem.UserTrackRewardGoal, RewardGoalFragmentItem.CurrentPoints);
                }
                else
                {
                    LogError(new ApplicationException("RewardGoalFragmentItem is null when it shouldn't"), "DashboardViewModel.ShowRewardGoalModalAsync");
                }
            });
        }

        private Command _closeRewardGoalModalCommand;

        public Command CloseRewardGoalModalCommand => _closeRewardGoalModalCommand ??= new Command(CloseRewardGoalModal);

        protected void CloseRewardGoalModal()
        {
            ExecuteMethod(nameof(CloseRewardGoalModal), () =>
            {
                ShouldShowRewardGoalModal = false;
            });
        }

        #endregion

        #region OnVerifyTappedCommand

        private IAsyncRelayCommand _onVerifyTappedCommand;

        public IAsyncRelayCommand OnVerifyTappedCommand => _onVerifyTappedCommand ??= new AsyncRelayCommand(OnVerifyTappedAsync);

        /// <summary>
        /// Bound both to the verification banner and to the GetVerifiedPopup's after-close command,
        /// so it dispatches on the current status wherever it is triggered.
        /// </summary>
        public Task OnVerifyTappedAsync()
        {
            return ExecuteMethodAsync(nameof(OnVerifyTappedAsync), async () =>
            {
                // Clearing this first also covers the case where this runs as the
                // GetVerifiedPopup's after-close command.
                IsShowingVerificationPromptModal = false;

                // Any status without a case here, such as approved or verified, does nothing.
                switch (VerificationStatus)
                {
                    case VerificationStatus.failed:
                    // this is if they've verified after previously timing out
                    case VerificationStatus.timed_out:
                        await GameboardViewModel.Visual.AnimateVerifyBannerDisappearAsync();
                        VerifyBanner.IsVisible = false;
                        // Failed and timed-out users get the banner hidden and disabled.
                        // ApplyVerificationBannerAsync sets IsDisabled back to false on its next
                        // status change.
                        VerifyBanner.IsDisabled = true;
                        break;
                    case VerificationStatus.denied:
                        // A first denial (attempts exactly 1) gets another reCAPTCHA try. Any
                        // other count, including 0 or null, goes to support.
                        if (VerificationAttempts == 1)
                        {
                            await NavigateToReCaptchaVerificationAsync();
                        }
                        else
                        {
                            await NavigateToVerificationSupportAsync();
                        }
                        break;
                    case VerificationStatus.review:
                        await NavigateToVerificationSupportAsync();
                        break;
                    case VerificationStatus.pending:
                    case VerificationStatus.questioned:
                        await NavigateToReCaptchaVerificationAsync();
                        break;
                }
            });
        }

        #endregion OnVerifyTappedCommand

        #region CloseTileTooltipCommand

        private Command _closeTileTooltipCommand;

        public Command CloseTileTooltipCommand => _closeTileTooltipCommand ??= new Command(CloseTileTooltip);

        /// <summary>
        /// Closes the tile tooltip and records a tooltip modal event with the tooltip title. It is
        /// the same event ProcessTileTooltipMissionIfNecessary sends on showing, here with the
        /// extra true argument.
        /// </summary>
        public void CloseTileTooltip()
        {
            ExecuteMethod(nameof(CloseTileTooltip), () =>
            {
                GameboardViewModel.Visual?.CloseTileTooltip();
                API.SegmentAnalytics.TrackModalViewed("tooltip", Text_TileTooltipTitle, true);
            });
        }
        #endregion CloseTileTooltipCommand

        #endregion Command

        #region Methods

        /// <summary>
        /// Builds the page state once per init: the pill data objects, message subscriptions,
        /// fragment view models and the four tab items. It then kicks off the empty state and
        /// points progress.
        /// </summary>
        public override void OnInit()
        {
            ExecuteMethod(nameof(OnInit), () =>
            {
                base.OnInit();

                // Each init starts on the first tab, whatever was selected before.
                if (CurrentPagePosition != 0)
                {
                    CurrentPagePosition = 0;
                }

                // With no current user the tab list is cleared and everything else is skipped. The
                // fragment view models, banner and pill data then stay unset.
                if (CurrentUser == null)
                {
                    DashboardItems = null;
                    return;
                }

                ChallengePillProgressData = new ChallengePillProgressData();

                // Get colors
                _colorBlue = ResourcesUtility.GetColorResource("ColorBlue", Color.FromArgb("#3589F9"));
                // _colorBlue is read only here, so the cancelled-tile colour follows the ColorBlue
                // resource.
                CancelledTileColor = _colorBlue;

                // Set Variables
                _hasWaitedToUpdateUser = true;

                // Messaging Registration
                Messaging.Register<FeatureFlagChangedMessage>(this, OnFeaturesUpdated);
                // FeatureFlagChanged, MissionCompleted and AllPopupsShown are subscribed here once
                // per init. The other handlers are subscribed in OnAppearing.
                Messaging.Register<MissionCompletedMessage>(this, OnMissionCompleted);
                Messaging.Register<AllPopupsShownMessage>(this, OnAllPopupsShownAsync);

                // A banner tap routes to OnVerifyTappedCommand, which dispatches on the
                // verification status at tap time.
                VerifyBanner = new VerifyBanner
                {
                    TapCommand = OnVerifyTappedCommand
                };

                // A tap on the points pill opens the reward-goal modal through the same command
                // the view binds.
                PointsPillProgressData = new PointsPillProgressData
                {
                    TapCommand = ShowRewardGoalModalCommand
                };

                StreaksProgressData = new StreaksProgressData
                {
                };

                HasConnectionError = false;

                // The fragments receive Navigation, the current Visual and this view model at this
                // moment. They are rebuilt on every init, and the tab items below point at these
                // new instances.
                GameboardViewModel = new GameboardViewModel(Navigation, Visual, this);
                RedeemViewModel = new RedeemViewModel(Navigation, Visual, this);
                SettingsDashboardViewModel = new SettingsDashboardViewModel(Navigation, this);
                EmptyStateViewModel = new DashboardEmptyStateViewModel(Navigation, this);
                ToDoViewModel = new ToDoViewModel(Navigation, Visual, this);

                // Each tab's TabNumber equals its position in the list built below, and only this
                // first tab starts selected (opacity 1). ChangeActiveTab and CurrentDashboardItem
                // both depend on that match.
                var tabOne = new DashboardItem
                {
                    Kind = DashboardItemKind.Gameboard,
                    TabName = Text_Play_Title,
                    TabNumber = 0,
                    SelectionOpacity = 1,
                    FontIcon = ObveTixIcons.Apps,
                    AutomationID = Obvetix.Native.UITests.Data.Automation.DashboardPage_ActionsTab,
                    IsEnabled = true,
                    ChangeTabCommand = SwitchTabCommand,
                    DashboardViewModel = this,
                    GameboardViewModel = GameboardViewModel,
                    EmptyStateViewModel = EmptyStateViewModel
                };

                var tabTwo = new DashboardItem
                {
                    Kind = DashboardItemKind.ToDo,
                    TabName = Text_InProgress_Title,
                    TabNumber = 1,
                    SelectionOpacity = 0,
                    ChangeTabCommand = SwitchTabCommand,
                    FontIcon = ObveTixIcons.Redo,
                    AutomationID = Obvetix.Native.UITests.Data.Automation.DashboardPage_InProgressTab,
                    IsEnabled = true,
                    DashboardViewModel = this,
                    ToDoViewModel = ToDoViewModel
                };

                var tabThree = new DashboardItem
                {
                    Kind = DashboardItemKind.Rewards,
                    TabName = Text_Redeem_Title,
                    TabNumber = 2,
                    SelectionOpacity = 0,
                    ChangeTabCommand = SwitchTabCommand,
                    FontIcon = ObveTixIcons.Gift,
                    AutomationID = Obvetix.Native.UITests.Data.Automation.DashboardPage_RewardsTab,
                    IsEnabled = true,
                    DashboardViewModel = this,
                    RedeemViewModel = RedeemViewModel
                };

                // The settings item is fourth in the list and carries TabNumber 3, matching its
                // index.
                var tabFive = new DashboardItem
                {
                    Kind = DashboardItemKind.Settings,
                    TabName = Text_Profile_Title,
                    TabNumber = 3,
                    SelectionOpacity = 0,
                    ChangeTabCommand = SwitchTabCommand,
                    FontIcon = ObveTixIcons.UserCircle,
                    AutomationID = Obvetix.Native.UITests.Data.Automation.DashboardPage_SettingsTab,
                    IsEnabled = true,
                    DashboardViewModel = this,
                    SettingsDashboardViewModel = SettingsDashboardViewModel
                };

                var templateDashboardItems = new List<DashboardItem>() { tabOne, tabTwo, tabThree, tabFive };

                DashboardItems = new ObservableCollection<DashboardItem>(templateDashboardItems);

                // Seeding approved means ApplyVerificationBannerAsync only acts once the user's
                // status differs from approved.
                PreviousVerificationStatus = VerificationStatus.approved;

                // Started without waiting because it awaits the platform's push-permission check.
                // The points progress below runs right away, before any reward goal has loaded, so
                // it hides the progress.
                ApplyEmptyStateAsync().SafeFireAndForget();

                ApplyPointsProgress();

                // Only a strict true arms the welcome popup; a null Parameter or false leaves it
                // off.
                _showWelcomePopup = Parameter?.IsNewUserFromRegistration == true;

                // A user who is already logged in gets the page prepared for the loading animation
                // that OnAppearing later starts.
                if (Parameter?.IsAlreadyLoggedIn == true)
                {
                    Visual?.InitializePageForLoadingAnimation();
                }
            });
        }

        protected override List<I18NTokenSection> GetLanguageSections()
        {
            // Language sections this page asks the base class to load: dashboard, permissions and
            // redeem.
            return ExecuteFunction(nameof(GetLanguageSections), () =>
            {
                return new List<I18NTokenSection>()
                {
                    I18NTokenSection.dashboard,
                    I18NTokenSection.permissions,
                    I18NTokenSection.redeem
                };
            });
        }

        /// <summary>
        /// When connectivity returns, the base handling runs first, and then only the active tab is
        /// reloaded; the Settings tab needs nothing.
        /// </summary>
        protected override async Task RespondToConnectivityRestoredAsync()
        {
            await ExecuteMethodAsync(nameof(RespondToConnectivityRestoredAsync), async () =>
            {
                await base.RespondToConnectivityRestoredAsync();

                switch (CurrentDashboardItem.Kind)
                {
                    case DashboardItemKind.Gameboard:
                        // The board flags are reset so the fragment shows loading, not stale tiles
                        // or an empty state, while OnAppearedInTab(false) reloads it.
                        GameboardViewModel.HasBoardContent = false;
                        GameboardViewModel.IsEmpty = false;
                        GameboardViewModel.IsLoading = true;

                        await GameboardViewModel.OnAppearedInTab(false);
                        RedeemViewModel.OnDisappearInTab();
                        break;
                    case DashboardItemKind.ToDo:
                        ToDoViewModel.OnAppearInTab();
                        RedeemViewModel.OnDisappearInTab();
                        break;
                    case DashboardItemKind.Rewards:
                        await RedeemViewModel.OnAppearInTabAsync();
                        break;
                    case DashboardItemKind.Settings:
                        {
                            break;
                        }
                }
            });
        }

        /// <summary>
        /// On loss, the base handling runs, then the board is marked as not initialised and no
        /// longer loading, and the logo visibility is refreshed.
        /// </summary>
        protected override async Task RespondToConnectivityLostAsync()
        {
            await ExecuteMethodAsync(nameof(RespondToConnectivityLostAsync), async () =>
            {
                await base.RespondToConnectivityLostAsync();

                GameboardViewModel.TilesInitialized = false;
                GameboardViewModel.IsLoading = false;
                Visual?.UpdateMainLogoVisibility();
            });
        }
        /// <summary>
        /// The override returns void, so the async body is started and its task discarded; callers
        /// cannot wait for the loads below to finish.
        /// </summary>
        public override void OnAppearing()
        {
            _ = ExecuteMethodAsync(nameof(OnAppearing), async () =>
            {
                base.OnAppearing();

                // A logged-in resume plays the bottom bar and logo animation before anything else
                // on this path.
                if (Parameter.IsAlreadyLoggedIn)
                {
                    if (Visual != null)
                    {
                        await Visual.StartBottomBarAndLogoAnimationIfNecessaryAsync();
                    }
                }

                // The user refresh is started without waiting, so the steps below read whatever
                // CurrentUser holds now.
                API.Application.UserProtocol.RefreshUserIfRequiredAsync().SafeFireAndForget();

                // These seven subscriptions are registered on every appearance. OnDisappearing
                // unregisters only MissionsRetrievedMessage.
                Messaging.Register<PointsChangedMessage>(this, OnPointsChangedAsync);
                Messaging.Register<MissionsRetrievedMessage>(this, OnMissionsRetrievedAsync);
                Messaging.Register<ActiveTilesCountChangedMessage>(this, OnActiveTilesCountChanged);
                Messaging.Register<RewardGoalRedeemedMessage>(this, OnRewardGoalRedeemedAsync);
                Messaging.Register<RewardGoalSetMessage>(this, OnRewardGoalSetAsync);
                Messaging.Register<RewardGoalRemovedMessage>(this, OnRewardGoalRemovedAsync);
                Messaging.Register<ChallengeStartedMessage>(this, OnChallengeStartedAsync);

                // Offline goes through the same path as a lost-connection event; online clears any
                // earlier connection error.
                if (!API.Application.NetworkProtocol.IsConnectedToInternet())
                {
                    await RespondToConnectivityLostAsync();
                }
                else
                {
                    HasConnectionError = false;
                }


                if (CurrentDashboardItem != null)
                {
                    switch (CurrentDashboardItem.Kind)
                    {
                        case DashboardItemKind.Settings:
                            {
                                break;
                            }
                        case DashboardItemKind.Gameboard:
                            {
                                GameboardViewModel.OnAppearing();
                                // The Gameboard tab also refreshes the user, the empty state and
                                // the verification banner, without waiting.
                                ApplyUserStatusDependentUIAsync().SafeFireAndForget();
                                RedeemViewModel.OnDisappearInTab();
                                break;
                            }
                        case DashboardItemKind.ToDo:
                            ToDoViewModel.OnAppearInTab();
                            RedeemViewModel.OnDisappearInTab();
                            break;
                        case DashboardItemKind.Rewards:
                            RedeemViewModel.OnAppearInTabAsync().SafeFireAndForget();
                            break;
                    }
                }
                // Points and the In Progress notification dot are refreshed whichever tab is
                // showing.
                ApplyVisualPoints();
                ApplyNotificationDots();

                // The welcome popup is awaited, so the data loads below wait until it returns. The
                // flag is then cleared so it is not shown again on later appearances.
                if (_showWelcomePopup)
                {
                    await Navigation.ShowModalAsync<WelcomePopup>(true);
                    _showWelcomePopup = false;
                }

                // The three loads run concurrently. ApplyPointsProgress is chained onto the reward
                // load alone, and the challenges pill is evaluated only after all three finish
                // because it reads the merged challenge list.
                Task rewardTask = GetRewardGoalDataAsync(false).ContinueWith(_ =>
                {
                    ApplyPointsProgress();
                });
                Task challengeTask = GetChallengeDataAsync();
                Task streakInfiniteChallengeTask = GetStreakInfiniteChallengeDataAsync();

                await Task.WhenAll(rewardTask, challengeTask, streakInfiniteChallengeTask);

                await ApplyChallengesPillProgressAsync();
            });
        }

        /// <summary>
        /// Runs the base handling and drops only the missions-retrieved subscription; the other
        /// message subscriptions remain registered.
        /// </summary>
        public override void OnDisappearing()
        {
            ExecuteMethod(nameof(OnDisappearing), () =>
            {
                base.OnDisappearing();
                Messaging.Unregister<MissionsRetrievedMessage>(this);
            });
        }

        /// <summary>
        /// Shows the dot on the In Progress tab whenever at least one mission is in progress. For
        /// example, 2 active missions give a dot, and 0 removes it.
        /// </summary>
        protected void ApplyNotificationDots()
        {
            ExecuteMethod(nameof(ApplyNotificationDots), () =>
            {
                var activeMissionCount = API.Application.MissionProtocol.GetMissionsInProgress().Count;
                var hasMissionInProgress = activeMissionCount > 0;
                ApplyToDoTabNotificationDot(hasMissionInProgress);
            });
        }

        /// <summary>
        /// Every tab is enabled only when neither modal is open. For example, opening the
        /// challenges modal sets IsEnabled false on all four tabs until both modals are closed.
        /// </summary>
        private void ApplyTabChanges()
        {
            ExecuteMethod(nameof(ApplyTabChanges), () =>
            {
                foreach (DashboardItem eachTab in _dashboardItems)
                    eachTab.IsEnabled = !ShouldShowChallengesModal && !ShouldShowRewardGoalModal;
            });
        }

        private void ApplyToDoTabNotificationDot(bool hasDot)
        {
            ExecuteMethod(nameof(ApplyToDoTabNotificationDot), () =>
            {
                var tab = _dashboardItems.FirstOrDefault(t => t.Kind == DashboardItemKind.ToDo);
                if (tab != null)
                {
                    tab.HasNotificationDot = hasDot;
                }
            });
        }

        /// <summary>
        /// Selects the tab whose TabNumber equals index, refreshes the logo visibility, and wakes
        /// the fragment for the new tab's kind, putting the Redeem fragment to sleep when leaving
        /// it.
        /// </summary>
        private void ChangeActiveTab(int index)
        {
            ExecuteMethod(nameof(ChangeActiveTab), () =>
            {
                GameboardViewModel.Visual?.CloseTileTooltip();
                CurrentPagePosition = index;

                // Iterate through each tab and set its selection state
                foreach (var tab in _dashboardItems)
                    tab.SelectionOpacity = (tab.TabNumber == index ? 1 : 0);

                // Read after the position change. An index outside the list gives null and skips
                // the per-tab work, although the selection opacities have already been set.
                var currentItem = CurrentDashboardItem;
                if (currentItem != null)
                {
                    Visual?.UpdateMainLogoVisibility();

                    switch (currentItem.Kind)
                    {
                        case DashboardItemKind.Gameboard:
                        {
                            // After the board reloads, this continuation counts the playable tiles
                            // and sends a dashboard-viewed event. It runs as a continuation, not
                            // on the calling path, so the tab switch does not wait for it.
                            GameboardViewModel.OnAppearedInTab(false).ContinueWith(_ =>
                            {
                                var remainingTiles = 0;
                                if (GameboardViewModel.AllTiles != null)
                                {
                                    // A tile counts as remaining when it is visible, not blank and
                                    // not complete. For example, 9 visible tiles with 3 complete
                                    // and 1 blank give 5.
                                    remainingTiles = GameboardViewModel.AllTiles.Count(x => !x.Complete && !x.Blank && x.IsVisible);
                                }

                                if (remainingTiles > 0)
                                {
                                    var visibleTiles = GameboardViewModel.AllTiles?
                                                .Where(t => !t.Complete && !t.Blank && t.IsVisible)
                                                .ToList();

                                    API.Application.MissionProtocol.GetAvailableApiMissionsCountAsync().ContinueWith(task =>
                                    {
                                        var apiMissionsCount = task.Result;
                                        var totalWeightedTileMissions = API.Application.MissionProtocol.GetTotalWeightedTileMissions(visibleTiles);

                                        API.SegmentAnalytics.TrackDashboardViewed(remainingTiles, "", apiMissionsCount, visibleTiles, totalWeightedTileMissions);
                                    });
                                }
                                else
                                {
                                    // With no remaining tiles the event reports 0 and the
                                    // empty-state message instead of the tile list and weighted
                                    // mission total.
                                    API.Application.MissionProtocol.GetAvailableApiMissionsCountAsync().ContinueWith(task =>
                                    {
                                        var apiMissionsCount = task.Result;
                                        API.SegmentAnalytics.TrackDashboardViewed(0, EmptyStateViewModel.EmptyDashboardMessage, apiMissionsCount);
                                    });
                                }
                            }); // End OnAppearedInTab

                            // Leaving for the board puts the Redeem fragment to sleep, then
                            // refreshes the user-dependent UI without waiting.
                            RedeemViewModel.OnDisappearInTab();
                            ApplyUserStatusDependentUIAsync().SafeFireAndForget();
                            break;
                        }
                        case DashboardItemKind.ToDo:
                        {
                            RedeemViewModel.OnDisappearInTab();
                            ToDoViewModel.OnAppearInTab();
                            break;
                        }
                        case DashboardItemKind.Rewards:
                        {
                            // The Rewards fragment loads without waiting, so the tab switch
                            // returns at once.
                            RedeemViewModel.OnAppearInTabAsync().SafeFireAndForget();
                            break;
                        }
                        case DashboardItemKind.Settings:
                        {
                            SettingsDashboardViewModel.OnAppearInTab();
                            break;
                        }
                    }
                }
            });
        }

        public Task ShowSummerThemePopupIfNecessaryAsync()
        {
            return ExecuteMethodAsync(nameof(ShowSummerThemePopupIfNecessaryAsync), async () =>
            {
            });
        }

        /// <summary>
        /// The order matters: the user refresh is awaited first, so the empty state and the
        /// verification banner are chosen from the newest user data.
        /// </summary>
        protected Task ApplyUserStatusDependentUIAsync()
        {
            return ExecuteMethodAsync(nameof(ApplyUserStatusDependentUIAsync), async () =>
            {
                // Have to re-retrieve user data the first time in case the deeplink changed it remotely
                await EnsureUserUpToDateAsync();
                await ApplyEmptyStateAsync();
                await ApplyVerificationBannerAsync();
            });
        }

        /// <summary>
        /// Throttles refreshes. A call refreshes only while the gate is open, then closes it until
        /// five seconds after that refresh finished. For example, calls at 0 s and 2 s refresh
        /// once, and a call at 6 s refreshes again.
        /// </summary>
        protected Task EnsureUserUpToDateAsync()
        {
            return ExecuteMethodAsync(nameof(EnsureUserUpToDateAsync), async () =>
            {
                if (_hasWaitedToUpdateUser)
                {
                    await API.Application.UserProtocol.RefreshUserIfRequiredAsync();
                    _hasWaitedToUpdateUser = false;
                    WaitForUpdateToUserAsync().SafeFireAndForget();
                }
            });
        }

        /// <summary>
        /// Reopens the EnsureUserUpToDateAsync gate after a fixed 5 000 ms delay.
        /// </summary>
        protected Task WaitForUpdateToUserAsync()
        {
            return ExecuteMethodAsync(nameof(WaitForUpdateToUserAsync), async () =>
            {
                await Task.Delay(5 * 1000);
                _hasWaitedToUpdateUser = true;
            });
        }

        /// <summary>
        /// Picks one empty state in priority order: push prompt, verify, profile (these three only
        /// for users past onboarding and tutorial), then in-progress missions, then rewards or
        /// generic. A later state is reached only when every earlier check falls through.
        /// </summary>
        public Task ApplyEmptyStateAsync()
        {
            return ExecuteMethodAsync(nameof(ApplyEmptyStateAsync), async () =>
            {
                var user = CurrentUser;
                if (user != null && !user.IsUserOnboardingOrTutorial())
                {
                    // Users past onboarding and the tutorial have the initial dashboard animations
                    // marked complete before any state is chosen.
                    GameboardViewModel.InitialDashboardAnimationsComplete = true;
                    var hasPushPermissions = await API.ViewPlatform.HasPushNotificationPermissionsAsync();
                    var hasPromptedForPush = AppPreferencesUtility.HasPromptedForPushNotifications();
                    // The push state is used only when permission is missing and the user has
                    // never been prompted; once prompted, the user falls through to the next
                    // checks.
                    if (!hasPushPermissions && !hasPromptedForPush)
                    {
                        await EmptyStateViewModel.ApplyVisualsForEmptyStateAsync(DashboardEmptyState.push_notifications);
                        return;
                    }
                    else if (user.verification_status == VerificationStatus.pending
                        || user.verification_status == VerificationStatus.unverified
                        || user.verification_status == VerificationStatus.questioned)
                    {
                        await EmptyStateViewModel.ApplyVisualsForEmptyStateAsync(DashboardEmptyState.verify);
                        return;
                    }
                    else if (!IsProfileOptionalComplete)
                    {
                        await EmptyStateViewModel.ApplyVisualsForEmptyStateAsync(DashboardEmptyState.profile);
                        return;
                    }
                }

                // A null mission list counts as zero, so it falls through to the rewards check.
                var ongoingMissionsCount = API.Application.MissionProtocol.GetMissionsInProgress()?.Count ?? 0;
                if (ongoingMissionsCount > 0)
                {
                    await EmptyStateViewModel.ApplyVisualsForEmptyStateAsync(DashboardEmptyState.inprogress_missions);
                    return;
                }

                // While there is a connection error, nothing is applied and the previous empty
                // state stays on screen.
                if (!HasConnectionError)
                {
                    var rewardResult = await API.Application.UserProtocol.GetUserRewardsAsync(1);
                    var state = DashboardEmptyState.generic;
                    // A successful rewards call selects the rewards state; any failure falls back
                    // to generic.
                    if (rewardResult.IsSuccessResult())
                    {
                        state = DashboardEmptyState.rewards;
                    }

                    await EmptyStateViewModel.ApplyVisualsForEmptyStateAsync(state);
                }
            });
        }

        /// <summary>
        /// Shows the user's point total on the dashboard, animated, then confirms the final value
        /// and refreshes the reward-goal progress. It does nothing without a current user.
        /// </summary>
        protected void ApplyVisualPoints()
        {
            ExecuteMethodOrSkip(nameof(ApplyVisualPoints), () =>
            {
                var user = CurrentUser;

                if (user == null)
                {
                    return;
                }

                var points = user.total_points;

                // Tutorial-eligible users see their tutorial points instead of their total points.
                if (user.tutorial_status == TutorialStatus.eligible)
                {
                    points = user.tutorial_points;
                }

                // The animation and the delayed set below both start without waiting; the delayed
                // set makes sure the final number is shown after the animation begins.
                Visual.AnimateDashboardPointsAsync(points).SafeFireAndForget();

                EnsurePointsSetAsync(points).SafeFireAndForget();

                ApplyPointsProgress();
            });
        }

        /// <summary>
        /// Waits 150 ms and then sets the points on the main thread, because Visual is a UI object.
        /// </summary>
        protected Task EnsurePointsSetAsync(int points)
        {
            return ExecuteMethodAsync(nameof(EnsurePointsSetAsync), async () =>
            {
                await Task.Delay(150);

                BeginInvokeOnMainThread(() =>
                {
                    Visual.EnsurePointsSet(points);
                });
            });
        }

        /// <summary>
        /// Shows the points pill progress only when a reward goal exists and is not complete, as
        /// the fraction of goal points already earned.
        /// </summary>
        protected void ApplyPointsProgress()
        {
            ExecuteMethod(nameof(ApplyPointsProgress), () =>
            {
                if (RewardGoalFragmentItem?.UserTrackRewardGoal == null || RewardGoalFragmentItem?.UserTrackRewardGoal.user_reward_goal_status == UserRewardGoalStatus.complete)
                {
                    PointsPillProgressData.ShouldShowProgress = false;
                    return;
                }

                PointsPillProgressData.ShouldShowProgress = true;
                // The float casts avoid integer division. For example, 300 of 1200 points gives
                // 0.25; under float rules a zero GoalPoints gives Infinity, or NaN when
                // CurrentPoints is also 0.
                float progress = ((float)RewardGoalFragmentItem.CurrentPoints / (float)RewardGoalFragmentItem.GoalPoints);
                PointsPillProgressData.PercentToNextReward = progress;
                PointsPillProgressData.ProgressColor = ResourcesUtility.GetColorResource("PointsProgressBlue", Color.FromRgb(53, 137, 249));
            });
        }

        /// <summary>
        /// Starts reCAPTCHA verification when phone verification is not required. Otherwise the
        /// board is cleared and the verify empty state is shown.
        /// </summary>
        public Task NavigateToReCaptchaVerificationAsync()
        {
            return ExecuteMethodAsync(nameof(NavigateToReCaptchaVerificationAsync), async () =>
            {
                var user = CurrentUser;
                if (!user.RequiresPhoneVerification())
                {
                    // The subscription is made before navigating, so OnVerificationComplete can
                    // react when the reCAPTCHA page reports back.
                    Messaging.Register<VerificationCompletedMessage>(this, OnVerificationComplete, true);
                    await GameboardViewModel.Visual.AnimateVerifyBannerDisappearAsync();
                    VerifyBanner.IsVisible = false;

                    var parameters = new ReCaptchaParameters
                    {
                        DashboardViewModel = this,
                        Origination = VerificationOrigination.Dashboard
                    };
                    await Navigation.GoToAsync<ReCaptchaPage, ReCaptchaParameters>(parameters, true);
                }
                else
                {
                    // Phone verification is handled by clearing the board and showing the verify
                    // empty state instead of the reCAPTCHA page. AllTiles is dropped only after
                    // that state is applied.
                    GameboardViewModel.HasBoardContent = false;
                    GameboardViewModel.TilesInitialized = false;
                    GameboardViewModel.IsEmpty = true;

                    await EmptyStateViewModel.ApplyVisualsForEmptyStateAsync(DashboardEmptyState.verify);
                    GameboardViewModel.AllTiles = null;
                }
            });
        }

        /// <summary>
        /// Returns the tile that holds missionID, assigning one if needed. The search runs in this
        /// order: a tile already holding the mission, an empty tile, then a first incomplete tile;
        /// any new assignment is saved through the tile protocol.
        /// </summary>
        public Tile AssignMissionToTile(Guid missionID, bool isForTooltip = false)
        {
            return ExecuteFunction(nameof(AssignMissionToTile), () =>
            {
                var tileProtocol = API.Application.TileProtocol;

                var tiles = GameboardViewModel.AllTiles;
                // A tile that already holds the mission is returned as is, without calling
                // UpdateTile.
                var tileContainer = tiles.FirstOrDefault(t => t.mission_id == missionID);
                if (tileContainer == null)
                {
                    // Check for empty tile
                    tileContainer = tiles.FirstOrDefault(t => t.mission_id == null);

                    // For tooltips, a preferred position overrides the empty tile just found, and
                    // any mission that tile held is replaced by missionID.
                    if (isForTooltip)
                    {
                        // Prefer a visible, incomplete tile in one of these positions
                        if (GameboardViewModel.Visual is PlayFragment playFragment)
                        {
                            // Positions are tried in the order 7, 4, 1. Fragments holds weak
                            // references, so a fragment that is no longer alive is skipped.
                            var mysteryPositions = new List<int>() { 7, 4, 1 };
                            foreach (var position in mysteryPositions)
                            {
                                if (playFragment.Fragments.ContainsKey(position) &&
                                    playFragment.Fragments[position].TryGetTarget(out var tileFrag) &&
                                    tileFrag.Tile.IsVisible && !tileFrag.Tile.Blank && !tileFrag.Tile.Complete)
                                {
                                    tileContainer = tileFrag.Tile;
                                    break;
                                }
                            }
                        }
                    }

                    if (tileContainer == null)
                    {
                        // If we still don't have one, then look for the first incomplete tile
                        var tile = tiles.FirstOrDefault(t => !t.Complete);
                        // The last fallback takes the first incomplete tile even if it holds
                        // another mission. For example, with tiles 0 to 2 complete and tile 3 not,
                        // tile 3 is taken; with every tile complete, null is returned.
                        if (tile != null)
                        {
                            tile.mission_id = missionID;
                            tileProtocol.UpdateTile(tile);
                            return tile;
                        }
                        else
                        {
                            // Return null
                            return null;
                        }
                    }

                    tileContainer.mission_id = missionID;
                    tileProtocol.UpdateTile(tileContainer);
                    return tileContainer;
                }
                return tileContainer;
            });
        }

        /// <summary>
        /// Shows the tile tooltip for the unstarted mission linked to the special tile marked
        /// show_tooltip, at most once per mission. A record stored in app preferences marks the
        /// mission as done.
        /// </summary>
        public void ProcessTileTooltipMissionIfNecessary()
        {
            ExecuteMethod(nameof(ProcessTileTooltipMissionIfNecessary), () =>
            {
                // IsTileTooltipEnabled gates the whole routine; when it is off, this logs and
                // returns before any mission lookup.
                if (!IsTileTooltipEnabled)
                {
                    Logger.LogDebug($"Tile tooltip flag is disabled", nameof(ProcessTileTooltipMissionIfNecessary));
                    return;
                }

                // The candidate must be an unstarted mission whose special tile is the first one
                // flagged show_tooltip.
                var currentMissions = API.Application.MissionProtocol.GetUnstartedMissions();
                var tooltipSpecialTile = API.Application.MissionProtocol.SpecialTileInfos.FirstOrDefault(t => t.show_tooltip);
                if (tooltipSpecialTile == null)
                {
                    Logger.LogDebug($"no tile tooltip special tile found", nameof(ProcessTileTooltipMissionIfNecessary));
                    return;
                }

                var tooltipMission = currentMissions?.FirstOrDefault(m => m.HasSpecialTile && m.SpecialTileID == tooltipSpecialTile.special_tile_id);
                if (tooltipMission == null)
                {
                    Logger.LogDebug($"no tile tooltip mission found", nameof(ProcessTileTooltipMissionIfNecessary));
                    return;
                }

                // A missing preference list is treated as empty.
                var tooltipStorageMissions = Core.AppPreferences.AppPreferencesUtility.GetTileTooltipMissions();
                if (tooltipStorageMissions == null)
                {
                    tooltipStorageMissions = new List<TileTooltipMission>();
                }

                var storageTooltipMission = tooltipStorageMissions.FirstOrDefault(t =>
                    t.MissionID == tooltipMission.mission_id);

                if (storageTooltipMission != null && storageTooltipMission.HasShownTooltip)
                {
                    Logger.LogDebug($"mission has already shown tooltip", nameof(ProcessTileTooltipMissionIfNecessary));
                    return;
                }

                // A new record is added to the in-memory list here, but it is saved only after the
                // tooltip is actually shown, so a failed tile assignment leaves nothing stored.
                if (storageTooltipMission == null)
                {
                    storageTooltipMission = new TileTooltipMission
                    {
                        MissionID = tooltipMission.mission_id
                    };

                    tooltipStorageMissions.Add(storageTooltipMission);
                }

                // The tooltip flag makes AssignMissionToTile prefer a visible, playable tile at
                // positions 7, 4 or 1.
                var tile = AssignMissionToTile(tooltipMission.mission_id, true);
                if (tile == null)
                {
                    Logger.LogDebug($"no available tile found for tooltip", nameof(ProcessTileTooltipMissionIfNecessary));
                    return;
                }

                GameboardViewModel.Visual?.ShowTileTooltip(tile);
                API.SegmentAnalytics.TrackModalViewed("tooltip", Text_TileTooltipTitle);
                // Marking and saving happen after the tooltip is shown, so the same mission never
                // gets the tooltip twice.
                storageTooltipMission.HasShownTooltip = true;
                AppPreferencesUtility.SetTileTooltipMissions(tooltipStorageMissions);

                Logger.LogDebug($"Completed processing", nameof(ProcessTileTooltipMissionIfNecessary));
            });
        }

        /// <summary>
        /// Opens the unstarted mission linked to the special tile marked auto_launch, once per
        /// mission. It runs only when the flag is on and no popup is showing, and is triggered
        /// after all popups have been shown.
        /// </summary>
        public Task ProcessAutoLaunchMissionIfNecessaryAsync()
        {
            return ExecuteMethodAsync(nameof(ProcessAutoLaunchMissionIfNecessaryAsync), async () =>
            {
                if (!IsAutoLaunchMissionEnabled)
                {
                    Logger.LogDebug($"Auto launch flag is disabled", nameof(ProcessAutoLaunchMissionIfNecessaryAsync));
                    return;
                }

                // Check again for safety sake
                if (API.PopupNavigation.PopupStack.Count > 0)
                {
                    Logger.LogDebug($"Popups are showing", nameof(ProcessAutoLaunchMissionIfNecessaryAsync));
                    return;
                }

                // The lookup mirrors the tooltip routine, but keys on auto_launch instead of
                // show_tooltip.
                var currentMissions = API.Application.MissionProtocol.GetUnstartedMissions();
                var autoLaunchSpecialTile = API.Application.MissionProtocol.SpecialTileInfos.FirstOrDefault(t => t.auto_launch);
                if (autoLaunchSpecialTile == null)
                {
                    Logger.LogDebug($"no auto launch special tile found", nameof(ProcessAutoLaunchMissionIfNecessaryAsync));
                    return;
                }

                var autoMission =
                    currentMissions?.FirstOrDefault(m => m.HasSpecialTile && m.SpecialTileID == autoLaunchSpecialTile.special_tile_id);
                if (autoMission == null)
                {
                    Logger.LogDebug($"no auto launch mission found", nameof(ProcessAutoLaunchMissionIfNecessaryAsync));
                    return;
                }

                var autoLaunchStorageMissions = AppPreferencesUtility.GetAutoLaunchMissions();
                if (autoLaunchStorageMissions == null)
                {
                    autoLaunchStorageMissions = new List<AutoLaunchMission>();
                }

                var storageAutoLaunchMission =
                    autoLaunchStorageMissions.FirstOrDefault(t => t.MissionID == autoMission.mission_id);
                if (storageAutoLaunchMission != null && storageAutoLaunchMission.HasAutoLaunched)
                {
                    Logger.LogDebug($"mission has already been auto launched", nameof(ProcessAutoLaunchMissionIfNecessaryAsync));
                    return;
                }

                if (storageAutoLaunchMission == null)
                {
                    storageAutoLaunchMission = new AutoLaunchMission
                    {
                        MissionID = autoMission.mission_id
                    };

                    autoLaunchStorageMissions.Add(storageAutoLaunchMission);
                }

                // No tooltip preference here, so the plain empty-tile then first-incomplete-tile
                // search applies.
                var tile = AssignMissionToTile(autoMission.mission_id);
                if (tile != null)
                {
                    // The tile's fragment is looked up by its board position, and the open
                    // animations come from that fragment.
                    var tileFragment = ((GameboardViewModel.Visual as PlayFragment))?.Fragments[tile.Position];
                    if (tileFragment != null && tileFragment.TryGetTarget(out var frag))
                    {
                        await GameboardViewModel.OpenTileAsync(tile, frag.AnimateBackIn, frag.AnimateOut);
                        // The record is saved only after the tile has opened. If no tile or live
                        // fragment is found, nothing is stored and a later call can try again.
                        storageAutoLaunchMission.HasAutoLaunched = true;
                        AppPreferencesUtility.SetAutoLaunchMissions(autoLaunchStorageMissions);
                    }
                }

                Logger.LogDebug($"Completed processing", nameof(ProcessAutoLaunchMissionIfNecessaryAsync));
            });
        }

        /// <summary>
        /// Tracks the set-goal tap with the current points, closes the reward-goal modal, then
        /// opens the goal chooser. A tracking failure is logged and does not stop the navigation.
        /// </summary>
        private Task SetRewardGoalAsync()
        {
            return ExecuteMethodAsync(nameof(SetRewardGoalAsync), async () =>
            {
                try
                {
                    API.SegmentAnalytics.TrackSetRewardGoalTapped("points_pill", RewardGoalFragmentItem.CurrentPoints);
                }
                catch (Exception ex)
                {
                    API.Logger.LogError($"{TrackPrefix}.{nameof(SetRewardGoalAsync)}", ex);
                }

                CloseRewardGoalModal();
                await Navigation.ShowModalAsync<ChooseRewardGoalModal>(true, true);
            });
        }

        /// <summary>
        /// Same flow as SetRewardGoalAsync, except the event is the edit event and carries the
        /// current goal. The rewardGoal argument is not read; the goal comes from
        /// RewardGoalFragmentItem.
        /// </summary>
        private Task EditRewardGoalAsync(Suzy.SDK.Models.UserTrackRewardGoal rewardGoal)
        {
            return ExecuteMethodAsync(nameof(EditRewardGoalAsync), async () =>
            {
                try
                {
                    API.SegmentAnalytics.TrackRewardGoalEditTapped(RewardGoalFragmentItem.UserTrackRewardGoal, "points_pill", RewardGoalFragmentItem.CurrentPoints);
                }
                catch (Exception ex)
                {
                    API.Logger.LogError($"{TrackPrefix}.{nameof(EditRewardGoalAsync)}", ex);
                }

                CloseRewardGoalModal();
                await Navigation.ShowModalAsync<ChooseRewardGoalModal>(true, true);
            });
        }

        /// <summary>
        /// Coalesces overlapping loads: a new load starts only when none is running. A call made
        /// during a load gets the running task, so its shouldForceRefresh value is not applied. For
        /// example, a forced call during an unforced load waits on the unforced one.
        /// </summary>
        protected Task GetRewardGoalDataAsync(bool shouldForceRefresh)
        {
            return ExecuteMethodAsync(nameof(GetRewardGoalDataAsync), () =>
            {
                if (_getRewardGoalDataTask == null || _getRewardGoalDataTask.IsCompleted)
                {
                    _getRewardGoalDataTask = GetRewardGoalDataAsyncImpl(shouldForceRefresh);
                }

                return _getRewardGoalDataTask;
            });
        }

        /// <summary>
        /// Fetches reward-goal progress and rebuilds RewardGoalFragmentItem from it. No data or no
        /// current user leaves the existing item untouched.
        /// </summary>
        private Task GetRewardGoalDataAsyncImpl(bool shouldForceRefresh)
        {
            return ExecuteMethodAsync(nameof(GetRewardGoalDataAsync), async () =>
            {
                RewardGoalProgressData rewardGoalData = await API.Application.RewardProtocol.GetRewardGoalProgressDataAsync(shouldForceRefresh);
                if (rewardGoalData == null)
                {
                    return;
                }

                // A tap on the last span of the bottom text switches to the Rewards tab; Last()
                // needs the text to have at least one span.
                rewardGoalData.FormattedBottomText.Spans.Last().GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = SwitchTabCommand,
                    CommandParameter = DashboardItemKind.Rewards
                });

                var user = CurrentUser;
                if (user == null) return;

                // Clearing before the new assignment makes bindings see the property go to null
                // and then to the new item.
                RewardGoalFragmentItem = null;
                // CurrentPoints uses total_points even for tutorial users, unlike
                // ApplyVisualPoints. The modal actions are wired back to this view model's set,
                // edit and close methods.
                RewardGoalFragmentItem = new RewardGoalFragmentItem
                {
                    Kind = RewardItemKind.reward_goal,
                    SetGoalTapped = SetRewardGoalAsync,
                    EditTapped = EditRewardGoalAsync,
                    SetGoalTitle = Text_Redeem_Reward_Goal_Title,
                    SetGoalDetail = Text_Redeem_Reward_Goal_Detail,
                    ButtonText = Text_Redeem_Reward_Button_Text,
                    Title = Text_Redeem_Reward_Goal,
                    Details = Text_Redeem_Reward_Goal_Subtitle,
                    IsContainedInModal = true,
                    UserTrackRewardGoal = rewardGoalData.UserTrackRewardGoal,
                    CanEditOrSetReward = rewardGoalData.CanSetOrEditReward,
                    Category = rewardGoalData.UserTrackRewardGoal?.TrackReward?.reward_category,
                    CloseModalAction = CloseRewardGoalModal,
                    GoalPoints = rewardGoalData.GoalPoints,
                    GoalReachedText = rewardGoalData.GoalReachedText,
                    ProgressPointsText = rewardGoalData.ProgressPointsText,
                    DollarAmountText = rewardGoalData.DollarAmountText,
                    FormattedBottomText = rewardGoalData.FormattedBottomText,
                    CurrentPoints = user.total_points
                };
            });
        }

        /// <summary>
        /// Shows the reward-goal milestone popup when the reward protocol returns milestone data,
        /// and does nothing when it returns null.
        /// </summary>
        protected Task ShowRewardGoalMilestoneIfNecessaryAsync()
        {
            return ExecuteMethodAsync(nameof(ShowRewardGoalMilestoneIfNecessaryAsync), async () =>
            {
                var rewardGoalMilestoneData =
                    await API.Application.RewardProtocol.GetRewardGoalMilestoneIfNecessaryAsync();

                if (rewardGoalMilestoneData == null) return;

                var milestonePopupParameters = new RewardGoalMilestonePopupParameters
                {
                    RewardGoal = rewardGoalMilestoneData
                };
                await Navigation.ShowModalAsync<RewardGoalMilestonePopup, RewardGoalMilestonePopupParameters>(milestonePopupParameters, true);
            });
        }

        /// <summary>
        /// Shows the challenges intro popup for any challenges the protocol returns. Nothing
        /// happens when that popup is already on the stack or the list is null or empty.
        /// </summary>
        public Task ShowChallengesIntroModalIfNecessaryAsync()
        {
            return ExecuteMethodAsync(nameof(ShowChallengesIntroModalIfNecessaryAsync), async () =>
            {
                // the intro shown (its challenges not started yet) is not asked for again
                if (API.PopupNavigation.PopupStack.OfType<ChallengesIntroPopup>().Any()) return;

                var challenges = await ChallengeProtocol.GetChallengesForIntroModalIfNecessaryAsync();
                if (challenges == null || challenges.Count == 0) return;

                var popupParameters = new ChallengesIntroPopupParameters
                {
                    Challenges = challenges
                };
                await Navigation.ShowModalAsync<ChallengesIntroPopup, ChallengesIntroPopupParameters>(popupParameters, true);
            });
        }

        /// <summary>
        /// Shows milestone popups in up to three awaited steps. Unfinished challenges appear
        /// together first, then the first completed InstantRedemption challenge on its own, then
        /// the other completed ones together.
        /// </summary>
        public Task ShowChallengeMilestoneIfNecessaryAsync()
        {
            return ExecuteMethodAsync(nameof(ShowChallengeMilestoneIfNecessaryAsync), async () =>
            {
                var challenges = await ChallengeProtocol.GetChallengeMilestonesIfNecessaryAsync();
                if (challenges == null || challenges.Count == 0) return;

                var notCompletedChallenges = challenges.Where(t => !t.IsCompleted()).ToList();
                var completedChallenges = challenges.Where(t => t.IsCompleted()).ToList();

                if (notCompletedChallenges.Count > 0)
                {
                    var popupParameters = new ChallengesMilestonePopupParameters
                    {
                        Challenges = notCompletedChallenges
                    };
                    await Navigation.ShowModalAsync<ChallengesMilestonePopup, ChallengesMilestonePopupParameters>(popupParameters, true);
                }

                if(completedChallenges.Count > 0)
                {
                    // Only the first InstantRedemption challenge is split out; any further ones
                    // stay in the completed group.
                    var instantRedemptionChallenge = completedChallenges.FirstOrDefault(t => t.Type == ChallengeType.InstantRedemption);
                    if(instantRedemptionChallenge != null)
                    {
                        completedChallenges.Remove(instantRedemptionChallenge);
                        var popupParms = new ChallengesMilestonePopupParameters
                        {
                            Challenges = new List<IChallenge> { instantRedemptionChallenge }
                        };
                        await Navigation.ShowModalAsync<ChallengesMilestonePopup, ChallengesMilestonePopupParameters>(popupParms, true);
                    }

                    if (completedChallenges.Count > 0)
                    {
                        var popupParameters = new ChallengesMilestonePopupParameters
                        {
                            Challenges = completedChallenges
                        };
                        await Navigation.ShowModalAsync<ChallengesMilestonePopup, ChallengesMilestonePopupParameters>(popupParameters, true);
                    }
                }
            });
        }

        /// <summary>
        /// Shows one milestone popup per streak challenge the protocol returns, each awaited before
        /// the next. It needs StreaksProgressData to hold a challenge already.
        /// </summary>
        public Task ShowStreakInfiniteMilestonesIfNecessaryAsync(bool refreshPointsIfNecessary = false)
        {
            return ExecuteMethodAsync(nameof(ShowStreakInfiniteMilestonesIfNecessaryAsync), async () =>
            {
                if (StreaksProgressData?.UserTrackChallenge == null)
                {
                    return;
                }

                var challenges = await ChallengeProtocol.GetStreakInfiniteModalsIfNecessaryAsync(StreaksProgressData.UserTrackChallenge, refreshPointsIfNecessary);
                if(challenges == null || challenges.Count == 0)
                {
                    return;
                }

                // NOTE: each challenge should only be 7 day longs, so we can safely loop

                foreach(IChallenge eachChallenge in challenges)
                {
                    var popupParameters = new ChallengesMilestonePopupParameters
                    {
                        Challenges = new List<IChallenge>() { eachChallenge }
                    };
                    await Navigation.ShowModalAsync<ChallengesMilestonePopup, ChallengesMilestonePopupParameters>(popupParameters, true);
                }   
            });
        }

        /// <summary>
        /// Merges fresh challenges into the pill collection in place so bound views and the pill
        /// modal keep the same objects. For example, existing {A, B} and fresh {B', C} end as {B
        /// updated with B' data, C}, with A removed.
        /// </summary>
        protected Task GetChallengeDataAsync()
        {
            return ExecuteMethodAsync(nameof(GetChallengeDataAsync), async () =>
             {
                 var freshChallenges = await ChallengeProtocol.GetCurrentChallengesAsync();

                 // An empty collection simply takes every fresh challenge.
                 if (ChallengePillProgressData.Challenges.Count == 0)
                 {
                     if (freshChallenges.Count > 0)
                     {
                         ChallengePillProgressData.Challenges.AddRange(freshChallenges);
                     }
                 }
                 else
                 {
                    // First do updates
                    foreach (var existingChallenge in ChallengePillProgressData.Challenges.ToList())
                    {
                        // Challenges are matched by user_track_challenge_id. The loop walks a
                        // ToList snapshot because it removes from the live collection.
                        var freshChallenge = freshChallenges.FirstOrDefault(t => t.UserTrackChallenge.user_track_challenge_id == existingChallenge.UserTrackChallenge.user_track_challenge_id);
                        if (freshChallenge == null)
                        {
                            // No longer exists, so remove it
                            ChallengePillProgressData.Challenges.Remove(ChallengePillProgressData.Challenges.FirstOrDefault(t => t.UserTrackChallenge.user_track_challenge_id == existingChallenge.UserTrackChallenge.user_track_challenge_id));
                            continue;
                        }
                        else
                        {
                            existingChallenge.UserTrackChallenge = freshChallenge.UserTrackChallenge;
                            // Each matched fresh entry is removed from the fetched list, so only
                            // new challenges remain for the inserts below.
                            freshChallenges.Remove(freshChallenge);
                        }
                    }

                    // Then do inserts
                    if(freshChallenges.Count > 0)
                    {
                        foreach (var c in freshChallenges)
                        {
                            ChallengePillProgressData.Challenges.Add(c);
                        }
                    }
                 }
             });
        }

        /// <summary>
        /// Decides on the UI thread whether the challenges pill shows, then creates or refreshes
        /// the pill modal. Each hiding rule returns early, in order: both flags off, no challenges,
        /// everything awarded on an earlier UTC day, or a lone survey challenge the user lacks
        /// surveys for.
        /// </summary>
        protected Task ApplyChallengesPillProgressAsync()
        {
            return ExecuteMethodOnUIAsync(nameof(ApplyChallengesPillProgressAsync), async () =>
            {
                 if(!IsChallengeMissionsEnabled && !IsChallengeStreaksEnabled)
                {
                    ShouldShowChallengesPill = false;
                    return;
                }

                 if(ChallengePillProgressData.Challenges.Count == 0)
                {
                    ShouldShowChallengesPill = false;
                    return;
                }

                // Now check if all challenges have been awarded
                var allChallengersAreAwarded = ChallengePillProgressData.Challenges.All(t => t.IsAwarded());
                // With every challenge awarded, the pill stays only if at least one was awarded on
                // today's UTC date. For example, all awarded yesterday hides it, and one awarded
                // today keeps it.
                if(allChallengersAreAwarded)
                {
                    // Now check if all challenges started for today are awarded
                    var awardedChallengesAreNotStartedToday = ChallengePillProgressData.Challenges.All(challenge => challenge.UserTrackChallenge.awarded_utc.Value.Date != DateTime.UtcNow.Date);
                    if (awardedChallengesAreNotStartedToday)
                    {
                        ShouldShowChallengesPill = false;
                        return;
                    }
                }

                // Now check if we only have the Mission challenge, and we aren't eligible for challenges
                var missionChallenge = ChallengePillProgressData.Challenges.FirstOrDefault(t => t.Type == ChallengeType.Survey);
                if (missionChallenge != null && ChallengePillProgressData.Challenges.Count == 1)
                {
                    // Waits until the mission protocol reports its total mission count. For
                    // example, a threshold of 5 with 3 eligible surveys hides the pill.
                    var numberOfSurveysEligibleFor = await API.Application.MissionProtocol.TotalMissionCountTaskCompletionSource.Task;
                    if (numberOfSurveysEligibleFor < missionChallenge.UserTrackChallenge.track_challenge.track_challenge_config.mission.mission_eligibility_threshold)
                    {
                        ShouldShowChallengesPill = false;
                        return;
                    }
                }

                // should be showing, so set as true and setup the modal if necessary
                ShouldShowChallengesPill = true;

                // The modal view model is created once and shares the pill's Challenges
                // collection, so later merges show in it without being recreated.
                if (this.ChallengesPillModalViewModel == null)
                {
                    // setup the modal
                    this.ChallengesPillModalViewModel = new ChallengesPillModalViewModel(Navigation)
                    {
                        Challenges = ChallengePillProgressData.Challenges,
                        ChallengePillModalVisual = ChallengesPillModalVisual
                    };
                }

                // Runs on every pass that shows the pill, so the modal's progress follows the
                // merged challenge data.
                this.ChallengesPillModalViewModel.ApplyChallengeProgress();
            });
        }

        /// <summary>
        /// Loads the current streak challenge, shows it on the streaks pill, and offers the
        /// push-notification prompt once the streak reaches
        /// AppAssumptions.PUSH_PROMPT_STREAK_COUNT. Nothing happens when there is no streak
        /// challenge.
        /// </summary>
        public Task GetStreakInfiniteChallengeDataAsync()
        {
            return ExecuteMethodOrSkipAsync(nameof(GetStreakInfiniteChallengeDataAsync), async () =>
            {
                var streakInfiniteChallenge = await ChallengeProtocol.GetCurrentStreakInfiniteChallengeAsync();
                if(streakInfiniteChallenge == null)
                {
                    return;
                }

                ApplyStreakInfiniteChallengeDisplay(streakInfiniteChallenge);

                var promptData = AppPreferencesUtility.GetPushNotificationPromptData();
                // The prompt is offered only while the stored flag says this streak prompt has not
                // happened yet.
                if(streakInfiniteChallenge.streak_count >= AppAssumptions.PUSH_PROMPT_STREAK_COUNT && !promptData.HasPromptedForStreakCount)
                {
                    var result = await PromptForPushNotificationPermissionIfNecessaryAsync();
                    // The flag is saved only when the prompt reports true. The prompt data is read
                    // again rather than reusing the earlier copy, so the write starts from what is
                    // stored now.
                    if(result == true)
                    {
                        promptData = AppPreferencesUtility.GetPushNotificationPromptData();
                        promptData.HasPromptedForStreakCount = true;
                        AppPreferencesUtility.SetPushNotificationPromptData(promptData);
                    }

                }
            });

        }

        /// <summary>
        /// Shows the streaks pill for the given challenge; the count is shown only when it is
        /// positive. For example, a streak of 0 hides the number and 3 shows it.
        /// </summary>
        protected void ApplyStreakInfiniteChallengeDisplay(UserTrackChallenge streakChallenge)
        {
            ExecuteMethod(nameof(ApplyStreakInfiniteChallengeDisplay), () =>
            {
                StreaksProgressData.ShouldShowStreaksPill = true;
                StreaksProgressData.UserTrackChallenge = streakChallenge;
                StreaksProgressData.StreakCount = streakChallenge.streak_count;

                // And set the other display values
                if(StreaksProgressData.StreakCount <= 0)
                {
                    StreaksProgressData.ShouldShowCount = false;
                }
                else
                {
                    StreaksProgressData.ShouldShowCount = true;
                }
            });

        }

        /// <summary>
        /// Updates the verification banner when the status has changed since the last pass. It runs
        /// only for users whose onboarding is complete or pending, and any visible banner is
        /// animated out before the new state is applied.
        /// </summary>
        protected Task ApplyVerificationBannerAsync()
        {
            return ExecuteMethodAsync(nameof(ApplyVerificationBannerAsync), async () =>
            {
                // Returns when the status is unchanged or onboarding is in error, so repeated
                // calls with the same status do no banner work.
                if (PreviousVerificationStatus == VerificationStatus || OnboardingStatus == OnboardingStatus.error)
                    return;

                PreviousVerificationStatus = VerificationStatus;
                VerifyBanner.IsDisabled = false;

                // A banner already on screen is animated away first, so each new state animates in
                // fresh.
                if (VerifyBanner.IsVisible)
                {
                    await GameboardViewModel.Visual.AnimateVerifyBannerDisappearAsync();
                }

                if (OnboardingStatus == OnboardingStatus.complete || OnboardingStatus == OnboardingStatus.pending)
                {
                    switch (VerificationStatus)
                    {
                        case VerificationStatus.approved:
                            await GameboardViewModel.Visual.AnimateVerifyBannerDisappearAsync();
                            VerifyBanner.IsVisible = false;
                            break;
                        case VerificationStatus.denied:
                            // Exactly one attempt shows the try-again banner; any other count
                            // shows the denied banner.
                            if (VerificationAttempts == 1)
                            {
                                VerifyBanner.ApplyAsTryAgain();
                            }
                            else
                            {
                                VerifyBanner.ApplyAsDenied();
                            }
                            VerifyBanner.IsVisible = true;
                            await GameboardViewModel.Visual.AnimateVerifyBannerAppearAsync();
                            break;
                        case VerificationStatus.review:
                            VerifyBanner.ApplyAsDenied();
                            VerifyBanner.IsVisible = true;
                            await GameboardViewModel.Visual.AnimateVerifyBannerAppearAsync();
                            break;
                        case VerificationStatus.verified:
                            await GameboardViewModel.Visual.AnimateVerifyBannerDisappearAsync();
                            VerifyBanner.IsVisible = false;
                            break;
                        case VerificationStatus.pending:
                        case VerificationStatus.questioned:
                            // Pending and questioned users get the GetVerifiedPopup, when
                            // eligible, instead of a banner.
                            await ShowGetVerifiedPopupIfNecessaryAsync();
                            VerifyBanner.IsVisible = false;
                            break;
                        case VerificationStatus.failed:
                        case VerificationStatus.timed_out:
                            VerifyBanner.ApplyAsRequested();
                            VerifyBanner.IsVisible = true;
                            await GameboardViewModel.Visual.AnimateVerifyBannerAppearAsync();
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// Shows the GetVerifiedPopup only while the Gameboard tab is selected and the shell's
        /// current page is the dashboard page. Closing the popup runs OnVerifyTappedCommand, and
        /// afterwards the Redeem fragment is told that verification is required.
        /// </summary>
        protected Task ShowGetVerifiedPopupIfNecessaryAsync()
        {
            return ExecuteMethodAsync(nameof(ShowGetVerifiedPopupIfNecessaryAsync), async () =>
            {
                var page = Shell.Current.CurrentPage;
                if (CurrentDashboardItem?.Kind == DashboardItemKind.Gameboard && page is DashboardPage)
                {
                    IsShowingVerificationPromptModal = true;
                    var parameters = new GetVerifiedParameters
                    {
                        AfterClosedCommand = OnVerifyTappedCommand
                    };
                    await Navigation.ShowModalAsync<GetVerifiedPopup, GetVerifiedParameters>(parameters, true);
                    RedeemViewModel?.OnVerificationRequired();
                }
            });
        }
        #endregion Methods

        #region Subscribed Events
        /// <summary>
        /// On a points change: updates the shown points, reloads the reward goal with a forced
        /// refresh, then shows the goal-reached popup once per goal. The milestone check runs only
        /// when that popup was not shown.
        /// </summary>
        protected Task OnPointsChangedAsync(PointsChangedMessage message)
        {
            return ExecuteMethodAsync(nameof(OnPointsChangedAsync), async () =>
            {
                ApplyVisualPoints();
                await GetRewardGoalDataAsync(true);
                ApplyPointsProgress();
                // The reached popup is remembered in preferences, and OnRewardGoalSetAsync resets
                // this flag so a new goal can trigger it again.
                var hasShownReachedPopup = AppPreferencesUtility.HasShownRewardGoalReached();
                // For example, a set goal of 1000 points with 1000 current points and the flag
                // unset shows the popup and skips the milestone check.
                if (RewardGoalFragmentItem != null &&
                        RewardGoalFragmentItem.CurrentPoints >= RewardGoalFragmentItem.GoalPoints &&
                        !hasShownReachedPopup && RewardGoalFragmentItem.HasGoalBeenSet)
                {
                    AppPreferencesUtility.SetHasShownRewardGoalReached(true);
                    var rewardGoalPopupParameters = new RewardGoalReachedPopupParameters
                    {
                        RewardGoalData = RewardGoalFragmentItem.UserTrackRewardGoal,
                        CurrentPoints = RewardGoalFragmentItem.CurrentPoints
                    };
                    await Navigation.ShowModalAsync<RewardGoalReachedPopup, RewardGoalReachedPopupParameters>(rewardGoalPopupParameters, true);
                    return;
                }

                await ShowRewardGoalMilestoneIfNecessaryAsync();
            });
        }

        /// <summary>
        /// Reacts to a new mission list by refreshing the In Progress dot and the empty state. It
        /// then processes any deferred deep link, and updates the streaks pill if a streak award
        /// changed it.
        /// </summary>
        private Task OnMissionsRetrievedAsync(MissionsRetrievedMessage message)
        {
            return ExecuteMethodAsync(nameof(OnMissionsRetrievedAsync), async () =>
            {
                ApplyNotificationDots();

                ApplyEmptyStateAsync().SafeFireAndForget();
                // The empty state is started without waiting, but the deep link is awaited before
                // any streak award is checked.
                await API.DeepLinkManager.ProcessDeferredDeeplinkResultIfNecessaryAsync();

                var updatedStreak = await ChallengeProtocol.AwardStreakInfiniteChallengeIfNecessary();
                if(updatedStreak != null)
                {
                    ApplyStreakInfiniteChallengeDisplay(updatedStreak);
                }

            });
        }

        /// <summary>
        /// On an active-tile change, iOS turns off keyboard view resizing, and when playable tiles
        /// remain a dashboard-viewed event is sent with the same counts ChangeActiveTab uses.
        /// </summary>
        private void OnActiveTilesCountChanged(ActiveTilesCountChangedMessage message)
        {
            ExecuteMethod(nameof(OnActiveTilesCountChanged), () =>
            {
                if(IsIOS)
                {
                    API.ViewPlatform.ToggleViewResizeWithKeyboard(false);
                }

                if (GameboardViewModel.AllTiles != null)
                {
                    var remainingTiles = GameboardViewModel.AllTiles.Count(x => !x.Complete && !x.Blank && x.IsVisible);
                    if (remainingTiles > 0)
                    {
                        var visibleTiles = GameboardViewModel.AllTiles
                                                .Where(t => !t.Complete && !t.Blank && t.IsVisible)
                                                .ToList();

                        API.Application.MissionProtocol.GetAvailableApiMissionsCountAsync().ContinueWith(task =>
                        {
                            var apiMissionsCount = task.Result;
                            var totalWeightedTileMissions = API.Application.MissionProtocol.GetTotalWeightedTileMissions(visibleTiles);

                            API.SegmentAnalytics.TrackDashboardViewed(remainingTiles, "", apiMissionsCount, visibleTiles, totalWeightedTileMissions);
                        });
                    }
                }
            });
        }

        /// <summary>
        /// The holiday and spring flags raise change notifications for their bindings. Either
        /// challenge flag starts both a challenge reload and a pill re-check; the summer flag and
        /// any other flag do nothing here.
        /// </summary>
        protected void OnFeaturesUpdated(FeatureFlagChangedMessage message)
        {
            ExecuteMethod(nameof(OnFeaturesUpdated), () =>
            {
                switch (message.FeatureFlag)
                {
                    case AppFeature.HolidayTheme:
                        RaisePropertyChanged(nameof(IsHolidayThemeEnabled));
                        break;
                    case AppFeature.SpringTheme:
                        RaisePropertyChanged(nameof(IsSpringThemeEnabled));
                        break;
                    case AppFeature.ChallengeMissions:
                    // The reload and the pill check are each started without waiting on the other,
                    // unlike OnChallengeStartedAsync, which awaits the reload before the check.
                    case AppFeature.StreakChallenges:
                        GetChallengeDataAsync().SafeFireAndForget();
                        ApplyChallengesPillProgressAsync().SafeFireAndForget();
                        break;
                    case AppFeature.SummerTheme:

                        break;
                };
            });
        }

        /// <summary>
        /// After a mission completes, the intro and milestone popups are started without waiting;
        /// the streak milestones wait only on the streak data reload.
        /// </summary>
        protected void OnMissionCompleted(MissionCompletedMessage message)
        {
            ExecuteMethod(nameof(OnMissionCompleted), () =>
            {
                ShowChallengesIntroModalIfNecessaryAsync().SafeFireAndForget();
                ShowChallengeMilestoneIfNecessaryAsync().SafeFireAndForget();

                // NOTE: make sure this one runs after the ones above
                GetStreakInfiniteChallengeDataAsync().ContinueWith(_ =>
                {
                    // The true argument asks the protocol to refresh points when needed while
                    // building the streak modals.
                    ShowStreakInfiniteMilestonesIfNecessaryAsync(true).SafeFireAndForget();
                }).SafeFireAndForget();
            });
        }

        protected Task OnRewardGoalRedeemedAsync(RewardGoalRedeemedMessage message)
        {
            // NOTE: not actually doing anything here because we'll wait for the next OnPointsChanged event
            return ExecuteMethodAsync(nameof(OnRewardGoalRedeemedAsync), () =>
            {
                return Task.CompletedTask;
            });
        }

        /// <summary>
        /// Reloads the goal with a forced refresh, updates the progress pill, and clears the
        /// reached-popup flag so reaching the new goal can show that popup again.
        /// </summary>
        protected Task OnRewardGoalSetAsync(RewardGoalSetMessage message)
        {
            return ExecuteMethodAsync(nameof(OnRewardGoalSetAsync), async () =>
            {
                await GetRewardGoalDataAsync(true);
                ApplyPointsProgress();

                AppPreferencesUtility.SetHasShownRewardGoalReached(false);
            });
        }

        /// <summary>
        /// Reloads the goal with a forced refresh and updates the progress pill. With no goal left,
        /// ApplyPointsProgress hides the pill's progress.
        /// </summary>
        protected Task OnRewardGoalRemovedAsync(RewardGoalRemovedMessage message)
        {
            return ExecuteMethodAsync(nameof(OnRewardGoalRemovedAsync), async () =>
            {
                await GetRewardGoalDataAsync(true);
                ApplyPointsProgress();
            });
        }

        /// <summary>
        /// Awaits the challenge reload before the pill check, so the pill sees the newly started
        /// challenge.
        /// </summary>
        protected Task OnChallengeStartedAsync(ChallengeStartedMessage message)
        {
            return ExecuteMethodAsync(nameof(OnChallengeStartedAsync), async () =>
            {
                await GetChallengeDataAsync();
                await ApplyChallengesPillProgressAsync();
            });
        }

        /// <summary>
        /// A reCAPTCHA completion restarts the board with OnAppearedInTab(true) without waiting for
        /// it; any other verification type stops the board animation.
        /// </summary>
        public void OnVerificationComplete(VerificationCompletedMessage message)
        {
            ExecuteMethod(nameof(OnVerificationComplete), () =>
            {
                // Don't deregister OnVerificationComplete so it can trigger later when animating bottom bar

                if (message.VerificationType == VerificationType.recaptcha)
                {
                    // Restart RecaptchaVerification
                    GameboardViewModel.OnAppearedInTab(true);
                }
                else
                {
                    // Return to normal
                    GameboardViewModel.Visual?.StopAnimation();
                }
            });
        }

        /// <summary>
        /// Runs once all queued popups have been shown, so the auto-launch mission does not open
        /// under a popup.
        /// </summary>
        public Task OnAllPopupsShownAsync(AllPopupsShownMessage message)
        {
            return ExecuteMethodAsync(nameof(OnAllPopupsShownAsync), async () =>
            {
                await ProcessAutoLaunchMissionIfNecessaryAsync();
            });
        }
        #endregion Subscribed Events
    }
}

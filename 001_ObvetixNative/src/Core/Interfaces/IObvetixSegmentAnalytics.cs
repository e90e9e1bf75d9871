/*
 * Declares the analytics tracking surface. It covers identity calls and sign-up and sign-in events
 * with their errors. It also covers mission and action lifecycle, generic events and screen views,
 * and media, reward orders and the dashboard. Further events handle verification, review and
 * update popups, permissions and deep links. The rest cover reward goals, challenges, recording,
 * SMS redemption verification and modals. Most methods take domain models such as MissionSlim,
 * ActionSlim, Tile or RedeemCardItem, so each event carries its context. Optional arguments
 * default to null, false or zero where declared.
 */
using System.Collections.Generic;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Data.Models.UI.Rewards;
using Suzy.SDK.Models;

namespace Obvetix.Native.Core.Interfaces;

/// <summary>
/// Interface to handle interaction with platform-specific analytics APIs.
/// </summary>
public interface IObvetixSegmentAnalytics
{
    /// <summary>
    /// Get the anonymous ID from the Segment SDK
    /// </summary>
    string AnonymousId { get; }

    /// <summary>
    /// Wraps the cross-platform initialize implementation.
    /// </summary>
    void Initialize();

    /// <summary>
    /// traits is a string-to-object map; the third argument is optional and stays false unless a
    /// caller passes true.
    /// </summary>
    void Identify(string userID, Dictionary<string, object> traits, bool shouldSendAnonymousID = false);

    /// <summary>
    /// Only this call and TrackSignInAndIdentify take the email among the auth events;
    /// TrackSignedUp takes just a user ID.
    /// </summary>
    void TrackSignupInitiated(AuthProvider authProvider, string email);

    void TrackSignedUp(string userId);
    void TrackSignInAndIdentify(string userId, AuthProvider authProvider, string email);
    /// <summary>
    /// Both message strings default to null, so a caller can report only the provider and the
    /// ErrorSource.
    /// </summary>
    void TrackSignInError(AuthProvider authProvider, ErrorSource errorSource, string errorMessage = null, string errorUiMessage = null);
    /// <summary>
    /// Same shape as TrackSignInError, but the provider parameter is named method and the UI
    /// message errorUIMessage; both messages default to null.
    /// </summary>
    void TrackSignUpError(AuthProvider method, ErrorSource errorSource, string errorMessage = null, string errorUIMessage = null);

    #region Missions

    /// <summary>
    /// Every mission event in this region takes the Tile with the mission; the action events put
    /// the ActionSlim between them.
    /// </summary>
    void TrackMissionStarted(MissionSlim mission, Tile tile);

    void TrackMissionCompleted(MissionSlim mission, Tile tile);

    void TrackMissionSkipped(MissionSlim mission, Tile tile);

    void TrackActionStarted(MissionSlim mission, ActionSlim action, Tile tile);

    void TrackActionCompleted(MissionSlim mission, ActionSlim action, Tile tile);

    /// <summary>
    /// Opening takes a MissionSlimEx, while closing and the other mission events take MissionSlim.
    /// </summary>
    void TrackMissionOpened(MissionSlimEx mission, Tile tile);

    void TrackMissionClosed(MissionSlim mission, Tile tile);

    #endregion

    #region General

    /// <summary>
    /// properties is optional and may be null; ScreenView follows the same pattern with a page
    /// name.
    /// </summary>
    void TrackEvent(string eventName, Dictionary<string, object> properties = null);

    void ScreenView(string pageName, Dictionary<string, object> properties = null);

    /// <summary>
    /// Takes any analytics events that we are holding from before the app killed itself due to an update outdated
    /// issue and ships them off to segment.
    /// </summary>
    void Flush();

    /// <summary>
    /// Resets the segment client and allows the retrieval of a new anonymous ID
    /// </summary>
    void Reset();

    #endregion

    /// <summary>
    /// Argument order here is action then mission, the reverse of TrackActionStarted and
    /// TrackActionCompleted, so positional calls must not be copied between them.
    /// </summary>
    void TrackActionErrored(ActionSlim action, MissionSlim mission, SegmentError error);

    /// <summary>
    /// isOnQuestion is required and imageAttribution defaults to null; the expand and collapse
    /// calls require the attribution and the close call takes none.
    /// </summary>
    void TrackMediaOpened(MissionSlim mission, ActionSlim action, bool isOnQuestion, string imageAttribution = null);

    void TrackMediaClosed(MissionSlim mission, ActionSlim action);

    void TrackMediaExpanded(MissionSlim mission, ActionSlim action, string imageAttribution);

    void TrackMediaCollapsed(MissionSlim mission, ActionSlim action, string imageAttribution);

    void TrackRewardOrderViewed(RedeemCardItem redeemCardItem);

    /// <summary>
    /// Generic error event: the caller supplies the event name, the ErrorSource, and both a raw
    /// message and a UI message.
    /// </summary>
    void TrackErrorEvent(string errorEventName, ErrorSource errorSource, string erroMessage, string errorUiMessage);

    void TrackRewardOrderSubmitted(RedeemCardItem redeemCardItem);

    /// <summary>
    /// tiles and weightedMissionsCount are optional, defaulting to null and zero;
    /// totalAvailableMissions is a long, the type IMissionProtocol uses for mission counts.
    /// </summary>
    void TrackDashboardViewed(int activeTilesCount, string emptyDashboardMessage, long totalAvailableMissions, List<Tile> tiles = null, int weightedMissionsCount = 0);

    void TrackEmptyDashboardButtonTapped(string buttonText, string message);

    /// <summary>
    /// verificationID is optional and null by default; TrackVerificationError adds a message,
    /// ErrorSource and UI message, with the ID again last and optional.
    /// </summary>
    void TrackVerificationSubmitted(VerificationKind verificationKind, string verificationID = null);

    void TrackVerificationError(VerificationKind verificationKind, string errorMessage, ErrorSource errorSource,
        string errorUiMessage, string verificationID = null);

    /// <summary>
    /// The viewed and tapped review-popup events take the same five texts; the tapped variant adds
    /// the chosen action as a string.
    /// </summary>
    void TrackReviewPopUpViewed(string title, string messageBody, string positiveActionText, string negativeActionText,
        string dismissForeverText);

    void TrackReviewPopUpTapped(string title, string messageBody, string positiveActionText, string negativeActionText,
        string dismissForeverText, string action);

    /// <summary>
    /// Takes the profile both before and after the update, so one call carries both states.
    /// </summary>
    void TrackProfileUpdated(UserProfile oldProfile, UserProfile newProfile);

    /// <summary>
    /// Identify variant that takes only a point total and no user ID.
    /// </summary>
    void IdentifyWithPoints(int totalPoints);

    void TrackPermissionToggled(string permissionName, bool isEnabled);

    void TrackMissionsFetched(int apiMissionsNotStartedCount, int databaseMissionsNotStartedCount, int missionsReplacedCount);

    /// <summary>
    /// All nine counts are ints, so the compiler cannot catch swapped arguments; naming them at the
    /// call site guards the order of dashboard tile counts and database tile and mission counts.
    /// </summary>
    void TrackTilesInitialized(int dashboardVisibleTilesCount, int dashboardVisibleTilesWithMissionCount, int dashboardVisibleTilesWithoutMissionCount, int dashboardCompletedTilesCount,
        int dashboardInvisibleTilesCount, int databaseTilesWithoutMissionCount, int databaseTilesWithMissionCount, int databaseMissionsNotAssignedToTileCount, int databaseMissionsAssignedToTileCount);

    #region Recording

    /// <summary>
    /// Every recording event takes a MissionSlimEx; the camera toggle adds an orientation string,
    /// and the recording toggle adds an orientation and its on/off state.
    /// </summary>
    void TrackUpdateSettingsTapped(MissionSlimEx mission);

    void TrackRecordingScreenViewed(MissionSlimEx mission);

    void TrackRecordingQuestionViewed(MissionSlimEx mission);

    void TrackRecordingCameraToggled(MissionSlimEx mission, string cameraOrientation);

    void TrackRecordingToggled(MissionSlimEx mission, string cameraOrientation, bool isToggledOn);

    void TrackRecordingPlayed(MissionSlimEx mission);

    void TrackRecordingDeleteTapped(MissionSlimEx mission);

    void TrackRecordingRetakeTapped(MissionSlimEx mission);

    /// <summary>
    /// videoFileSize is passed as a string, not a number, here and in TrackVideoUploadError.
    /// </summary>
    void TrackRecordingSubmitted(MissionSlimEx mission, string videoFileSize);

    void TrackVideoUploadError(MissionSlimEx mission, string videoFileSize, string errorMessage, string uiMessage);

    #endregion

    /// <summary>
    /// The mission and action come along as context for the message and screen name.
    /// </summary>
    void TrackValidationErrorViewed(string errorMessage, string screenName, MissionSlimEx mission, ActionSlim action);

    void TrackAppUpdatePopupViewed(string title, string body);

    /// <summary>
    /// Repeats the title and body from the viewed event and adds the tapped button's text.
    /// </summary>
    void TrackAppUpdatePopupTapped(string title, string body, string buttonText);

    /// <summary>
    /// Takes the same two values as TrackPermissionToggled but with the bool first.
    /// </summary>
    void TrackPermissionTapped(bool isEnabled, string permissionName);

    /// <summary>
    /// action is optional and defaults to null; TrackSettingsPermissionPopupTapped has the same
    /// shape with a settings response flag.
    /// </summary>
    void TrackInAppPermissionPopupTapped(string permissionName, bool permissionResponse, ActionSlim action = null);

    void TrackSettingsPermissionPopupTapped(string permissionName, bool settingsResponse, ActionSlim action = null);

    /// <summary>
    /// Takes eleven string arguments in a row, so argument names at call sites are the only guard
    /// against mixing them up.
    /// </summary>
    void TrackDeepLinkOpened(string appVersion, string provider, string campaign, string deepLinkValue, string mediaSource, string brandID, string missionID,
        string promotionToken, string referralToken, string rewardID, string rewardGroupID);

    /// <summary>
    /// Each of the ten reward goal events from here through TrackRewardGoalMilestoneViewed carries
    /// the current point total. Amounts and confirmation take a RewardGoalItem, and the pill,
    /// modal, delete, edit and milestone events take a UserTrackRewardGoalEx.
    /// </summary>
    void TrackSetRewardGoalTapped(string location, int totalPoints);

    void TrackRewardGoalNamesViewed(int totalPoints);

    void TrackRewardGoalAmountsViewed(RewardGoalItem item, int totalPoints);

    void TrackRewardGoalConfirmationViewed(RewardGoalItem item, int totalPoints);

    void TrackPointsPillTapped(UserTrackRewardGoalEx item, int totalPoints);

    void TrackRewardGoalReachedModalViewed(UserTrackRewardGoalEx item, int totalPoints);

    void TrackRewardGoalDeleteModalViewed(UserTrackRewardGoalEx item, int totalPoints);

    void TrackRewardGoalDeleteTapped(UserTrackRewardGoalEx item, int totalPoints);

    void TrackRewardGoalEditTapped(UserTrackRewardGoalEx item, string location, int totalPoints);

    void TrackRewardGoalMilestoneViewed(UserTrackRewardGoalEx item, int totalPoints);

    /// <summary>
    /// Only the intro modal event takes the TrackChallenge definition; the other challenge events
    /// take the user's UserTrackChallenge.
    /// </summary>
    void TrackChallengeIntroModalViewed(TrackChallenge trackChallenge);

    void TrackChallengeButtonTapped(UserTrackChallenge userTrackChallenge);

    /// <summary>
    /// challengeStatus is a free string, not an enum value.
    /// </summary>
    void TrackChallengePillTapped(UserTrackChallenge userTrackChallenge, string challengeStatus);

    void TrackChallengeInProgressMilestoneModalViewed(UserTrackChallenge userTrackChallenge, string modalText);

    void TrackChallengeCompletedModalViewed(UserTrackChallenge userTrackChallenge);

    void TrackChallengeCompletedModalTapped(UserTrackChallenge userTrackChallenge);

    /// <summary>
    /// The platform name is passed as a string alongside the CrashReport.
    /// </summary>
    void TrackCrashedLastSession(CrashReport crashReport, string platform);

    void TrackDashboardCleared(string uiMessage, int pointsEarned);

    /// <summary>
    /// The four SMS redemption verification events share the card item, the user's reward and the
    /// phone number; the code-error event adds a SegmentError.
    /// </summary>
    void TrackSmsVerificationUponRedemptionViewed(RedeemCardItem redeemCardItem,
        UserTrackRewardSlim userTrackReward, string phoneNumber);

    void TrackSmsVerificationUponRedemptionCodeErrorViewed(RedeemCardItem redeemCardItem,
        UserTrackRewardSlim userTrackReward, string phoneNumber, SegmentError error);

    void TrackSmsVerificationUponRedemptionResendCodeTapped(RedeemCardItem redeemCardItem,
        UserTrackRewardSlim userTrackReward, string phoneNumber);

    void TrackSmsVerificationUponRedemptionCodeSubmissionTapped(RedeemCardItem redeemCardItem,
        UserTrackRewardSlim userTrackReward, string phoneNumber);

    /// <summary>
    /// dismissed defaults to false.
    /// </summary>
    void TrackModalViewed(string type, string uiMessage, bool dismissed = false);

    void TrackMissionFlagged(MissionSlimEx mission, Tile tile, string flagReason);

    /// <summary>
    /// prerollUrl is passed as a plain string along with the mission and screen name.
    /// </summary>
    void TrackScreenshotTaken(MissionSlimEx mission, string screenName, string prerollUrl);
}

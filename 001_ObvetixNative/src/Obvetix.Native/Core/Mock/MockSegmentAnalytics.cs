using System.Collections.Generic;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Data.Models;
using Obvetix.Native.Data.Models.UI;
using Suzy.SDK.Models;

namespace Obvetix.Native.Core.Mock
{
	public class MockSegmentAnalytics : IObvetixSegmentAnalytics
	{
		/// <summary>
		/// Getter-only and never set in this class, so it stays null for the life of the instance.
		/// </summary>
		public string AnonymousId { get; }

		public void Initialize()
		{

		}

		/// <summary>
		/// The traits are dropped, so a null or empty dictionary makes no difference.
		/// </summary>
		public void IdentifyAsAnonymous(Dictionary<string, object> traits)
		{

		}

		/// <summary>
		/// The user id, the traits and the shouldSendAnonymousID flag are all ignored; no identity
		/// is stored, so later track calls are tied to no user.
		/// </summary>
		public void Identify(string userID, Dictionary<string, object> traits, bool shouldSendAnonymousID = false)
		{

		}

		/// <summary>
		/// The sign-up and sign-in calls from here on ignore the auth provider, email and user id,
		/// so no authentication outcome is recorded.
		/// </summary>
		public void TrackSignupInitiated(AuthProvider authProvider, string email)
		{
		}

		public void TrackSignedUp(string userId)
		{
		}

		public void TrackSignInAndIdentify(string userId, AuthProvider authProvider, string email)
		{
		}

		/// <summary>
		/// The error source and both messages are discarded; the optional messages default to null
		/// and are never read.
		/// </summary>
		public void TrackSignInError(AuthProvider authProvider, ErrorSource errorSource, string errorMessage = null, string errorUiMessage = null)
		{
		}

		public void TrackSignUpError(AuthProvider authProvider, ErrorSource errorSource, string errorMessage = null, string errorUiMessage = null)
		{

		}

		/// <summary>
		/// Both the generic event call and the screen call accept a null properties dictionary and
		/// drop it.
		/// </summary>
		public void TrackEvent(string eventName, Dictionary<string, object> properties = null)
		{

		}

		public void ScreenView(string pageName, Dictionary<string, object> properties = null)
		{
		}

		/// <summary>
		/// Nothing is buffered or identified here, so Flush and Reset have nothing to send or
		/// clear.
		/// </summary>
		public void Flush()
		{
		}

		public void Reset()
		{

		}

		/// <summary>
		/// The mission lifecycle calls from here on never touch their mission or tile arguments, so
		/// null values cause no error.
		/// </summary>
		public void TrackMissionStarted(MissionSlim mission, Tile tile)
		{
		}

		public void TrackMissionCompleted(MissionSlim mission, Tile tile)
		{

		}

		public void TrackMissionSkipped(MissionSlim mission, Tile tile)
		{

		}

		/// <summary>
		/// The action calls take the mission first, then the action, then the tile; all three are
		/// ignored.
		/// </summary>
		public void TrackActionStarted(MissionSlim mission, ActionSlim action, Tile tile)
		{
		}

		public void TrackActionCompleted(MissionSlim mission, ActionSlim action, Tile tile)
		{

		}

		/// <summary>
		/// Opening takes the extended MissionSlimEx while closing takes MissionSlim; both are
		/// ignored.
		/// </summary>
		public void TrackMissionOpened(MissionSlimEx mission, Tile tile)
		{
		}

		public void TrackMissionClosed(MissionSlim mission, Tile tile)
		{
		}

		/// <summary>
		/// Here the action comes before the mission, unlike the other action and media calls; the
		/// SegmentError is discarded.
		/// </summary>
		public void TrackActionErrored(ActionSlim action, MissionSlim mission, SegmentError error)
		{
		}

		/// <summary>
		/// The media calls from here on ignore the isOnQuestion flag and any image attribution;
		/// attribution defaults to null here.
		/// </summary>
		public void TrackMediaOpened(MissionSlim mission, ActionSlim action, bool isOnQuestion, string imageAttribution = null)
		{
		}

		public void TrackMediaClosed(MissionSlim mission, ActionSlim action)
		{

		}

		public void TrackMediaExpanded(MissionSlim mission, ActionSlim action, string imageAttribution)
		{
		}

		public void TrackMediaCollapsed(MissionSlim mission, ActionSlim action, string imageAttribution)
		{
		}

		/// <summary>
		/// The promo code is not kept anywhere.
		/// </summary>
		public void TrackPromoCodeSubmitted(string promoCode)
		{
		}

		/// <summary>
		/// Viewing and submitting a reward order both ignore the RedeemCardItem.
		/// </summary>
		public void TrackRewardOrderViewed(RedeemCardItem redeemCardItem)
		{
		}

		public void TrackErrorEvent(string errorEventName, ErrorSource errorSource, string erroMessage, string errorUiMessage)
		{
		}

		public void TrackRewardOrderSubmitted(RedeemCardItem redeemCardItem)
		{
		}

		/// <summary>
		/// All counts and the message are dropped; tiles defaults to null and weightedMissionsCount
		/// to 0 when omitted.
		/// </summary>
		public void TrackDashboardViewed(int activeTilesCount, string emptyDashboardMessage, long totalAvailableMissions, List<Tile> tiles = null, int weightedMissionsCount = 0)
		{
		}

		public void TrackEmptyDashboardButtonTapped(string buttonText, string message)
		{
		}

		/// <summary>
		/// The verification calls ignore the kind, messages and error source; verificationID
		/// defaults to null.
		/// </summary>
		public void TrackVerificationSubmitted(VerificationKind verificationKind, string verificationID = null)
		{
		}

		public void TrackVerificationError(VerificationKind verificationKind, string errorMessage, ErrorSource errorSource, string errorUiMessage, string verificationID = null)
		{
		}

		/// <summary>
		/// The review popup calls discard every text field, and the tapped variant also drops the
		/// chosen action.
		/// </summary>
		public void TrackReviewPopUpViewed(string title, string messageBody, string positiveActionText, string negativeActionText, string dismissForeverText)
		{
		}

		public void TrackReviewPopUpTapped(string title, string messageBody, string positiveActionText, string negativeActionText, string dismissForeverText, string action)
		{
		}

		/// <summary>
		/// Neither profile is read, so no difference between old and new values is worked out.
		/// </summary>
		public void TrackProfileUpdated(UserProfile oldProfile, UserProfile newProfile)
		{
		}

		public void IdentifyWithPoints(int totalPoints)
		{
		}

		/// <summary>
		/// The name comes before the flag here, the reverse of TrackPermissionTapped; both are
		/// ignored.
		/// </summary>
		public void TrackPermissionToggled(string permissionName, bool isEnabled)
		{
		}

		/// <summary>
		/// The three fetch counts are dropped, for example 5 API, 3 database and 2 replaced
		/// missions leave no trace.
		/// </summary>
		public void TrackMissionsFetched(int apiMissionsNotStartedCount, int databaseMissionsNotStartedCount, int missionsReplacedCount)
		{
		}

		/// <summary>
		/// Nine separate tile and mission counts are passed in, and none are read.
		/// </summary>
		public void TrackTilesInitialized(int dashboardVisibleTilesCount, int dashboardVisibleTilesWithMissionCount, int dashboardVisibleTilesWithoutMissionCount, int dashboardCompletedTilesCount, int dashboardInvisibleTilesCount, int databaseTilesWithoutMissionCount, int databaseTilesWithMissionCount, int databaseMissionsNotAssignedToTileCount, int databaseMissionsAssignedToTileCount)
		{
		}

		/// <summary>
		/// The access request, settings tap and recording calls from here on ignore the
		/// MissionSlimEx and any camera orientation or toggle state.
		/// </summary>
		public void TrackAccessRequestViewed(MissionSlimEx mission, string requestedPermissions)
		{
		}

		public void TrackUpdateSettingsTapped(MissionSlimEx mission)
		{
		}

		public void TrackRecordingScreenViewed(MissionSlimEx mission)
		{
		}

		public void TrackRecordingQuestionViewed(MissionSlimEx mission)
		{
		}

		public void TrackRecordingCameraToggled(MissionSlimEx mission, string cameraOrientation)
		{
		}

		public void TrackRecordingToggled(MissionSlimEx mission, string cameraOrientation, bool isToggledOn)
		{

		}

		public void TrackRecordingPlayed(MissionSlimEx mission)
		{

		}

		public void TrackRecordingDeleteTapped(MissionSlimEx mission)
		{

		}

		public void TrackRecordingRetakeTapped(MissionSlimEx mission)
		{
		}

		/// <summary>
		/// The file size comes in as a string and is ignored, as are the messages in the upload
		/// error call below.
		/// </summary>
		public void TrackRecordingSubmitted(MissionSlimEx mission, string videoFileSize)
		{
		}

		public void TrackVideoUploadError(MissionSlimEx mission, string videoFileSize, string errorMessage, string uiMessage)
		{
		}

		/// <summary>
		/// The validation message, screen name, mission and action are all discarded.
		/// </summary>
		public void TrackValidationErrorViewed(string errorMessage, string screenName, MissionSlimEx mission, ActionSlim action)
		{
		}

		/// <summary>
		/// The app update popup calls drop the title, body and button text.
		/// </summary>
		public void TrackAppUpdatePopupViewed(string title, string body)
		{
		}

		public void TrackAppUpdatePopupTapped(string title, string body, string buttonText)
		{
		}

		/// <summary>
		/// The flag comes before the permission name here; both are ignored.
		/// </summary>
		public void TrackPermissionTapped(bool isEnabled, string permissionName)
		{
		}

		/// <summary>
		/// The popup responses are ignored, and the optional action defaults to null in both popup
		/// calls.
		/// </summary>
		public void TrackInAppPermissionPopupTapped(string permissionName, bool permissionResponse, ActionSlim action = null)
		{
		}

		public void TrackSettingsPermissionPopupTapped(string permissionName, bool settingsResponse, ActionSlim action = null)
		{
		}

		/// <summary>
		/// All eleven deep-link fields, from app version to reward group id, are discarded.
		/// </summary>
		public void TrackDeepLinkOpened(string appVersion, string provider, string campaign, string deepLinkValue, string mediaSource, string brandID, string missionID, string promotionToken, string referralToken, string rewardID, string rewardGroupID)
		{
		}

		/// <summary>
		/// The reward goal calls from here on ignore the goal item, location and total points.
		/// </summary>
		public void TrackSetRewardGoalTapped(string location, int totalPoints)
		{
		}

		public void TrackRewardGoalNamesViewed(int totalPoints)
		{
		}

		public void TrackRewardGoalAmountsViewed(Data.Models.UI.Rewards.RewardGoalItem item, int totalPoints)
		{
		}

		public void TrackRewardGoalConfirmationViewed(Data.Models.UI.Rewards.RewardGoalItem item, int totalPoints)
		{
		}

		public void TrackPointsPillTapped(Data.Models.UI.Rewards.UserTrackRewardGoalEx item, int totalPoints)
		{
		}

		public void TrackRewardGoalReachedModalViewed(Data.Models.UI.Rewards.UserTrackRewardGoalEx item, int totalPoints)
		{
		}

		public void TrackRewardGoalDeleteModalViewed(Data.Models.UI.Rewards.UserTrackRewardGoalEx item, int totalPoints)
		{
		}

		public void TrackRewardGoalDeleteTapped(Data.Models.UI.Rewards.UserTrackRewardGoalEx item, int totalPoints)
		{
		}

		public void TrackRewardGoalEditTapped(Data.Models.UI.Rewards.UserTrackRewardGoalEx item, string location, int totalPoints)
		{
		}

		public void TrackRewardGoalMilestoneViewed(Data.Models.UI.Rewards.UserTrackRewardGoalEx item, int totalPoints)
		{
		}

		/// <summary>
		/// The challenge calls from here on ignore the challenge objects, status and modal text.
		/// </summary>
		public void TrackChallengeIntroModalViewed(TrackChallenge trackChallenge)
		{
		}

		public void TrackChallengeButtonTapped(UserTrackChallenge userTrackChallenge)
		{
		}

		public void TrackChallengePillTapped(UserTrackChallenge userTrackChallenge, string challengeStatus)
		{
		}
		
		public void TrackChallengeInProgressMilestoneModalViewed(UserTrackChallenge userTrackChallenge, string modalText)
		{
		}

		public void TrackChallengeCompletedModalViewed(UserTrackChallenge userTrackChallenge)
		{
		}

		public void TrackChallengeCompletedModalTapped(UserTrackChallenge userTrackChallenge)
		{
		}

		/// <summary>
		/// The crash report and platform string are dropped; with MockCrashReporting the report
		/// would be null anyway.
		/// </summary>
		public void TrackCrashedLastSession(CrashReport crashReport, string platform)
		{
		}

		/// <summary>
		/// The message and points earned are not kept.
		/// </summary>
		public void TrackDashboardCleared(string uiMessage, int pointsEarned)
		{
		}

		/// <summary>
		/// The SMS verification calls from here on ignore the card item, reward, phone number and
		/// any SegmentError.
		/// </summary>
		public void TrackSmsVerificationUponRedemptionViewed(RedeemCardItem redeemCardItem, UserTrackRewardSlim userTrackReward, string phoneNumber)
		{

		}

		public void TrackSmsVerificationUponRedemptionCodeErrorViewed(RedeemCardItem redeemCardItem, UserTrackRewardSlim userTrackReward, string phoneNumber, SegmentError error)
		{

		}

		public void TrackSmsVerificationUponRedemptionResendCodeTapped(RedeemCardItem redeemCardItem, UserTrackRewardSlim userTrackReward, string phoneNumber)
		{

		}

		public void TrackSmsVerificationUponRedemptionCodeSubmissionTapped(RedeemCardItem redeemCardItem, UserTrackRewardSlim userTrackReward, string phoneNumber)
		{

		}

		/// <summary>
		/// The modal type, message and dismissed flag are all discarded.
		/// </summary>
		public void TrackModalViewed(string type, string uiMessage, bool dismissed)
		{

		}

		/// <summary>
		/// The mission, tile and flag reason are ignored.
		/// </summary>
		public void TrackMissionFlagged(MissionSlimEx mission, Tile tile, string flagReason)
		{

		}

		/// <summary>
		/// The mission, screen name and preroll URL are ignored.
		/// </summary>
		public void TrackScreenshotTaken(MissionSlimEx mission, string screenName, string prerollUrl)
		{

		}
	}
}

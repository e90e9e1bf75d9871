/*
 * Declares the async client calls the app makes for login, app config, legal opt-ins, referrals,
 * verification, profile upload, rewards, missions, challenge tiles and lookup lists. Most methods
 * return an ItemResult, ListResult or ActionResult that wraps the main payload, often with a user
 * or an interaction detail beside it. GetLocalizationTokensIfNecessaryAsync, the database
 * pass-throughs and GetSpecialTilesAsync return bare collections, and
 * SendPushNotificationTokenAsync returns a plain Task, so those calls carry no wrapper to inspect.
 * The using aliases fix which types the short names TrackReward and Database refer to.
 */
using Obvetix.Native.Data.Models.Database;
using Suzy.SDK;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;
using Suzy.SDK.Models.Responses;
using Suzy.SDK.Network;
using Database = Obvetix.Native.Data.Models.Database;
using TrackReward = Suzy.SDK.Models.TrackReward;

namespace Obvetix.Native.Data.Interfaces
{
	public interface IObvetixSDK
	{
		Task<ItemResult<Suzy.SDK.Models.UserSlim, string, InteractionResultDetail>> LoginAsync(AuthLoginInput input);

		/// <summary>
		/// Both of these calls take AppleAuthData. This one returns only AppleAuthInfo, while the
		/// next returns a user together with AppleAuthInfo and an interaction detail.
		/// </summary>
		Task<ItemResult<AppleAuthInfo>> LoginAppleExchangeAuthAsync(AppleAuthData data);

		Task<ItemResult<UserSlim, AppleAuthInfo, InteractionResultDetail>> LoginAppleAuthAsync(AppleAuthData data);

		Task<ItemResult<string>> GetLoginTokenAsync();

		Task<ItemResult<AppConfig>> GetAppConfigAsync();

		Task<ItemResult<UpdateRequiredInfo>> GetIsAppUpdateRequiredAsync();

		Task<ItemResult<UserSlim, UINotificationMessage, InteractionResultDetail>> RegisterAsync(RegisterInput registerInput);

		Task<ItemResult<UserSlim>> RefreshUserAsync();

		/// <summary>
		/// Returns a bare string-to-string dictionary, not a result wrapper, so no status comes
		/// back with it.
		/// </summary>
		Task<Dictionary<string, string>> GetLocalizationTokensIfNecessaryAsync();

		Task<ListResult<IncentiveProgramSlim>> GetIncentiveProgramsAsync();

		/// <summary>
		/// Opt-in and opt-out share one signature: a legal ID goes in, and a bool comes out with a
		/// user and an interaction detail. The check between them looks legal items up by a string
		/// token instead.
		/// </summary>
		Task<ItemResult<bool, UserSlim, InteractionResultDetail>> LegalOptInAsync(Guid legalID);

		Task<ListResult<Suzy.SDK.Models.Legal, Suzy.SDK.Models.UserSlim, Suzy.SDK.Models.InteractionResultDetail>> IsUserOptedIntoLegalAsync(string token);

		Task<ItemResult<bool, UserSlim, InteractionResultDetail>> LegalOptOutAsync(Guid legalID);

		Task<ListResult<LegalInfo>> GetLegalForTokenAsync(string keyword);

		/// <summary>
		/// take defaults to 1, so a call with no argument passes a take of one.
		/// </summary>
		Task<ListResult<MemberReferralInfo>> GetMemberReferralsAsync(int take = 1);

		Task<ListResult<MemberReferralPointInfo>> GetMemberReferralDetailsAsync(Guid memberReferralID);

		Task<ItemResult<int>> GetMemberReferralPointsAsync();

		#region Verification with Captcha
		Task<ItemResult<Suzy.SDK.Models.UserSlim, string, Suzy.SDK.Models.InteractionResultDetail>> RequestVerificationCaptchaAsync(VerificationInput verificationInput);
		#endregion

		#region Verify Phone
		Task<ItemResult<string, Suzy.SDK.Models.UserSlim, Suzy.SDK.Models.InteractionResultDetail>> VerifyPhoneStartAsync(PhoneInput input);

		Task<ItemResult<bool, Suzy.SDK.Models.UserSlim, InteractionResultDetail>> VerifyPhoneCompleteAsync(VerifyPhoneInput verifyInput);

		#endregion

		#region Verify Face
		/// <summary>
		/// Takes the raw image bytes together with the verification kind. The complete call takes a
		/// separate VisionVerificationCompleteInput and returns only an ActionResult.
		/// </summary>
		Task<ItemResult<VisionInputResponse, UserSlim, InteractionResultDetail>> VerifyFaceAsync(VisionVerificationKind faceKind, byte[] imageBytes);
		Task<ActionResult> VerifyFaceCompleteAsync(VisionVerificationCompleteInput input);
		#endregion

		#region User Profile
		Task<ItemResult<UserProfileInfo, List<UserOperationOfferSlim>>> UploadUserProfileAsync(UserProfile userProfile);
		#endregion

		#region Rewards
		/// <summary>
		/// take defaults to 1 here as well when it is omitted.
		/// </summary>
		Task<ListResult<UserTrackRewardSlim>> GetUserRewardsAsync(int take = 1);

		Task<ItemResult<Suzy.SDK.Models.UserSlim, string, Suzy.SDK.Models.InteractionResultDetail>> RequestRewardAsync(Guid rewardID);

		/// <summary>
		/// rewardCategory is a nullable enum and is null when the caller leaves it out.
		/// </summary>
		Task<ListResult<CompositeTrackReward>> SearchRewardsAsync(string keyword, RewardCategory? rewardCategory = default);

		Task<ListResult<TrackReward>> GetRewardsByCategoryAsync(int number_of_rewards_needed, RewardCategory reward_category);

		/// <summary>
		/// skipCount defaults to 0 when omitted.
		/// </summary>
		Task<ListResult<UserTrackRewardSlim>> GetRedeemCardStatusesAsync(int skipCount = 0);

		Task<ItemResult<UserTrackRewardSlim>> GetRedeemCardDetailStatusAsync(Guid id);

		/// <summary>
		/// Create and get both return a UserTrackRewardGoal paired with a TrackReward. Deletion
		/// takes the goal's UserTrackRewardGoalID and returns only an ActionResult.
		/// </summary>
		Task<ItemResult<UserTrackRewardGoal, TrackReward>> CreateRewardGoalAsync(RewardGoalInput input);

		Task<ItemResult<UserTrackRewardGoal, TrackReward>> GetRewardGoalAsync();

		/// <summary>
		/// Takes a point count and a LimitationOperator alongside the keyword, and returns the same
		/// CompositeTrackReward list type as SearchRewardsAsync.
		/// </summary>
		Task<ListResult<CompositeTrackReward>> GetAvailableRewardsForRewardGoalAsync(string keyword, int points, LimitationOperator limitationOperator);

		Task<ActionResult> DeleteRewardGoalAsync(Guid userTrackRewardGoalID);

		/// <summary>
		/// Start takes only the userTrackRewardID. The complete call takes that same ID plus a
		/// verification code string.
		/// </summary>
		Task<ItemResult<Suzy.SDK.Models.UserTrackRewardSlim>> VerifyRedeemStartAsync(Guid userTrackRewardID);

		Task<ItemResult<Suzy.SDK.Models.UserSlim, string, Suzy.SDK.Models.InteractionResultDetail>> VerifyRedeemCompleteAsync(Guid userTrackRewardID, string verificationCode);
		#endregion

		#region Verify Email
		Task<ItemResult<string, Suzy.SDK.Models.UserSlim, Suzy.SDK.Models.InteractionResultDetail>> VerifyEmailStartAsync(EmailInput input);

		Task<ItemResult<bool, Suzy.SDK.Models.UserSlim, InteractionResultDetail>> VerifyEmailCompleteAsync(VerifyCompleteInput verifyInput);
		#endregion

		#region Database pass-throughs
		/// <summary>
		/// These pass-throughs return plain lists with no result wrapper around them.
		/// </summary>
		Task<List<Database.Country>> GetCountriesAsync();
		Task<List<StateProvience>> GetStatesAsync();
		Task<List<Database.Parenting>> GetParentingsAsync();
		Task<List<Database.Ethnicity>> GetEthnicitiesAsync();
		Task<List<Database.Relationship>> GetRelationshipsAsync();
		Task<List<Database.Education>> GetEducationLevelsAsync();
		Task<List<Database.Household>> GetHouseholdsAsync();
		Task<List<Database.IncomeLevel>> GetIncomeLevelsAsync();
		Task<List<Database.Employment>> GetEmploymentAsync();
		Task<List<Database.CountryCode>> GetCountryCodesAsync();
		#endregion

		#region Missions
		/// <summary>
		/// Mission kinds and action kind variants are passed as strings, not enums.
		/// </summary>
		Task<ItemResult<MissionAvailableResponse, string, InteractionResultDetail>> GetMissionsAsync(string missionKinds, string actionKindVariants);

		Task<ListResult<MissionSlim, UserSelf, InteractionResultDetail>> GetMissionAsync(Guid brandID, Guid missionID);

		Task<ListResult<TutorialMissionSlim, UserSelf>> GetTutorialMissionsAsync();

		Task<ItemResult<MissionSlim, string, InteractionResultDetail>> GetPendingFirstActionAsync(Guid brandID, Guid missionID);

		/// <summary>
		/// This call takes the whole MissionSlim plus an action ID. The general asset call below
		/// takes an entity ID instead, and its purpose falls back to its type's default value.
		/// </summary>
		Task<ItemResult<Suzy.SDK.Models.PreSignedUrl>> GetUploadInfoForActionAsync(MissionSlim mission, Guid actionID, string fileName, AssetType assetType, AssetPurpose purpose);

		Task<ItemResult<Suzy.SDK.Models.PreSignedUrl>> GetAssetUploadInfoAsync(string fileName, Guid entityId, AssetType assetType, AssetPurpose purpose = default);

		/// <summary>
		/// The tutorial variant needs no brand or mission IDs. The regular one takes both,
		/// alongside the same ActionResponseInput.
		/// </summary>
		Task<ItemResult<ActionSlim, UserSlim, ActionSubmitDetail>> RespondToTutorialActionAsync(ActionResponseInput input);

		Task<ItemResult<ActionSlim, UserSlim, ActionSubmitDetail>> RespondToActionAsync(Guid brandID, Guid missionID, ActionResponseInput input);

		Task<ActionResult> SkipMissionAsync(SkipAnswerInput skipInput);
		#endregion

		/// <summary>
		/// Returns a plain Task, so the caller learns only of completion or an exception.
		/// </summary>
		Task SendPushNotificationTokenAsync(PushTokenInput input);

		Task<ItemResult<UserSlim>> UpdateUserAsync(UserUpdateInput userInput);

		#region Tile API
		Task<ItemResult<AvailableChallengesResponse, UserSelf>> GetChallengesAsync();
		/// <summary>
		/// Start is keyed by a trackChallengeID. Status and completion are keyed by a
		/// userTrackChallengeID parameter, not by that track ID.
		/// </summary>
		Task<ItemResult<UserTrackChallenge>> StartChallengeAsync(Guid trackChallengeID);
		Task<ItemResult<UserTrackChallenge, UserSelf>> GetChallengeStatusAsync(Guid userTrackChallengeID);
		Task<ItemResult<UserTrackChallenge, UserSlim>> CompleteChallengeAsync(Guid userTrackChallengeID);
		/// <summary>
		/// Returns the same challenges-plus-user shape as GetChallengesAsync.
		/// </summary>
		Task<ItemResult<AvailableChallengesResponse, UserSelf>> AwardInfiniteStreakAsync();
		#endregion

		#region SpecialTileInfo
		Task<List<Database.SpecialTileInfo>> GetSpecialTilesAsync();
		#endregion
	}
}

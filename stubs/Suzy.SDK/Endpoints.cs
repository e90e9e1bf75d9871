// Stands in for the endpoint groups of the maker's Suzy.SDK (not served): each call the app makes, sent to the
// in-process backend (SuzyBackend) through SuzySDK.SendAsync.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;
using Suzy.SDK.Models.Responses;

namespace Suzy.SDK
{
    public abstract class Endpoint
    {
        protected Endpoint(SuzySDK sdk) { Sdk = sdk; }
        protected SuzySDK Sdk { get; }
        protected Task<T> Send<T>(Func<Backend.SuzyBackend, Backend.Caller, object> operation, bool versionCheck = true) => Sdk.SendAsync<T>(operation, versionCheck);
    }

    public class ServerEndpoint : Endpoint
    {
        public ServerEndpoint(SuzySDK sdk) : base(sdk) { }
        public Task<Dictionary<string, string>> GetLocalizationAsync(string cultureName, string platform, bool includeHistory) =>
            Send<Dictionary<string, string>>((b, c) => b.GetLocalization(cultureName));
        public Task<ItemResult<UpdateRequiredInfo>> GetIsUpdateRequiredAsync(string platform, string version) =>
            Send<ItemResult<UpdateRequiredInfo>>((b, c) => b.GetIsUpdateRequired(platform, version), versionCheck: false);
    }

    public class IncentiveProgramEndpoint : Endpoint
    {
        public IncentiveProgramEndpoint(SuzySDK sdk) : base(sdk) { }
        public Task<ListResult<IncentiveProgramSlim>> GetAvailableAsync() => Send<ListResult<IncentiveProgramSlim>>((b, c) => b.GetIncentivePrograms(c));
    }

    public class EngageProtocol : Endpoint
    {
        public EngageProtocol(SuzySDK sdk) : base(sdk) { }
        public Task<ItemResult<AppConfig>> GetAppConfigAsync(string platform) => Send<ItemResult<AppConfig>>((b, c) => b.GetAppConfig());
        public Task<ItemResult<bool, UserSlim, InteractionResultDetail>> OptIn(Guid legalId) =>
            Send<ItemResult<bool, UserSlim, InteractionResultDetail>>((b, c) => b.SetOptIn(c, legalId, true));
        public Task<ItemResult<bool, UserSlim, InteractionResultDetail>> OptOut(Guid legalId) =>
            Send<ItemResult<bool, UserSlim, InteractionResultDetail>>((b, c) => b.SetOptIn(c, legalId, false));
        public Task<ListResult<Legal, UserSlim, InteractionResultDetail>> GetLegalAvailable(string token) =>
            Send<ListResult<Legal, UserSlim, InteractionResultDetail>>((b, c) => b.GetLegalAvailable(c, token));
        public Task<ItemResult<int>> GetReferralPointsAsync() => Send<ItemResult<int>>((b, c) => b.GetReferralPoints(c));
        public Task<ActionResult> RegisterPushTokenAsync(PushTokenInput input) => Send<ActionResult>((b, c) => b.RegisterPushToken(c, input));
        public Task<ItemResult<UserSlim>> UpdateSelfAsync(UserUpdateInput input) => Send<ItemResult<UserSlim>>((b, c) => b.UpdateSelf(c, input));
    }

    public class ChallengeProtocol : Endpoint
    {
        public ChallengeProtocol(SuzySDK sdk) : base(sdk) { }
        public Task<ItemResult<AvailableChallengesResponse, UserSelf>> GetAvailableChallengesAsync() =>
            Send<ItemResult<AvailableChallengesResponse, UserSelf>>((b, c) => b.GetChallenges(c, processStreaks: false));
        public Task<ItemResult<UserTrackChallenge>> StartChallengeAsync(Guid trackChallengeId) =>
            Send<ItemResult<UserTrackChallenge>>((b, c) => b.StartChallenge(c, trackChallengeId));
        public Task<ItemResult<UserTrackChallenge, UserSelf>> GetUserTrackChallengeAsync(Guid userTrackChallengeId) =>
            Send<ItemResult<UserTrackChallenge, UserSelf>>((b, c) => b.GetUserTrackChallenge(c, userTrackChallengeId));
        public Task<ItemResult<UserTrackChallenge, UserSlim>> CompleteChallengeAsync(Guid userTrackChallengeId) =>
            Send<ItemResult<UserTrackChallenge, UserSlim>>((b, c) => b.CompleteChallenge(c, userTrackChallengeId));
        public Task<ItemResult<AvailableChallengesResponse, UserSelf>> ProcessStreakChallengesAsync() =>
            Send<ItemResult<AvailableChallengesResponse, UserSelf>>((b, c) => b.GetChallenges(c, processStreaks: true));
    }

    public class LegalEndpoint : Endpoint
    {
        public LegalEndpoint(SuzySDK sdk) : base(sdk) { }
        public Task<ListResult<LegalInfo>> Find(int skip, int take, string keyword) => Send<ListResult<LegalInfo>>((b, c) => b.FindLegal(skip, take, keyword));
    }

    public class RespondProtocol : Endpoint
    {
        public RespondProtocol(SuzySDK sdk) : base(sdk) { }
        public Task<ItemResult<MissionAvailableResponse, string, InteractionResultDetail>> GetAllAvailableAsync(int pageSize, int max, string missionKinds, string actionKindVariants) =>
            Send<ItemResult<MissionAvailableResponse, string, InteractionResultDetail>>((b, c) => b.GetAllAvailable(c, max, missionKinds));
        public Task<ListResult<MissionSlim, UserSelf, InteractionResultDetail>> GetAvailableAsync(int skip, int take, bool relevantToSelf, MissionKind? missionKind,
            ActionKind? actionKind, Guid? brand_id, Guid? respondent_id, string continuation, string searchText, Guid? mission_id,
            ActionStructureMultipleChoiceKind? ActionStructureMultipleChoiceKind) =>
            Send<ListResult<MissionSlim, UserSelf, InteractionResultDetail>>((b, c) => b.GetAvailable(c, skip, take, missionKind, actionKind, brand_id, searchText, mission_id));
        public Task<ItemResult<MissionSlim, string, InteractionResultDetail>> GetForPerformingAsync(Guid brandId, Guid missionId) =>
            Send<ItemResult<MissionSlim, string, InteractionResultDetail>>((b, c) => b.GetForPerforming(c, brandId, missionId));
        public Task<ItemResult<PreSignedUrl>> GetUploadInfoForActionAsync(Guid brandId, Guid missionId, Guid actionId, AssetType assetType, AssetPurpose purpose, string fileName) =>
            Send<ItemResult<PreSignedUrl>>((b, c) => b.GetUploadInfo(c, fileName, actionId));
        public Task<ItemResult<ActionSlim, UserSlim, ActionSubmitDetail>> RespondAsync(Guid brandId, Guid missionId, ActionResponseInput input) =>
            Send<ItemResult<ActionSlim, UserSlim, ActionSubmitDetail>>((b, c) => b.Respond(c, brandId, missionId, input, tutorial: false));
        public Task<ActionResult> SkipAsync(Guid brandId, Guid missionId, SkipAnswerInput input) =>
            Send<ActionResult>((b, c) => b.Skip(c, brandId, missionId));
    }

    public class TutorialEndpoint : Endpoint
    {
        public TutorialEndpoint(SuzySDK sdk) : base(sdk) { }
        public Task<ListResult<TutorialMissionSlim, UserSelf>> FindAvailableAsync(int skip, int take) =>
            Send<ListResult<TutorialMissionSlim, UserSelf>>((b, c) => b.GetTutorialMissions(c, skip, take));
    }

    public class TutorialResponseEndpoint : Endpoint
    {
        public TutorialResponseEndpoint(SuzySDK sdk) : base(sdk) { }
        public Task<ItemResult<ActionSlim, UserSlim, ActionSubmitDetail>> RespondToActionAsync(ActionResponseInput input) =>
            Send<ItemResult<ActionSlim, UserSlim, ActionSubmitDetail>>((b, c) => b.Respond(c, null, null, input, tutorial: true));
    }

    public class AssetEndpoint : Endpoint
    {
        public AssetEndpoint(SuzySDK sdk) : base(sdk) { }
        public Task<ItemResult<PreSignedUrl>> GetUploadInfo(AssetType assetType, AssetPurpose purpose, string fileName, Guid entity_id) =>
            Send<ItemResult<PreSignedUrl>>((b, c) => b.GetUploadInfo(c, fileName, entity_id));
    }

    public class SpecialTileEndpoint : Endpoint
    {
        public SpecialTileEndpoint(SuzySDK sdk) : base(sdk) { }
        public Task<ListResult<SpecialTileInfo>> Find(int skip, int take) => Send<ListResult<SpecialTileInfo>>((b, c) => b.Page(b.Seed.special_tiles, skip, take));
    }

    public class RegisterProtocol : Endpoint
    {
        public RegisterProtocol(SuzySDK sdk) : base(sdk) { }
        public Task<ListResult<Country>> CountryFindAsync(int skip, int take) => Send<ListResult<Country>>((b, c) => b.Page(b.Seed.countries, skip, take));
        public Task<ListResult<State>> StateFindAsync(int skip, int take) => Send<ListResult<State>>((b, c) => b.Page(b.Seed.states, skip, take));
        public Task<ListResult<Parenting>> ParentingFindAsync(int skip, int take) => Send<ListResult<Parenting>>((b, c) => b.Page(b.Seed.parenting, skip, take));
        public Task<ListResult<Ethnicity>> EthnicityFindAsync(int skip, int take) => Send<ListResult<Ethnicity>>((b, c) => b.Page(b.Seed.ethnicities, skip, take));
        public Task<ListResult<Relationship>> RelationshipFindAsync(int skip, int take) => Send<ListResult<Relationship>>((b, c) => b.Page(b.Seed.relationships, skip, take));
        public Task<ListResult<Education>> EducationFindAsync(int skip, int take) => Send<ListResult<Education>>((b, c) => b.Page(b.Seed.education, skip, take));
        public Task<ListResult<Household>> HouseholdFindAsync(int skip, int take) => Send<ListResult<Household>>((b, c) => b.Page(b.Seed.households, skip, take));
        public Task<ListResult<IncomeLevel>> IncomeFindAsync(int skip, int take) => Send<ListResult<IncomeLevel>>((b, c) => b.Page(b.Seed.income_levels, skip, take));
        public Task<ListResult<Employment>> EmploymentFindAsync(int skip, int take) => Send<ListResult<Employment>>((b, c) => b.Page(b.Seed.employment, skip, take));
        public Task<ItemResult<UserSlim, UINotificationMessage, InteractionResultDetail>> RegisterAsync(RegisterInput input) =>
            Send<ItemResult<UserSlim, UINotificationMessage, InteractionResultDetail>>((b, c) => b.Register(input));
        public Task<ItemResult<UserSlim, string, InteractionResultDetail>> RequestVerificationCaptchaAsync(VerificationInput input) =>
            Send<ItemResult<UserSlim, string, InteractionResultDetail>>((b, c) => b.VerifyCaptcha(c, input));
        public Task<ItemResult<string, UserSlim, InteractionResultDetail>> VerifyPhoneStartAsync(PhoneInput input) =>
            Send<ItemResult<string, UserSlim, InteractionResultDetail>>((b, c) => b.VerifyPhoneStart(c, input));
        public Task<ItemResult<bool, UserSlim, InteractionResultDetail>> VerifyPhoneCompleteAsync(VerifyPhoneInput input) =>
            Send<ItemResult<bool, UserSlim, InteractionResultDetail>>((b, c) => b.VerifyPhoneComplete(c, input));
        public Task<ItemResult<VisionInputResponse, UserSlim, InteractionResultDetail>> VerifyFaceStartAsync(VisionVerificationKind kind, byte[] image) =>
            Send<ItemResult<VisionInputResponse, UserSlim, InteractionResultDetail>>((b, c) => b.VerifyFaceStart(c, kind, image));
        public Task<ActionResult> VerifyFaceCompleteAsync(VisionVerificationCompleteInput input) => Send<ActionResult>((b, c) => b.VerifyFaceComplete(c, input));
        public Task<ItemResult<string, UserSlim, InteractionResultDetail>> VerifyEmailStartAsync(EmailInput input) =>
            Send<ItemResult<string, UserSlim, InteractionResultDetail>>((b, c) => b.VerifyEmailStart(c, input));
        public Task<ItemResult<bool, UserSlim, InteractionResultDetail>> VerifyEmailCompleteAsync(VerifyCompleteInput input) =>
            Send<ItemResult<bool, UserSlim, InteractionResultDetail>>((b, c) => b.VerifyEmailComplete(c, input));
    }

    public class UserProfileEndpoint : Endpoint
    {
        public UserProfileEndpoint(SuzySDK sdk) : base(sdk) { }
        public Task<ItemResult<UserProfileInfo, List<UserOperationOfferSlim>>> UpdateUserProfileAsync(Guid userProfileId, UserProfile profile) =>
            Send<ItemResult<UserProfile, List<UserOperationOfferSlim>>>((b, c) => b.UpdateProfile(c, userProfileId, profile))
                .ContinueWith(t => new ItemResult<UserProfileInfo, List<UserOperationOfferSlim>>
                {
                    item = t.Result.item, meta = t.Result.meta, success = t.Result.success, message = t.Result.message,
                    message_token = t.Result.message_token, error_code = t.Result.error_code, errors = t.Result.errors
                });
    }

    public class MemberReferralEndpoint : Endpoint
    {
        public MemberReferralEndpoint(SuzySDK sdk) : base(sdk) { }
        public Task<ListResult<MemberReferralInfo>> GetForSelfAsync(int skip, int take) => Send<ListResult<MemberReferralInfo>>((b, c) => b.GetMemberReferrals(c, skip, take));
    }

    public class MemberReferralPointEndpoint : Endpoint
    {
        public MemberReferralPointEndpoint(SuzySDK sdk) : base(sdk) { }
        public Task<ListResult<MemberReferralPointInfo>> GetForSelfAsync(Guid memberReferralId, int skip, int take) =>
            Send<ListResult<MemberReferralPointInfo>>((b, c) => b.GetMemberReferralPoints(c, memberReferralId, skip, take));
    }

    public class RedeemProtocol : Endpoint
    {
        public RedeemProtocol(SuzySDK sdk) : base(sdk) { }
        public Task<ListResult<UserTrackRewardSlim>> GetUserRewardsAsync(int skip = 0, int take = 20, string sort = null) =>
            Send<ListResult<UserTrackRewardSlim>>((b, c) => b.GetUserRewards(c, skip, take, sort));
        public Task<ItemResult<UserTrackRewardSlim>> GetUserRewardAsync(Guid userTrackRewardId) =>
            Send<ItemResult<UserTrackRewardSlim>>((b, c) => b.GetUserReward(c, userTrackRewardId));
        public Task<ItemResult<UserSlim, string, InteractionResultDetail>> RequestRewardAsync(RewardInput input) =>
            Send<ItemResult<UserSlim, string, InteractionResultDetail>>((b, c) => b.RequestReward(c, input.track_reward_id));
        public Task<ItemResult<UserTrackRewardSlim>> VerifyStartAsync(Guid userTrackRewardId) =>
            Send<ItemResult<UserTrackRewardSlim>>((b, c) => b.VerifyRedeemStart(c, userTrackRewardId));
        public Task<ItemResult<UserSlim, string, InteractionResultDetail>> VerifyCompleteAsync(Guid userTrackRewardId, VerifyCompleteInput input) =>
            Send<ItemResult<UserSlim, string, InteractionResultDetail>>((b, c) => b.VerifyRedeemComplete(c, userTrackRewardId, input.verification_confirm_token));
        public Task<ListResult<CompositeTrackReward>> GetCompositeRewardsAsync(TrackRewardSort? sort = null, string searchText = null, RewardCategory? rewardCategory = null,
            int? pointsRequired = null, LimitationOperator? pointsRequiredOperator = null) =>
            Send<ListResult<CompositeTrackReward>>((b, c) => b.GetCompositeRewards(sort, searchText, rewardCategory, pointsRequired, pointsRequiredOperator));
        public Task<ListResult<TrackReward>> RewardSearch(int skip, int take, string sort = null, int? reward_category = null) =>
            Send<ListResult<TrackReward>>((b, c) => b.RewardSearch(skip, take, sort, reward_category));
        public Task<ItemResult<UserTrackRewardGoal, TrackReward>> GetGoalForUserAsync() => Send<ItemResult<UserTrackRewardGoal, TrackReward>>((b, c) => b.GetGoal(c));
        public Task<ItemResult<UserTrackRewardGoal, TrackReward>> CreateGoalAsync(RewardGoalInput input) =>
            Send<ItemResult<UserTrackRewardGoal, TrackReward>>((b, c) => b.CreateGoal(c, input.track_reward_id));
        public Task<ActionResult> DeleteGoalAsync(Guid userTrackRewardGoalId) => Send<ActionResult>((b, c) => b.DeleteGoal(c, userTrackRewardGoalId));
    }

    public class AuthorizeProtocol : Endpoint
    {
        public AuthorizeProtocol(SuzySDK sdk) : base(sdk) { }
        public Task<ItemResult<UserSlim, string, InteractionResultDetail>> LoginAsync(AuthLoginInput input) =>
            Send<ItemResult<UserSlim, string, InteractionResultDetail>>((b, c) => b.Login(input));
        public Task<ItemResult<UserSlim, AppleAuthInfo, InteractionResultDetail>> LoginAppleAsync(AppleAuthData data) =>
            Send<ItemResult<UserSlim, AppleAuthInfo, InteractionResultDetail>>((b, c) => b.LoginApple(data));
        public Task<ItemResult<UserSlim>> GetSelfAsync() => Send<ItemResult<UserSlim>>((b, c) => b.GetSelf(c));
        public Task<ItemResult<string>> GenerateLoginToken() => Send<ItemResult<string>>((b, c) => b.GenerateLoginToken(c));
    }

    public class OAuthEndpoint : Endpoint
    {
        public OAuthEndpoint(SuzySDK sdk) : base(sdk) { }
        public Task<ItemResult<AppleAuthInfo>> AppleExchangeAuth(AppleAuthData data) => Send<ItemResult<AppleAuthInfo>>((b, c) => b.AppleExchange(data));
    }
}

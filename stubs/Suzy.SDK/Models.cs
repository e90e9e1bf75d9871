// Stands in for the models of the maker's Suzy.SDK (not served): the wire shapes (snake_case) the app reads
// and writes, with the helper methods it calls on them.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Suzy.SDK.Models
{
    public class UserSlim
    {
        public Guid user_id { get; set; }
        public Guid user_profile_id { get; set; }
        public UserStatus status { get; set; }
        public string email { get; set; }
        public string email_preferred { get; set; }
        public string apple_id { get; set; }
        public string mobile_phone { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string handle { get; set; }
        public string api_key { get; set; }
        public string api_secret { get; set; }
        public DateTime? last_login_utc { get; set; }
        public DateTime? email_confirm_utc { get; set; }
        public DateTime? email_verified_utc { get; set; }
        public DateTime? phone_verified_utc { get; set; }
        public VerificationStatus verification_status { get; set; }
        public VerificationKind? verification_kind { get; set; }
        public OnboardingStatus onboarding_status { get; set; }
        public TutorialStatus? tutorial_status { get; set; }
        public int? verification_attempts { get; set; }
        public string display_name { get; set; }
        public Asset profile_photo { get; set; }
        public List<string> entitlements { get; set; }
        public UserProfile profile { get; set; }
        public int total_points { get; set; }
        public int total_points_redeemed { get; set; }
        public int tutorial_points { get; set; }
        public DateTime? last_reward_utc { get; set; }
        public DateTime? created_utc { get; set; }
        public bool is_locked_out { get; set; }
        public DateTime? locked_out_expire_utc { get; set; }

        public AssetThumb GetThumbnail() => profile_photo?.GetThumbData();
        public string GetUserEmail() => string.IsNullOrWhiteSpace(email_preferred) ? email : email_preferred;
        public bool IsTester() => entitlements?.Any(x => x == "admin" || x == "tester") == true;
        public bool IsUserOnboardingOrTutorial() =>
            onboarding_status != OnboardingStatus.complete || tutorial_status is TutorialStatus.eligible or TutorialStatus.Tutorial_Button_Clicked;
        public bool RequiresPhoneVerification() => phone_verified_utc == null;
        public bool IsEmailVerificationIncomplete() => email_confirm_utc != null && email_verified_utc == null;
        // what registration asks is missing (the rest of the profile is completed later from Settings → Profile)
        public bool IsProfileIncomplete() => profile == null || profile.profile_state is not (ProfileState.Complete or ProfileState.EmploymentStatusEntered);
    }

    public class UserSelf
    {
        public Guid user_id { get; set; }
        public Guid user_profile_id { get; set; }
        public UserStatus status { get; set; }
        public VerificationStatus verification_status { get; set; }
        public OnboardingStatus onboarding_status { get; set; }
        public TutorialStatus? tutorial_status { get; set; }
        public int total_points { get; set; }
        public int tutorial_points { get; set; }
    }

    public class UserProfileInfo
    {
        public Guid? parenting_id { get; set; }
        public string parenting_name { get; set; }
        public int? children_count { get; set; }
        public bool has_children { get; set; }
    }

    public class UserProfile : UserProfileInfo
    {
        public Guid user_profile_id { get; set; }
        public Guid user_id { get; set; }
        public UserChild[] children_details { get; set; }
        public Guid? ethnicity_id { get; set; }
        public Guid? relationship_id { get; set; }
        public Guid? education_id { get; set; }
        public Guid? household_id { get; set; }
        public Guid? income_level_id { get; set; }
        public Guid? employment_id { get; set; }
        public Guid? state_id { get; set; }
        public Guid? country_id { get; set; }
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string city { get; set; }
        public string zip_code { get; set; }
        public DateTime? birthdate { get; set; }
        public Gender? gender { get; set; }
        public ProfileState profile_state { get; set; }
        public DateTime? locked_until_utc { get; set; }
        public double completion_percentage { get; set; }
        public List<string> completion_missing { get; set; }
        public double completion_optional_percentage { get; set; }
        public List<string> completion_optional_missing { get; set; }
        public string country_code { get; set; }
        public string state_short { get; set; }
        public string ethnicity_name { get; set; }
        public string relationship_name { get; set; }
        public string education_name { get; set; }
        public string household_name { get; set; }
        public string income_level_name { get; set; }
        public string employment_name { get; set; }

        public UserProfile Clone() => JsonConvert.DeserializeObject<UserProfile>(JsonConvert.SerializeObject(this));
    }

    public class UserChild
    {
        public DateTime? birth_year_utc { get; set; }
        public Gender gender { get; set; }
    }

    public class Asset
    {
        public Guid asset_id { get; set; }
        public Dictionary<string, AssetThumb> thumbs { get; set; }

        public AssetThumb GetThumbData() =>
            thumbs == null ? null : thumbs.TryGetValue("member", out var t) ? t : thumbs.Values.FirstOrDefault();
    }

    public class AssetThumb
    {
        public AssetSize size { get; set; }
        public string url { get; set; }
    }

    public class AssetSize
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class UploadedFile
    {
        public string id { get; set; }
        public string url { get; set; }
    }

    public class PreSignedUrl
    {
        public Guid asset_id { get; set; }
        public string url { get; set; }
        public Dictionary<string, string> fields { get; set; }
    }

    public class InteractionResultDetail
    {
        public int user_total_points { get; set; }
        public int points_awarded { get; set; }
        public string points_awarded_code { get; set; }
        public UserTrackRewardSlim user_track_reward { get; set; }
    }

    public class ActionSubmitDetail
    {
        public Guid? monadic_variant_id { get; set; }
    }

    public class UINotificationMessage { }

    public class AppConfig
    {
        public Dictionary<string, string> AdditionalConfiguration { get; set; }
        public int AppVersionCheckIntervalHours { get; set; }
        public int AppConfigIntervalHours { get; set; }
        public string feedback_url { get; set; }
        public string privacy_url { get; set; }
        public string terms_url { get; set; }
        public VerificationKind verification_kind { get; set; }
    }

    public class UpdateRequiredInfo
    {
        public bool required { get; set; }
        public bool recommended { get; set; }
    }

    public class IncentiveProgramSlim
    {
        public Guid incentive_program_id { get; set; }
        public bool enabled { get; set; }
        public bool can_invite { get; set; }
        public IncentiveProgramUserSlim program_user { get; set; }
    }

    public class IncentiveProgramUserSlim
    {
        public string code { get; set; }
    }

    public class MemberReferralInfo
    {
        public Guid member_referral_id { get; set; }
        public Guid incentive_program_user_id { get; set; }
        public Guid? incentive_program_invitation_id { get; set; }
        public Guid user_id_referee { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string email { get; set; }
        public Guid user_id { get; set; }
    }

    public class MemberReferralPointInfo
    {
        public Guid member_referral_id { get; set; }
        public int points { get; set; }
        public DateTime? rewarded_utc { get; set; }
        public ReferralApprovalStatus referral_approval_status { get; set; }
    }

    public class LegalInfo
    {
        public Guid legal_id { get; set; }
        public string token { get; set; }
        public string caption { get; set; }
        public int priority { get; set; }
        public bool enabled { get; set; }
        public bool is_opt_in { get; set; }
        public string content { get; set; }
        public string link { get; set; }
    }

    public class Legal : LegalInfo { }

    public class Country
    {
        public Guid country_id { get; set; }
        public int priority { get; set; }
        public string code { get; set; }
        public string country_name { get; set; }
    }

    public class State
    {
        public Guid state_id { get; set; }
        public Guid country_id { get; set; }
        public string state_short { get; set; }
        public string state_long { get; set; }
        public string code { get; set; }
    }

    public class Ethnicity
    {
        public Guid ethnicity_id { get; set; }
        public int priority { get; set; }
        public string external_identifier { get; set; }
        public string ethnicity_name { get; set; }
    }

    public class Education
    {
        public Guid education_id { get; set; }
        public int priority { get; set; }
        public string external_identifier { get; set; }
        public string education_name { get; set; }
    }

    public class EmploymentInfo
    {
        public Guid employment_id { get; set; }
        public int priority { get; set; }
        public string external_identifier { get; set; }
        public string employment_name { get; set; }
    }

    public class Employment : EmploymentInfo { }

    public class Household
    {
        public Guid household_id { get; set; }
        public int priority { get; set; }
        public string external_identifier { get; set; }
        public string household_name { get; set; }
    }

    public class IncomeLevel
    {
        public Guid income_level_id { get; set; }
        public int priority { get; set; }
        public string external_identifier { get; set; }
        public string income_level_name { get; set; }
    }

    public class Parenting
    {
        public Guid parenting_id { get; set; }
        public int priority { get; set; }
        public string external_identifier { get; set; }
        public string parenting_name { get; set; }
        public bool has_children { get; set; }
    }

    public class Relationship
    {
        public Guid relationship_id { get; set; }
        public int priority { get; set; }
        public string external_identifier { get; set; }
        public string relationship_name { get; set; }
    }

    public class SpecialTileInfo
    {
        public Guid special_tile_id { get; set; }
        public string name { get; set; }
        public string thumbnail_url { get; set; }
        public bool show_tooltip { get; set; }
        public bool auto_launch { get; set; }
    }

    public class MissionSlim
    {
        public Guid mission_id { get; set; }
        public Guid brand_id { get; set; }
        public MissionKind mission_kind { get; set; }
        public MissionStatus mission_status { get; set; }
        public DateTime stamp_utc { get; set; }
        public int weight { get; set; }
        public int points { get; set; }
        public int action_count { get; set; }
        public string mission_caption { get; set; }
        public string mission_description { get; set; }
        public int time_to_answer_secs { get; set; }
        public bool prevent_skip { get; set; }
        public bool has_monadic { get; set; }
        public MonadicVariant[] monadic_variants { get; set; }
        public string external_json { get; set; }
        public ActionSlim first_action { get; set; }
        public List<PhaseSlim> pending_phases { get; set; }

        // Wire fields the app's own mission types read (e.g. tutorial_map_kind) travel here.
        [JsonExtensionData] public IDictionary<string, JToken> additional_fields { get; set; }

        public bool ShouldShowPrerollForAction() => first_action?.ShouldShowPrerollButton() == true;
    }

    public class TutorialMissionSlim : MissionSlim { }

    public class PhaseSlim
    {
        public List<StepSlim> pending_steps { get; set; }
    }

    public class StepSlim
    {
        public List<ActionSlim> pending_actions { get; set; }
    }

    public class MonadicVariant
    {
        public Guid monadic_variant_id { get; set; }
        public string name { get; set; }
        public Asset preroll { get; set; }
        public string preroll_body { get; set; }
        public string preroll_instruction { get; set; }
        public PreRollKind preroll_kind { get; set; }
    }

    public class ActionSlim
    {
        public Guid action_id { get; set; }
        public Guid brand_id { get; set; }
        public Guid mission_id { get; set; }
        public ActionKind action_kind { get; set; }
        public int step_priority { get; set; }
        public string correlation_data { get; set; }
        public bool prevent_skip { get; set; }
        public bool prevent_screenshots { get; set; }
        public int points_extra { get; set; }
        public bool has_monadic { get; set; }
        public MonadicVariant[] monadic_variants { get; set; }
        public Guid? asset_id_preroll { get; set; }
        public Asset preroll { get; set; }
        public PreRollKind preroll_kind { get; set; }
        public string preroll_title { get; set; }
        public string preroll_body { get; set; }
        public string preroll_instruction { get; set; }
        public bool preroll_inline_enabled { get; set; }
        public bool passive_preroll_enabled { get; set; }
        public bool hidden_preroll_enabled { get; set; }
        public ActionStructureMultipleChoice multiple_choice { get; set; }
        public ActionStructureOpenEnded open_ended { get; set; }
        public ActionStructureOpenEndedVideo openended_video { get; set; }
        public ActionStructureGrid grid { get; set; }
        public ActionStructureMaxDiff maxdiff { get; set; }
        public ActionStructureTurf turf { get; set; }

        public bool ShouldPreventScreenshots() => prevent_screenshots;
        public bool ShouldShowPrerollButton() => preroll_kind != PreRollKind.none && !preroll_inline_enabled && !hidden_preroll_enabled;
    }

    public class Action : ActionSlim { }

    public class ActionStructureOpenEnded
    {
        public string question { get; set; }
        public Guid answer_id { get; set; }
        public ActionStructureOpenEndedKind openended_kind { get; set; }
        public string placeholder { get; set; }
        public string numeric_leading_text { get; set; }
        public string numeric_trailing_text { get; set; }
        public ValidationType validation { get; set; }
        public int min_characters { get; set; }
        public int max_characters { get; set; }
        public bool numeric_bounds_min_enabled { get; set; }
        public bool numeric_bounds_max_enabled { get; set; }
        public decimal numeric_min { get; set; }
        public decimal numeric_max { get; set; }
        public int decimal_places_max { get; set; }
    }

    public class ActionStructureOpenEndedVideo
    {
        public string question { get; set; }
        public string help_text { get; set; }
        public Guid answer_id { get; set; }
        public Guid? required_legal_id { get; set; }
    }

    public class ActionStructureMultipleChoice
    {
        public string question { get; set; }
        public ActionStructureMultipleChoiceKind multiple_choice_kind { get; set; }
        public int min_choices { get; set; }
        public int max_choices { get; set; }
        public bool image_answers { get; set; }
        public bool randomize { get; set; }
        public List<ActionStructureMultipleChoiceOption> options { get; set; }
    }

    public class ActionStructureMultipleChoiceOption
    {
        public Guid answer_id { get; set; }
        public string answer_text { get; set; }
        public string ui_text { get; set; }
        public int priority { get; set; }
        public int weight { get; set; }
        public bool is_none { get; set; }
        public bool is_other { get; set; }
        public Asset asset { get; set; }
        public UploadedFile asset_upload { get; set; }
        public string external_identifier { get; set; }
    }

    public class ActionStructureTurf
    {
        public string question { get; set; }
        public int min_choices { get; set; }
        public int max_choices { get; set; }
        public List<ActionStructureTurfOption> options { get; set; }
    }

    public class ActionStructureTurfOption
    {
        public Guid answer_id { get; set; }
        public string answer_text { get; set; }
        public bool is_none { get; set; }
    }

    public class ActionStructureGrid
    {
        public string question { get; set; }
        public ActionStructureGridKind grid_kind { get; set; }
        public bool randomize { get; set; }
        public bool randomize_columns { get; set; }
        public int open_row_min { get; set; }
        public int open_row_max { get; set; }
        public List<ActionStructureGridItem> columns { get; set; }
        public List<ActionStructureGridItem> rows { get; set; }
    }

    public class ActionStructureGridItem
    {
        public Guid answer_id { get; set; }
        public string answer_text { get; set; }
        public string ui_text { get; set; }
        public int priority { get; set; }
        public int weight { get; set; }
        public bool is_none { get; set; }
    }

    public class ActionStructureMaxDiff
    {
        public string question { get; set; }
        public Guid high_value_answer_id { get; set; }
        public Guid low_value_answer_id { get; set; }
        public string high_value_ui_text { get; set; }
        public string low_value_ui_text { get; set; }
        public bool image_answers { get; set; }
        public int chained_action_count { get; set; }
        public int chained_action_index { get; set; }
        public List<ActionStructureMaxDiffAttribute> attributes { get; set; }
    }

    public class ActionStructureMaxDiffAttribute
    {
        public Guid answer_id { get; set; }
        public string answer_text { get; set; }
        public int priority { get; set; }
        public Asset asset { get; set; }
        public UploadedFile asset_upload { get; set; }
    }

    public class VisionInputResponse
    {
        public Guid vision_verification_id { get; set; }
    }

    public class TrackChallenge
    {
        public Guid track_challenge_id { get; set; }
        public Guid track_id { get; set; }
        public string challenge_name { get; set; }
        public string description { get; set; }
        public ChallengePeriod challenge_period { get; set; }
        public ChallengeType? challenge_type { get; set; }
        public bool enabled { get; set; }
        public DateTime start_utc { get; set; }
        public DateTime end_utc { get; set; }
        public int? award_points { get; set; }
        public int challenge_duration { get; set; }
        public TrackChallengeConfig track_challenge_config { get; set; }
    }

    public class TrackChallengeConfig
    {
        public MissionChallengeConfig mission { get; set; }
        public int priority { get; set; }
        public List<StreakInfiniteMileStone> streak_infinite_milestones { get; set; }
    }

    public class MissionChallengeConfig
    {
        public int required_mission_count { get; set; }
        public int mission_eligibility_threshold { get; set; }
        public bool special_tile_challenge { get; set; }
        public bool instant_redemption_challenge { get; set; }
        public bool one_time_challenge { get; set; }
        public bool has_never_redeemed { get; set; }
    }

    public class StreakInfiniteMileStone
    {
        public int required_streak_count { get; set; }
        public int award_points { get; set; }
    }

    public class UserTrackChallenge
    {
        public string user_track_challenge_key { get; set; }
        public Guid user_track_challenge_id { get; set; }
        public Guid user_id { get; set; }
        public Guid track_challenge_id { get; set; }
        public DateTime start_utc { get; set; }
        public DateTime? expires_utc { get; set; }
        public DateTime? updated_utc { get; set; }
        public DateTime? completed_utc { get; set; }
        public DateTime? awarded_utc { get; set; }
        public DateTime? streak_broken_utc { get; set; }
        public int streak_count { get; set; }
        public int previous_streak_count { get; set; }
        public int highest_streak_count { get; set; }
        public UserTrackChallengeProgress progress { get; set; }
        public TrackChallenge track_challenge { get; set; }
    }

    public class UserTrackChallengeProgress
    {
        public MissionChallengeProgress mission { get; set; }
    }

    public class MissionChallengeProgress
    {
        public int mission_count { get; set; }
    }

    public class CompositeTrackReward
    {
        public RewardCategory category { get; set; }
        public List<RewardGroup> rewards { get; set; }
    }

    public class RewardGroup
    {
        public Guid reward_group_id { get; set; }
        public string reward_group_name { get; set; }
        public int priority { get; set; }
        public int min_points { get; set; }
        public int max_points { get; set; }
        public TrackReward[] track_rewards { get; set; }

        public AssetThumb GetAssetThumb() => track_rewards?.Select(x => x.photo?.GetThumbData()).FirstOrDefault(x => x != null);
        public bool IsVisaRewardGroup() => reward_group_name?.Contains("visa", StringComparison.OrdinalIgnoreCase) == true;
        public bool IsVenmoOrPaypalRewardGroup() =>
            reward_group_name?.Contains("venmo", StringComparison.OrdinalIgnoreCase) == true || reward_group_name?.Contains("paypal", StringComparison.OrdinalIgnoreCase) == true;
    }

    public class TrackReward
    {
        public Guid track_reward_id { get; set; }
        public Guid track_id { get; set; }
        public Guid reward_group_id { get; set; }
        public string reward_group_name { get; set; }
        public string reward_name { get; set; }
        public string disclaimer { get; set; }
        public int points_required { get; set; }
        public bool enabled { get; set; }
        public double reward_value { get; set; }
        public string external_identifier { get; set; }
        public RewardCategory reward_category { get; set; }
        public int priority { get; set; }
        public Asset photo { get; set; }
    }

    public class UserTrackRewardSlim
    {
        public Guid user_track_reward_id { get; set; }
        public Guid track_reward_id { get; set; }
        public DateTime stamp_utc { get; set; }
        public int points_requested { get; set; }
        public int points_consumed { get; set; }
        public RewardStatus reward_status { get; set; }
        public DateTime? verification_sent_utc { get; set; }
        public DateTime? verification_completed_utc { get; set; }
        public string email { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string reward_name { get; set; }
        public double reward_value { get; set; }
        public Asset reward_photo { get; set; }
        public RewardCategory reward_category { get; set; }
    }

    public class UserTrackRewardGoal
    {
        public Guid user_track_reward_goal_id { get; set; }
        public Guid user_id { get; set; }
        public Guid track_reward_id { get; set; }
        public DateTime goal_start_utc { get; set; }
        public UserRewardGoalStatus user_reward_goal_status { get; set; }
    }

    public class UserOperationOfferSlim { }
}

namespace Suzy.SDK.Models.Responses
{
    using Suzy.SDK.Models;

    public class MissionAvailableResponse
    {
        public ListResult<MissionSlim> available { get; set; }
    }

    public class AvailableChallengesResponse
    {
        public List<TrackChallenge> available { get; set; }
        public List<UserTrackChallenge> in_progress { get; set; }
        public List<UserTrackChallenge> completed { get; set; }
    }

    public class AppleAuthInfo
    {
        public string apple_id { get; set; }
        public string email { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
    }
}

namespace Suzy.SDK.Models.Requests
{
    using Suzy.SDK.Models;

    public class ActionResponseInput
    {
        public Guid action_id { get; set; }
        public string correlation_data { get; set; }
        public Guid? monadic_variant_id { get; set; }
        public Guid? legal_id_opted_in { get; set; }
        public Guid? answer_id { get; set; }
        public Guid[] answer_ids { get; set; }
        public ActionResponseAnswerPair[] answer_pairs { get; set; }
        public string response_value { get; set; }
        public string response_display { get; set; }
        public UploadedVideo[] videos { get; set; }
    }

    public class ActionResponseAnswerPair
    {
        public Guid answer_id_row { get; set; }
        public Guid answer_id_column { get; set; }
    }

    public class UploadedVideo
    {
        public string id { get; set; }
        public string url { get; set; }
    }

    public class AppleAuthData
    {
        public string id_token { get; set; }
        public string user { get; set; }
    }

    public class AppleAuthUser
    {
        public AppleAuthName name { get; set; }
        public string email { get; set; }
    }

    public class AppleAuthName
    {
        public string firstName { get; set; }
        public string lastName { get; set; }
    }

    public class AuthLoginInput
    {
        public string user { get; set; }
        public string password { get; set; }
        public string promotion { get; set; }
        public bool brands { get; set; }
        public string recaptcha_token { get; set; }
    }

    public class EmailInput { public string email { get; set; } }

    public class PhoneInput { public string mobile_phone { get; set; } }

    public class PushTokenInput
    {
        public string token { get; set; }
        public string platform { get; set; }
    }

    public class RegisterInput
    {
        public string email { get; set; }
        public string password { get; set; }
        public AppleAuthData apple_sign_in { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public DateTime? birthdate { get; set; }
        public Gender? gender { get; set; }
        public Guid? ethnicity_id { get; set; }
        public Guid? state_id { get; set; }
        public string city { get; set; }
        public string zip_code { get; set; }
        public string device_os { get; set; }
        public bool age_consent_given { get; set; }
        public string promotion_token { get; set; }
        public string referral_token { get; set; }
        public TutorialStatus? tutorial_status { get; set; }
    }

    public class RewardGoalInput { public Guid track_reward_id { get; set; } }

    public class RewardInput { public Guid track_reward_id { get; set; } }

    public class SkipAnswerInput
    {
        public Guid brand_id { get; set; }
        public Guid mission_id { get; set; }
    }

    public class UserUpdateInput
    {
        public Guid user_id { get; set; }
        public string email { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
    }

    public class VerificationInput { public string token { get; set; } }

    public class VerifyCompleteInput { public string verification_confirm_token { get; set; } }

    public class VerifyPhoneInput { public string token { get; set; } }

    public class VisionVerificationCompleteInput { public Guid[] vision_verification_ids { get; set; } }
}

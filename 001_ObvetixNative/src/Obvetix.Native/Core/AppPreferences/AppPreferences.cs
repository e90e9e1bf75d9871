using Newtonsoft.Json;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models;
using Obvetix.Native.Data.Models.DeepLinkRoutes;
using Obvetix.Native.Shared;

namespace Obvetix.Native.Core.AppPreferences;

/// <summary>
/// What the app keeps on the device between runs (saved as JSON by <see cref="AppPreferencesUtility"/>).
/// </summary>
public class AppPreferences
{
	public bool? is_production { get; set; }

	public DateTime? last_app_version_check { get; set; }
	public DateTime? last_redeem_rewards_refresh_date { get; set; }
	public DateTime? last_user_refresh_date { get; set; }
	public DateTime? last_reward_goal_check_utc { get; set; }
	public DateTime? last_localization_retrieval_date { get; set; }
	public int latest_localization_build_number { get; set; }
	public DateTime? last_redeem_date { get; set; }

	public int reward_goal_milestone_last_points_total_shown { get; set; }
	public int reward_goal_milestone_last_percent_crossed { get; set; }
	public bool has_shown_reward_goal_reached { get; set; }

	public MissionRetrievalData? deep_link_mission_data { get; set; }

	// the route is one of DeepLinkRoute's subclasses: keep its type with it
	[JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
	public DeepLinkRoute? deep_link_route_data { get; set; }
	public DeepLinkResult? deep_link_result_data { get; set; }
	public string? referral_token { get; set; }
	public string? promotion_token { get; set; }

	public PushNotificationPromptData? push_notification_prompt_data { get; set; }
	public SMSNotificationPromptData? sms_notification_prompt_data { get; set; }
	public bool has_prompted_for_push_notifications { get; set; }
	public bool has_shown_push_notification_popup { get; set; }
	public bool has_shown_camera_permission_prompt { get; set; }
	public bool has_shown_microphone_permission_prompt { get; set; }
	public bool has_shown_storage_permission_prompt { get; set; }

	public bool has_started_registration { get; set; }
	public EmailVerification? email_verification_data { get; set; }
	public string? sms_verification_phone_number { get; set; }
	public bool has_started_sms_verification { get; set; }
	public bool has_sent_verification_code { get; set; }
	public DateTime? verification_code_sent_date { get; set; }
	public DateTime? last_resend_code_date { get; set; }

	public bool has_user_rated_app { get; set; }
	public bool does_user_want_prompt { get; set; }
	public bool has_first_prompt_been_seen { get; set; }
	public DateTimeOffset? last_prompt_timeoffset { get; set; }

	public ChallengeMilestoneCompletePromptData? challenge_milestone_complete_prompt_data { get; set; }
	public int challenge_milestone_last_percent_crossed { get; set; }
	public int challenge_milestone_last_mission_count { get; set; }
	public List<MissionChallengeMilestoneData>? mission_challenge_milestone_data_list { get; set; }
	public List<StreakChallengeMilestoneData>? streak_challenge_milestone_data_list { get; set; }
	public List<StreakInfiniteHolidayMilestoneData>? streak_infinite_challenge_milestone_data_list { get; set; }
	public List<StreakInfiniteMilestoneData>? streak_infinite_milestone_data_list { get; set; }

	public bool has_user_cleared_board_spring_theme { get; set; }
	public List<AutoLaunchMission>? auto_launch_missions { get; set; }
	public List<TileTooltipMission>? tile_tooltip_missions { get; set; }
}

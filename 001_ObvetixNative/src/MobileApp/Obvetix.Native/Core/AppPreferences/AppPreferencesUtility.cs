/*
 * Stores the app's settings, flags, timestamps and pending deep-link and milestone data as one
 * JSON document in the app data directory, using Newtonsoft.Json. Each getter loads the whole
 * document through GetAppPreferences and returns one field. Nearly every setter loads it, changes
 * one field and writes the whole document back through SaveAppPreferences, so each change is a
 * full read-modify-write of the file and nothing is cached between calls. A missing, blank or
 * unreadable file gives a freshly built default object, and a failed write is logged instead of
 * thrown. Most bodies run inside CoreUtility.ExecuteFunction or ExecuteMethod, which are passed a
 * label built from the class and method name.
 */
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models;
using Obvetix.Native.Data.Models.DeepLinkRoutes;
using Obvetix.Native.Shared;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;

namespace Obvetix.Native.Core.AppPreferences;

/// <summary>
/// Static and without fields, so there is no in-memory copy to keep in sync. A value written by one
/// setter is what the very next getter reads back from disk.
/// </summary>
public static class AppPreferencesUtility
{
	/// <summary>
	/// Returns false only when a stored file deserializes with is_production null. For a missing or
	/// blank file, GetAppPreferences has already filled is_production from AppAssumptions, so this
	/// returns true even though nothing has been saved yet.
	/// </summary>
	public static bool IsEnvironmentSet()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(IsEnvironmentSet), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.is_production != null;
		});
	}
	
	/// <summary>
	/// Once an explicit value is saved, IsProductionEnvironment and GetIsProduction agree. Before
	/// that, their handling of a null field differs.
	/// </summary>
	public static void SetEnvironment(bool isProduction)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetEnvironment), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.is_production = isProduction;
			SaveAppPreferences(preferences);
		});
	}

	public static bool IsProductionEnvironment()
	{
		// The label passed to CoreUtility is the "Class.Method" string built from nameof, so
		// renaming a method changes the label as well.
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(IsProductionEnvironment), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			// A null field counts as production here. GetIsProduction instead falls back to
			// AppAssumptions.IsProduction, so with a stored null and AppAssumptions.IsProduction
			// false, this returns true while GetIsProduction returns false.
			return preferences.is_production == null || preferences.is_production.Value;
		});
	}

	public static DateTime? GetLastAppVersionCheckDate()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetLastAppVersionCheckDate), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.last_app_version_check;
		});
	}

	/// <summary>
	/// Passing null clears the stored check date. The next GetLastAppVersionCheckDate then returns
	/// null.
	/// </summary>
	public static void SetLastAppVersionCheckDate(DateTime? checkDate)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetLastAppVersionCheckDate), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.last_app_version_check = checkDate;
			SaveAppPreferences(preferences);
		});
	}

	public static DateTime? GetLastRedeemRewardsRefreshDate()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetLastRedeemRewardsRefreshDate), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.last_redeem_rewards_refresh_date;
		});
	}

	/// <summary>
	/// Like the other date setters, this stores the DateTime as given. Whether it is local or UTC
	/// is up to the caller and is not normalised here.
	/// </summary>
	public static void SetLastRedeemRewardsRefreshDate(DateTime? date)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetLastRedeemRewardsRefreshDate), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.last_redeem_rewards_refresh_date = date;
			SaveAppPreferences(preferences);
		});
	}
	
	public static DateTime? GetLastUserRefreshDate()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetLastUserRefreshDate), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.last_user_refresh_date;
		});
	}
	
	public static void SetLastUserRefreshDate(DateTime? date)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetLastUserRefreshDate), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.last_user_refresh_date = date;
			SaveAppPreferences(preferences);
		});
	}
	
	/// <summary>
	/// The "Utc" in the name is not enforced. The value comes back exactly as it was passed to
	/// SetLastRewardGoalCheckDateTimeUtc.
	/// </summary>
	public static DateTime? GetLastRewardGoalCheckDateTimeUtc()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetLastRewardGoalCheckDateTimeUtc), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.last_reward_goal_check_utc;
		});
	}
	
	public static void SetLastRewardGoalCheckDateTimeUtc(DateTime? date)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetLastRewardGoalCheckDateTimeUtc), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.last_reward_goal_check_utc = date;
			SaveAppPreferences(preferences);
		});
	}
	
	/// <summary>
	/// Same effect on the file as SetLastRewardGoalCheckDateTimeUtc(null), but the body runs
	/// directly instead of inside a CoreUtility.ExecuteMethod call like its neighbours.
	/// </summary>
	public static void ClearLastRewardGoalCheckDateTime()
	{
		AppPreferences preferences = GetAppPreferences();
		preferences.last_reward_goal_check_utc = null;
		SaveAppPreferences(preferences);
	}

	/// <summary>
	/// Returns the plain int field, so a value never stored comes back as whatever the
	/// AppPreferences model holds by default. There is no "unset" marker separate from that value.
	/// </summary>
	public static int GetRewardGoalMilestoneLastPointsTotalShown()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetRewardGoalMilestoneLastPointsTotalShown), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.reward_goal_milestone_last_points_total_shown;
		});
	}
	
	public static void SetRewardGoalMilestoneLastPointsTotalShown(int points)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetRewardGoalMilestoneLastPointsTotalShown), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.reward_goal_milestone_last_points_total_shown = points;
			SaveAppPreferences(preferences);
		});
	}

	public static int GetRewardGoalMilestoneLastPercentCrossed()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetRewardGoalMilestoneLastPercentCrossed), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.reward_goal_milestone_last_percent_crossed;
		});
	}
	
	/// <summary>
	/// Overwrites the last percent unconditionally. Any check that the new percent is higher than
	/// the old one has to happen in the caller.
	/// </summary>
	public static void SetRewardGoalMilestoneLastPercentCrossed(int percentCrossed)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetRewardGoalMilestoneLastPercentCrossed), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.reward_goal_milestone_last_percent_crossed = percentCrossed;
			SaveAppPreferences(preferences);
		});
	}

	/// <summary>
	/// Can be set back to false, unlike the push-prompt and theme flags further down, which can
	/// only be turned on.
	/// </summary>
	public static void SetHasShownRewardGoalReached(bool hasShownGoalReached)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetHasShownRewardGoalReached), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.has_shown_reward_goal_reached = hasShownGoalReached;
			SaveAppPreferences(preferences);
		});
	}

	public static bool HasShownRewardGoalReached()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(HasShownRewardGoalReached), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.has_shown_reward_goal_reached;
		});
	}

	public static DateTime? GetLastLocalizationRetrieval()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetLastLocalizationRetrieval), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.last_localization_retrieval_date;
		});
	}

	public static void SetLastLocalizationRetrieval(DateTime? date)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetLastLocalizationRetrieval), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.last_localization_retrieval_date = date;
			SaveAppPreferences(preferences);
		});
	}

	/// <summary>
	/// Resolves the environment with AppAssumptions.IsProduction as the fallback when the stored
	/// field is null. The null case arises only from a file whose JSON carries no value for it,
	/// because fresh defaults always set the field.
	/// </summary>
	public static bool GetIsProduction()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetIsProduction), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			if (preferences.is_production == null)
			{
				return AppAssumptions.IsProduction;
			}
			return preferences.is_production.Value;
		});
	}

	/// <summary>
	/// The mission data stays in the file, and so outlives the current process, until
	/// ClearDeepLinkMissionData sets it to null or the file is deleted.
	/// </summary>
	public static void SetDeepLinkMissionData(MissionRetrievalData missionData)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetDeepLinkMissionData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.deep_link_mission_data = missionData;
			SaveAppPreferences(preferences);
		});
	}

	/// <summary>
	/// Returns null when nothing is pending, so callers must check for null before use.
	/// </summary>
	public static MissionRetrievalData? GetDeepLinkMissionData()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetDeepLinkMissionData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.deep_link_mission_data;
		});
	}

	public static void ClearDeepLinkMissionData()
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(ClearDeepLinkMissionData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.deep_link_mission_data = null;
			SaveAppPreferences(preferences);
		});
	}
	
	/// <summary>
	/// The latest build number stored here and the retrieval date above are independent fields.
	/// Updating one does not touch the other.
	/// </summary>
	public static int GetLatestLocalizationBuildNumber()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetLatestLocalizationBuildNumber), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.latest_localization_build_number;
		});
	}

	public static void SetLatestLocalizationBuildNumber(int buildNumber)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetLatestLocalizationBuildNumber), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.latest_localization_build_number = buildNumber;
			SaveAppPreferences(preferences);
		});
	}

	public static DateTime? GetLastRedeemDate()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetLastRedeemDate), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.last_redeem_date;
		});
	}

	public static void SetLastRedeemDate(DateTime? sentDate)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetLastRedeemDate), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.last_redeem_date = sentDate;
			SaveAppPreferences(preferences);
		});
	}

	public static DateTime? GetLastResentCodeDate()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetLastResentCodeDate), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.last_resend_code_date;
		});
	}

	/// <summary>
	/// The getter's name spells "Resent" while this setter spells "Resend". Both work on the same
	/// last_resend_code_date field.
	/// </summary>
	public static void SetLastResendCodeDate(DateTime? sentDate)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetLastResendCodeDate), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.last_resend_code_date = sentDate;
			SaveAppPreferences(preferences);
		});
	}

	public static PushNotificationPromptData GetPushNotificationPromptData()
	{
		// Never returns null. When nothing is stored, a new PushNotificationPromptData is built on
		// the spot.
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetPushNotificationPromptData),
			( ) =>
			{
				AppPreferences preferences = GetAppPreferences();
				// The fresh object is not written back. Changes a caller makes to it persist only
				// if it is passed to SetPushNotificationPromptData.
				return preferences.push_notification_prompt_data ?? new PushNotificationPromptData();
			}
		);
	}
	
	public static void SetPushNotificationPromptData(PushNotificationPromptData data)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetPushNotificationPromptData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.push_notification_prompt_data = data;
			SaveAppPreferences(preferences);
		});
	}
	
	public static SMSNotificationPromptData GetSMSNotificationPromptData()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetSMSNotificationPromptData),
			( ) =>
			{
				AppPreferences preferences = GetAppPreferences();
				// Same pattern as the push prompt data. A missing value yields a new, unsaved
				// SMSNotificationPromptData, so callers must save it explicitly to keep edits.
				return preferences.sms_notification_prompt_data ?? new SMSNotificationPromptData();
			}
		);
	}
	
	public static void SetSMSNotificationPromptData(SMSNotificationPromptData data)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetSMSNotificationPromptData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.sms_notification_prompt_data = data;
			SaveAppPreferences(preferences);
		});
	}
	
	/// <summary>
	/// Each of the four setters below does its own load and save, so this reads and writes the file
	/// four times. If the run is cut short midway, the earlier fields are already reset and the
	/// later ones are not.
	/// </summary>
	public static void ResetSmsVerificationData()
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(ResetSmsVerificationData), () =>
		{
			SetHasStartedSmsVerification(false);
			// The phone number is reset to an empty string, not null. After a reset,
			// GetSmsVerificationPhoneNumber returns "" rather than null.
			SetSmsVerificationPhoneNumber(string.Empty);
			SetVerificationCodeSentDate(null);
			SetHasSentVerificationCode(false);
		});
	}

	public static bool GetHasStartedRegistration()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetHasStartedRegistration), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.has_started_registration;
		});
	}
	
	public static void SetHasStartedRegistration(bool hasStarted)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetHasStartedRegistration), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.has_started_registration = hasStarted;
			SaveAppPreferences(preferences);
		});
	}

	/// <summary>
	/// Only the has_started_registration flag is cleared here. Email and SMS verification state
	/// have their own reset methods.
	/// </summary>
	public static void ResetRegistrationData()
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(ResetRegistrationData), () =>
		{
			SetHasStartedRegistration(false);
		});
	}

	public static EmailVerification? GetEmailVerificationData()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetEmailVerificationData),
			( ) =>
			{
				AppPreferences preferences = GetAppPreferences();
				return preferences.email_verification_data;
			}
		);
	}

	/// <summary>
	/// Passing null removes any stored verification data. ResetEmailVerificationData relies on
	/// this.
	/// </summary>
	public static void SetEmailVerificationData(EmailVerification? verification)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetEmailVerificationData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.email_verification_data = verification;
			SaveAppPreferences(preferences);
		});
	}

	public static void ResetEmailVerificationData()
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(ResetEmailVerificationData), () =>
		{
			SetEmailVerificationData(null);
		});
	}

	public static bool HasPromptedForPushNotifications()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(HasPromptedForPushNotifications), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.has_prompted_for_push_notifications;
		});
	}
	
	/// <summary>
	/// Takes no argument and only ever sets the flag to true. Nothing here turns it back off short
	/// of deleting the whole file.
	/// </summary>
	public static void SetHasPromptedForPushNotifications()
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetHasPromptedForPushNotifications), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.has_prompted_for_push_notifications = true;
			SaveAppPreferences(preferences);
		});
	}
	
	public static bool HasShownPushNotificationsPopup()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(HasShownPushNotificationsPopup), () =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.has_shown_push_notification_popup;
		});
	}
	
	/// <summary>
	/// One-way like SetHasPromptedForPushNotifications: the popup flag can be set but not cleared
	/// through this class.
	/// </summary>
	public static void SetHasShownPushNotificationsPopup()
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetHasShownPushNotificationsPopup), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.has_shown_push_notification_popup = true;
			SaveAppPreferences(preferences);
		});
	}
	
	/// <summary>
	/// The camera, microphone and storage flags are three separate fields, each with its own getter
	/// and setter. Setting one leaves the other two unchanged.
	/// </summary>
	public static bool HasShownCameraPermission()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(HasShownCameraPermission), () =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.has_shown_camera_permission_prompt;
		});
	}
	
	public static bool HasShownMicrophonePermission()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(HasShownMicrophonePermission), () =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.has_shown_microphone_permission_prompt;
		});
	}
	
	public static bool HasShownStoragePermission()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(HasShownStoragePermission), () =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.has_shown_storage_permission_prompt;
		});
	}
	
	/// <summary>
	/// Unlike the push flags, the permission flags take a status, so they can be reset to false.
	/// </summary>
	public static void SetHasShownCameraPermission(bool status)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetHasShownCameraPermission), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.has_shown_camera_permission_prompt = status;
			SaveAppPreferences(preferences);
		});
	}
	
	public static void SetHasShownMicrophonePermission(bool status)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetHasShownMicrophonePermission), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.has_shown_microphone_permission_prompt = status;
			SaveAppPreferences(preferences);
		});
	}
	
	public static void SetHasShownStoragePermission(bool status)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetHasShownStoragePermission), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.has_shown_storage_permission_prompt = status;
			SaveAppPreferences(preferences);
		});
	}

	public static void SetUserRatedApp(bool didRate)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetUserRatedApp), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.has_user_rated_app = didRate;
			SaveAppPreferences(preferences);
		});
	}

	/// <summary>
	/// When no file exists, GetAppPreferences defaults this preference to true, and
	/// does_user_want_prompt is read back by DoesUserWantReviewPrompt.
	/// </summary>
	public static void SetUserWantReviewPrompt(bool showPrompt)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetUserWantReviewPrompt), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.does_user_want_prompt = showPrompt;
			SaveAppPreferences(preferences);
		});
	}

	public static void SetFirstReviewPromptSeen(bool firstSeen)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetFirstReviewPromptSeen), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.has_first_prompt_been_seen = firstSeen;
			SaveAppPreferences(preferences);
		});
	}

	/// <summary>
	/// Nulling the stored offset makes GetLastReviewPromptDate return default(DateTimeOffset)
	/// again.
	/// </summary>
	public static void ResetLastReviewPromptDate()
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(ResetLastReviewPromptDate), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.last_prompt_timeoffset = null;
			SaveAppPreferences(preferences);
		});
	}

	public static void SetLastReviewPromptDateNow()
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetLastReviewPromptDateNow), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			// Stored as DateTimeOffset.UtcNow, so the value carries a zero offset regardless of
			// the device time zone.
			preferences.last_prompt_timeoffset = DateTimeOffset.UtcNow;
			SaveAppPreferences(preferences);
		});
	}

	/// <summary>
	/// Never returns null. A missing date becomes default(DateTimeOffset), which equals
	/// DateTimeOffset.MinValue, so an elapsed-time check against UtcNow treats "never prompted" as
	/// a very long time ago.
	/// </summary>
	public static DateTimeOffset GetLastReviewPromptDate()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetLastReviewPromptDate), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.last_prompt_timeoffset ?? default(DateTimeOffset);
		});
	}

	public static bool HasFirstReviewPromptBeenSeen()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(HasFirstReviewPromptBeenSeen), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.has_first_prompt_been_seen;
		});
	}

	public static bool HasUserRatedApp()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(HasUserRatedApp), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.has_user_rated_app;
		});
	}

	public static bool DoesUserWantReviewPrompt()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(DoesUserWantReviewPrompt), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.does_user_want_prompt;
		});
	}
	
	/// <summary>
	/// Route and result deep-link data use separate fields with separate clear methods, so clearing
	/// one leaves the other pending.
	/// </summary>
	public static void SetDeepLinkRouteData(DeepLinkRoute routeData)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetDeepLinkRouteData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.deep_link_route_data = routeData;
			SaveAppPreferences(preferences);
		});
	}

	/// <summary>
	/// Returns null when no route is pending.
	/// </summary>
	public static DeepLinkRoute? GetDeepLinkRouteData()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetDeepLinkRouteData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.deep_link_route_data;
		});
	}
	
	public static void ClearDeepLinkRouteData()
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(ClearDeepLinkRouteData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.deep_link_route_data = null;
			SaveAppPreferences(preferences);
		});
	}

	public static void SetDeepLinkResultData(DeepLinkResult resultData)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetDeepLinkResultData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.deep_link_result_data = resultData;
			SaveAppPreferences(preferences);
		});
	}
	
	public static DeepLinkResult? GetDeepLinkResultData()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetDeepLinkResultData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.deep_link_result_data;
		});
	}
	
	public static void ClearDeepLinkResultData()
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(ClearDeepLinkResultData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.deep_link_result_data = null;
			SaveAppPreferences(preferences);
		});
	}

	/// <summary>
	/// Writes only when a non-blank token exists, which saves a file write when nothing is stored.
	/// A token that is only whitespace is left in place, because IsNullOrWhiteSpace treats it as
	/// already empty.
	/// </summary>
	public static void ClearReferralToken()
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(ClearReferralToken), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			if (!string.IsNullOrWhiteSpace(preferences.referral_token))
			{
				preferences.referral_token = null;
				SaveAppPreferences(preferences);
			}
		});
	}

	/// <summary>
	/// Can return null, and after a plain SetReferralToken("") or whitespace it can also return
	/// that raw value.
	/// </summary>
	public static string? GetReferralToken()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetReferralToken), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.referral_token;
		});
	}

	/// <summary>
	/// Stores the token exactly as given, with no trimming or blank check. ClearReferralToken is
	/// the only code here that looks at blankness.
	/// </summary>
	public static void SetReferralToken(string token)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetReferralToken), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.referral_token = token;
			SaveAppPreferences(preferences);
		});
	}

	/// <summary>
	/// Returns null if no number was ever saved, and an empty string after
	/// ResetSmsVerificationData. Callers should treat both as "no number".
	/// </summary>
	public static string? GetSmsVerificationPhoneNumber()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetSmsVerificationPhoneNumber), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.sms_verification_phone_number;
		});
	}
	
	public static void SetSmsVerificationPhoneNumber(string phoneNumber)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetSmsVerificationPhoneNumber), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.sms_verification_phone_number = phoneNumber;
			SaveAppPreferences(preferences);
		});
	}

	public static bool GetHasStartedSmsVerification()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetHasStartedSmsVerification), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.has_started_sms_verification;
		});
	}

	/// <summary>
	/// This flag, has_sent_verification_code and verification_code_sent_date are saved
	/// independently. Only ResetSmsVerificationData resets them together, along with the phone
	/// number.
	/// </summary>
	public static void SetHasStartedSmsVerification(bool hasStarted)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetHasStartedSmsVerification), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.has_started_sms_verification = hasStarted;
			SaveAppPreferences(preferences);
		});
	}
	
	public static bool GetHasSentVerificationCode()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetHasSentVerificationCode), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.has_sent_verification_code;
		});
	}

	public static void SetHasSentVerificationCode(bool hasSentCode)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetHasSentVerificationCode), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.has_sent_verification_code = hasSentCode;
			SaveAppPreferences(preferences);
		});
	}
	
	public static DateTime? GetVerificationCodeSentDate()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetVerificationCodeSentDate), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.verification_code_sent_date;
		});
	}
	
	/// <summary>
	/// Null clears the sent date, which is how ResetSmsVerificationData resets it.
	/// </summary>
	public static void SetVerificationCodeSentDate(DateTime? sentDate)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetVerificationCodeSentDate), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.verification_code_sent_date = sentDate;
			SaveAppPreferences(preferences);
		});
	}

	/// <summary>
	/// Replaces the stored prompt data object as a whole. There is no merge with an earlier value.
	/// </summary>
	public static void SetChallengeMilestoneCompletePromptData(ChallengeMilestoneCompletePromptData storageData)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetChallengeMilestoneCompletePromptData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.challenge_milestone_complete_prompt_data = storageData;
			SaveAppPreferences(preferences);
		});
	}
	
	public static void ResetChallengeMilestoneCompletePromptData()
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(ResetChallengeMilestoneCompletePromptData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.challenge_milestone_complete_prompt_data = null;
			SaveAppPreferences(preferences);
		});
	}

	/// <summary>
	/// Returns null when nothing is stored, unlike the milestone list getters below, which
	/// substitute an empty list.
	/// </summary>
	public static ChallengeMilestoneCompletePromptData? GetChallengeMilestoneCompletePromptData()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetChallengeMilestoneCompletePromptData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.challenge_milestone_complete_prompt_data;
		});
	}

	/// <summary>
	/// Reads the single-value percent field that the list-based mission milestone data supersedes.
	/// The two are stored separately, so values written through one are not seen through the other.
	/// </summary>
	[Obsolete("Use GetMissionChallengesMilestoneData")]
	public static int GetMissionChallengeMilestoneLastPercentCrossed()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetMissionChallengeMilestoneLastPercentCrossed), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.challenge_milestone_last_percent_crossed;
		});
	}

	/// <summary>
	/// Writes only the old single int field and leaves mission_challenge_milestone_data_list
	/// untouched.
	/// </summary>
	[Obsolete("Use SetMissionChallengesMilestoneData")]
	public static void SetMissionChallengeMilestoneLastPercentCrossed(int percentCrossed)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetMissionChallengeMilestoneLastPercentCrossed), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.challenge_milestone_last_percent_crossed = percentCrossed;
			SaveAppPreferences(preferences);
		});
	}

	/// <summary>
	/// Never returns null.
	/// </summary>
	public static List<MissionChallengeMilestoneData> GetMissionChallengesMilestoneData()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetMissionChallengesMilestoneData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			// The empty list from the collection expression is new and unsaved. Items added to it
			// persist only after SetMissionChallengesMilestoneData is called with it.
			return preferences.mission_challenge_milestone_data_list ?? [];
		});
	}

	/// <summary>
	/// The whole list is replaced. To change one entry, read the list, modify it and pass it back.
	/// </summary>
	public static void SetMissionChallengesMilestoneData(List<MissionChallengeMilestoneData> storageData)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetMissionChallengesMilestoneData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.mission_challenge_milestone_data_list = storageData;
			SaveAppPreferences(preferences);
		});
	}

	/// <summary>
	/// Sets the list to null rather than empty. The getter still returns an empty list afterwards,
	/// because it coalesces null.
	/// </summary>
	public static void ResetMissionChallengesMilestoneData()
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(ResetMissionChallengesMilestoneData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.mission_challenge_milestone_data_list = null;
			SaveAppPreferences(preferences);
		});
	}
	
	public static List<StreakChallengeMilestoneData> GetStreakChallengesMilestoneData()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetStreakChallengesMilestoneData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			// Same null-to-empty rule as the mission milestones. The returned empty list is not
			// stored until it is passed to SetStreakChallengesMilestoneData.
			return preferences.streak_challenge_milestone_data_list ?? [];
		});
	}
	
	public static void SetStreakChallengesMilestoneData(List<StreakChallengeMilestoneData> storageData)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetStreakChallengesMilestoneData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.streak_challenge_milestone_data_list = storageData;
			SaveAppPreferences(preferences);
		});
	}

	public static void ResetStreakChallengesMilestoneData()
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(ResetStreakChallengesMilestoneData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.streak_challenge_milestone_data_list = null;
			SaveAppPreferences(preferences);
		});
	}
	
	/// <summary>
	/// The name says "Holiday", but the field read is
	/// streak_infinite_challenge_milestone_data_list. It is distinct from
	/// streak_infinite_milestone_data_list, which is used by GetStreakInfiniteMilestoneData.
	/// </summary>
	public static List<StreakInfiniteHolidayMilestoneData> GetStreakInfiniteHolidayMilestoneData()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetStreakInfiniteHolidayMilestoneData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.streak_infinite_challenge_milestone_data_list ?? [];
		});
	}
	
	public static void SetStreakInfiniteHolidayMilestoneData(List<StreakInfiniteHolidayMilestoneData> storageData)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetStreakInfiniteHolidayMilestoneData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.streak_infinite_challenge_milestone_data_list = storageData;
			SaveAppPreferences(preferences);
		});
	}

	public static void ResetStreakInfiniteHolidayMilestoneData()
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(ResetStreakInfiniteHolidayMilestoneData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.streak_infinite_challenge_milestone_data_list = null;
			SaveAppPreferences(preferences);
		});
	}
	
	/// <summary>
	/// Returns an unsaved empty list when none is stored. Edits must go through
	/// SetStreakInfiniteMilestoneData to persist.
	/// </summary>
	public static List<StreakInfiniteMilestoneData> GetStreakInfiniteMilestoneData()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetStreakInfiniteMilestoneData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.streak_infinite_milestone_data_list ?? [];
		});
	}
	
	public static void SetStreakInfiniteMilestoneData(List<StreakInfiniteMilestoneData> storageData)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetStreakInfiniteMilestoneData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.streak_infinite_milestone_data_list = storageData;
			SaveAppPreferences(preferences);
		});
	}

	public static void ResetStreakInfiniteMilestoneData()
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(ResetStreakInfiniteMilestoneData), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.streak_infinite_milestone_data_list = null;
			SaveAppPreferences(preferences);
		});
	}

	public static bool GetHasUserClearedBoardSpringTheme()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetHasUserClearedBoardSpringTheme), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.has_user_cleared_board_spring_theme;
		});
	}

	/// <summary>
	/// One-way: only sets the flag to true. No method here clears it apart from deleting the file.
	/// </summary>
	public static void SetUserHasClearedBoardSpringTheme()
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetUserHasClearedBoardSpringTheme), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.has_user_cleared_board_spring_theme = true;
			SaveAppPreferences(preferences);
		});
	}
	
	public static string? GetPromotionToken()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetPromotionToken), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.promotion_token;
		});
	}
	
	/// <summary>
	/// Same guard as ClearReferralToken. The file is rewritten only if a non-blank promotion token
	/// is present, and a whitespace-only token remains stored.
	/// </summary>
	public static void ClearPromotionToken()
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(ClearPromotionToken), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			if (!string.IsNullOrWhiteSpace(preferences.promotion_token))
			{
				preferences.promotion_token = null;
				SaveAppPreferences(preferences);
			}
		});
	}
	
	/// <summary>
	/// Stores the token as given. An empty string passed here will later be skipped by
	/// ClearPromotionToken's blank check.
	/// </summary>
	public static void SetPromotionToken(string promoToken)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetPromotionToken), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.promotion_token = promoToken;
			SaveAppPreferences(preferences);
		});
	}

	/// <summary>
	/// Stored in challenge_milestone_last_mission_count, which is separate from both the obsolete
	/// percent field and the list-based mission milestone data.
	/// </summary>
	public static void SetMissionMilestoneChallengeCount(int count)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetMissionMilestoneChallengeCount), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.challenge_milestone_last_mission_count = count;
			SaveAppPreferences(preferences);
		});
	}

	public static int GetMissionMilestoneChallengeCount()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(SetMissionMilestoneChallengeCount), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.challenge_milestone_last_mission_count;
		});
	}

	/// <summary>
	/// May return null. Unlike the milestone lists, there is no empty-list substitute, so callers
	/// must check for null.
	/// </summary>
	public static List<AutoLaunchMission>? GetAutoLaunchMissions()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetAutoLaunchMissions), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			return preferences.auto_launch_missions;
		});
	}

	/// <summary>
	/// Replaces the stored list as a whole. ResetAutoLaunchMissions sets it back to null.
	/// </summary>
	public static void SetAutoLaunchMissions(List<AutoLaunchMission> autoLaunchMissions)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetAutoLaunchMissions), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.auto_launch_missions = autoLaunchMissions;
			SaveAppPreferences(preferences);
		});
	}
	
	public static void ResetAutoLaunchMissions()
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(ResetAutoLaunchMissions), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.auto_launch_missions = null;
			SaveAppPreferences(preferences);
		});
	}

	/// <summary>
	/// Also returns null rather than an empty list when nothing is stored.
	/// </summary>
	public static List<TileTooltipMission>? GetTileTooltipMissions()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility)
		                                   + "."
		                                   + nameof(GetTileTooltipMissions),
			( ) =>
			{
				AppPreferences preferences = GetAppPreferences();
				return preferences.tile_tooltip_missions;
			});
	}

	public static void SetTileTooltipMissions(List<TileTooltipMission> tileTooltipMissions)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SetTileTooltipMissions), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.tile_tooltip_missions = tileTooltipMissions;
			SaveAppPreferences(preferences);
		});
	}

	public static void ResetTileTooltipMissions()
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(ResetTileTooltipMissions), ( ) =>
		{
			AppPreferences preferences = GetAppPreferences();
			preferences.tile_tooltip_missions = null;
			SaveAppPreferences(preferences);
		});
	}
	
	/// <summary>
	/// Combines MAUI's FileSystem.AppDataDirectory, the app's private data folder, with the file
	/// name from AppAssumptions. GetAppPreferences, SaveAppPreferences and DeleteAppPreferences all
	/// work on this single file.
	/// </summary>
	private static string GetFilePath()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetFilePath),
			( ) => Path.Combine(FileSystem.AppDataDirectory, AppAssumptions.APP_PREFERENCES_FILENAME));
	}

	/// <summary>
	/// Writes the entire object every time, so whatever was passed in, including default values
	/// from a failed load, becomes the new file content.
	/// </summary>
	private static void SaveAppPreferences(AppPreferences appPreferences)
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(SaveAppPreferences), ( ) =>
		{
			// Serialization runs outside the try below, so only failures in the file write itself
			// are caught and logged here.
			string serialized = JsonConvert.SerializeObject(appPreferences);

			var path = GetFilePath();
			try
			{
				// WriteAllText creates the file if absent and replaces any existing content. There
				// is no temporary file or append step.
				File.WriteAllText(path, serialized);
			}
			catch (Exception ex)
			{
				// The exception is logged and not rethrown. The setter that called this returns
				// normally, and the next read still sees the old file.
				CoreUtility.Logger.LogError(nameof(AppPreferencesUtility) 
				                            + "."
				                            + nameof(SaveAppPreferences),
					ex);
			}
		});
	}

	/// <summary>
	/// File.Delete raises no error when the file is already gone. After deletion, GetAppPreferences
	/// rebuilds defaults, so every stored flag, date, token and list reverts at once.
	/// </summary>
	public static void DeleteAppPreferences()
	{
		CoreUtility.ExecuteMethod(nameof(AppPreferencesUtility) + "." + nameof(DeleteAppPreferences), ( ) =>
		{
			File.Delete(GetFilePath());
		});
	}

	/// <summary>
	/// Public and uncached. Every call builds a default object, then, if the file exists and
	/// parses, returns the deserialized object in its place; the defaults are used only for a
	/// missing, blank or unreadable file.
	/// </summary>
	public static AppPreferences GetAppPreferences()
	{
		return CoreUtility.ExecuteFunction(nameof(AppPreferencesUtility) + "." + nameof(GetAppPreferences), ( ) =>
		{
			// These defaults apply only when no usable file is found. A parsed file is returned as
			// is, so any field missing from its JSON keeps whatever value the AppPreferences type
			// itself gives it, not these values.
			var newPreferences = new AppPreferences
			{
				has_first_prompt_been_seen = false,
				has_user_rated_app = false,
				does_user_want_prompt = true
			};

			// Copies the build-time environment into the defaults. This is why IsEnvironmentSet
			// returns true even when no file exists.
			if (AppAssumptions.IsProduction)
			{
				newPreferences.is_production = true;
			}
			else
			{
				newPreferences.is_production = false;
			}

			var path = GetFilePath();
			// No file yet, for example on first launch or after DeleteAppPreferences. The defaults
			// are returned without being written, so the file appears only on the first setter
			// call.
			if (!File.Exists(path))
			{
				return newPreferences;
			}

			try
			{
				string serialized = File.ReadAllText(path);
				// A file that exists but holds only whitespace is treated the same as a missing
				// one.
				if (string.IsNullOrWhiteSpace(serialized))
				{
					return newPreferences;
				}

				// Newtonsoft fills only the properties present in the JSON. Fields added to the
				// model later take the type's own initial values when an older file is read.
				return JsonConvert.DeserializeObject<AppPreferences>(serialized);
			}
			catch (Exception ex)
			{
				// A read or parse error is logged and falls through to the defaults. The next
				// setter then saves defaults plus its one change, replacing the unreadable file.
				CoreUtility.Logger.LogError(nameof(AppPreferencesUtility) 
				                            + "."
				                            + nameof(GetAppPreferences),
					ex);
			}

			// If we fail to parse or we have an invalid serialized string then we will return the new 
			// AppPreference data.
			return newPreferences;
		});
	}
}

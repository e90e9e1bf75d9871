/*
 * Runs the app's lifecycle and session handling: startup, resume, sign-in, sign-out and forced
 * logouts. OnStart prepares the local database, loads the stored app config and then starts
 * background refreshes of config, app version, localization tokens and cached lookup lists.
 * OnResume repeats most of those refreshes when the device is online. StartSession and EndSession
 * bind and unbind the user's identity across the analytics, crash-reporting and feature-flag
 * services. EndSession also rebuilds the database and can redirect to onboarding. The shared
 * AppConfig set here is read by the delayed version and config checks, so it must be loaded before
 * they run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Data.Interfaces;
using Obvetix.Native.Data.Models.UI;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Suzy.SDK;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Responses;
using Task = System.Threading.Tasks.Task;
using State = Obvetix.Native.Data.Models.UI.State;

namespace Obvetix.Native.Core;

public class ObvetixApplication : BaseClass, IObvetixApplication
{
	// MARK: - Public Methods & Properties

	public ObvetixApplication(IUserProtocol userProtocol, INetworkProtocol networkProtocol, IMissionProtocol missionProtocol, IProfileProtocol profileProtocol, ITileProtocol tileProtocol, IRewardProtocol rewardProtocol, IAuthorizeProtocol authorizeProtocol, IObvetixData data, IChallengeProtocol challengeProtocol) : base(nameof(ObvetixApplication))
	{
		Data = data;
		UserProtocol = userProtocol;
		NetworkProtocol = networkProtocol;
		MissionProtocol = missionProtocol;
		ProfileProtocol = profileProtocol;
		TileProtocol = tileProtocol;
		RewardProtocol = rewardProtocol;
		AuthorizeProtocol = authorizeProtocol;
		ChallengeProtocol = challengeProtocol;
		// Fixed palette set once at construction; Swatch has no setter, so it cannot be replaced
		// later.
		Swatch = new AppSwatch
		{
			background = "#1E1A32",
			tiles = new[] { "#DD3677", "#D8AFFF", "#A7D4FE", "#DB0A5B", "#C485FF", "#62B4FF", "#DB0A5B", "#AB4DFF", "#2F80ED" }
		};
	}

	public AppSwatch Swatch { get; }
	public AppConfig AppConfig { get; set; }
	public AppLeaveReason RecentAppLeaveReason { get; set; }
	public IObvetixData Data { get; }
	public string CurrentCultureName { get; private set; }
	public IUserProtocol UserProtocol { get; }
	public INetworkProtocol NetworkProtocol { get; }
	public IMissionProtocol MissionProtocol { get; }
	public IProfileProtocol ProfileProtocol { get; }
	public ITileProtocol TileProtocol { get; }
	public IRewardProtocol RewardProtocol { get; }
	public IAuthorizeProtocol AuthorizeProtocol { get; }
	public IChallengeProtocol ChallengeProtocol { get; }
	public bool ShowInstructionalMsg { get; set; }
	public bool WasLoggedOutAutomatically { get; set; }
	public string VerisoulSessionID { get; set; }
	public string VerisoulUrl
	{
		get
		{
			// Returns the configured URL only when the AdditionalConfiguration entry exists and is
			// not blank; otherwise callers get an empty string, never null.
			if (AppConfig?.AdditionalConfiguration is not null && AppConfig.AdditionalConfiguration.TryGetValue("VerisoulWebviewUri", out string val) && !string.IsNullOrWhiteSpace(val))
			{
				return val;
			}

			return string.Empty;
		}
	}
	// MARK: - Protected Methods & Properties

	protected IObvetixDatabase Database => API.Application.Data.Database;
	protected IObvetixSDK SDK => API.Application.Data.SDK;
	protected IObvetixCache Cache => API.Application.Data.Cache;

	/// <summary>
	/// Each text property is localized on every access, and the English string is the fallback when
	/// no token is found.
	/// </summary>
	public string Text_App_Out_Of_Date => API.Language.Localize(I18NTokenSection.general, I18NToken.App_OutOfDate_Body, "This version of the app is outdated. You must download a new version to continue.");
	public string Text_App_Out_Of_Date_Title => API.Language.Localize(I18NTokenSection.general, I18NToken.App_OutOfDate_Title, "App Expired");
	public string Text_App_Logged_Out_Title => API.Language.Localize(I18NTokenSection.general, I18NToken.App_LoggedOut_Title, "Logged Out");
	public string Text_Ok => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Ok, "Ok");
	public string Text_Banned_Disabled_Logged_Out_Message_Beginning => API.Language.Localize(I18NTokenSection.general, I18NToken.App_Banned_Disabled_Logged_Out_Message_Beginning, "Uh oh! It looks like your account has been flagged for submitting responses that didn't meet our community guidelines. We can help you though! ");
	public string Text_Banned_Disabled_Logged_Out_Message_Click_Here => API.Language.Localize(I18NTokenSection.general, I18NToken.App_Banned_Disabled_Logged_Out_Message_Click_Here, "Click here");
	public string Text_Banned_Disabled_Logged_Out_Message_End => API.Language.Localize(I18NTokenSection.general, I18NToken.App_Banned_Disabled_Logged_Out_Message_End, " to learn more or head to the chatbot to start your appeal!");

	// MARK: - Public Methods

	public void OnStart()
	{
		ExecuteMethod(nameof(OnStart), () =>
		{
			// The culture is captured first because GetLocalizationTokensIfNecessaryAsync uses it
			// for the JSON root key and the file name.
			CurrentCultureName = CultureInfo.CurrentCulture.Name;
			try
			{
				Database.CreateDatabaseIfNecessary(false).Dispose();
			}
			catch (Exception ex)
			{
				// If creating the database without the flag fails, the call is retried with true,
				// and only then is the original error logged.
				Database.CreateDatabaseIfNecessary(true).Dispose();
				LogError(ex, nameof(OnStart));
			}
			API.AppFeatureFlagService.Initialize();
			Database.EnsureDefaultData();
			// AppConfig must be set here, before EnsureAppVersionDelayedAsync runs, because that
			// method reads AppVersionCheckIntervalHours from it.
			AppConfig = Database.EnsureAppConfig().ToSDKModel();
			if (Database.GetUser().ToSDKModel() is not null)
			{
				API.AppFeatureFlagService.IdentifyUser();
				UserProtocol.RefreshUserIfRequiredAsync().SafeFireAndForget();
				// ContinueWith runs after the config refresh finishes, whatever its outcome, so
				// VerisoulUrl reads whatever config is current by then.
				EnsureAppConfigDelayedAsync().ContinueWith(_ => API.ViewPlatform.VerifyWithVerisoulIfAvailable(VerisoulUrl)).SafeFireAndForget();
			}
			else
			{
				// No stored user means a first run or a signed-out state.
				ShowInstructionalMsg = true;
			}

			EnsureAppVersionDelayedAsync(firstLoad: true).SafeFireAndForget();
			GetLocalizationTokensIfNecessaryAsync().SafeFireAndForget();

			EnsureCacheDataIsUpdated();
		});
	}

	public void OnResume()
	{
		ExecuteMethod(nameof(OnResume), () => {
			if (UserProtocol.CurrentUser is not null && NetworkProtocol.IsConnectedToInternet())
			{
				// Missions are refreshed only when a user is signed in and the device is online.
				MissionProtocol.FetchAllMissionsAsync(true, false).SafeFireAndForget();
			}
			if (NetworkProtocol.IsConnectedToInternet())
			{
				EnsureAppConfigDelayedAsync().ContinueWith(_ => API.ViewPlatform.VerifyWithVerisoulIfAvailable(VerisoulUrl)).SafeFireAndForget();
				EnsureAppVersionDelayedAsync(firstLoad: false).SafeFireAndForget();
				EnsureCacheDataIsUpdated();
			}

			switch (RecentAppLeaveReason)
			{
				case AppLeaveReason.NotificationSettings:
					API.ViewPlatform.NotifyNotificationStatusListeners();
					// The reason is cleared after listeners are notified, so the notification
					// fires once for each trip to the notification settings.
					RecentAppLeaveReason = AppLeaveReason.None;
					break;
				default:
					break;
			}
		});
	}

	public void OnSleep()
	{
	}

	public virtual void EnsureCacheDataIsUpdated()
	{
		ExecuteMethod(nameof(EnsureCacheDataIsUpdated), () => {
			// States and countries are fetched with true, while the other lookup lists are fetched
			// with false. Each fetch runs in the background without being awaited.
			Cache.FetchStatesAsync(true).SafeFireAndForget();
			Cache.FetchCountriesAsync(true).SafeFireAndForget();
			Cache.FetchEthnicitiesAsync(false).SafeFireAndForget();
			Cache.FetchEmploymentsAsync(false).SafeFireAndForget();
			Cache.FetchParentingAsync(false).SafeFireAndForget();
			Cache.FetchIncomeLevelsAsync(false).SafeFireAndForget();
			Cache.FetchEducationLevelsAsync(false).SafeFireAndForget();
			Cache.FetchHouseholdsAsync(false).SafeFireAndForget();
			Cache.FetchParentingAsync(false).SafeFireAndForget();
		});
	}

	public void StartSession(UserSlim user)
	{
		ExecuteMethod(nameof(StartSession), () =>
		{
			UserProtocol.ReplaceUser(user);
			API.AppFeatureFlagService.IdentifyUser();

			// The same user_id string identifies the user to both crash reporting and analytics.
			var userIdString = user.user_id.ToString();
			API.CrashReporting.SetUserID(userIdString);
			API.BrazeAnalytics.ChangeUser(userIdString);

			WasLoggedOutAutomatically = false;
		});
	}

	public void EndSession(bool redirect = true)
	{
		ExecuteMethod(nameof(EndSession), () =>
		{
			// Analytics is flushed before it is reset. Feature flags are reset and then
			// initialized again, so they are ready for an anonymous user.
			API.SegmentAnalytics.Flush();
			API.SegmentAnalytics.Reset();
			API.AppFeatureFlagService.Reset();
			API.AppFeatureFlagService.Initialize();
			try
			{
				// Database errors are logged and swallowed here, so the redirect and GC.Collect
				// still run.
				Database.CreateDatabaseIfNecessary(true)?.Dispose();
				Database.EnsureDefaultData();
			}
			catch (Exception ex)
			{
				LogError(ex, nameof(EndSession));
			}

			if (redirect)
			{
				(Microsoft.Maui.Controls.Application.Current as MainApp).NavigateToOnboardingAsync().SafeFireAndForget();
			}

			GC.Collect();
		});
	}

	public void Outdated(string reason = "")
	{
		ExecuteMethod(nameof(Outdated), () =>
		{
			// The session is ended, with a redirect, before the alert is shown. An empty reason
			// falls back to the localized out-of-date text.
			EndSession(true);
			if (string.IsNullOrEmpty(reason))
			{
				reason = Text_App_Out_Of_Date;
			}

			API.Dialogs.Alert(reason, Text_App_Out_Of_Date_Title);
		});
	}

	public async Task ProcessUserBannedOrDisabledAsync(string message = "", UserStatus userStatus = UserStatus.Banned)
	{
		await ExecuteMethodAsync(nameof(ProcessUserBannedOrDisabledAsync), async () =>
		{
			// SignOut already starts navigation to onboarding through EndSession, and then the
			// suspension page is awaited. The flag is set last, after SignOut has run.
			SignOut();
			await (Microsoft.Maui.Controls.Application.Current as MainApp).NavigateToAccountSuspensionAsync(userStatus);
			WasLoggedOutAutomatically = true;
		});
	}

	public void SignOut()
	{
		ExecuteMethod(nameof(SignOut), () =>
		{
			// Review-prompt and reward-goal preferences are reset so the next user starts with
			// fresh defaults.
			AppPreferencesUtility.SetUserRatedApp(false);
			AppPreferencesUtility.SetUserWantReviewPrompt(true);
			AppPreferencesUtility.SetFirstReviewPromptSeen(false);
			AppPreferencesUtility.ResetLastReviewPromptDate();
			AppPreferencesUtility.ClearLastRewardGoalCheckDateTime();

			API.SegmentAnalytics.TrackEvent($"Signed Out");
			EndSession(redirect: true);
		});
	}

	public State GetAppState()
	{
		return ExecuteFunction(nameof(GetAppState), () =>
		{
			var model = Database.EnsureAppState();
			return model.ToUIModel();
		});
	}

	public async Task<ItemResult<UpdateRequiredInfo>> GetIsAppUpdateRequiredAsync()
	{
		return await ExecuteFunctionAsync(nameof(GetIsAppUpdateRequiredAsync), async () =>
		{
			return await Data.SDK.GetIsAppUpdateRequiredAsync();
		});
	}

	public void ProcessVerisoulResponse(string responseJsonData)
	{
		ExecuteMethod(nameof(ProcessVerisoulResponse), () =>
		{
			// The response is expected to be a flat JSON object with string values. If the session
			// key is missing, TryGetValue leaves the variable null, and VerisoulSessionID becomes
			// null.
			var jsonObj = JsonConvert.DeserializeObject<Dictionary<string, string>>(responseJsonData);
			jsonObj.TryGetValue(AppAssumptions.VERISOUL_SESSION_ID, out string verisoulSessionID);

			VerisoulSessionID = verisoulSessionID;
		});
	}

	// MARK: - Private Methods

	protected Task EnsureAppVersionDelayedAsync(bool firstLoad)
	{
		return ExecuteMethodOrSkipAsync(nameof(EnsureAppVersionDelayedAsync), async () =>
		{
			// An interval of zero or less turns the version check off. Example: with an interval
			// of 12, a last check 13 hours ago gives 13 > 12, so the check runs.
			if (AppConfig.AppVersionCheckIntervalHours > 0)
			{
				DateTime? lastCheckDate = AppPreferencesUtility.GetLastAppVersionCheckDate();
				if (!lastCheckDate.HasValue || (DateTime.UtcNow - lastCheckDate.Value).TotalHours > AppConfig.AppVersionCheckIntervalHours)
				{
					if (firstLoad)
					{
						// On first load the check waits 7 seconds before calling the SDK.
						await Task.Delay(TimeSpan.FromSeconds(7));
					}

					try
					{
						var result = await Data.SDK.GetIsAppUpdateRequiredAsync();
						if (result.IsSuccessResult())
						{
							if (result.item.required)
							{
								await (Microsoft.Maui.Controls.Application.Current as MainApp).ShowUpdateRequiredPromptAsync();
							}
							else if (result.item.recommended)
							{
								await (Microsoft.Maui.Controls.Application.Current as MainApp).ShowUpdateRecommendPromptAsync();
							}
							else
							{
								// The check date is saved only when no update is required or
								// recommended. While a prompt applies, it is shown again on every
								// start or resume once the interval gate passes.
								AppPreferencesUtility.SetLastAppVersionCheckDate(DateTime.UtcNow);
							}
						}
					}
					catch (Exception ex)
					{
						LogError(ex, nameof(EnsureAppVersionDelayedAsync));
					}
				}
			}
		});
	}

	protected Task EnsureAppConfigDelayedAsync()
	{
		return ExecuteMethodOrSkipAsync(nameof(EnsureAppConfigDelayedAsync), async () =>
		{
			DateTimeOffset? lastCheckDate = null;
			var configData = Database.EnsureAppConfig();
			if (configData is not null)
			{
				lastCheckDate = configData.checked_utc;
			}
			// The method proceeds when the in-memory interval is positive or no check date has
			// ever been stored. A missing date forces a fetch even if AppConfig is null.
			if (API.Application.AppConfig?.AppConfigIntervalHours > 0 || lastCheckDate is null)
			{
				// Example: with an interval of 24 and a last check 30 hours ago, 30 > 24, so the
				// config is refreshed.
				if (lastCheckDate is null || (DateTime.UtcNow - lastCheckDate.Value).TotalHours > API.Application.AppConfig.AppConfigIntervalHours)
				{
					bool firstAppload = lastCheckDate is not null;
					lastCheckDate = DateTimeOffset.UtcNow;
					// The check time is stored before the fetch, so a failed fetch still counts as
					// a check until the next interval.
					API.Application.Data.Database.SetAppConfigDate(lastCheckDate.Value);
					// The 10-second delay applies only when no check date was stored before,
					// because firstAppload is true when one existed.
					if (!firstAppload)
					{
						await Task.Delay(TimeSpan.FromSeconds(10));
					}

					try
					{
						var result = await SDK.GetAppConfigAsync();
						if (result.IsSuccessResult())
						{
							// Both the in-memory config and the database copy are replaced, but
							// only when the SDK call succeeds.
							AppConfig = result.item;
							Database.ReplaceAppConfig(result.item);
						}
					}
					catch (Exception ex)
					{
						LogError(ex, nameof(EnsureAppConfigDelayedAsync));
					}
				}
			}
		});
	}

	public Task GetLocalizationTokensIfNecessaryAsync()
	{
		return ExecuteMethodAsync(nameof(GetLocalizationTokensIfNecessaryAsync), async () =>
		{
			DateTime? lastCheck = AppPreferencesUtility.GetLastLocalizationRetrieval();
			// Without a stored retrieval time, nextCheck is five seconds in the past, so the fetch
			// goes ahead. Otherwise the fetch waits until LOCALIZATION_RETRIEVAL_DAYS have passed
			// since the last retrieval.
			DateTime? nextCheck = DateTime.Now.AddSeconds(-5);
			if (lastCheck is not null)
			{
				lastCheck = lastCheck.Value;
				nextCheck = lastCheck.Value.AddDays(AppAssumptions.LOCALIZATION_RETRIEVAL_DAYS);
			}

			if (nextCheck > DateTime.Now)
			{
				return;
			}

			var data = await SDK.GetLocalizationTokensIfNecessaryAsync();
			if (data == null || data.Count == 0)
			{
				// An empty or null result returns without saving a timestamp, so the next call
				// tries again.
				return;
			}

			Dictionary<I18NTokenSection, Dictionary<string, string>> cultureBySection = new Dictionary<I18NTokenSection, Dictionary<string, string>>();
			foreach (var kvp in data)
			{
				string key = kvp.Key;

				if (string.IsNullOrWhiteSpace(key))
				{
					continue;
				}

				I18NTokenSection section = I18NTokenSection.general;
				// A dotted key such as "general.Generic_Ok" yields section "general" and key
				// "Generic_Ok". For "a.b.c", the key is "c" and the section is parsed from "a". If
				// the parse fails, section takes the enum's default value. Keys without a dot go
				// to general.
				if (key.Contains('.'))
				{
					string[] parts = key.Split('.');
					key = parts.LastOrDefault();
					if (string.IsNullOrWhiteSpace(key))
					{
						continue;
					}
					Enum.TryParse(parts.FirstOrDefault(), out section);
				}

				if (cultureBySection.TryGetValue(section, out var sectionList))
				{
					// Later entries with the same section and key overwrite earlier ones.
					sectionList[key] = kvp.Value;
				}
				else
				{
					cultureBySection[section] = new Dictionary<string, string>() { { key, kvp.Value } };
				}
			}

			List<JProperty> sectionProperties = new List<JProperty>();
			foreach (var section in cultureBySection)
			{
				var sectionObj = new JObject();
				foreach (var content in section.Value)
				{
					sectionObj.Add(new JProperty(content.Key, content.Value));
				}
				var sectionProperty = new JProperty(section.Key.ToString(), sectionObj);
				sectionProperties.Add(sectionProperty);
			}
			// The resulting JSON has the shape {culture: {section: {key: value}}}, rooted at the
			// current culture name.
			var otherKeys = JsonConvert.SerializeObject(new JObject(new JProperty(API.Application.CurrentCultureName, new JObject(sectionProperties))));


			string langFolder = Path.Combine(Microsoft.Maui.Storage.FileSystem.AppDataDirectory, AppAssumptions.LOCALIZATION_FOLDER_NAME);
			Directory.CreateDirectory(langFolder);
			var filename = string.Format(AppAssumptions.LOCALIZATION_FILE_CULTURE_FORMAT, API.Application.CurrentCultureName);
			await File.WriteAllTextAsync(Path.Combine(langFolder, filename), otherKeys);
			// The retrieval time is recorded only after the file write succeeds.
			AppPreferencesUtility.SetLastLocalizationRetrieval(DateTime.Now);
		});
	}
}

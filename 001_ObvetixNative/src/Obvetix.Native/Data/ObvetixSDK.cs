/*
 * Wraps the Suzy SDK client for the app. Each public call gets a configured client from
 * GenerateSDK and passes a lambda to one of the ExecuteSDK overloads, which turns any thrown
 * exception into a failed result with a status code and a readable message. GenerateSDK caches one
 * anonymous and one authenticated client and stamps each with device headers, including a device
 * token. EnsureDeviceToken reads or creates that token once, under a static lock. Registration
 * lookup lists are fetched and mapped to database models; states and ethnicities share an
 * in-flight task and retry up to a configured count, while RefreshUserAsync handles its own errors
 * so it can sign the user out.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Interfaces;
using Obvetix.Native.Data.Models.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Suzy.SDK;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;
using Suzy.SDK.Models.Responses;
using TrackReward = Suzy.SDK.Models.TrackReward;
using static Suzy.SDK.SuzySDK;
using Obvetix.Native.Core.Enums;
using static CommunityToolkit.Maui.ViewExtensions;
using System.Net;
using Suzy.SDK.Http;
using static System.Net.WebRequestMethods;
using System.Security;
using System.Runtime.CompilerServices;
using Microsoft.Maui;

namespace Obvetix.Native.Data
{
    /// <summary>
    /// Implements IObvetixSDK on top of BaseClass. Most public members run inside
    /// ExecuteFunctionAsync under their own name and hand a single SDK request to an ExecuteSDK
    /// overload.
    /// </summary>
    public class ObvetixSDK : BaseClass, IObvetixSDK
    {
        /// <summary>
        /// Cached device token for this instance. It is null until EnsureDeviceToken first fills
        /// it, after which that method returns it without touching storage.
        /// </summary>
        private string _deviceToken;
        /// <summary>
        /// Most recent states request. GetStatesAsync hands this same task to every caller while it
        /// is still running, so overlapping calls share one fetch.
        /// </summary>
        private Task<List<Models.Database.StateProvience>> _getStatesTask;
        /// <summary>
        /// Shares ethnicity requests in the same way the task above shares states requests.
        /// </summary>
        private Task<List<Models.Database.Ethnicity>> _getEthnicitiesTask;
        /// <summary>
        /// Static, so every ObvetixSDK instance shares this one lock even though _deviceToken is
        /// per instance. It serializes the read-or-create step in EnsureDeviceToken.
        /// </summary>
        private static readonly object _deviceSync = new object();

        /// <summary>
        /// The string passed here is the name BaseClass receives for this component.
        /// </summary>
        public ObvetixSDK() : base("ObvetixSDK")
        { }

		#region ***** Static Alerts *****

		/// <summary>
		/// Read through the localizer on every access, so the text follows the current language.
		/// The English literal is passed to Localize along with the token.
		/// </summary>
		public string Text_Session_Expired_Body =>
			API.Language.Localize(I18NTokenSection.general, I18NToken.App_SessionExpired_Body, "Your security session is no longer valid. You have been logged out and must re-authenticate to continue.");

		/// <summary>
		/// Title paired with the body above. RefreshUserAsync shows both when the server answers
		/// with forbidden.
		/// </summary>
		public string Text_Session_Expired_Title =>
			API.Language.Localize(I18NTokenSection.general, I18NToken.App_SessionExpired_Title, "Session Expired");

        #endregion

        #region ***** Jobs *****

        /// <summary>
        /// Fetches the localization dictionary for the current culture and platform. It builds the
        /// client itself instead of using ExecuteSDK, because the call returns a plain dictionary
        /// rather than an SDK result type.
        /// </summary>
        public Task<Dictionary<string, string>> GetLocalizationTokensIfNecessaryAsync()
        {
           return ExecuteFunctionAsync(nameof(GetLocalizationTokensIfNecessaryAsync),
			   async () =>
			   {
				   // Built outside the try, so only failures of the request itself land in the
				   // catch below.
				   var sdkClient = GenerateSDK();
				   Dictionary<string, string> localizationTokens = null;
				   try
				   {
					   localizationTokens = await sdkClient.Server.GetLocalizationAsync(API.Application.CurrentCultureName, 
                           AppAssumptions.LOCALIZATION_SDK_PLATFORM, includeHistory: false);
				   }
				   catch (Exception ex)
				   {
					   // Errors are logged and swallowed. Callers then receive null and must treat
					   // it as no tokens fetched.
					   LogError(ex, nameof(GetLocalizationTokensIfNecessaryAsync));
				   }
				   return localizationTokens;
			   });
        }

        /// <summary>
        /// Returns the available incentive programs. The ListResult overload of ExecuteSDK is
        /// chosen from the lambda's return type, so a failure comes back as a result with success
        /// false rather than as an exception.
        /// </summary>
        public Task<Suzy.SDK.ListResult<IncentiveProgramSlim>> GetIncentiveProgramsAsync()
        {
            return ExecuteFunctionAsync(nameof(GetIncentiveProgramsAsync),
                async () =>
                {
                    var result = await ExecuteSDK(sdkClient => sdkClient.IncentiveProgram.GetAvailableAsync());
                    return result;
                });
        }

        #endregion

        #region ***** Private Helpers *****

        /// <summary>
        /// Returns a configured client, reusing a cached one when it still matches and otherwise
        /// building a new one. An anonymous client is kept only while its BaseUrl equals API_URL.
        /// An authenticated client is kept only while its ApplicationSecret equals the signed-in
        /// user's api_secret. Example: user A signs out and user B signs in; B's secret differs, so
        /// a fresh client with B's key and secret replaces A's.
        /// </summary>
        protected virtual SuzySDK GenerateSDK(bool anonymous = false)
        {
            return ExecuteFunction(nameof(GenerateSDK), () =>
            {
                SuzySDK sdkInstance = null;

                // Grab the current user, just for readability in later if statements
                var currentUser = CurrentUser;

                // We keep an anonymous and an authenticated SDK. Attempt to pull the correct one out,
                // and we will generate one if one is not found.
                if (anonymous)
                    sdkInstance = SuzyClientAnonymous?.BaseUrl == AppAssumptions.API_URL ? SuzyClientAnonymous : null;
                else if (SuzyClientAuthenticated != null && SuzyClientAuthenticated.ApplicationSecret == currentUser?.api_secret)
                    sdkInstance = SuzyClientAuthenticated;

                // Instantiate the SDK if no instance is found
                if (sdkInstance == null)
                {
                    // A new client always starts at the fixed API_URL. Its concrete type is
                    // ObvetixSDKMobile, returned as SuzySDK.
                    sdkInstance = new ObvetixSDKMobile(AppAssumptions.API_URL);

                    // Send a common browser user-agent
                    sdkInstance.CustomUserAgent = "Mozilla/5.0 (Macintosh; Intel Mac OS X 10_14_3) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/72.0.3626.109 Safari/537.36";

                    // Load Custom Headers
                    sdkInstance.CustomHeaders.Add(new KeyValuePair<string, string>("x-device-platform", API.ViewPlatform.ShortName));
                    // Platform short name and version are the same values
                    // GetIsAppUpdateRequiredAsync sends to the server.
                    sdkInstance.CustomHeaders.Add(new KeyValuePair<string, string>("x-device-version", API.ViewPlatform.VersionNumber));
                    // The first time it runs, EnsureDeviceToken can block here while it waits
                    // synchronously for the stored token to be read or saved.
                    sdkInstance.CustomHeaders.Add(new KeyValuePair<string, string>("x-device-token", EnsureDeviceToken()));
                    // Stamped once when the client is built, in the universal "u" format. A cached
                    // client keeps sending this first value on later requests.
                    sdkInstance.CustomHeaders.Add(new KeyValuePair<string, string>("x-device-time", DateTime.UtcNow.ToString("u")));

                    // Check to see if an anonymous client is being requested
                    if (anonymous)
                    {
                        // Anonymous clients carry empty credentials and are cached only in
                        // SuzyClientAnonymous, so the authenticated cache is left as it was.
                        sdkInstance.ApplicationKey = string.Empty;
                        sdkInstance.ApplicationSecret = string.Empty;
                        SuzyClientAnonymous = sdkInstance;
                    }
                    else if (currentUser != null)
                    {
                        // Credentials come from the signed-in user. The secret stored here is what
                        // the reuse check compares on the next call.
                        sdkInstance.ApplicationKey = currentUser.api_key;
                        sdkInstance.ApplicationSecret = currentUser.api_secret;
                        SuzyClientAuthenticated = sdkInstance;
                    }
                    else
                    {
                        // With nobody signed in, the client gets empty credentials and the
                        // authenticated cache is cleared. As a result, every call in this state
                        // builds a fresh client.
                        sdkInstance.ApplicationKey = string.Empty;
                        sdkInstance.ApplicationSecret = string.Empty;
                        SuzyClientAuthenticated = null;
                    }
                }
                // The language header is dropped and re-added on every call, cached client or not,
                // so a culture change takes effect on the next request. An empty culture leaves no
                // language header at all.
                sdkInstance.CustomHeaders.Remove("accept-language");
                if (!string.IsNullOrEmpty(API.Application.CurrentCultureName))
                    sdkInstance.CustomHeaders.Add(new KeyValuePair<string, string>("accept-language", API.Application.CurrentCultureName));

                // Add the Verisoul session ID to the request header if available
                if (!string.IsNullOrWhiteSpace(API.Application.VerisoulSessionID))
                {
                    // Removed first so a reused client holds one session header carrying the
                    // latest ID. When the ID is blank, this block is skipped and any header set on
                    // an earlier call stays.
                    sdkInstance.CustomHeaders.Remove("x-device-session-id");
                    sdkInstance.CustomHeaders.Add(new KeyValuePair<string, string>("x-device-session-id", $"verisoul:{API.Application.VerisoulSessionID}"));
                } 

                return sdkInstance;
            }, null, false);
        }

        /// <summary>
        /// Runs one SDK request against a client from GenerateSDK and turns any exception into a
        /// failed ActionResult. It logs the exception, passes it to HandleException, reads a status
        /// code from it, unwraps to the first non-aggregate or inner exception, and cleans that
        /// exception's message. Callers therefore get a result object back instead of an exception
        /// when the request throws. The overloads that follow repeat this pattern for each result
        /// shape, and C# picks one from the lambda's return type.
        /// </summary>
        protected virtual Task<Suzy.SDK.ActionResult> ExecuteSDK(Func<SuzySDK, Task<Suzy.SDK.ActionResult>> action)
        {
            return ExecuteFunctionAsync(nameof(ExecuteSDK),
				async () =>
				{
					// Client creation sits before the try, so an exception from GenerateSDK is not
					// turned into a failed result by this catch.
					SuzySDK sdkClient = GenerateSDK();
                    try
                    {
                        // ConfigureAwait(false) lets the rest of this lambda resume on any thread,
                        // so code added after the await must not rely on the caller's context.
                        return await action(sdkClient).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        LogError(e, nameof(ExecuteSDK));
                        e.HandleException();

                        // Grab the status code
                        var errorCode = API.Application.NetworkProtocol.GetExceptionStatusCode(e);

                        // Cleanse the message
                        var exception = e.FirstNonAggregateOrInnerException();
                        // Example: a message that is the .NET default "Exception of type '...' was
                        // thrown." becomes the localized generic error text, while any other
                        // message passes through unchanged.
                        string result = CleanseExceptionMessageIfNecessary(exception);

                        // Return the action result
                        return new ActionResult
                        {
                            success = false,
                            message = result,
                            error_code = errorCode
                        };
                    }
                });
        }

        /// <summary>
        /// Same conversion as the ActionResult overload, for single-item results with one payload
        /// type.
        /// </summary>
        protected virtual Task<Suzy.SDK.ItemResult<T>> ExecuteSDK<T>(Func<SuzySDK, Task<Suzy.SDK.ItemResult<T>>> action)
        {
            return ExecuteFunctionAsync(nameof(ExecuteSDK),
				async () =>
				{
					var sdkClient = GenerateSDK();
                    try
                    {
                        return await action(sdkClient).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        LogError(e, nameof(ExecuteSDK));
                        e.HandleException();

						// Grab the status code
						var errorCode = API.Application.NetworkProtocol.GetExceptionStatusCode(e);

						// Cleanse the message
						var exception = e.FirstNonAggregateOrInnerException();

                        string result = CleanseExceptionMessageIfNecessary(exception);

                        // Return the action result
                        return new ItemResult<T>
                        {
                            success = false,
                            message = result,
                            error_code = errorCode
                        };
                    }
                });
        }

        /// <summary>
        /// For item results that carry a payload plus one extra typed part, such as the user
        /// returned alongside a challenge.
        /// </summary>
        protected virtual Task<Suzy.SDK.ItemResult<T, M>> ExecuteSDK<T, M>(Func<SuzySDK, Task<Suzy.SDK.ItemResult<T, M>>> action)
        {
            return ExecuteFunctionAsync(nameof(ExecuteSDK),
				async () =>
				{
					var sdkClient = GenerateSDK();

                    try
                    {
                        return await action(sdkClient).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        LogError(e, nameof(ExecuteSDK));
                        e.HandleException();

						// Grab the status code
						var errorCode = API.Application.NetworkProtocol.GetExceptionStatusCode(e);

						// Cleanse the message
						var exception = e.FirstNonAggregateOrInnerException();
                        string result = CleanseExceptionMessageIfNecessary(exception);

						// Return the action result
						return new ItemResult<T, M>
                        {
                            success = false,
                            message = result,
                            error_code = errorCode
                        };
                    }
                });
        }

        /// <summary>
        /// For item results with three typed parts, used by calls such as login and responding to
        /// actions, which also return interaction details.
        /// </summary>
        protected virtual Task<Suzy.SDK.ItemResult<T, M, D>> ExecuteSDK<T, M, D>(Func<SuzySDK, Task<Suzy.SDK.ItemResult<T, M, D>>> action)
        {
            return ExecuteFunctionAsync(nameof(ExecuteSDK),
				async () =>
				{
					var sdkClient = GenerateSDK();

                    try
                    {
                        return await action(sdkClient).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        LogError(e, nameof(ExecuteSDK));
                        e.HandleException();

						// Grab the status code
						var errorCode = API.Application.NetworkProtocol.GetExceptionStatusCode(e);

						// Cleanse the message
						var exception = e.FirstNonAggregateOrInnerException();
                        string result = CleanseExceptionMessageIfNecessary(exception);

                        // Return the action result
						return new ItemResult<T, M, D>
                        {
                            success = false,
                            message = result,
                            error_code = errorCode
                        };
                    }
                });
        }

        /// <summary>
        /// For list results. The failure result sets only success, message and error_code, so
        /// callers check success before reading items.
        /// </summary>
        protected virtual Task<Suzy.SDK.ListResult<T>> ExecuteSDK<T>(Func<SuzySDK, Task<Suzy.SDK.ListResult<T>>> action)
        {
            return ExecuteFunctionAsync(nameof(ExecuteSDK),
				async () =>
				{
					var sdkClient = GenerateSDK();

					try
                    {
                        return await action(sdkClient).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        LogError(e, nameof(ExecuteSDK));
                        e.HandleException();

						// Grab the status code
						var errorCode = API.Application.NetworkProtocol.GetExceptionStatusCode(e);

						// Cleanse the message
						var exception = e.FirstNonAggregateOrInnerException();
                        string result = CleanseExceptionMessageIfNecessary(exception);

                        // Return the action result
                        return new Suzy.SDK.ListResult<T>
                        {
                            success = false,
                            message = result,
                            error_code = errorCode
                        };
                    }
                });
        }

        /// <summary>
        /// For list results with one extra typed part. Callers must supply an M with a
        /// parameterless constructor.
        /// </summary>
        protected virtual Task<Suzy.SDK.ListResult<T, M>> ExecuteSDK<T, M>(Func<SuzySDK, Task<Suzy.SDK.ListResult<T, M>>> action) where M : new()
        {
            return ExecuteFunctionAsync(nameof(ExecuteSDK), async () =>
            {
                SuzySDK sdkClient = GenerateSDK();
                try
                {
                    return await action(sdkClient).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    LogError(e, nameof(ExecuteSDK));
                    e.HandleException();

                    // Grab the status code
                    var errorCode = API.Application.NetworkProtocol.GetExceptionStatusCode(e);

                    // Cleanse the message
                    var exception = e.FirstNonAggregateOrInnerException();
                    string result = CleanseExceptionMessageIfNecessary(exception);

                    // Return the action result
                    return new Suzy.SDK.ListResult<T, M>
                    {
                        success = false,
                        message = result,
                        error_code = errorCode
                    };
                }
            });
        }

        /// <summary>
        /// For list results with two extra parts, such as legal availability, where the user and
        /// interaction details come back with the list.
        /// </summary>
        protected virtual Task<Suzy.SDK.ListResult<T, M, D>> ExecuteSDK<T, M, D>(Func<SuzySDK, Task<Suzy.SDK.ListResult<T, M, D>>> action) where M : new()
        {
            return ExecuteFunctionAsync(nameof(ExecuteSDK),
				async () =>
				{
					var sdkClient = GenerateSDK();

                    try
                    {
                        return await action(sdkClient).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        LogError(e, nameof(ExecuteSDK));
                        e.HandleException();

						// Grab the status code
						var errorCode = API.Application.NetworkProtocol.GetExceptionStatusCode(e);

						// Cleanse the message
						var exception = e.FirstNonAggregateOrInnerException();
                        string result = CleanseExceptionMessageIfNecessary(exception);
                        
                        // Return the action result
                        return new Suzy.SDK.ListResult<T, M, D>
                        {
                            success = false,
                            message = result,
                            error_code = errorCode
                        };
                    }
                });
        }

    /// <summary>
    /// Returns a per-device token, reading it from device storage once and creating and saving a
    /// new one when none exists. It uses double-checked locking. The outer test skips the lock once
    /// the token is cached, and the inner test stops a thread that waited on the lock from
    /// repeating the lookup. The async storage calls are blocked on synchronously, so the first
    /// call stalls its caller until storage answers.
    /// </summary>
    protected virtual string EnsureDeviceToken()
    {
			return ExecuteFunction(nameof(EnsureDeviceToken), () =>
			{
        if (string.IsNullOrEmpty(_deviceToken))
        {
            lock (_deviceSync)
            {
                string work = null;
                // re-check inside the lock to avoid races
                if (string.IsNullOrEmpty(_deviceToken))
                {
                    // Accounts are looked up under the app name plus "_device", and a match must
                    // also have that same string as its user_name.
                    var appServiceName = AppAssumptions.INTERNAL_APP_NAME + "_device";
                    // Task.Run moves the async lookup onto the thread pool before blocking on
                    // Result, so the wait does not depend on the calling thread's context being
                    // free.
                    var account = System.Threading.Tasks.Task.Run(async () =>
                    {
                        List<Account> accounts = await DeviceAuthUtility.FindAccountsForServiceAsync(appServiceName);
                        // FirstOrDefault yields null when no stored account matches, which sends
                        // control into the creation branch below.
                        return accounts.FirstOrDefault(x => x.user_name == appServiceName);
                    }).Result;

                    if (account != null)
                        work = account.device_token;

                    // Reached both when no account exists and when one exists with an empty token.
                    // In the second case, the existing account object is updated and saved again.
                    if (string.IsNullOrEmpty(work))
                    {
                        if (account == null)
                            account = new Account { user_name = appServiceName };

                        // Format "N" gives 32 hex digits with no hyphens, in lower case.
                        work = Guid.NewGuid().ToString("N").ToLower();
                        account.device_token = work;
                        // The save runs on the thread pool and is waited for, so the new token is
                        // stored before it is cached or sent in a header.
                        System.Threading.Tasks.Task.Run(async () => await DeviceAuthUtility.SaveAsync(account, appServiceName)).Wait();
                    }

                    // Assigned only after the read or save has finished, so the unlocked outer
                    // check never sees a half-prepared token.
                    _deviceToken = work;
                }
            }
        }
        return _deviceToken;
			}, defaultReturn: null, rethrow: false);
		}

		/// <summary>
		/// Chooses the text shown for a failed request. A null exception gives an empty string. A
		/// message containing "Exception of type", in any letter case, gives the localized generic
		/// error. Any other message is returned unchanged.
		/// </summary>
		private string CleanseExceptionMessageIfNecessary(Exception exception)
        {
			return ExecuteFunction(nameof(CleanseExceptionMessageIfNecessary),
                () => exception != null ?
                    exception.Message?.Contains("Exception of type", StringComparison.InvariantCultureIgnoreCase) == true ?
                                Text_Generic_Error_Action_Body : exception.Message : string.Empty, defaultReturn: null, rethrow: false);
		}

		/// <summary>
		/// Localized on each read, like the session texts, and used as the replacement for
		/// uninformative default exception messages.
		/// </summary>
		public string Text_Generic_Error_Action_Body => 
			API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Error_Action_Body, "Try answering another question or check back more often to get new actions.");

		#endregion

		#region ***** SDK Properties *****

		// Anonymous SDK Client
		protected SuzySDK SuzyClientAnonymous { get; set; }

		// SDK Client for the current signed in user
		protected SuzySDK SuzyClientAuthenticated { get; set; }

		// Current User established after logging in
		protected UserSlim CurrentUser => API.Application.UserProtocol.CurrentUser;

		/// <summary>
		/// Resolved through API on every access rather than stored in a field.
		/// </summary>
		protected IObvetixDatabase Database => API.Application.Data.Database;

		#endregion

		#region ***** General Information *****

		/// <summary>
		/// Asks the server whether this platform and version must update, sending the same platform
		/// name and version as the device headers.
		/// </summary>
		public Task<ItemResult<UpdateRequiredInfo>> GetIsAppUpdateRequiredAsync()
        {
            return ExecuteFunctionAsync(nameof(GetIsAppUpdateRequiredAsync), async () =>
            {
                var result = await ExecuteSDK<UpdateRequiredInfo>(sdk =>
                    sdk.Server.GetIsUpdateRequiredAsync(API.ViewPlatform.ShortName, API.ViewPlatform.VersionNumber));
                return result;
            });
        }

        public Task<ItemResult<AppConfig>> GetAppConfigAsync()
        {
            return ExecuteFunctionAsync(nameof(GetAppConfigAsync), async () =>
            {
                // App config is requested per platform short name.
                var result = await ExecuteSDK(sdk => sdk.ProtocolEngage.GetAppConfigAsync(API.ViewPlatform.ShortName));
                return result;
            });
        }

		#endregion

		#region ***** Challenge Related *****

		/// <summary>
		/// Each challenge call below forwards one SDK request through ExecuteSDK, so failures
		/// arrive as results with success false and a cleaned message.
		/// </summary>
		public Task<ItemResult<AvailableChallengesResponse, UserSelf>> GetChallengesAsync()
		{
			return ExecuteFunctionAsync(nameof(GetChallengesAsync), async () =>
			{
				var result = await ExecuteSDK(sdkClient => sdkClient.ProtocolChallenge.GetAvailableChallengesAsync());
				return result;
			});
		}

		/// <summary>
		/// Takes a track challenge ID, while the status and completion calls below take a user
		/// track challenge ID.
		/// </summary>
		public Task<ItemResult<UserTrackChallenge>> StartChallengeAsync(Guid trackChallengeID)
		{
			return ExecuteFunctionAsync(nameof(StartChallengeAsync), async () =>
			{
				var result = await ExecuteSDK(sdkClient => sdkClient.ProtocolChallenge.StartChallengeAsync(trackChallengeID));
				return result;
			});
		}

		public Task<ItemResult<UserTrackChallenge, UserSelf>> GetChallengeStatusAsync(Guid userTrackChallengeID)
		{
			return ExecuteFunctionAsync(nameof(GetChallengeStatusAsync), async () =>
			{
				var result = await ExecuteSDK(sdkClient => sdkClient.ProtocolChallenge.GetUserTrackChallengeAsync(userTrackChallengeID));
				return result;
			});
		}

		public Task<ItemResult<UserTrackChallenge, UserSlim>> CompleteChallengeAsync(Guid userTrackChallengeID)
		{
			return ExecuteFunctionAsync(nameof(CompleteChallengeAsync), async () =>
			{
				var result = await ExecuteSDK(sdkClient => sdkClient.ProtocolChallenge.CompleteChallengeAsync(userTrackChallengeID));
				return result;
			});
		}

		/// <summary>
		/// Runs the SDK's streak challenge processing and returns the same result shape as
		/// GetChallengesAsync.
		/// </summary>
		public Task<ItemResult<AvailableChallengesResponse, UserSelf>> AwardInfiniteStreakAsync()
		{
			return ExecuteFunctionAsync(nameof(AwardInfiniteStreakAsync), async () =>
			{
				var result = await ExecuteSDK(sdkClient => sdkClient.ProtocolChallenge.ProcessStreakChallengesAsync());
				return result;
			});
		}

		#endregion

		#region ***** Legals Related *****

		/// <summary>
		/// Opt-in and opt-out share one result shape: a bool payload plus the user and interaction
		/// details.
		/// </summary>
		public Task<ItemResult<bool, UserSlim, InteractionResultDetail>> LegalOptInAsync(Guid legalID)
		{
			return ExecuteFunctionAsync(nameof(LegalOptInAsync), async () =>
			{
				var result = await ExecuteSDK(sdk => sdk.ProtocolEngage.OptIn(legalID));
				return result;
			});
		}

		public Task<ItemResult<bool, UserSlim, InteractionResultDetail>> LegalOptOutAsync(Guid legalID)
		{
			return ExecuteFunctionAsync(nameof(LegalOptOutAsync), async () =>
			{
				var result = await ExecuteSDK(sdk => sdk.ProtocolEngage.OptOut(legalID));
				return result;
			});
		}

		/// <summary>
		/// Despite the yes-or-no name, this returns the list of legal entries available for the
		/// token, with the user and interaction details attached.
		/// </summary>
		public Task<ListResult<Legal, UserSlim, InteractionResultDetail>> IsUserOptedIntoLegalAsync(string token)
		{
			return ExecuteFunctionAsync(nameof(IsUserOptedIntoLegalAsync), async () =>
			{
				var result = await ExecuteSDK(sdk => sdk.ProtocolEngage.GetLegalAvailable(token));
				return result;
			});
		}

		public Task<ListResult<LegalInfo>> GetLegalForTokenAsync(string token)
		{
			return ExecuteFunctionAsync(nameof(GetLegalForTokenAsync), async () =>
			{
				// Only the first page is read: skip 0, take 10.
				var result = await ExecuteSDK(sdk => sdk.Legal.Find(0, 10, token));
				return result;
			});
		}

		#endregion

		#region ***** Mission Related *****

		/// <summary>
		/// Passes a fixed 50 and MAX_MISSIONS_FROM_SDK as the first two arguments, with the mission
		/// kind and variant filters passed through as given.
		/// </summary>
		public Task<ItemResult<MissionAvailableResponse, string, InteractionResultDetail>> GetMissionsAsync(string missionKinds, string actionKindVariants)
        {
			return ExecuteFunctionAsync(nameof(GetMissionsAsync), async () =>
            {
                var result = await ExecuteSDK(sdk => sdk.ProtocolRespond.GetAllAvailableAsync(50, AppAssumptions.MAX_MISSIONS_FROM_SDK, missionKinds, actionKindVariants));
                return result;
            });
        }

		/// <summary>
		/// Looks up one mission by brand and mission ID through the general search. Every other
		/// filter is null and relevantToSelf is false, and at most 10 matches are read.
		/// </summary>
		public Task<ListResult<MissionSlim, UserSelf, InteractionResultDetail>> GetMissionAsync(Guid brandID, Guid missionID)
		{
			return ExecuteFunctionAsync(nameof(GetMissionsAsync), async () =>
			{
				var result = await ExecuteSDK(sdk => sdk.ProtocolRespond.GetAvailableAsync(
					skip: 0, take: 10, relevantToSelf: false, missionKind: null, actionKind: null, brand_id: brandID,
					respondent_id: null, continuation: null, searchText: null, mission_id: missionID,
					ActionStructureMultipleChoiceKind: null));
				return result;
			});
        }

        /// <summary>
        /// Reads up to 18 tutorial missions from the first page.
        /// </summary>
        public Task<ListResult<TutorialMissionSlim, UserSelf>> GetTutorialMissionsAsync()
        {
            return ExecuteFunctionAsync(nameof(GetTutorialMissionsAsync), async () =>
            {
                var result = await ExecuteSDK(sdk =>
                    sdk.Tutorial.FindAvailableAsync(skip: 0, take: 18));
                return result;
            });
        }

		/// <summary>
		/// Fetches the mission prepared for performing, keyed by brand and mission.
		/// </summary>
		public Task<ItemResult<MissionSlim, string, InteractionResultDetail>> GetPendingFirstActionAsync(Guid brandID, Guid missionID)
        {
			return ExecuteFunctionAsync(nameof(GetPendingFirstActionAsync), async () =>
            {
                var result = await ExecuteSDK(sdk => sdk.ProtocolRespond.GetForPerformingAsync(brandID, missionID));
                return result;
            });
        }

        /// <summary>
        /// Brand and mission IDs are read from the mission object inside the lambda. A null mission
        /// therefore throws inside the try of ExecuteSDK and comes back as a failed result.
        /// </summary>
        public Task<ItemResult<PreSignedUrl>> GetUploadInfoForActionAsync(MissionSlim mission, Guid actionID, string fileName, AssetType assetType, AssetPurpose purpose)
        {
			return ExecuteFunctionAsync(nameof(GetUploadInfoForActionAsync), async () =>
            {
                var result = await ExecuteSDK(sdkClient => sdkClient.ProtocolRespond.GetUploadInfoForActionAsync
                (mission.brand_id, mission.mission_id, actionID, assetType, purpose, fileName));
                return result;
            });
        }

        /// <summary>
        /// General asset upload info for any entity. Purpose defaults to Attachment when omitted.
        /// </summary>
        public Task<ItemResult<PreSignedUrl>> GetAssetUploadInfoAsync(string fileName, Guid entityId, AssetType assetType, AssetPurpose purpose = AssetPurpose.Attachment)
        {
			return ExecuteFunctionAsync(nameof(GetUploadInfoForActionAsync), async () =>
            {
                var result = await ExecuteSDK(
                    sdkClient => sdkClient.Asset.GetUploadInfo(
                        assetType: assetType,
                        purpose: purpose,
                        fileName: fileName,
                        entity_id: entityId));
                return result;
            });
        }

        /// <summary>
        /// Tutorial answers go to a separate tutorial response endpoint and carry no brand or
        /// mission ID, unlike RespondToActionAsync.
        /// </summary>
        public Task<ItemResult<ActionSlim, UserSlim, ActionSubmitDetail>> RespondToTutorialActionAsync(ActionResponseInput input)
        {
            return ExecuteFunctionAsync(nameof(RespondToTutorialActionAsync), async () =>
            {
                var result = await ExecuteSDK(sdk => sdk.TutorialResponse.RespondToActionAsync(input));
                return result;
            });
        }
		
		public Task<ItemResult<ActionSlim, UserSlim, ActionSubmitDetail>> RespondToActionAsync(Guid brandID, Guid missionID, ActionResponseInput input)
        {
            return ExecuteFunctionAsync(nameof(RespondToActionAsync), async () =>
            {
                var result = await ExecuteSDK(sdk => sdk.ProtocolRespond.RespondAsync(brandID, missionID, input));
                return result;
            });
        }

        /// <summary>
        /// Brand and mission IDs are read from the skip input itself, and the same input is also
        /// sent as the request body.
        /// </summary>
        public Task<ActionResult> SkipMissionAsync(SkipAnswerInput skipInput)
        {
            return ExecuteFunctionAsync<ActionResult>(nameof(SkipMissionAsync), async () =>
            {
                var result = await ExecuteSDK(sdk => sdk.ProtocolRespond.SkipAsync(skipInput.brand_id, skipInput.mission_id, skipInput));
                return result;
            });
        }

        #endregion

        #region ***** Data Retrieval *****

        /// <summary>
        /// The data retrieval methods below share one shape: read one page from the SDK, map it
        /// with ToAppModels on success, and return null on failure. Special tiles read the first
        /// 100 entries.
        /// </summary>
        public Task<List<Models.Database.SpecialTileInfo>> GetSpecialTilesAsync()
        {
            return ExecuteFunctionAsync(nameof(GetSpecialTilesAsync), async () =>
            {
                List<Models.Database.SpecialTileInfo> result = null;
                var sdkResult = await ExecuteSDK(sdkClient => sdkClient.SpecialTile.Find(0, 100));
                if (sdkResult.IsSuccessResult())
                {
                    result = sdkResult.items.ToAppModels();
                }
                return result;
            });
        }

        public Task<List<Models.Database.Country>> GetCountriesAsync()
        {
            return ExecuteFunctionAsync(nameof(GetCountriesAsync), async () =>
            {
                List<Models.Database.Country> result = null;
                // Only the first 10 countries are requested.
                var sdkResult = await ExecuteSDK(sdkClient => sdkClient.ProtocolRegister.CountryFindAsync(0, 10));
                if (sdkResult.IsSuccessResult())
                {
                    result = sdkResult.items.ToAppModels();
                }
                return result;
            });
        }

        /// <summary>
        /// Returns the running states task if one is in flight, otherwise starts a new one.
        /// Example: two screens calling at once get the same task and one request. A call made
        /// after that task finishes starts a fresh fetch, because completed tasks are not reused.
        /// </summary>
        public Task<List<Models.Database.StateProvience>> GetStatesAsync()
        {
            return ExecuteFunctionAsync(nameof(GetStatesAsync), () =>
            {
                // The ?? true covers the first call, when no task exists yet, and treats it like a
                // finished task.
                if (_getStatesTask?.IsCompleted ?? true)
                {
                    _getStatesTask = GetStatesAsyncImpl();
                }
                return _getStatesTask;
            });
        }
        
        /// <summary>
        /// The parenting, relationship, education, household, income and employment lists each read
        /// only the first 20 entries.
        /// </summary>
        public Task<List<Models.Database.Parenting>> GetParentingsAsync()
        {
            return ExecuteFunctionAsync(nameof(GetParentingsAsync), async () =>
            {
                List<Models.Database.Parenting> result = null;
                var sdkResult = await ExecuteSDK(sdkClient => sdkClient.ProtocolRegister.ParentingFindAsync(0, 20));
                if (sdkResult.IsSuccessResult())
                {
                    result = sdkResult.items.ToAppModels();
                }
                return result;
            });
        }

        /// <summary>
        /// Same task sharing as GetStatesAsync, with the loading done by GetEthnicitiesAsyncImpl.
        /// </summary>
        public Task<List<Models.Database.Ethnicity>> GetEthnicitiesAsync()
        {
            return ExecuteFunctionAsync(nameof(GetEthnicitiesAsync), () =>
            {
                if (_getEthnicitiesTask?.IsCompleted ?? true)
                {
                    _getEthnicitiesTask = GetEthnicitiesAsyncImpl();
                }
                return _getEthnicitiesTask;
            });
        }

        public Task<List<Models.Database.Relationship>> GetRelationshipsAsync()
        {
            return ExecuteFunctionAsync(nameof(GetRelationshipsAsync), async () =>
            {
                List<Models.Database.Relationship> result = null;
                var sdkResult = await ExecuteSDK(sdkClient => sdkClient.ProtocolRegister.RelationshipFindAsync(0, 20));
                if (sdkResult.IsSuccessResult())
                {
                    result = sdkResult.items.ToAppModels();
                }
                return result;
            });
        }

		public Task<List<Models.Database.Education>> GetEducationLevelsAsync()
        {
            return ExecuteFunctionAsync(nameof(GetEducationLevelsAsync), async () =>
            {
                List<Models.Database.Education> result = null;
                var sdkResult = await ExecuteSDK(sdkClient => sdkClient.ProtocolRegister.EducationFindAsync(0, 20));
                if (sdkResult.IsSuccessResult())
                {
                    result = sdkResult.items.ToAppModels();
                }
                return result;
            });
        }

        public Task<List<Models.Database.Household>> GetHouseholdsAsync()
        {
            return ExecuteFunctionAsync(nameof(GetHouseholdsAsync), async () =>
            {
                List<Models.Database.Household> result = null;
                var sdkResult = await ExecuteSDK(sdkClient => sdkClient.ProtocolRegister.HouseholdFindAsync(0, 20));
                if (sdkResult.IsSuccessResult())
                {
                    result = sdkResult.items.ToAppModels();
                }
                return result;
            });
        }

        public Task<List<Models.Database.IncomeLevel>> GetIncomeLevelsAsync()
        {
            return ExecuteFunctionAsync(nameof(GetIncomeLevelsAsync), async () =>
            {
                List<Models.Database.IncomeLevel> result = null;
                var sdkResult = await ExecuteSDK(sdkClient => sdkClient.ProtocolRegister.IncomeFindAsync(0, 20));
                if (sdkResult.IsSuccessResult())
                {
                    result = sdkResult.items.ToAppModels();
                }
                return result;
            });
        }

        public Task<List<Models.Database.Employment>> GetEmploymentAsync()
        {
            return ExecuteFunctionAsync(nameof(GetEmploymentAsync), async () =>
            {
                List<Models.Database.Employment> result = null;
                var sdkResult = await ExecuteSDK(sdkClient => sdkClient.ProtocolRegister.EmploymentFindAsync(0, 20));
                if (sdkResult.IsSuccessResult())
                {
                    result = sdkResult.items.ToAppModels();
                }
                return result;
            });
        }

		/// <summary>
		/// Built locally from PHONE_NUMBER_COUNTRY_CODE with no network call; dictionary keys
		/// become country and values become code.
		/// </summary>
		public Task<List<CountryCode>> GetCountryCodesAsync()
		{
			return ExecuteFunctionAsync(nameof(GetCountryCodesAsync), () =>
			{
				var result = new List<CountryCode>();
                foreach (KeyValuePair<string, string> pair in AppAssumptions.PHONE_NUMBER_COUNTRY_CODE)
                {
                    // Each entry gets a new GUID id, so ids differ between calls and cannot match
                    // entries across calls.
                    result.Add(new CountryCode {id = Guid.NewGuid().ToString(), code = pair.Value, country = pair.Key});
                }
				// Task.FromResult wraps the finished list because the wrapper expects a
				// task-returning function.
				return Task.FromResult(result);
			});
		}

        /// <summary>
        /// The profile's own ID selects which profile the SDK updates, and the whole profile is
        /// sent as the body.
        /// </summary>
        public Task<ItemResult<UserProfileInfo, List<UserOperationOfferSlim>>> UploadUserProfileAsync(UserProfile userProfile)
        {
            return ExecuteFunctionAsync(nameof(UploadUserProfileAsync), async () =>
            {
                var result = await ExecuteSDK(sdk => sdk.UserProfile.UpdateUserProfileAsync(userProfile.user_profile_id, userProfile));
                return result;
            });
        }

		#endregion

		#region ***** Implementations *****

		/// <summary>
		/// Requests the first 100 states, retrying until one attempt succeeds or MAX_API_RETRIES
		/// attempts are used. It returns the mapped list, or null if every attempt failed.
		/// </summary>
		private Task<List<Models.Database.StateProvience>> GetStatesAsyncImpl()
        {
            return ExecuteFunctionAsync(nameof(GetStatesAsyncImpl), async () =>
            {
                // Ping the server to retrieve the available states
                Suzy.SDK.ListResult<Suzy.SDK.Models.State> states = null;
                List<Models.Database.StateProvience> appstates = null;
                int tries = 0;
                // The do-while makes at least one attempt even when MAX_API_RETRIES is zero or
                // less. Example with a limit of 3 and steady failure: tries becomes 1, 2 and 3,
                // and the test 3 < 3 ends the loop after the third call. Attempts follow each
                // other with no delay.
                do
                {
                    tries++;
                    try { 
                        // ExecuteSDK already turns request failures into failed results, so this
                        // catch sees only exceptions that escape it. Either way, the loop
                        // condition triggers another attempt.
                        states = await ExecuteSDK(sdk => sdk.ProtocolRegister.StateFindAsync(0, 100));
                    }
                    catch (Exception ex)
                    {
                        LogError(ex, nameof(GetStatesAsyncImpl));
						ex.HandleException();
                    }
                } while (tries < AppAssumptions.MAX_API_RETRIES && (states == null || !states.IsSuccessResult()));

                // The null check covers the case where every attempt threw and states was never
                // assigned.
                if (states != null && states.IsSuccessResult())
                {
                    appstates = states.items.ToAppModels();
                }

                // Return the value
                return appstates;
            });
        }

        private Task<List<Models.Database.Ethnicity>> GetEthnicitiesAsyncImpl()
        {
            // Same retry shape as the states loader, for the first 20 ethnicities. It pauses one
            // second after a thrown attempt and sends an error event when all attempts fail.
            return ExecuteFunctionAsync(nameof(GetEthnicitiesAsyncImpl), async () =>
            {
				// Ping the server to retrieve the available ethnicities
				Suzy.SDK.ListResult<Suzy.SDK.Models.Ethnicity> ethnicities = null;
				List<Models.Database.Ethnicity> appEthnicities = null;
                int tries = 0;
                // Keeps the last thrown exception so the final error can wrap it. It stays null
                // when the failures came back as failed results rather than exceptions.
                Exception ex = null;
                do
                {
                    tries++;
                    try
                    {
                        ethnicities = await ExecuteSDK(sdk => sdk.ProtocolRegister.EthnicityFindAsync(0, 20));
                    }
                    catch (Exception ex1)
                    {
                        ex = ex1;
                        // Track an error event since there can not always be a retry
                        LogError(ex1, nameof(GetEthnicitiesAsyncImpl));
                        ex1.HandleException();
                        // The pause happens only after an exception; a failed result triggers the
                        // next attempt at once.
                        await Task.Delay(1000);
                    }
                } while (tries < AppAssumptions.MAX_API_RETRIES && (ethnicities == null || !ethnicities.IsSuccessResult()));

                if (ethnicities.IsSuccessResult())
                {
                    appEthnicities = ethnicities.items.ToAppModels();
                }
                else
                {
                    // Wraps the last caught exception, or none, before logging and sending an
                    // analytics error event marked with a backend source.
                    Exception e = new ApplicationException($"Ethnicity retrieve error. Failed after 3 tries", ex);
                    LogError(e, nameof(GetEthnicitiesAsyncImpl));
                    API.SegmentAnalytics.TrackErrorEvent($"Ethnicity Retrieve Error", ErrorSource.backend, $"{e}", string.Empty);
                }

                // Return the value
                return appEthnicities;
            });
        }

        #endregion

        #region ***** Member Referral Related *****

        /// <summary>
        /// take defaults to 1, so by default only the first referral is read.
        /// </summary>
        public Task<ListResult<MemberReferralInfo>> GetMemberReferralsAsync(int take = 1)
        {
            return ExecuteFunctionAsync(nameof(GetMemberReferralsAsync), async () =>
            {
                var result = await ExecuteSDK(sdk =>
                    sdk.MemberReferral.GetForSelfAsync(0, take));
                return result;
            });
        }

        public Task<ListResult<MemberReferralPointInfo>> GetMemberReferralDetailsAsync(Guid memberReferralID)
        {
            return ExecuteFunctionAsync(nameof(GetMemberReferralDetailsAsync), async () =>
            {
                // Reads the first 10 point entries for one referral.
                var result = await ExecuteSDK(sdk => sdk.MemberReferralPoint.GetForSelfAsync(memberReferralID, 0, 10));
                return result;
            });
        }

        /// <summary>
        /// Returns the user's referral point total as a bare int result.
        /// </summary>
        public Task<ItemResult<int>> GetMemberReferralPointsAsync()
        {
            return ExecuteFunctionAsync(nameof(GetMemberReferralPointsAsync), async () =>
            {
                var result = await ExecuteSDK(sdkClient => sdkClient.ProtocolEngage.GetReferralPointsAsync());
                return result;
            });
        }

        #endregion

        #region ***** Reward Related *****

        /// <summary>
        /// take defaults to 1, so only the first reward is read unless the caller asks for more.
        /// </summary>
        public Task<ListResult<UserTrackRewardSlim>> GetUserRewardsAsync(int take = 1)
        {
            return ExecuteFunctionAsync(nameof(GetUserRewardsAsync), async () =>
            {
                var result = await ExecuteSDK(sdk =>
                    sdk.ProtocolRedeem.GetUserRewardsAsync(take: take));
                return result;
            });
        }

        /// <summary>
        /// Wraps the reward ID in a RewardInput for the request body.
        /// </summary>
        public Task<ItemResult<UserSlim, string, InteractionResultDetail>> RequestRewardAsync(Guid rewardID)
        {
            return ExecuteFunctionAsync(nameof(RequestRewardAsync), async () =>
            {
                var result = await ExecuteSDK(sdk =>
                    sdk.ProtocolRedeem.RequestRewardAsync(new RewardInput { track_reward_id = rewardID }));
                return result;
            });
        }

        /// <summary>
        /// Starts redemption verification; VerifyRedeemCompleteAsync finishes it with the code the
        /// user supplies.
        /// </summary>
        public Task<ItemResult<UserTrackRewardSlim>> VerifyRedeemStartAsync(Guid userTrackRewardID)
        {
            return ExecuteFunctionAsync(nameof(VerifyRedeemStartAsync), async () =>
            {
                var result = await ExecuteSDK(sdk =>
                    sdk.ProtocolRedeem.VerifyStartAsync(userTrackRewardID));
                return result;
            });
        }

        public Task<ItemResult<UserSlim, string, InteractionResultDetail>> VerifyRedeemCompleteAsync(Guid userTrackRewardID, string verificationCode)
        {
            return ExecuteFunctionAsync(nameof(VerifyRedeemCompleteAsync), async () =>
            {
                // The user's code is sent as verification_confirm_token.
                var input = new VerifyCompleteInput { verification_confirm_token = verificationCode};
                
                var result = await ExecuteSDK(sdk =>
                    sdk.ProtocolRedeem.VerifyCompleteAsync(userTrackRewardID, input));
                return result;
            });
        }

        /// <summary>
        /// Search results are always sorted alphabetically, and a null category leaves the category
        /// filter unset.
        /// </summary>
        public Task<ListResult<CompositeTrackReward>> SearchRewardsAsync(string keyword, Suzy.SDK.Models.RewardCategory? rewardCategory = default)
        {
            return ExecuteFunctionAsync(nameof(SearchRewardsAsync), async () =>
            {
                var result = await ExecuteSDK(sdkClient => sdkClient.ProtocolRedeem.GetCompositeRewardsAsync(sort: Suzy.SDK.Models.TrackRewardSort.Alphabetical,
                    searchText: keyword, rewardCategory: rewardCategory));
                
                return result;
            });
        }

        /// <summary>
        /// Reads the first number_of_rewards_needed rewards sorted by points_required, passing the
        /// category as its integer value.
        /// </summary>
        public Task<ListResult<TrackReward>> GetRewardsByCategoryAsync(int number_of_rewards_needed , Suzy.SDK.Models.RewardCategory reward_category)
        {
            return ExecuteFunctionAsync(nameof(GetRewardsByCategoryAsync), async () =>
            {
                var result = await ExecuteSDK(sdk =>
                    sdk.ProtocolRedeem.RewardSearch(0, number_of_rewards_needed, sort: "points_required", reward_category: (int)reward_category));

                return result;
            });
        }

        public Task<ListResult<UserTrackRewardSlim>> GetRedeemCardStatusesAsync(int skipCount = 0)
        {
            return ExecuteFunctionAsync(nameof(GetRedeemCardStatusesAsync), async () =>
            {
                // A take of int.MaxValue asks for every reward from skipCount onward, sorted by
                // reward_status.
                var result = await ExecuteSDK(sdkClient => sdkClient.ProtocolRedeem.GetUserRewardsAsync(skip: skipCount, take: int.MaxValue, sort: "reward_status"));
                return result;
            });
        }

        /// <summary>
        /// Fetches a single user reward by its ID.
        /// </summary>
        public Task<ItemResult<UserTrackRewardSlim>> GetRedeemCardDetailStatusAsync(Guid id)
        {
            return ExecuteFunctionAsync(nameof(GetRedeemCardStatusesAsync), async () =>
            {
                var result = await ExecuteSDK(sdkClient => sdkClient.ProtocolRedeem.GetUserRewardAsync(id));
                return result;
            });
        }


        public Task<ItemResult<UserTrackRewardGoal, TrackReward>> GetRewardGoalAsync()
        {
            return ExecuteFunctionAsync(nameof(GetRewardGoalAsync), async () =>
            {
                var result = await ExecuteSDK(sdkClient => sdkClient.ProtocolRedeem.GetGoalForUserAsync());
                return result;
            });
        }

        /// <summary>
        /// Finds rewards matching the keyword whose points requirement compares to points by
        /// limitationOperator.
        /// </summary>
        public Task<ListResult<CompositeTrackReward>> GetAvailableRewardsForRewardGoalAsync(string keyword, int points, LimitationOperator limitationOperator)
        {
            return ExecuteFunctionAsync(nameof(GetAvailableRewardsForRewardGoalAsync), async () =>
            {
                var result = await ExecuteSDK(sdkClient => sdkClient.ProtocolRedeem.GetCompositeRewardsAsync(searchText: keyword, pointsRequired: points, pointsRequiredOperator: limitationOperator));

                return result;
            });
        }
        public Task<ItemResult<UserTrackRewardGoal, TrackReward>> CreateRewardGoalAsync(RewardGoalInput rewardGoalInput)
        {
            return ExecuteFunctionAsync(nameof(CreateRewardGoalAsync), async () =>
            {
                var result = await ExecuteSDK(sdk =>
                    sdk.ProtocolRedeem.CreateGoalAsync(rewardGoalInput));
                return result;
            });
        }
        /// <summary>
        /// Deletes the goal by its user track reward goal ID; only success, message and error code
        /// come back.
        /// </summary>
        public Task<ActionResult> DeleteRewardGoalAsync(Guid userTrackRewardGoalID)
        {
            return ExecuteFunctionAsync(nameof(DeleteRewardGoalAsync), async () =>
            {
                var result = await ExecuteSDK(sdkClient => sdkClient.ProtocolRedeem.DeleteGoalAsync(userTrackRewardGoalID));
                return result;
            });
        }


        #endregion

        #region ***** User Related *****

        /// <summary>
        /// The login methods call ExecuteSDK directly without the ExecuteFunctionAsync wrapper, and
        /// failures still come back as failed results.
        /// </summary>
        public Task<ItemResult<UserSlim, string, InteractionResultDetail>> LoginAsync(AuthLoginInput input)
		{
			return ExecuteSDK(sdk => sdk.ProtocolAuthorize.LoginAsync(input));
		}

		public Task<ItemResult<Suzy.SDK.Models.Responses.AppleAuthInfo>> LoginAppleExchangeAuthAsync(Suzy.SDK.Models.Requests.AppleAuthData data)
		{
			return ExecuteSDK(sdk => sdk.OAuth.AppleExchangeAuth(data));
		}

		public Task<ItemResult<UserSlim, Suzy.SDK.Models.Responses.AppleAuthInfo, InteractionResultDetail>> LoginAppleAuthAsync(Suzy.SDK.Models.Requests.AppleAuthData data)
		{
			return ExecuteSDK(sdk => sdk.ProtocolAuthorize.LoginAppleAsync(data));
		}

		/// <summary>
		/// The registration result carries a notification message alongside the new user.
		/// </summary>
		public Task<ItemResult<UserSlim, UINotificationMessage, InteractionResultDetail>> RegisterAsync(RegisterInput registerInput)
        {
            return ExecuteFunctionAsync(nameof(RegisterAsync), async () =>
            {
                var result = await ExecuteSDK(sdk => sdk.ProtocolRegister.RegisterAsync(registerInput));
                return result;
            });
        }

        /// <summary>
        /// Refreshes the signed-in user without ExecuteSDK so the exception itself can be
        /// inspected. Forbidden signs the user out and shows the session-expired alert.
        /// Unauthorized signs the user out and runs the banned-or-disabled flow with Disabled. Both
        /// branches set WasLoggedOutAutomatically only after signing out. Any exception, handled or
        /// not, ends in a null return, so callers must check for null as well as for success.
        /// </summary>
        public Task<ItemResult<UserSlim>> RefreshUserAsync()
        {
            return ExecuteFunctionAsync(nameof(RefreshUserAsync), async () =>
            {
                var sdk = GenerateSDK();
                try
                {
                    return await sdk.ProtocolAuthorize.GetSelfAsync().ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    LogError(e, nameof(RefreshUserAsync));
                    // per api docs: The x-obvetix-signature in the request does not match
                    if (e.IsForbidden())
                    {
                        API.Application.SignOut();
                        API.Dialogs.Alert(Text_Session_Expired_Body, Text_Session_Expired_Title);
                        API.Application.WasLoggedOutAutomatically = true;
                    }
                    // per api docs: User banned due to excessive bad data
                    else if (e.IsUnauthorized())
                    {
                        API.Application.SignOut();
                        // Passes an empty string as the first argument and UserStatus.Disabled as
                        // the status.
                        await API.Application.ProcessUserBannedOrDisabledAsync(string.Empty, UserStatus.Disabled);
                        API.Application.WasLoggedOutAutomatically = true;
                    }
                }
                // Reached only after an exception, since a successful call returns inside the try.
                return null;
            });
        }

        public Task<ItemResult<string>> GetLoginTokenAsync()
        {
            return ExecuteFunctionAsync(nameof(GetLoginTokenAsync), async () =>
            {
                var result = await ExecuteSDK(sdk => sdk.ProtocolAuthorize.GenerateLoginToken());
                return result;
            });
        }

        /// <summary>
        /// The SDK result is not returned, so the task completes the same way whether or not
        /// registration succeeded.
        /// </summary>
        public Task SendPushNotificationTokenAsync(PushTokenInput input)
        {
            return ExecuteMethodAsync(nameof(SendPushNotificationTokenAsync), async () =>
            {
                await ExecuteSDK(sdk => sdk.ProtocolEngage.RegisterPushTokenAsync(input));
            }, null, false);
        }

        /// <summary>
        /// Updates the signed-in user's own record and returns the updated user.
        /// </summary>
        public Task<ItemResult<UserSlim>> UpdateUserAsync(UserUpdateInput userInput)
        {
            return ExecuteFunctionAsync(nameof(UpdateUserAsync), async () =>
            {
                var result = await ExecuteSDK(sdk => sdk.ProtocolEngage.UpdateSelfAsync(userInput));
                return result;
            });
        }

        /// <summary>
        /// Requests a verification captcha; the result shape matches the other registration steps.
        /// </summary>
        public Task<ItemResult<UserSlim, string, InteractionResultDetail>> RequestVerificationCaptchaAsync(VerificationInput verificationInput)
        {
            return ExecuteFunctionAsync(nameof(RequestVerificationCaptchaAsync), async () =>
            {
                var result = await ExecuteSDK(sdkClient => sdkClient.ProtocolRegister.RequestVerificationCaptchaAsync(verificationInput));
                return result;
            });
        }

        /// <summary>
        /// Phone verification is a start and complete pair. The start call returns a string
        /// payload, and the complete call sends a VerifyPhoneInput and returns a bool.
        /// </summary>
        public Task<ItemResult<string, UserSlim, InteractionResultDetail>> VerifyPhoneStartAsync(PhoneInput input)
        {
			return ExecuteFunctionAsync(nameof(VerifyPhoneStartAsync), async () =>
            {
                var result = await ExecuteSDK(sdk => sdk.ProtocolRegister.VerifyPhoneStartAsync(input));
                return result;
            });
		}

        public Task<ItemResult<bool, UserSlim, InteractionResultDetail>> VerifyPhoneCompleteAsync(VerifyPhoneInput verifyInput)
        {
			return ExecuteFunctionAsync(nameof(VerifyPhoneCompleteAsync), async () =>
            {
				var result = await ExecuteSDK(sdk => sdk.ProtocolRegister.VerifyPhoneCompleteAsync(verifyInput));
                return result;
            });
		}

        /// <summary>
        /// Sends the raw image bytes with the face check kind; VerifyFaceCompleteAsync finishes the
        /// check with a separate input.
        /// </summary>
        public Task<ItemResult<VisionInputResponse, UserSlim, InteractionResultDetail>> VerifyFaceAsync(VisionVerificationKind faceKind, byte[] imageBytes)
        {
			return ExecuteFunctionAsync(nameof(VerifyFaceAsync), async () =>
            {
				var result = await ExecuteSDK(sdk => sdk.ProtocolRegister.VerifyFaceStartAsync(faceKind, imageBytes));
                return result;
            });
		}

        public Task<ActionResult> VerifyFaceCompleteAsync(VisionVerificationCompleteInput input)
        {
            return ExecuteFunctionAsync<ActionResult>(nameof(VerifyFaceCompleteAsync), async () =>
            {
                var result = await ExecuteSDK(sdk => sdk.ProtocolRegister.VerifyFaceCompleteAsync(input));
                return result;
            });
        }

        /// <summary>
        /// Email verification follows the same start and complete pair as phone, with a
        /// VerifyCompleteInput for the second step.
        /// </summary>
        public Task<ItemResult<string, UserSlim, InteractionResultDetail>> VerifyEmailStartAsync(EmailInput input)
        {
            return ExecuteFunctionAsync(nameof(VerifyEmailStartAsync), async () =>
            {
                var result = await ExecuteSDK(sdk => sdk.ProtocolRegister.VerifyEmailStartAsync(input));
                return result;
            });
        }

        public Task<ItemResult<bool, UserSlim, InteractionResultDetail>> VerifyEmailCompleteAsync(VerifyCompleteInput verifyInput)
        {
            return ExecuteFunctionAsync(nameof(VerifyEmailCompleteAsync), async () =>
            {
                var result = await ExecuteSDK(sdk => sdk.ProtocolRegister.VerifyEmailCompleteAsync(verifyInput));
                return result;
            });
		}
			

		#endregion

    }
}

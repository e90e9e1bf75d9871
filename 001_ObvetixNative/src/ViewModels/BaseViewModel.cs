using System.Reflection;
using Microsoft.Maui.Dispatching;
using RestSharp;
using SkiaSharp;

using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.PlatformConfiguration;

using Suzy.SDK;

using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Data.Interfaces;
using Obvetix.Native.Data.Models;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.Modals;
using Maui.PancakeView;

using SkiaSharp.Extended.UI.Controls;


namespace Obvetix.Native.ViewModels
{
    /// <summary>
    /// A view model that is meant to be the base for all other view models.
    /// </summary>
    public abstract class BaseViewModel : BaseClass, IQueryAttributable, IBaseViewModel
    {
        /// <summary>
        /// Holds at most one active dispatcher timer. StartTimer ignores calls while it runs, and
        /// the tick handler sets it back to null once the callback asks to stop.
        /// </summary>
        private IDispatcherTimer? _timer;
        private bool _hasConnectionError;
        private Command? _signoutCommand;

        #region Properties

        /// <summary>
        /// Gets or sets the analytics screen name for this view.
        /// </summary>
        protected virtual string AnalyticsPageName { get; } = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseViewModel"/> class.
        /// </summary>
        protected BaseViewModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseViewModel"/> class.
        /// </summary>
        /// <param name="trackPrefix">The track prefix.</param>
        /// <param name="navigation">The parent navigation.</param>
        /// <param name="callOnInit">if set to <c>true</c> [call on initialize].</param>
        protected BaseViewModel(string trackPrefix, INavigation navigation, bool callOnInit = true)
        {
            // The base constructor runs before any derived constructor body, so an overridden
            // OnInit called here cannot rely on fields the derived constructor sets. Pass
            // callOnInit as false to defer it.
            this.TrackPrefix = trackPrefix;
            this.Navigation = navigation;
            if (callOnInit == true)
                this.OnInit();
        }

        /// <summary>
        /// Gets or sets the parent navigation object.
        /// </summary>
        /// <value>
        /// The parent navigation.
        /// </value>
        public INavigation Navigation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [should handle connection changes].
        /// </summary>
        protected virtual bool ShouldHandleConnectionChanges { get; set; }

        /// <summary>
        /// Gets the analytics screen view properties.
        /// </summary>
        protected virtual Dictionary<string, object>? AnalyticsPageViewProperties { get; }

        /// <summary>
        /// Gets a value indicating whether this instance should reinitialize on back navigation.
        /// </summary>
        protected virtual bool ReinitializeOnBackNavigation { get; }

        /// <summary>
        /// Gets the current user.
        /// </summary>
        public Suzy.SDK.Models.UserSlim CurrentUser => API.Application.UserProtocol.CurrentUser;

        /// <summary>
        /// Gets the network protocol.
        /// </summary>
        public INetworkProtocol NetworkProtocol => API.Application.NetworkProtocol;

        /// <summary>
        /// Gets or sets a value indicating whether this instance has connection error.
        /// </summary>
        public bool HasConnectionError
        {
            get { return _hasConnectionError; }
            set { this.SetProperty(ref _hasConnectionError, value); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is android.
        /// </summary>
        public bool IsAndroid => DeviceInfo.Platform == DevicePlatform.Android;

        /// <summary>
        /// Gets a value indicating whether this instance is ios.
        /// </summary>
        public bool IsIOS => DeviceInfo.Platform == DevicePlatform.iOS;

        /// <summary>
        /// Gets the error title text.
        /// </summary>
        public string Text_Form_Error_Title => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Form_Error_Title, "Please complete required fields");

        /// <summary>
        /// Gets the error body text.
        /// </summary>
        public string Text_Form_Error_Body => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Form_Error_Body, "Some information is missing. Please correct the noted errors before proceeding");

        /// <summary>
        /// Gets the OK text.
        /// </summary>
        public string Text_Generic_OK => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Ok, "OK");

        /// <summary>
        /// Gets the okay text.
        /// </summary>
        public string Text_Generic_Okay => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Okay, "Okay");

        /// <summary>
        /// Gets the confirm text.
        /// </summary>
        public string Text_Generic_Confirm => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Confirm, "Confirm");

        /// <summary>
        /// Gets the network error view title.
        /// </summary>
        public string Text_Network_Error_View_Title => API.Language.Localize(I18NTokenSection.general, I18NToken.NetworkError_Title, "Connection error");

        /// <summary>
        /// Gets the network error view body.
        /// </summary>
        public string Text_Network_Error_View_Body => API.Language.Localize(I18NTokenSection.general, I18NToken.NetworkError_Body, "Your device is having trouble connecting.");

        /// <summary>
        /// Gets the connection error text.
        /// </summary>
        public string Text_Connection_Error_Snackbar => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Connection_Error, "Connection error, unable to load.\nPlease try again later");

        /// <summary>
        /// Server error snackbar.
        /// </summary>
        public string Text_Server_Error_Snackbar => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Server_Error, "Error communicating with server,\nconnection timed out.");

        /// <summary>
        /// Gets the error text.
        /// </summary>
        public string Text_Generic_Error => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Error, "Error");

        /// <summary>
        /// Gets the go back text.
        /// </summary>
        public string Text_Generic_GoBack => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_GoBack, "Go back");

        /// <summary>
        /// Gets the try again text.
        /// </summary>
        public string Text_Generic_TryAgain => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_TryAgain, "Try again");

        public string Text_Generic_ErrorProcessing => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_ErrorProcessing, "Error Processing Request");

        /// <summary>
        /// Each flag property asks the feature flag service again on every access; no value is
        /// cached in this class.
        /// </summary>
        public bool IsSmsPriorToProfileEnabled => API.AppFeatureFlagService.IsFeatureEnabled(Shared.AppFeature.SmsPriorToProfileScreens, false);

        /// <summary>
        /// Defined as the inverse of the tile tooltip flag, so auto-launch and the tile tooltip are
        /// never both enabled.
        /// </summary>
        public bool IsAutoLaunchMissionEnabled => !IsTileTooltipEnabled;

        public bool IsTileTooltipEnabled => API.AppFeatureFlagService.IsFeatureEnabled(Shared.AppFeature.TileTooltip, false);

        public bool IsShowTimeOnTileEnabled => API.AppFeatureFlagService.IsFeatureEnabled(Shared.AppFeature.ShowTimeOnTiles, false);

        public bool IsEmailVerificationEnabled => API.AppFeatureFlagService.IsFeatureEnabled(Shared.AppFeature.EmailVerification, false);

        public bool IsShowPointsOnTilesEnabled => API.AppFeatureFlagService.IsFeatureEnabled(Shared.AppFeature.ShowPointsOnTiles, false);
 
        public bool IsReskinActionsEnabled => API.AppFeatureFlagService.IsFeatureEnabled(Shared.AppFeature.ReskinActions, false);

        public bool IsInstantRedemptionEnabled => API.AppFeatureFlagService.IsFeatureEnabled(Shared.AppFeature.InstantRedemptionChallenge, false);

        public bool IsShowSMSPromptEnabled => API.AppFeatureFlagService.IsFeatureEnabled(Shared.AppFeature.ShowSMSPrompt, false);

        #endregion

        #region Methods

        /// <summary>
        /// Called when [appearing].
        /// </summary>
        public virtual void OnAppearing()
        {
            this.ExecuteMethod(nameof(OnAppearing), () =>
            {
                // The default page name is empty, so only view models that override
                // AnalyticsPageName send a screen view.
                if (!string.IsNullOrEmpty(this.AnalyticsPageName))
                {
                    API.SegmentAnalytics.ScreenView(this.AnalyticsPageName, this.AnalyticsPageViewProperties);
                }

                // Connection messages are only received by view models that override
                // ShouldHandleConnectionChanges to return true.
                if (this.ShouldHandleConnectionChanges)
                {
                    Messaging.Register<NetworkConnectionChangedMessage>(
                        this,
                        HandleConnectionChangeAsync);
                }
            });
        }

        /// <summary>
        /// Called when [disappearing].
        /// </summary>
        public virtual void OnDisappearing()
        {
            this.ExecuteMethod(nameof(OnDisappearing), () =>
            {
            });
        }

        /// <summary>
        /// Applies the query attributes.
        /// </summary>
        /// <param name="query">The query.</param>
        public virtual void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            this.ExecuteMethod(nameof(ApplyQueryAttributes),
                () =>
                {
                    // A non-empty query must contain a "navigation" entry. The dictionary indexer
                    // throws if it is missing, and a value that is not an INavigation sets
                    // Navigation to null before OnInit runs.
                    if (query.Count > 0)
                    {
                        this.Navigation = query["navigation"] as INavigation;
                        this.OnInit();
                    }

                    // Clearing the query means a later call, such as on back navigation, sees it
                    // empty and skips OnInit. Keeping the entries lets OnInit run again.
                    if (!this.ReinitializeOnBackNavigation)
                    {
                        query.Clear();
                    }
                });
        }

        /// <summary>
        /// Gets the signout command.
        /// </summary>
        public Command SignoutCommand
        {
            // Created on first access and reused, so bindings always get the same Command
            // instance.
            get { return _signoutCommand ?? (_signoutCommand = new Command(this.Signout)); }
        }

        /// <summary>
        /// Method used to signout as the user.
        /// </summary>
        protected virtual void Signout()
        {
            this.ExecuteMethod(nameof(Signout), () =>
            {
                API.Application.SignOut();
            });
        }

        /// <summary>
        /// Only IsConnected is read, so every message runs one of the two virtual responses.
        /// </summary>
        private Task HandleConnectionChangeAsync(NetworkConnectionChangedMessage message)
        {
            return this.ExecuteMethodAsync(nameof(HandleConnectionChangeAsync), async () =>
            {
                if (message.IsConnected)
                {
                    await RespondToConnectivityRestoredAsync();
                }
                else
                {
                    await RespondToConnectivityLostAsync();
                }
            });
        }

        #endregion

        /// <summary>
        /// Method called on initialization of the page allowing for setup of methods.
        /// </summary>
        public virtual void OnInit()
        {
            // Overrides should call this base method so the language sections are still cached.
            this.LoadLanguageSections();
        }

        /// <summary>
        /// Gets the sections used in the view model.
        /// </summary>
        protected virtual List<I18NTokenSection> GetLanguageSections()
        {
            return this.ExecuteFunction(nameof(GetLanguageSections), () =>
            {
                return new List<I18NTokenSection>();
            });
        }

        /// <summary>
        /// Preloads any necessary section data for this view model.
        /// </summary>
        protected void LoadLanguageSections()
        {
            this.ExecuteMethod(nameof(LoadLanguageSections), () =>
            {
                var sections = this.GetLanguageSections();
                // The general and mission sections are always cached first. Sections from
                // GetLanguageSections are appended in order, without duplicates. For example,
                // [mission, X] becomes [general, mission, X].
                var defaultSections = new List<I18NTokenSection>()
                {
                    I18NTokenSection.general,
                    I18NTokenSection.mission,
                };

                foreach (var section in sections)
                {
                    if (!defaultSections.Contains(section))
                    {
                        defaultSections.Add(section);
                    }
                }

                API.Language.CacheTokenValuesForSections(defaultSections);
            });
        }

        /// <summary>
        /// Displays the snackbar asynchronous.
        /// </summary>
        /// <param name="heading">The heading.</param>
        /// <param name="message">The message.</param>
        protected Task DisplaySnackbarAsync(string heading = null, string message = null)
        {
            return this.ExecuteMethodAsync(nameof(DisplaySnackbarAsync), async () =>
            {
                await new SnackbarPopup
                {
                    Heading = heading,
                    Message = message,
                }.ShowAsync();
            });
        }

        /// <summary>
        /// Displays the snackbar asynchronous with an icon.
        /// </summary>
        /// <param name="iconText">The icon.</param>
        /// <param name="message">The message.</param>
        protected Task DisplaySnackbarWithIconAsync(string iconText, string message)
        {
            return this.ExecuteMethodAsync(nameof(DisplaySnackbarAsync), async () =>
            {
                await new SnackbarPopup
                {
                    Message = message,
                    IconText = iconText
                }.ShowAsync();
            });
        }

        /// <summary>
        /// Displays the snackbar asynchronous.
        /// </summary>
        protected Task DisplaySnackbarAsync(FormattedString message)
        {
            return this.ExecuteMethodAsync(nameof(DisplaySnackbarAsync), async () =>
            {
                await new SnackbarPopup
                {
                    FormattedMessage = message,
                }.ShowAsync();
            });
        }

        /// <summary>
        /// Gets an error string from the result
        /// </summary>
        /// <param name="result"></param>
        protected string GetErrorTextFromResult(Suzy.SDK.ActionResult result, bool includeErrorCodeIfPossible = false)
        {
            return this.ExecuteFunction(nameof(GetErrorTextFromResult), () =>
            {
                // A null result returns the generic processing error text.
                if (result == null)
                    return Text_Generic_ErrorProcessing;

                // With no error code, the result's own message is used, with the generic text as
                // its fallback.
                if (result.error_code == null)
                {
                    string message = result.GetMessage(Text_Generic_ErrorProcessing);
                    // Case-insensitive substring checks replace text that reads like a raw
                    // exception with the generic message.
                    if (message.Contains("Exception of type", StringComparison.InvariantCultureIgnoreCase) ||
                        message.Contains("EndpointException", StringComparison.InvariantCultureIgnoreCase))
                    {
                        message = Text_Generic_ErrorProcessing;
                    }

                    return message;
                }
                else
                {

                    // Well-known codes are checked before the HTTP ranges. A code defined in
                    // WellKnownErrorCodes returns its message even if it falls within the 500
                    // range.
                    if (Enum.IsDefined(typeof(Suzy.SDK.Models.WellKnownErrorCodes), result.error_code))
                    {
                        // Handle well-known error codes

                        string message = result.GetMessage("Error Processing Request");
                        if (message.Contains("Exception of type", StringComparison.InvariantCultureIgnoreCase) ||
                            message.Contains("EndpointException", StringComparison.InvariantCultureIgnoreCase))
                        {
                            message = Text_Generic_ErrorProcessing;
                        }

                        // For example, message "X" with code 42 becomes "X (42)".
                        if (includeErrorCodeIfPossible)
                        {
                            message += $" ({result.error_code})";
                        }

                        return message;
                    }

                    // Handle known HTTP error codes, map to text with optional error code
                    if ((result.error_code >= 500 && result.error_code < 600) || result.error_code == 404)
                    {
                        // Server error due to exception, timeout, etc.

                        if (!includeErrorCodeIfPossible)
                        {
                            // Codes 500 to 599 and 404 map to the server error text. With
                            // includeErrorCodeIfPossible, 503 gives that text followed by "
                            // (503)".
                            return Text_Server_Error_Snackbar;
                        }
                        else
                        {
                            return $"{Text_Server_Error_Snackbar} ({result.error_code})";
                        }

                    }

                    // Generic fallback
                    if (!includeErrorCodeIfPossible)
                    {
                        // Any other code, such as 401, maps to the connection error text.
                        return Text_Connection_Error_Snackbar;
                    }
                    else
                    {
                        return $"{Text_Connection_Error_Snackbar} ({result.error_code})";
                    }
                }
            });
        }

        /// <summary>
        /// Starts the timer.
        /// </summary>
        /// <param name="timeSpan">The time span.</param>
        /// <param name="func">The function.</param>
        protected void StartTimer(TimeSpan timeSpan, Func<bool> func)
        {
            this.ExecuteMethod(nameof(StartTimer), () =>
            {
                // While a timer is running, a new call is ignored, together with its interval and
                // callback.
                if (_timer != null && _timer.IsRunning)
                {
                    return;
                }

                // Requires Application.Current to be non-null.
                _timer = Application.Current!.Dispatcher.CreateTimer();
                if (_timer == null)
                {
                    return;
                }

                _timer.Interval = timeSpan;

                // Declared before assignment so the lambda can refer to itself when unsubscribing.
                EventHandler? tickMethod = null;
                tickMethod = (_, _) =>
                {
                    // The callback returns true to keep ticking and false to stop. The timer is
                    // stopped after the tick on which it returns false.
                    if (!func())
                    {
                        _timer!.Tick -= tickMethod;
                        _timer.Stop();
                        // Clearing the field allows a later StartTimer call to create a new timer.
                        _timer = null;
                    }
                };
                _timer.Tick += tickMethod;
                _timer!.Start();
            });
        }

        /// <summary>
        /// Generates a mobile login based URL using the specified redirect.
        /// </summary>
        /// <param name="redirectTo"><see cref="RedirectPath"/> to redirect to</param>
        protected Task<string?> GenerateMobileLoginUrlAsync(string redirectTo = "")
        {
            return this.ExecuteFunctionAsync(nameof(GenerateMobileLoginUrlAsync), async () =>
            {
                // This support URL is returned unchanged when either the login token or the API
                // key is empty.
                string url = AppAssumptions.URL_SUPPORT_VERIFICATIONS;

                string loginToken = await API.Application.UserProtocol.GetLoginTokenAsync();
                string apiKey = API.Application.UserProtocol.CurrentUser.api_key;

                if (!string.IsNullOrEmpty(loginToken) && !string.IsNullOrEmpty(apiKey))
                {
                    if (!string.IsNullOrEmpty(redirectTo))
                    {
                        // The format arguments are, in order: login token, API key, redirect path.
                        url = string.Format(AppAssumptions.URL_MOBILE_LOGIN_TOKEN_APIKEY_REDIRECT, loginToken, apiKey, redirectTo);
                    }
                    else
                    {
                        url = string.Format(AppAssumptions.URL_MOBILE_LOGIN_TOKEN_APIKEY, loginToken, apiKey);
                    }
                }

                return url;
            });
        }


        /// <summary>
        /// Applies the monadic variants
        /// </summary>
        protected void ApplyMonadicVariants(MissionSlimEx missionSlim)
        {
            this.ExecuteMethod(nameof(ApplyMonadicVariants), () =>
            {
                var action = missionSlim.first_action;

                // The variant is chosen only for monadic missions that have at least one variant.
                if (missionSlim.has_monadic && missionSlim.monadic_variants.Length != 0)
                {
                    Guid? selectedMonadicVariantId;

                    var current = API.Application.MissionProtocol.GetMonadic(missionSlim.mission_id);

                    // A variant already stored for this mission is reused, so the same mission
                    // keeps the same variant across calls. Only when none is stored is one picked
                    // at random.
                    if (!string.IsNullOrEmpty(current?.MonadicVariantID))
                    {
                        // If we already have one, use it
                        selectedMonadicVariantId = Guid.Parse(current.MonadicVariantID);
                    }
                    else
                    {
                        // No other choice yet, just pick a thing
                        selectedMonadicVariantId = missionSlim.monadic_variants.NextRandom().monadic_variant_id;
                    }

                    // The choice is stored through the mission protocol before being set on the
                    // mission, so the next call finds it as the current variant.
                    API.Application.MissionProtocol.ReplaceMonadicVariant(missionSlim.mission_id, selectedMonadicVariantId.Value);
                    missionSlim.monadic_variant_id = selectedMonadicVariantId;
                }

                // This runs even when the block above was skipped, using whatever
                // monadic_variant_id the mission already carries.
                var selectedVariant = missionSlim.monadic_variants?.FirstOrDefault(t => t.monadic_variant_id == missionSlim.monadic_variant_id);
                // The preroll fields of the first action are overwritten only when a matching
                // variant exists and the action is itself monadic.
                if (selectedVariant != null && action.has_monadic)
                {
                    action.preroll = selectedVariant.preroll;
                    action.preroll_title = selectedVariant.name;
                    action.preroll_body = selectedVariant.preroll_body;
                    action.preroll_kind = selectedVariant.preroll_kind;
                    action.preroll_instruction = selectedVariant.preroll_instruction;
                }
            });
        }

        /// <summary>
        /// Method called when connectivity has been lost after connectivity had been established at some point in time.
        /// </summary>
        protected virtual Task RespondToConnectivityLostAsync()
        {
            return this.ExecuteMethodAsync(nameof(RespondToConnectivityLostAsync), () =>
            {
                // SetProperty raises the change notification only when the value actually changes.
                this.HasConnectionError = true;

                return Task.CompletedTask;
            });
        }

        /// <summary>
        /// Method called when connectivity has been restored after connectivity had been lost.
        /// </summary>
        protected virtual Task RespondToConnectivityRestoredAsync()
        {
            return this.ExecuteMethodAsync(nameof(RespondToConnectivityRestoredAsync), () =>
            {
                this.HasConnectionError = false;

                return Task.CompletedTask;
            });
        }

        /// <summary>
        /// Navigates to the verification support page in a browser
        /// </summary>
        public Task NavigateToVerificationSupportAsync()
        {
            return this.ExecuteMethodAsync(nameof(NavigateToVerificationSupportAsync), async () =>
            {
                await this.NavigateToWebAsync(AppAssumptions.URL_SUPPORT_VERIFICATIONS, "Support Page");
            });
        }
        public IAsyncRelayCommand NavigateToPrivacyPolicyCommand => _navigateToPrivacyPolicyCommand ??= new AsyncRelayCommand(NavigateToPrivacyPolicyAsync);

        private IAsyncRelayCommand? _navigateToPrivacyPolicyCommand;

        /// <summary>
        /// Navigates to the privacy policy page in a browser
        /// </summary>
        protected Task NavigateToPrivacyPolicyAsync()
        {
            return this.ExecuteMethodAsync(nameof(NavigateToVerificationSupportAsync), async () =>
            {
                await this.NavigateToWebAsync(API.Application.AppConfig.privacy_url, "Privacy Policy");
            });
        }

        public IAsyncRelayCommand ViewTermsOfServiceCommand => _viewTermsOfServiceCommand ??= new AsyncRelayCommand(ViewTermsOfServiceAsync);

        private IAsyncRelayCommand? _viewTermsOfServiceCommand;

        private Task ViewTermsOfServiceAsync()
        {
            return this.ExecuteMethodAsync(nameof(ViewTermsOfServiceAsync), async () =>
            {
                await this.NavigateToWebAsync(API.Application.AppConfig.terms_url, "Terms Of Service");
                // The popup is popped only after the web page navigation has completed.
                await API.PopupNavigation.PopIfNecessaryAsync();
            });
        }

        /// <summary>
        /// The URL, the analytics name and the optional close callback are passed to WebViewPage as
        /// a WebPageParameters instance. A null closeFunc makes HasCloseFunc return false.
        /// </summary>
        protected Task NavigateToWebAsync(string url, string analyticsScreenName, Func<Task>? closeFunc = null, bool showAsModal = false)
        {
            return this.ExecuteMethodAsync(nameof(NavigateToWebAsync), async () =>
            {
                var webPageParameters = new WebPageParameters()
                {
                    URL = url,
                    AnalyticsPageName = analyticsScreenName,
                    CloseFunc = closeFunc
                };

                if (!showAsModal)
                {
                    await Navigation.GoToAsync<Pages.WebViewPage, WebPageParameters>(webPageParameters, true, false);
                }
            });
        }

        protected virtual Task OnScreenshotTakenAsync(IObvetixApplication application)
        {
            return this.ExecuteMethodAsync(nameof(OnScreenshotTakenAsync), () =>
            {
                return Task.CompletedTask;
            });
        }

        #region Reviews

        /// <summary>
        /// Implementation to show to review if possible
        /// </summary>
        protected Task ShowAppReviewIfNecessaryAsync()
        {
            return this.ExecuteMethodAsync(nameof(ShowAppReviewIfNecessaryAsync), async () =>
            {
                if (CanUserReview())
                {
                    await Navigation.ShowModalAsync<ReviewPopup>(true, false);
                }
            });
        }

        protected bool CanUserReview()
        {
            return this.ExecuteFunction(nameof(CanUserReview), () =>
            {
                // On iOS the review prompt is never offered.
                if (this.IsIOS) { return false; }

                bool hasUserRatedApp = AppPreferencesUtility.HasUserRatedApp();
                bool userWantsReviewPrompt = AppPreferencesUtility.DoesUserWantReviewPrompt();
                DateTimeOffset lastPrompt = AppPreferencesUtility.GetLastReviewPromptDate();
                // The interval is two months in production and two minutes in other builds.
                // AddMonths clamps to the last day of a shorter month.
                DateTimeOffset nextPrompt = lastPrompt.AddMonths(2);
                if (!AppAssumptions.IsProduction)
                {
                    nextPrompt = lastPrompt.AddMinutes(2);
                }

                var user = CurrentUser;
                // All conditions must hold: verified, onboarding completed or none, at least one
                // reward, not yet rated, prompt wanted, and the interval elapsed.
                if (user.verification_status == Suzy.SDK.Models.VerificationStatus.Verified &&
                    (user.onboarding_status == Suzy.SDK.Models.OnboardingStatus.Completed || user.onboarding_status == Suzy.SDK.Models.OnboardingStatus.None) &&
                    user.last_reward_utc != null &&
                    (!hasUserRatedApp && userWantsReviewPrompt) &&
                    (nextPrompt <= DateTimeOffset.UtcNow || lastPrompt == DateTimeOffset.MinValue))
                {
                    return true;
                }

                return false;
            });
        }

        #endregion

        #region Notification Prompt

        protected Task<bool> PromptForPushNotificationPermissionIfNecessaryAsync()
        {
            return this.ExecuteFunctionAsync(nameof(PromptForPushNotificationPermissionIfNecessaryAsync), async () =>
            {
                // Returns false without prompting when permission is already granted. The return
                // value tells whether the prompt was shown.
                var hasPermissions = await API.ViewPlatform.HasPushNotificationPermissionsAsync();
                if (hasPermissions)
                {
                    return false;
                }

                var promptData = AppPreferencesUtility.GetPushNotificationPromptData();
                if (promptData.LastPromptDate != null)
                {
                    // Both sides are local DateTime.Now values. For example, with a minimum of 24
                    // hours, a prompt shown 23.5 hours ago is skipped.
                    var timeSpan = DateTime.Now - promptData.LastPromptDate.Value;
                    if (timeSpan.TotalHours < AppAssumptions.PUSH_PROMPT_MIN_HOURS)
                    {
                        return false;
                    }
                }

                await Navigation.ShowModalAsync<PushNotificationPromptPopup>(true, false);

                // The prompt date is saved only after the modal call completes, so the cooldown
                // starts from the time the prompt was shown.
                promptData.LastPromptDate = DateTime.Now;
                AppPreferencesUtility.SetPushNotificationPromptData(promptData);

                return true;
            });
        }

        #endregion

        protected Task<bool> PromptForSMSOptInIfNecessaryAsync()
        {
            return this.ExecuteFunctionAsync(nameof(PromptForSMSOptInIfNecessaryAsync), async () =>
            {
                // The checks run cheapest first: the feature flag, then the server opt-in call,
                // then a stored phone number, then the cooldown.
                if (!IsShowSMSPromptEnabled)
                {
                    return false;
                }

                bool isUserOptedIn = await API.Application.UserProtocol.IsUserOptedInSMSAsync();
                if (isUserOptedIn)
                {
                    //Do not show modal if user is already opted in.
                    return false;
                }

                // Without a mobile phone number there is nothing to opt in, so no prompt is shown.
                if (string.IsNullOrWhiteSpace(CurrentUser.mobile_phone))
                {
                    return false;
                }

                var promptData = AppPreferencesUtility.GetSMSNotificationPromptData();
                if (promptData.LastPromptDate != null)
                {
                    var timeSpan = DateTime.Now - promptData.LastPromptDate.Value;
                    if (timeSpan.TotalHours < AppAssumptions.SMS_PROMPT_MIN_HOURS)
                    {
                        return false;
                    }
                }

                await Navigation.ShowModalAsync<SMSNotificationPromptPopup>(true, false);

                // Recording the date after showing the modal starts the SMS_PROMPT_MIN_HOURS
                // cooldown.
                promptData.LastPromptDate = DateTime.Now;
                AppPreferencesUtility.SetSMSNotificationPromptData(promptData);

                return true;
            });
        }

        #region Image Loading

        public Task<string?> TakePhotoAsync()
        {
            return this.ExecuteFunctionAsync<string?>(nameof(TakePhotoAsync), async () =>
            {
                // A cancelled capture or a missing file name returns an empty string, never null,
                // so callers must check for empty.
                var result = await MediaPicker.Default.CapturePhotoAsync();
                if (string.IsNullOrWhiteSpace(result?.FileName))
                {
                    return string.Empty;
                }

                // The copy is written under the picker's file name in the cache directory.
                string localFilePath = Path.Combine(FileSystem.CacheDirectory, result.FileName);
                await using var sourceStream = await result.OpenReadAsync();
                // Both streams are disposed by await using when the delegate exits, after the path
                // has been chosen as the result.
                await using var localFileStream = File.OpenWrite(localFilePath);
                await sourceStream.CopyToAsync(localFileStream!);
                return localFilePath;
            });
        }

        #endregion

    } //end class

    /// <summary>
    /// A view model that is meant to be the base for all other view models.
    /// </summary>
    public class BaseViewModel<TParameter> : BaseViewModel where TParameter : class
    {
        /// <summary>
        /// Set from the query before the base class can clear it.
        /// </summary>
        private TParameter _parameter;

        #region Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseViewModel"/> class.
        /// </summary>
        protected BaseViewModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseViewModel"/> class.
        /// </summary>
        /// <param name="trackPrefix">The track prefix.</param>
        /// <param name="navigation">The parent navigation.</param>
        /// <param name="callOnInit">if set to <c>true</c> [call on initialize].</param>
        protected BaseViewModel(string trackPrefix, INavigation navigation, bool callOnInit = true)
            : base(trackPrefix, navigation, callOnInit)
        {
        }

        /// <summary>
        /// Gets the parameter.
        /// </summary>
        /// <value>
        /// The parameter.
        /// </value>
        public TParameter Parameter
        {
            get { return _parameter; }
            set { this.SetProperty(ref _parameter, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Applies the query attributes.
        /// </summary>
        /// <param name="query">The query.</param>
        public override void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            this.ExecuteMethod(nameof(ApplyQueryAttributes),
                () =>
                {
                    // The parameter is looked up by the type's simple name. For WebPageParameters
                    // the key is "WebPageParameters". A value of another type becomes null through
                    // the as cast.
                    if (query.TryGetValue(typeof(TParameter).Name, out var obj))
                    {
                        this.Parameter = obj as TParameter;
                    }

                    // Called after reading the parameter because the base method may clear the
                    // query.
                    base.ApplyQueryAttributes(query);
                });
        }

        #endregion
    }
}

/*
 * Routes incoming deep links to registered handlers keyed by their link value. It either runs a
 * handler now or defers it until the user meets its requirements. RegisterAllRoutes fills the
 * route table once. ProcessDeepLinkAsync checks login, verification and app-update requirements,
 * and may ask the user before leaving a page that could lose progress. A deferred link is stored
 * in memory and in app preferences through SetAsDeferredProcessing.
 * SetDeferredRouteDataIfNecessary reloads it from preferences, and
 * ProcessDeferredDeeplinkResultIfNecessaryAsync replays it once the requirements hold;
 * ResetDeeplinkData clears both copies.
 */
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models;
using Obvetix.Native.Data.Models.DeepLinkRoutes;
using Obvetix.Native.Modals;
using Obvetix.Native.Pages;
using Obvetix.Native.Pages.Actions;
using Obvetix.Native.Pages.Fragments.Dashboard.Settings;
using Obvetix.Native.Pages.Verify;
using Obvetix.Native.Shared;
using Obvetix.Native.ViewModels;
using Obvetix.Native.ViewModels.Actions;
using Suzy.SDK;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Core
{
    /// <summary>
    /// Holds the pending link state in CurrentRoute and DeepLinkResult, which several methods
    /// share; DeepLinkResult becomes null once a route has consumed it.
    /// </summary>
    public class DeepLinkManager: BaseClass, IDeepLinkManager
    {
        public MainApp MainApp => Application.Current as MainApp;
        /// <summary>
        /// Maps the link value to its handler; lookups use the default string comparer, so they are
        /// case-sensitive and must match the keys exactly as registered.
        /// </summary>
        protected Dictionary<string, DeepLinkRoute> RegisteredRoutes { get; set; }
        public DeepLinkResult DeepLinkResult { get; set; }
        public DeepLinkRoute CurrentRoute { get; private set; }
        public bool HasDeepLinkMissionError { get; set; }
        public RespondProtocolErrorCodes? DeepLinkMissionErrorCode { get; set; }
        /// <summary>
        /// True only when a route has been recorded and flagged as deferred; it is false after
        /// ResetDeeplinkData because CurrentRoute is null then.
        /// </summary>
        public bool HasDeferredProcessing => CurrentRoute != null && CurrentRoute.HasDeferredProcessing;
        /// <summary>
        /// Type check on CurrentRoute, so it is false when no route is pending.
        /// </summary>
        public bool IsMissionDeeplink => CurrentRoute is MissionDeepLinkRoute;

        #region General

        /// <summary>
        /// Each text property looks up its token in the general section, passing an English string
        /// as the default value for the lookup.
        /// </summary>
        public string Text_LeavePageTitle { get { return API.Language.Localize(I18NTokenSection.general, I18NToken.App_DeepLink_LeavePage_Title, "Leaving this page?"); } }
        public string Text_LeavePageBody { get { return API.Language.Localize(I18NTokenSection.general, I18NToken.App_DeepLink_LeavePage_Body, "If you leave this page, your progress could be lost."); } }
        public string Text_LeavePageConfirmButtonText { get { return API.Language.Localize(I18NTokenSection.general, I18NToken.App_DeepLink_LeavePage_ConfirmButtonText, "Let's go"); } }
        public string Text_LeavePageDenyButtonText { get { return API.Language.Localize(I18NTokenSection.general, I18NToken.App_DeepLink_LeavePage_DenyButtonText, "Not now"); } }
        public string Text_Verified_Title { get { return API.Language.Localize(I18NTokenSection.general, I18NToken.App_DeepLink_Verified_Title, "Unable to view question"); } }
        public string Text_Verified_Body { get { return API.Language.Localize(I18NTokenSection.general, I18NToken.App_DeepLink_Verified_Body, "Your account must be verified in order to respond to this survey"); } }
        public string Text_Verified_Button { get { return API.Language.Localize(I18NTokenSection.general, I18NToken.App_DeepLink_Verified_ConfirmButtonText, "Verify me"); } }

        #endregion

        public DeepLinkManager() : base(nameof(DeepLinkManager))
        {
            RegisteredRoutes = new Dictionary<string, DeepLinkRoute>();
        }

        public void RegisterAllRoutes()
        {
            ExecuteMethod(nameof(RegisterAllRoutes), () =>
            {
                // Guard that makes repeated calls do nothing; without it, a second call would
                // throw, because Dictionary.Add rejects duplicate keys.
                if (RegisteredRoutes.Count > 0)
                    return;

                RegisteredRoutes.Add("rewards", new RewardDeepLinkRoute() { IsLoggedInRequired = true, IsVerifiedRequired = false });
                RegisteredRoutes.Add("inprogress", new InProgressDeepLinkRoute() { IsLoggedInRequired = true, IsVerifiedRequired = false });
                RegisteredRoutes.Add("rewardgroup", new RewardGroupDeepLinkRoute() { IsLoggedInRequired = true, IsVerifiedRequired = true });
                RegisteredRoutes.Add("dashboard", new DashboardDeepLinkRoute() { IsLoggedInRequired = true, IsVerifiedRequired = false });
                // The mission route is the only one that also requires the latest app version, and
                // it gets its own handling when the user is unverified.
                RegisteredRoutes.Add("mission", new MissionDeepLinkRoute() { IsLoggedInRequired = true, IsVerifiedRequired = true, IsLatestAppRequired = true });
                RegisteredRoutes.Add("profile", new SettingsDeepLinkRoute() { IsLoggedInRequired = true, IsVerifiedRequired = false });
                RegisteredRoutes.Add("giftcards", new GiftCardsDeepLinkRoute() { IsLoggedInRequired = true, IsVerifiedRequired = false });
                RegisteredRoutes.Add("subscriptions", new SubscriptionsDeepLinkRoute() { IsLoggedInRequired = true, IsVerifiedRequired = false });
                // Promotion and referral links are the only routes that can run without a
                // logged-in user.
                RegisteredRoutes.Add("promotion", new PromotionDeepLinkRoute() { IsLoggedInRequired = false, IsVerifiedRequired = false });
                RegisteredRoutes.Add("referral", new ReferralDeepLinkRoute() { IsLoggedInRequired = false, IsVerifiedRequired = false });
            });
        }

        public async Task ProcessDeferredDeeplinkResultIfNecessaryAsync()
        {
            await ExecuteMethodAsync(nameof(ProcessDeferredDeeplinkResultIfNecessaryAsync), async () =>
            {
                API.Logger.LogDebug("Checking if deferred processing is needed", nameof(ProcessDeferredDeeplinkResultIfNecessaryAsync));

                // Nothing to replay unless SetAsDeferredProcessing, or a reload through
                // SetDeferredRouteDataIfNecessary, left a flagged route in CurrentRoute.
                if (!HasDeferredProcessing)
                {
                    API.Logger.LogDebug("No deferred processing", nameof(ProcessDeferredDeeplinkResultIfNecessaryAsync));
                    return;
                }

                // A failure to cache the general-section texts is logged and ignored, so the
                // replay still goes ahead.
                try
                {
                    API.Language.CacheTokenValuesForSections(I18NTokenSection.general);
                }
                catch (Exception ex)
                {
                    API.Logger.LogError("DeepLinkManager.ProcessDeferredDeeplinkResultIfNecessaryAsync.CacheTokenValuesForSections", ex);
                }

                API.Logger.LogDebug("Additional checks before processing deferred deeplink data", nameof(ProcessDeferredDeeplinkResultIfNecessaryAsync));

                var currentUser = API.Application.UserProtocol.CurrentUser;
                var isVerified = currentUser?.verification_status == Suzy.SDK.Models.VerificationStatus.VERIFIED;
                var isLoggedIn = currentUser != null;

                // Leaves the stored route and result untouched, so the link is retried on a later
                // call; for example, an unverified user with a pending "mission" link returns here
                // until verified.
                if ((CurrentRoute.IsVerifiedRequired && !isVerified) || (CurrentRoute.IsLoggedInRequired && !isLoggedIn))
                {
                    API.Logger.LogDebug("User has not met the requirements for processing the deferred deeplink", nameof(ProcessDeferredDeeplinkResultIfNecessaryAsync));
                    return;
                }

                API.Logger.LogDebug("Processing deferred deeplink", nameof(ProcessDeferredDeeplinkResultIfNecessaryAsync));
                // Replays the same result through the normal path, which checks the requirements
                // again, including the app-update check.
                await ProcessDeepLinkAsync(DeepLinkResult);
                // Still set when deferred again or held by the leave-page prompt
                if (DeepLinkResult is null)
                {
                    API.Logger.LogDebug("Resetting deeplink data", nameof(ProcessDeferredDeeplinkResultIfNecessaryAsync));
                    ResetDeeplinkData();
                }
            });
        }

        public async Task ProcessDeepLinkAsync(DeepLinkResult deepLinkResult)
        {
            await ExecuteMethodOrSkipAsync(nameof(ProcessDeepLinkAsync), async () =>
            {
                // Reads deepLinkResult.DeepLinkValue immediately, so callers must pass a non-null
                // result.
                API.Logger.LogDebug($"Starting deeplink processing :: {deepLinkResult.DeepLinkValue} :: {deepLinkResult.Data}", nameof(ProcessDeepLinkAsync));

                var currentUser = API.Application.UserProtocol.CurrentUser;
                var isVerified = currentUser?.verification_status == Suzy.SDK.Models.VerificationStatus.VERIFIED;
                var isLoggedIn = currentUser != null;

                // Values without a registered route are ignored: nothing is stored or deferred for
                // them.
                if (RegisteredRoutes.ContainsKey(deepLinkResult.DeepLinkValue))
                {
                    API.Logger.LogDebug("DeepLinkValue found in registered routes", nameof(ProcessDeepLinkAsync));

                    var route = RegisteredRoutes[deepLinkResult.DeepLinkValue];
                    if (route != null)
                    {
                        var mainPage = Application.Current.GetMainPage();
                        var currentViewModel = mainPage.GetBindingContextAsBaseViewModel();
                        var isMissionRoute = route is MissionDeepLinkRoute;

                        // Because && binds tighter than ||, this is (login required and not logged
                        // in) or (a non-mission route that needs verification while the user is
                        // unverified); either case only stores the link for later.
                        if (route.IsLoggedInRequired && !isLoggedIn ||
                           (!isMissionRoute && route.IsVerifiedRequired && !isVerified))
                        {
                            SetAsDeferredProcessing(deepLinkResult, route);
                        }
                        else if (isMissionRoute && route.IsVerifiedRequired && !isVerified)
                        {
                            SetAsDeferredProcessing(deepLinkResult, route);

                            if (currentViewModel is DashboardViewModel dashboardViewModel)
                            {
                                // Shows the alert only after the dashboard reports it has finished
                                // loading and no verification prompt is already on screen, which
                                // keeps two verification dialogs from stacking.
                                if (await route.WaitForDashboardToCompleteLoadingAsync(dashboardViewModel) &&
                                    !dashboardViewModel.IsShowingVerificationPromptModal)
                                {
                                    API.Logger.LogDebug("Showing verification error message for mission deeplink", nameof(ProcessDeepLinkAsync));

                                    // Looks for the dashboard in the navigation stack rather than
                                    // trusting the current page, and shows the alert only if that
                                    // page's binding context is a DashboardViewModel.
                                    var page = (MainApp.MainPage as NavigationPage)
                                        ?.Navigation
                                        .NavigationStack
                                        .FirstOrDefault(page => page is DashboardPage);
                                    var dashboardViewModelPage = (page as DashboardPage)?.GetBindingContextAsBaseViewModel();
                                    if (dashboardViewModelPage is DashboardViewModel)
                                    {
                                        var parameters = new GenericAlertParameters()
                                        {
                                            Title = Text_Verified_Title,
                                            Body = Text_Verified_Body,
                                            ButtonText = Text_Verified_Button,
                                            HasIcon = true,
                                            Icon = ObveTixIcons.ExclamationCircle,
                                            ButtonFunc = NavigateToVerificationAsync
                                        };
                                        await MainApp.Navigation.ShowModalAsync<GenericAlertPopup, GenericAlertParameters>(parameters);
                                    }
                                }
                            }
                        }
                        else if (route.IsLatestAppRequired && await API.Application.GetIsAppUpdateRequiredAsync() is { } updateRequired && updateRequired.IsSuccessResult() && updateRequired.item.required)
                        {
                            API.Logger.LogDebug("Latest app is required and user is not on the latest app", nameof(ProcessDeepLinkAsync));
                            SetAsDeferredProcessing(deepLinkResult, route);
                            await MainApp.ShowUpdateRequiredPromptAsync();
                        }
                        else
                        {
                            // Stored on the manager because the leave-page callback below reads
                            // DeepLinkResult.Data later, instead of using the parameter.
                            DeepLinkResult = deepLinkResult;
                            API.Logger.LogDebug("All requirements met to start processing deeplink", nameof(ProcessDeepLinkAsync));

                            // For a NavigationPage, the checks below inspect the page on top of
                            // its stack rather than the container.
                            if (mainPage is NavigationPage navPage)
                                mainPage = navPage.CurrentPage;

                            // Screens where leaving could lose work: an action flow, the link and
                            // photo modals, the video answer camera, or the dashboard at page
                            // position 3 while the settings profile form fragment is shown.
                            if ((mainPage?.BindingContext is ActionViewModel<ActionRouteInfo>) ||
                                (mainPage is ViewLinkModal) ||
                                (mainPage is ViewPhotoModal) ||
                                (mainPage is ActionVideoOpenEndedCameraPage) ||
                                ((mainPage?.BindingContext as DashboardViewModel) is { } dashboardViewModel &&
                                dashboardViewModel.CurrentPagePosition == 3 &&
                                dashboardViewModel.SettingsDashboardViewModel.CurrentSettingsDashboardFragment is SettingsProfileFormShellFragment))
                            {
                                API.Logger.LogDebug("Prompting user to leave their current page", nameof(ProcessDeepLinkAsync));
                                var popup = new GenericConfirmationPopup(
                                    Text_LeavePageTitle,
                                    Text_LeavePageBody,
                                    Text_LeavePageConfirmButtonText,
                                    async () =>
                                    {
                                        // The preroll view model is checked first. The two generic
                                        // ActionViewModel types are distinct, so a preroll flow
                                        // does not match the ActionRouteInfo branch.
                                        if (currentViewModel is ActionViewModel<PrerollRouteInfo> prerollActionRoute)
                                        {
                                            await prerollActionRoute.CancelAsync(alreadyConfirmedCancel: true);
                                            // Each cancel is followed by a 500 ms wait before the
                                            // route runs.
                                            await Task.Delay(500);
                                        }
                                        else if (currentViewModel is ActionViewModel<ActionRouteInfo> actionRoute)
                                        {
                                            await actionRoute.CancelAsync(alreadyConfirmedCancel: true);
                                            await Task.Delay(500);
                                        }
                                        else
                                        {
                                            // Screens that are not action flows are cleared by
                                            // returning to the root page.
                                            await MainApp.Navigation.PopToRootPageAsync();
                                        }

                                        // Reads the binding context again because the cancel or
                                        // pop above changed the main page, and the route should
                                        // get the view model now on screen.
                                        currentViewModel = MainApp.MainPage.GetBindingContextAsBaseViewModel();
                                        await route.ProcessRouteAsync(DeepLinkResult.Data, currentViewModel);
                                        DeepLinkResult = null;
                                    },
                                    Text_LeavePageDenyButtonText,
                                    () =>
                                    {
                                        // Declining drops only the in-memory result; CurrentRoute
                                        // and the saved preferences are left as they were.
                                        DeepLinkResult = null;
                                        return Task.CompletedTask;
                                    });

                                await MainApp.Navigation.ShowModalAsync(popup);
                                // Returns without processing; from here on, the popup's callbacks
                                // decide what happens to the link.
                                return;
                            }

                            API.Logger.LogDebug($"Letting the route process the deeplink :: {route.GetType().Name}", nameof(ProcessDeepLinkAsync));
                            // Closes any open popups before the route navigates.
                            await API.PopupNavigation.PopAllIfNecessaryAsync();
                            await route.ProcessRouteAsync(DeepLinkResult.Data, currentViewModel);
                            // Clearing the result marks the link as consumed; a deferred replay
                            // checks for this null and then calls ResetDeeplinkData.
                            DeepLinkResult = null;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Clears the in-memory route, result and mission error fields, and the persisted mission,
        /// route and result entries, so nothing is replayed on the next start.
        /// </summary>
        public void ResetDeeplinkData()
        {
            ExecuteMethod(nameof(ResetDeeplinkData), () =>
            {
                API.Logger.LogDebug("Resetting deep link route and result data", nameof(ResetDeeplinkData));

                CurrentRoute = null;
                DeepLinkResult = null;
                HasDeepLinkMissionError = false;
                DeepLinkMissionErrorCode = default;
                AppPreferencesUtility.ClearDeepLinkMissionData();
                AppPreferencesUtility.ClearDeepLinkRouteData();
                AppPreferencesUtility.ClearDeepLinkResultData();
            });
        }

        /// <summary>
        /// Restores a link saved by SetAsDeferredProcessing; it must run before
        /// ProcessDeferredDeeplinkResultIfNecessaryAsync so that the replay can find CurrentRoute.
        /// </summary>
        public void SetDeferredRouteDataIfNecessary()
        {
            ExecuteMethod(nameof(SetDeferredRouteDataIfNecessary), () =>
            {
                API.Logger.LogDebug("Checking for deferred route data", nameof(SetDeferredRouteDataIfNecessary));

                var route = AppPreferencesUtility.GetDeepLinkRouteData();
                var deepLinkResult = AppPreferencesUtility.GetDeepLinkResultData();
                // Both the route and the result must be present; if one is missing, nothing is
                // loaded.
                if (route == null || deepLinkResult == null)
                {
                    API.Logger.LogDebug("No deferred route data found", nameof(SetDeferredRouteDataIfNecessary));
                    return;
                }

                API.Logger.LogDebug("Deferred route data loaded and set", nameof(SetDeferredRouteDataIfNecessary));
                CurrentRoute = route;
                DeepLinkResult = deepLinkResult;
            });
        }

        protected async Task NavigateToVerificationAsync()
        {
            await ExecuteMethodAsync(nameof(NavigateToVerificationAsync), async () =>
            {
                await API.PopupNavigation.PopAllIfNecessaryAsync();

                var user = API.Application.UserProtocol.CurrentUser;
                // A null attempt count is treated as zero.
                var verificationAttempts = user.verification_attempts ?? 0;

                switch (user.verification_status)
                {
                    // Needs-verification users get the reCAPTCHA screen only at exactly one
                    // attempt; for example, 0 or 2 attempts both lead to verification support.
                    case Suzy.SDK.Models.VerificationStatus.NEEDS_VERIFICATION:
                        if (verificationAttempts == 1)
                        {
                            await NavigateToReCaptchaVerificationAsync();
                        }
                        else
                        {
                            await NavigateToVerificationSupportAsync();
                        }
                        break;

                    case Suzy.SDK.Models.VerificationStatus.RECAPTCHA_FAIL:
                        await NavigateToVerificationSupportAsync();
                        break;

                    case Suzy.SDK.Models.VerificationStatus.NOT_VERIFIED:
                    case Suzy.SDK.Models.VerificationStatus.INVITATIONS_PAUSED:
                        await NavigateToReCaptchaVerificationAsync();
                        break;

                    // Pre-registration users, and any status not listed, are left where they are,
                    // with only the popups closed.
                    case Suzy.SDK.Models.VerificationStatus.PRE_REGISTRATION:
                        break;
                }
            });
        }

        private Task NavigateToReCaptchaVerificationAsync()
        {
            return ExecuteMethodAsync(nameof(NavigateToReCaptchaVerificationAsync), async () =>
            {
                // The reCAPTCHA page receives the dashboard view model and records the dashboard
                // as the origin of the verification.
                var dashboardViewModel = (Application.Current as MainApp).GetDashboardViewModel();
                var parameters = new ReCaptchaParameters()
                {
                    DashboardViewModel = dashboardViewModel,
                    Origination = VerificationOrigination.Dashboard
                };

                await this.MainApp.MainPage.Navigation.GoToAsync<ReCaptchaPage, ReCaptchaParameters>(parameters);
            });
        }

        private Task NavigateToVerificationSupportAsync()
        {
            return ExecuteMethodAsync(nameof(NavigateToVerificationSupportAsync), async () =>
            {
                var dashboard = (Application.Current as MainApp).GetDashboardViewModel();
                // If no dashboard view model is available, the method does nothing.
                if (dashboard != null)
                {
                    await dashboard.NavigateToVerificationSupportAsync();
                }
            });
        }

        /// <summary>
        /// Records the link as pending both in memory and in app preferences so that it outlives
        /// the current session; the route passed in is the instance held in RegisteredRoutes.
        /// </summary>
        void SetAsDeferredProcessing(DeepLinkResult deepLinkResult, DeepLinkRoute route)
        {
            this.ExecuteMethod(nameof(SetAsDeferredProcessing), () =>
            {
                API.Logger.LogDebug("Settings deeplink processing to deferred", nameof(SetAsDeferredProcessing));
                DeepLinkResult = deepLinkResult;
                CurrentRoute = route;
                // The flag is set before the route is saved, so it is included in the data that
                // SetDeepLinkRouteData receives.
                CurrentRoute.HasDeferredProcessing = true;
                AppPreferencesUtility.SetDeepLinkRouteData(this.CurrentRoute);
                AppPreferencesUtility.SetDeepLinkResultData(this.DeepLinkResult);
            });
        }
    }
}

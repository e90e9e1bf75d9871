/*
 * Builds the dashboard settings menu and keeps it in step with the signed-in account. The
 * constructor binds a new view model, creates the XAML controls, hooks the property-change events
 * of three toggle switches, then calls VerifyUserAccountData. SetMenu turns feature flags,
 * navigation mode, debug state and the current UserAccount into an ordered list of sections
 * appended to ObservableData. LoadAndSaveUserAccount and UpdateUserAccountOnScreen replace
 * UserAccount off the UI thread, then rebind and clear ObservableData on the main thread before
 * rebuilding. Toggle changes go back out through SubmitPreferences, a phone-number overlay or
 * social-account linking.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Obvetix.Native.Data;
using Obvetix.Native.Data.Models.UI;
using Microsoft.Maui.Controls.Xaml;
using SkiaSharp.Extended.UI.Controls;
using MenuLabelItemView = Obvetix.Native.Controls.Menu.MenuListLabelItem;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

[XamlFilePath("Pages/Fragments/Dashboard/Settings/SettingsMenuFragment.xaml")]
public partial class SettingsMenuFragment : SettingsDashboardFragment
{
    public SettingsMenuFragment()
    {
        ViewModel = new SettingsMenuViewModel();

        // The view model is only the first binding context; both account refresh paths later
        // replace it with the UserAccount instance.
        BindingContext = ViewModel;

        // InitializeComponent creates the named XAML controls, so the three lookups below must
        // come after it or the fields would still be null.
        InitializeComponent();

        // Each lookup searches its named control for a ToggleSwitch whose automation id matches;
        // SetMenu hands the same ids to the menu items it builds.
        var activitySummaryToggle = this.SummaryEmailToggle.FindByAutomationId<ToggleSwitch>("SummaryEmailToggle");
        var receiveCallbackToggle = this.ReceiveCallBackToggle.FindByAutomationId<ToggleSwitch>("ReceiveCallBackToggle");
        var optOutShopping = this.OptOutShoppingResearchToggle.FindByAutomationId<ToggleSwitch>("OptOutShoppingResearchToggle");

        // Handlers are attached once, fire on every property change of their switch, and must
        // filter for IsToggled themselves, as the callback handler does.
        activitySummaryToggle.PropertyChanged += ActivitySummaryToggle_PropertyChanged;
        receiveCallbackToggle.PropertyChanged += ReceiveCallbackToggle_PropertyChanged;
        optOutShopping.PropertyChanged += OptOutShoppingToggle_PropertyChanged;

        // The same call runs again after every UpdateUserAccountOnScreen.
        VerifyUserAccountData();
    }

    /// <summary>
    /// Checks to determine if the user is to see the activity summary review dialog.
    /// </summary>
    private async void DisplayActivitySummaryReviewDialog(int currentStep, int maxSteps)
    {
        // All three conditions must hold: with maxSteps 5, currentStep 6 and enough participation
        // points the check passes; currentStep 5 or maxSteps 0 skips it.
        if (maxSteps > 0 &&
            currentStep > maxSteps &&
            UserCacheManager.Current.User.ParticipationPoints >=
                Settings.Current.ACTIVITY_SUMMARY_REVIEW_POINTS_TRIGGERED)
        {
            // Registered users get no action here; for unregistered users the pending flag stays
            // on the account for later handling.
            if (!Obvetix.IsRegisteredUser)
            {
                // if the user is not registered, we will handle it when they register or log in
                UserAccount.IsActivityReviewPopupPending = true;
            }
        }
    }

    /// <summary>
    /// Load the user account from Webservice.
    /// </summary>
    private void LoadAndSaveUserAccount()
    {
        // When the check fails the method returns before ShowLoading, so no request is made.
        if (!NetworkManager.CheckNetworkAndAlert())
        {
            return;
        }

        // Load User Account from webservice
        this.ShowLoading();
        // The callback's second argument is cast to UserAccount; everything in it runs inside
        // RunSafeAction with this page's Navigation.
        new UserAccountService().LoadUserAccount((sender, o) =>
        {
            ExceptionManager.RunSafeAction(() =>
            {
                // Save User Account in cache
                ExceptionManager.RunSafeAction(() =>
                {
                    // Caching and the UserAccount assignment run on a background task; the binding
                    // and menu rebuild are sent back to the main thread because they touch
                    // UI-bound state.
                    Task.Factory.StartNew(() =>
                    {
                        UserAccountCache.SaveUserAccount((UserAccount)o);
                        this.UserAccount = (UserAccount)o;

                        MainThread.InvokeOnMainThreadAsync(() =>
                        {
                            this.BindingContext = this.UserAccount;

                            // SetMenu only appends sections, so without this clear each reload
                            // would show every section twice.
                            this.ObservableData.Clear();

                            SetMenu();
                        });
                    });

                    // This clear runs on the callback's own thread right after the task is queued,
                    // and does not wait for the rebuild above.
                    this.ObservableData.Clear();

                    // The command is one-shot: it nulls itself first, so later swipes do nothing
                    // until a reload assigns a new command.
                    this.SummaryEmailToggle.SwipeCommand = new Command(() =>
                    {
                        this.SummaryEmailToggle.SwipeCommand = null;

                        var loginProvider = this.UserAccount.LoginProvider.ToLoginProvider();

                        // Only a switch that is on, for a Native or Google login, starts linking
                        // with the register email; if linking calls back, the switch is turned off
                        // on the main thread. Other providers, or a switch that is off, do
                        // nothing.
                        if (this.SummaryEmailToggle.IsToggled && (loginProvider == LoginProviders.Native || loginProvider == LoginProviders.Google))
                        {
                            this.LinkSocialAccount(this.UserAccount.RegisterEmail, () =>
                            {
                                MainThread.BeginInvokeOnMainThread(() =>
                                {
                                    this.SummaryEmailToggle.IsToggled = false;
                                });
                            });
                        }
                    });

                    // Same one-shot pattern as the summary email toggle, applied to the callback
                    // survey switch.
                    this.ReceiveCallBackToggle.SwipeCommand = new Command(() =>
                    {
                        this.ReceiveCallBackToggle.SwipeCommand = null;

                        var loginProvider = this.UserAccount.LoginProvider.ToLoginProvider();

                        if (this.ReceiveCallBackToggle.IsToggled && (loginProvider == LoginProviders.Native || loginProvider == LoginProviders.Google))
                        {
                            this.LinkSocialAccount(this.UserAccount.RegisterEmail, () =>
                            {
                                MainThread.BeginInvokeOnMainThread(() =>
                                {
                                    this.ReceiveCallBackToggle.IsToggled = false;
                                });
                            });
                        }
                    });
                });
            }, this.Navigation);
        });
    }

    /// <summary>
    /// Update the UserAccount in memory and in data cache.
    /// </summary>
    /// <param name="newUserAccount">The new UserAccount.</param>
    private void UpdateUserAccountOnScreen(UserAccount newUserAccount)
    {
        // The new account is assigned off the UI thread; binding and preference updates are then
        // marshalled to the main thread.
        Task.Factory.StartNew(() =>
        {
            ExceptionManager.RunSafeAction(() =>
            {
                // Set User Account in memory
                this.UserAccount = newUserAccount;

                MainThread.InvokeOnMainThreadAsync(() =>
                {
                    this.BindingContext = this.UserAccount;
                    // The email preference is read from the new account each time, so the summary
                    // email switch reflects that account rather than the previous one.
                    this.SummaryEmailPreference = newUserAccount.Preferences.GetSummaryEmailPreference().ToSummaryEmailPreferences();

                    this.ObservableData.Clear();
                    // The menu is cleared first and then rebuilt through VerifyUserAccountData,
                    // not by calling SetMenu directly.
                    this.VerifyUserAccountData();
                });
            }, this.Navigation, false);
        });
    }

    /// <summary>
    /// Sets the data.
    /// </summary>
    protected override void SetMenu()
    {
        // The review-dialog check runs first on every rebuild, using the view model's current step
        // counts.
        var maxSteps = this.ViewModel.MaxSteps;
        var currentStep = this.ViewModel.CurrentStep;
        this.DisplayActivitySummaryReviewDialog(currentStep, maxSteps);

        var pointsSection = new List<MenuItem>();

        // The points section is kept in SectionAccountInfo or SectionPoints and is not added to
        // ObservableData here.
        pointsSection.Add(new MenuListLabelItem(null, null, null));

        if (Obvetix.Uses4SideNav)
        {
            pointsSection.Add(new MenuListMyNameItem(null, null, null));

            this.SectionAccountInfo = new Section(string.Empty, pointsSection);
        }
        else
        {
            this.SectionPoints = new Section(string.Empty, pointsSection);
        }

        // The email cell is disabled when IsEmailValid returns false and shows the register email
        // as its subtitle; its automation id matches the constructor lookup.
        this.ObservableData.Add(new Section(string.Empty,
                                                new List<MenuItem>
                                                {
                                                    new MenuListLabelItem(text: Strings.Get("settings_receive_email_title"), bindingName: "SummaryEmailPreference", disableCell: !IsEmailValid(), subtile: UserAccount.RegisterEmail, new Thickness(6, 25, 10, 100), "SummaryEmailToggle")
                                                }));

        this.ObservableData.Add(new Section(string.Empty,
                                                new List<MenuItem>
                                                {
                                                    new MenuListLabelSwitchItem(text: Strings.Get("settings_opt_out_shopping_insights_title"), bindingName: "UserAccount.OptOutShoppingResearch", includeBottomMargin: true, new Thickness(6, 25, 10, 100), "OptOutShoppingResearchToggle")
                                                }));

        // Only a result of exactly true adds the section; the same flag also adds the My Panels
        // cell further down.
        if (Obvetix.GetFeatureFlag(Settings.Current.LAUNCH_DARKLY_FEATURE_KEY_CMC_SUZY) == true)
        {
            this.ObservableData.Add(new Section(string.Empty,
                                                new List<MenuItem>
                                                {
                                                    new MenuListLabelSwitchItem(text: Strings.Get("settings_callback_survey_title"), bindingName: "UserAccount.AnswerCallBack", includeBottomMargin: true, new Thickness(6, 25, 10, 100), "ReceiveCallBackToggle"),
                                                    new MenuListLabelItem(Strings.Get("settings_callback_survey_subtitle"), includeBottomMargin: true, customMargin: new Thickness(6, 25, 10, 100), automationId: "CallBackCell-SubtitleLabel")
                                                }));
        }

        // Both the flag and ALLOW_SCHEDULED_PUSH must hold, so either one alone leaves the
        // notifications section out.
        if (Obvetix.GetFeatureFlag(Settings.Current.LAUNCH_DARKLY_FEATURE_KEY_SCHEDULED_REMINDERS) == true && Settings.Current.ALLOW_SCHEDULED_PUSH)
        {
            this.ObservableData.Add(new Section(string.Empty,
                                                new List<MenuItem>
                                                {
                                                    new MenuListLabelSwitchItem(text: Strings.Get("settings_notifications_title"), bindingName: "UserAccount.OptScheduledPush", includeBottomMargin: true, new Thickness(6, 25, 10, 100), "ReceivePushNotificationsToggle"),
                                                    new MenuListLabelItem(Strings.Get("settings_notifications_subtitle"), includeBottomMargin: true, customMargin: new Thickness(6, 25, 10, 100), automationId: "NotificationCell-SubtitleLabel")
                                                }));
        }

        // The account section ends up with three to five cells: for example, flag on plus a debug
        // admin gives My Account, Accounts, My Panels, Boost Timer Debug and Logout.
        var accountSection = new List<MenuItem>();

        accountSection.Add(new MenuListLabelItem(text: Strings.Get("menu_my_account_title"), automationId: "SettingsMenu-MyAccountCell", tapAction: this.OnMenuAccountTap, imageSource: "edit_icon.png", includeTopMargin: !Obvetix.Uses4SideNav, height: Obvetix.Uses4SideNav ? 65f : -1));
        accountSection.Add(new MenuListLabelItem(text: Strings.Get("menu_my_accounts_title"), automationId: "SettingsMenu-AccountsCell", tapAction: this.OnMenuAccountsTap, imageSource: "shop_icon.png", height: Obvetix.Uses4SideNav ? 65f : -1));

        if (Obvetix.GetFeatureFlag(Settings.Current.LAUNCH_DARKLY_FEATURE_KEY_CMC_SUZY) == true)
        {
            accountSection.Add(new MenuListLabelItem(text: Strings.Get("menu_my_panels_title"), automationId: "SettingsMenu-MyPanelsCell", tapAction: this.OnMenuMyPanelsTap, imageSource: "my_panel_icon.png", height: Obvetix.Uses4SideNav ? 65f : -1));
        }

        // Admin status here comes from UserCacheManager, while the bundle section at the end
        // checks this.UserAccount.
        if (Settings.Current.IS_DEBUG && UserCacheManager.Current.IsAdmin())
        {
            accountSection.Add(new MenuListLabelItem("Boost Timer Debug", tapAction: this.OnMenuDebugTap));
        }

        accountSection.Add(new MenuListLabelItem(Strings.Get("enhanced_logout_logout_btn"), tapAction: this.OnMenuLogoutRequest));

        this.ObservableData.Add(new Section(string.Empty, accountSection));

        // With the flag on, the section holds a separator and four cells. With it off, it holds
        // FAQ and privacy, plus Manage Panel and Washington privacy when not using 4-side
        // navigation.
        if (Obvetix.GetFeatureFlag(Settings.Current.LAUNCH_DARKLY_FEATURE_KEY_GEN_AI_FAQ) == true)
        {
            var moreInformationSection = new List<MenuItem>();

            moreInformationSection.Add(new LabelSeperatorMenuItem(Strings.Get("menu_more_info_panel_item_name"), true, new Thickness(10, 10, 0, 10)));

            moreInformationSection.Add(new MenuListLabelItem(text: Strings.Get("page_more_info_faqs"), automationId: "SettingsMenu-FaqsCell", tapAction: () => SideMenu.GoToContextualMenu(new FaqsViewModel())));

            moreInformationSection.Add(new MenuListLabelItem(text: Strings.Get("page_more_info_legal_privacy"), automationId: "SettingsMenu-LegalPrivacyCell", tapAction: () => SideMenu.GoToContextualMenu(new LegalPrivacyViewModel())));

            moreInformationSection.Add(new MenuListLabelItem(text: Strings.Get("page_more_info_about_us"), automationId: "SettingsMenu-AboutUsCell", tapAction: () => SideMenu.GoToContextualMenu(new AboutUsViewModel())));

            moreInformationSection.Add(new MenuListLabelItem(text: Strings.Get("page_more_info_license"), automationId: "SettingsMenu-LicenseCell", tapAction: () => SideMenu.GoToContextualMenu(new LicenseViewModel())));

            this.ObservableData.Add(new Section(string.Empty, moreInformationSection));
        }
        else
        {
            var moreInformationSection = new List<MenuItem>();

            moreInformationSection.Add(new LabelSeperatorMenuItem(Strings.Get("menu_more_info_panel_item_name"), true, new Thickness(10, 10, 0, 10)));

            if (!Obvetix.Uses4SideNav)
            {
                moreInformationSection.Add(new MenuListLabelItem(Strings.Get("menu_manage_panel_item_name"), automationId: "SettingsMenu-ManagePanelCell", tapAction: this.OnMenuManagePanelTap, imageSource: "managepanel_icon.png"));
            }

            moreInformationSection.Add(new MenuListLabelItem(text: Strings.Get("user_menu_more_info_faq_title"), automationId: "SettingsMenu-FaqsCell", tapAction: () => SideMenu.GoToContextualMenu(new FaqsViewModel())));

            moreInformationSection.Add(new MenuListLabelItem(text: Strings.Get("user_menu_more_info_privacy_title"), automationId: "SettingsMenu-LegalPrivacyCell", tapAction: () => SideMenu.GoToContextualMenu(new LegalPrivacyViewModel())));

            if (!Obvetix.Uses4SideNav)
            {
                var washingtonPrivatePolicyAction = new Action(async () =>
                {
                    // The URL is the website base, then /privacypolicy?lang= and the account
                    // locale; locale en ends in /privacypolicy?lang=en.
                    var url = $"{Settings.Current.TAP_WEBSITE_URL}/privacypolicy?lang={UserAccount.Instance.Locale}";

                    // The analytics call comes before the browser opens, and the catch covers
                    // both. Errors are logged with the URL and not rethrown, since nothing awaits
                    // this async Action.
                    try
                    {
                        Analytics.TrackWashingtonPrivacyPolicyClicks();
                        await Browser.OpenAsync(url, BrowserLaunchMode.SystemPreferred);
                    }
                    catch (Exception ex)
                    {
                        ExceptionManager.Error(ex, TraceInformation.URL, url);
                    }
                });

                moreInformationSection.Add(new MenuListLabelItem(text: Strings.Get("user_menu_more_info_washington_privacy_title"), automationId: "SettingsMenu-WashingtonPrivacyCell", tapAction: washingtonPrivatePolicyAction));
            }

            this.ObservableData.Add(new Section(string.Empty, moreInformationSection));
        }

        var appInformationSection = new List<MenuItem>();

        appInformationSection.Add(new LabelSeperatorMenuItem(Strings.Get("menu_app_info_panel_item_name"), true, new Thickness(10, 10, 0, 10)));
        appInformationSection.Add(new MenuListLabelVersionItem(automationId: "MenuListLabel-AppVersion"));

        // The device id cell appears only in 4-side navigation, and its text is shown through the
        // formatting function as "Device id: " plus the id.
        if (Obvetix.Uses4SideNav)
        {
            appInformationSection.Add(new MenuListLabelItem(this.GetDeviceId(), formattingFunction: (text) => $@"Device id: {text}"));
        }

        // Every item in the section is disabled, including the separator, so the version and
        // device id cells show information but cannot be tapped.
        foreach (var item in appInformationSection)
        {
            item.IsEnabled = false;
        }

        this.ObservableData.Add(new Section(string.Empty, appInformationSection));

        // The debug bundle section is appended last, so it always sits below app information.
        if (Settings.Current.IS_DEBUG && this.UserAccount.IsAdmin())
        {

            var bundleLatestSection = new List<MenuItem>();
            bundleLatestSection.Add(new MenuListLabelItem("Reload webview BUNDLE latest", tapAction: OnReloadBundleLatest));
            this.ObservableData.Add(new Section(string.Empty, bundleLatestSection));
        }
    }

    private void ReceiveCallbackToggle_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only IsToggled changes pass; other property changes on the switch return at once.
        if (e.PropertyName != nameof(ToggleSwitch.IsToggled))
        {
            return;
        }

        var toggleSwitch = (ToggleSwitch)sender;

        if (toggleSwitch.IsToggled)
        {
            // Turning the switch on without a phone number opens the overlay instead of
            // submitting. Turning it on with a number, or turning it off, submits preferences
            // right away.
            if (string.IsNullOrEmpty(this.UserAccount.PhoneNumber))
            {
                this.ShowAddPhoneToPreferencesOverlay("Call Back Survey Question");
            }
            else
            {
                this.SubmitPreferences();
            }
        }
        else
        {
            this.SubmitPreferences();
        }
    }

    /// <summary>
    /// Account Loaded Success.
    /// </summary>
    /// <param name="user">User account object.</param>
    protected override void AccountLoadedSuccess(UserAccount user)
    {
        // Returns at once, so nothing in this page reacts to this hook; account updates here come
        // through LoadAndSaveUserAccount and UpdateUserAccountOnScreen.
        return;
    }
}

/*
 * Backs the notifications settings page, which shows a push-notification checkbox and, when the
 * user has a mobile number, an SMS opt-in checkbox. The constructor builds the header and menu
 * items once. OnAppearing then starts two background loads: the SMS opt-in state comes from the
 * server and push permission comes from the platform, and each answer is copied into a private
 * flag and its checkbox. Tapping the SMS item switches the server opt-in in the direction given by
 * the cached flag, behind a loading popup. Tapping the push item starts push registration or shows
 * a dialog, and a PushNotificationStatusMessage handler later feeds the granted state back into
 * the push checkbox.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Mopups.Interfaces;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Modals;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels.Fragments;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.LifecycleEvents;
using Sentry;
using MenuItem = Obvetix.Native.Data.Models.UI.MenuItem;

namespace Obvetix.Native.ViewModels.Menu
{
    /// <summary>
    /// Initialize reads both toggle command getters while building the menu items, so each lazily
    /// created command is attached to its item before the constructor returns.
    /// </summary>
    public class NotificationsViewModel : DevicePermissionsMenuViewModel
    {
        /// <summary>
        /// Caches for the lazily built commands; the ??= getters below fill them on first read, so
        /// the menu item and any later caller get the same instance.
        /// </summary>
        private IAsyncRelayCommand _toggleSmsNotificationsCommand;
        private IAsyncRelayCommand _togglePushNotificationsCommand;

        /// <summary>
        /// Initialize runs in the constructor, so MenuHead, MenuItems and both commands are in
        /// place before OnAppearing starts the loads.
        /// </summary>
        public NotificationsViewModel(INavigation? navigation,SettingsDashboardViewModel settingsDashboardViewModel)
            : base(nameof(NotificationsViewModel), navigation, settingsDashboardViewModel)
        {
            Initialize();
        }

        #region Properties
        public MenuItem PushNotificationsMenuItem { get; private set; }

        /// <summary>
        /// Stays null when CurrentUser.mobile_phone is null or whitespace, because Initialize then
        /// skips the SMS item; LoadSmsNotificationsPermissionAsync checks for that before touching
        /// it.
        /// </summary>
        public MenuItem SmsNotificationsMenuItem { get; private set; }

        /// <summary>
        /// Last opt-in state read from or confirmed by the server; ToggleSmsNotificationsAsync uses
        /// this flag, not the checkbox, to decide whether to opt out or opt in, and it only changes
        /// after a load or a successful toggle.
        /// </summary>
        private bool IsSubscribedToSms { get; set; }

        /// <summary>
        /// Last known push permission, written by LoadPushNotificationPermissionsAsync and by
        /// HandlePermissionStatusChangedMessage, and copied onto the checkbox by
        /// SetNotificationToggle.
        /// </summary>
        private bool IsSubscribedToPush { get; set; }
        #endregion

        #region Localization
        public string Text_NotificationsPage_Title => API.Language.Localize(I18NTokenSection.notifications, I18NToken.Notifications_Title,
                                                                     "Notifications");

        public string Text_NotificationsPage_Subtitle => API.Language.Localize(I18NTokenSection.notifications, I18NToken.Notifications_Subtitle,
                                                                             "Subscribe to receive Obvetix updates and promotions. Adjust selections at any time.");

        public string Text_SmsNotifications_Title => API.Language.Localize(I18NTokenSection.notifications, I18NToken.Notifications_Sms_MenuItem,
                                                                          "SMS Notifications");

        /// <summary>
        /// The fallback template expects the last four phone digits as {0}; Initialize fills it
        /// with string.Format.
        /// </summary>
        public string Text_SmsNotifications_Subtitle => API.Language.Localize(I18NTokenSection.notifications, I18NToken.Notifications_Sms_MenuItem_Subtext,
                                                                             "Mobile number (***) ***-{0}");

        public string Text_PushNotifications_Title => API.Language.Localize(I18NTokenSection.notifications, I18NToken.Notifications_Push_MenuItem,
                                                                          "Allow Push Notifications");

        public string Text_Error_Subscribe_SmsNotifications => API.Language.Localize(I18NTokenSection.notifications, I18NToken.Notifications_SmsNotifications_Subscribe_Error,
                                                                                         "Unable to opt-in to SMS notifications, please try again later.");

        public string Text_Error_Unsubscribe_SmsNotifications => API.Language.Localize(I18NTokenSection.notifications, I18NToken.Notifications_SmsNotifications_Unsubscribe_Error,
                                                                                        "Unable to opt-out of SMS notifications, please try again later.");
        #endregion

        #region Initialization
        private void Initialize()
        {
            ExecuteMethod(nameof(Initialize), () =>
            {
                MenuHead = new MenuHead
                {
                    PageTitle = Text_NotificationsPage_Title,
                    PageSubtitle = Text_NotificationsPage_Subtitle,
                    CloseColor = CloseIconColor.white,
                    CloseIcon = CloseIconKind.arrow,
                    AnalyticsScreenName = "Notifications",
                    AutomationID = Automation.NotificationsFragment,
                    BackCommand = BackCommand
                };

                // Items go into a plain list and are wrapped in one ObservableCollection at the
                // end, so the order they are added here (SMS first when present, push last) is the
                // order of MenuItems.
                List<MenuItem> items = new List<MenuItem>();

                // Display SMS Notification based on Mobile Phone value.
                if (!string.IsNullOrWhiteSpace(CurrentUser.mobile_phone))
                {
                    // Mobile phone is set. Display the SMS Notification Menu Item.
                    string phoneString = CurrentUser.mobile_phone;
                    // Keeps the last four characters of the stored number: for "0000001234" this
                    // gives "1234", and with the fallback template the subtext reads "Mobile
                    // number (***) ***-1234".
                    string lastFourPhoneDigits = phoneString.Substring(phoneString.Length - 4);
                    // Starts unchecked; the real state only arrives when
                    // LoadSmsNotificationsPermissionAsync runs from OnAppearing.
                    SmsNotificationsMenuItem = new MenuItem
                    {
                        Kind = MenuItemKind.MenuDisplayItemCheckbox,
                        Title = Text_SmsNotifications_Title,
                        Subtext = string.Format(Text_SmsNotifications_Subtitle, lastFourPhoneDigits),
                        OnTappedCommand = ToggleSmsNotificationsCommand,
                        CustomMargin = new Thickness(0),
                        HasBottomDivider = true,
                        AutomationId = Automation.NotificationsFragment_SmsNotificationCheckbox,
                        CheckBoxState = CheckBoxState.off_enabled
                    };
                    items.Add(SmsNotificationsMenuItem);
                }

                // Always created, unlike the SMS item, and also starts unchecked until
                // LoadPushNotificationPermissionsAsync reports the platform permission; it has no
                // bottom divider because it is the last item.
                PushNotificationsMenuItem = new MenuItem
                {
                    Kind = MenuItemKind.MenuDisplayItemCheckbox,
                    Title = Text_PushNotifications_Title,
                    Subtext = string.Empty,
                    OnTappedCommand = TogglePushNotificationsCommand,
                    CustomMargin = new Thickness(0),
                    HasBottomDivider = false,
                    AutomationId = Automation.NotificationsFragment_PushNotificationCheckbox,
                    CheckBoxState = CheckBoxState.off_enabled
                };
                items.Add(PushNotificationsMenuItem);

                // Save the actual content to the menu items.
                MenuItems = new ObservableCollection<MenuItem>(items);
            });
        }

        #endregion

        #region Data Loading
        /// <summary>
        /// Started without being awaited from OnAppearing and does nothing when no SMS item was
        /// created. The server answer replaces both the cached flag and the checkbox, so each
        /// appearance resyncs them with the server.
        /// </summary>
        public Task LoadSmsNotificationsPermissionAsync()
        {
            return ExecuteMethodAsync(nameof(LoadSmsNotificationsPermissionAsync), async () =>
            {
                if (SmsNotificationsMenuItem != null)
                {
                    bool isSubscribedToSms = await API.Application.UserProtocol.IsUserOptedInSMSAsync();

                    if (isSubscribedToSms)
                    {
                        IsSubscribedToSms = true;
                        SmsNotificationsMenuItem.CheckBoxState = CheckBoxState.on_enabled;
                    }
                    else
                    {
                        IsSubscribedToSms = false;
                        SmsNotificationsMenuItem.CheckBoxState = CheckBoxState.off_enabled;
                    }
                }
            });
        }

        /// <summary>
        /// Same pattern for push, but the answer is the device's notification permission from the
        /// platform layer rather than a server opt-in.
        /// </summary>
        protected Task LoadPushNotificationPermissionsAsync()
        {
            return ExecuteMethodAsync(nameof(LoadPushNotificationPermissionsAsync), async () =>
            {
                if (PushNotificationsMenuItem != null)
                {
                    bool isSubscribedToPush = await API.ViewPlatform.HasPushNotificationPermissionsAsync();

                    if (isSubscribedToPush)
                    {
                        IsSubscribedToPush = true;
                        PushNotificationsMenuItem.CheckBoxState = CheckBoxState.on_enabled;
                    }
                    else
                    {
                        IsSubscribedToPush = false;
                        // Reset the checkbox state in the UI to Off.
                        PushNotificationsMenuItem.CheckBoxState = CheckBoxState.off_enabled;
                    }
                }
            });
        }

        /// <summary>
        /// Copies IsSubscribedToPush onto the push checkbox through ExecuteBeginMethodOnUI;
        /// HandlePermissionStatusChangedMessage sets the flag before calling this, so the new value
        /// is what gets applied.
        /// </summary>
        private void SetNotificationToggle()
        {
            ExecuteBeginMethodOnUI(nameof(SetNotificationToggle), () =>
            {
                if (PushNotificationsMenuItem != null)
                {
                    if (this.IsSubscribedToPush)
                    {
                        PushNotificationsMenuItem.CheckBoxState = CheckBoxState.on_enabled;
                    }
                    else
                    {
                        PushNotificationsMenuItem.CheckBoxState = CheckBoxState.off_enabled;
                    }
                }
            });
        }

        #endregion

        #region Toggle Permissions
        /// <summary>
        /// Built on first read; Initialize reads it while creating the SMS item, which makes it
        /// that item's OnTappedCommand.
        /// </summary>
        public IAsyncRelayCommand ToggleSmsNotificationsCommand =>
            _toggleSmsNotificationsCommand ??= new AsyncRelayCommand(ToggleSmsNotificationsAsync);

        /// <summary>
        /// Analytics records the state before the tap. The loading popup is shown before the server
        /// call, and every path removes it with PopAllIfNecessaryAsync. On success the popup is
        /// popped right after its state is set to success, then the checkbox and flag flip and the
        /// change is tracked. On a false result the error animation is awaited before popping, a
        /// snackbar is shown, and the flag and checkbox are left unchanged.
        /// </summary>
        public Task ToggleSmsNotificationsAsync()
        {
            return ExecuteMethodAsync(nameof(ToggleSmsNotificationsAsync), async () =>
            {
                API.SegmentAnalytics.TrackPermissionTapped(this.IsSubscribedToSms, "sms");
                
                LoadingPopup loadingModal = new LoadingPopup("");
                await Navigation.ShowModalAsync(loadingModal);

                try
                {
                    // Direction comes from the cached flag: true means opt out, false means opt
                    // in.
                    if (IsSubscribedToSms)
                    {
                        //We are currently opted-in to SMS
                        bool optOutResult = await API.Application.UserProtocol.SMSOptOutAsync();

                        if (optOutResult)
                        {
                            loadingModal.AnimationState = LoadingAnimationState.success;
                            await API.PopupNavigation.PopAllIfNecessaryAsync();
                            // Checkbox and flag change only after the server confirms, so both
                            // stay in step with the server state.
                            SmsNotificationsMenuItem.CheckBoxState = CheckBoxState.off_enabled;
                            this.IsSubscribedToSms = false;
                            API.SegmentAnalytics.TrackPermissionToggled("sms", false);
                            return;
                        }

                        loadingModal.AnimationState = LoadingAnimationState.error;
                        await loadingModal.WaitForErrorAnimationCompletionAsync();
                        await API.PopupNavigation.PopAllIfNecessaryAsync();
                        await DisplaySnackbarAsync(Text_Error_Unsubscribe_SmsNotifications);
                    }
                    else
                    {
                        // We are currently opted-out of SMS
                        bool optInResult = await API.Application.UserProtocol.SMSOptInAsync();

                        if (optInResult)
                        {
                            loadingModal.AnimationState = LoadingAnimationState.success;
                            await API.PopupNavigation.PopAllIfNecessaryAsync();
                            SmsNotificationsMenuItem.CheckBoxState = CheckBoxState.on_enabled;
                            this.IsSubscribedToSms = true;
                            API.SegmentAnalytics.TrackPermissionToggled("sms", true);
                            return;
                        }

                        loadingModal.AnimationState = LoadingAnimationState.error;
                        await loadingModal.WaitForErrorAnimationCompletionAsync();
                        await API.PopupNavigation.PopAllIfNecessaryAsync();
                        await DisplaySnackbarAsync(Text_Error_Subscribe_SmsNotifications);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from either server call ends here; it is logged, then goes
                    // through the same error animation, popup cleanup and snackbar as a false
                    // result, and the flag and checkbox are not touched.
                    Logger.LogError("NotificationsViewModel.ToggleSmsNotificationsAsync", ex);
                    loadingModal.AnimationState = LoadingAnimationState.error;
                    await loadingModal.WaitForErrorAnimationCompletionAsync();
                    await API.PopupNavigation.PopAllIfNecessaryAsync();
                    await DisplaySnackbarAsync(Text_Error_Subscribe_SmsNotifications);
                }
            });
        }

        /// <summary>
        /// Cached like the SMS command and handed to the push item in Initialize.
        /// </summary>
        public IAsyncRelayCommand TogglePushNotificationsCommand =>
            _togglePushNotificationsCommand ??= new AsyncRelayCommand(TogglePushNotificationsPermissionAsync);

        /// <summary>
        /// Registers the status-message handler on every tap, before checking permission. Only
        /// PermissionStatus.Unknown starts push registration. Every other status, Granted included,
        /// records NotificationSettings as the app-leave reason and shows the not-granted dialog.
        /// With Unknown, this method never touches the checkbox; it changes only when a
        /// PushNotificationStatusMessage reaches HandlePermissionStatusChangedMessage.
        /// </summary>
        protected Task TogglePushNotificationsPermissionAsync()
        {
            return ExecuteMethodAsync(nameof(TogglePushNotificationsPermissionAsync), async () =>
            {
                Messaging.Register<PushNotificationStatusMessage>(this, HandlePermissionStatusChangedMessage);

                PermissionStatus checkStatus = await API.ViewPlatform.CheckNotificationPermissionStatusAsync();

                // Analytics records whether permission was already granted at the moment of the
                // tap.
                var isToggleON = checkStatus == PermissionStatus.Granted;
                API.SegmentAnalytics.TrackPermissionTapped(isToggleON, "push");

                if (checkStatus == PermissionStatus.Unknown)
                {
                    API.ViewPlatform.RegisterForPushNotifications();
                }
                else
                {
                    // Stored before the dialog opens, so the reason is already set whatever the
                    // user does from that dialog.
                    API.Application.RecentAppLeaveReason = AppLeaveReason.NotificationSettings;
                    await ShowNotificationPermissionsNotGrantedErrorAsync();
                }
            });
        }

        /// <summary>
        /// Receives the broadcast registered in TogglePushNotificationsPermissionAsync; the flag is
        /// updated first so that SetNotificationToggle reads the new value.
        /// </summary>
        private void HandlePermissionStatusChangedMessage(PushNotificationStatusMessage message)
        {
            ExecuteMethod(nameof(HandlePermissionStatusChangedMessage), () =>
            {
                IsSubscribedToPush = message.IsGranted;
                SetNotificationToggle();
            });
        }

        #endregion

        #region Lifecycle

        /// <summary>
        /// base.OnAppearing runs first. Both loads are then started without being awaited, so they
        /// run side by side and may finish after OnAppearing has returned.
        /// </summary>
        public override void OnAppearing()
        {
            ExecuteMethod(nameof(OnAppearing), () =>
            {
                base.OnAppearing();
                LoadSmsNotificationsPermissionAsync().SafeFireAndForget(null);
                LoadPushNotificationPermissionsAsync().SafeFireAndForget(null);
            });
        }
        #endregion
        
        /// <summary>
        /// The Text_ properties here only use the notifications token section; the null-forgiving
        /// operator asserts that ExecuteFunction's result is not null.
        /// </summary>
        protected override List<I18NTokenSection> GetLanguageSections()
        {
            return ExecuteFunction(nameof(GetLanguageSections), () => new List<I18NTokenSection>
            {
                I18NTokenSection.notifications
            })!;
        }
    }
}

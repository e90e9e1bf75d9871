/*
 * Backs the permissions settings page, which lists checkboxes for camera and microphone access,
 * plus media storage on Android only. The constructor builds the header and items. Each
 * OnAppearing queries the platform for all three statuses at once and turns a checkbox on only
 * when its status is Granted. A tap checks the status again. If the status allows an in-app
 * request (Unknown, or any non-granted status on Android) and the stored shown-once preference is
 * unset, it requests the permission and sets that preference. Otherwise it shows the not-granted
 * dialog with the call to action for system settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels.Fragments;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using MenuItem = Obvetix.Native.Data.Models.UI.MenuItem;

namespace Obvetix.Native.ViewModels.Menu
{
    /// <summary>
    /// The three toggle methods share one decision shape and differ only in the platform calls,
    /// shown-once preference, menu item and analytics label they use.
    /// </summary>
    public class PermissionsViewModel : DevicePermissionsMenuViewModel
    {
        /// <summary>
        /// Filled by the ??= command getters on first read; Initialize reads those getters, so the
        /// camera and microphone commands exist once the constructor returns, and the storage
        /// command only on Android.
        /// </summary>
        private IAsyncRelayCommand _toggleCameraPermissionsCommand;
        private IAsyncRelayCommand _toggleStoragePermissionCommand;
        private IAsyncRelayCommand _toggleMicrophonePermissionCommand;

        public PermissionsViewModel(INavigation? navigation,SettingsDashboardViewModel settingsDashboardViewModel)
            : base(nameof(PermissionsViewModel), navigation, settingsDashboardViewModel)
        {
            Initialize();
        }

        #region Properties

        //Override Anlaytics Screen Name for permissions
        protected override string AnalyticsPageName => MenuHead.AnalyticsScreenName;

        public MenuItem CameraPermissionsMenuItem { get; private set; }

        /// <summary>
        /// Left null off Android, because Initialize creates it only when IsAndroid;
        /// LoadMediaStoragePermissionAsync repeats the same check before touching it.
        /// </summary>
        public MenuItem MediaStoragePermissionMenuItem { get; private set; }

        public MenuItem MicrophonePermissionMenuItem { get; private set; }
        #endregion
        
        #region Localization

        public string Text_Permissions_Title => API.Language.Localize(I18NTokenSection.permissions, I18NToken.Permissions_Title,
                                                                     "Permissions");

        public string Text_Permissions_Subtitle => API.Language.Localize(I18NTokenSection.permissions, I18NToken.Permissions_Subtitle,
                                                                             "Set what Obvetix has access to on your device. You can adjust selections at any time.");

        public string Text_CameraPermissionsTitle => API.Language.Localize(I18NTokenSection.permissions, I18NToken.Permissions_Camera_MenuItem,
                                                                          "Camera Permissions");

        public string Text_CameraPermissionsSubtitle => API.Language.Localize(I18NTokenSection.permissions, I18NToken.Permissions_Camera_MenuItem_Subtext,
                                                                             "Allow Obvetix access to your camera");

        public string Text_StoragePermssionTitle => API.Language.Localize(I18NTokenSection.permissions, I18NToken.Permissions_Storage_MenuItem,
                                                                          "Storage Permissions");

        public string Text_StoragePermssionSubtitle => API.Language.Localize(I18NTokenSection.permissions, I18NToken.Permissions_Storage_MenuItem_Subtext,
                                                                             "Allow access to upload a profile picture.");

        public string Text_MicrophonePermissionTitle => API.Language.Localize(I18NTokenSection.permissions, I18NToken.Permissions_Microphone_MenuItem,
                                                                          "Microphone Permissions");

        public string Text_MicrophonePermissionSubtitle => API.Language.Localize(I18NTokenSection.permissions, I18NToken.Permissions_Microphone_MenuItem_Subtext,
                                                                             "Allow Obvetix access to your microphone");

        #endregion

        #region Initialization

        private void Initialize()
        {
            ExecuteMethod(nameof(Initialize), () =>
            {
                MenuHead = new MenuHead
                {
                    PageTitle = Text_Permissions_Title,
                    PageSubtitle = Text_Permissions_Subtitle,
                    CloseColor = CloseIconColor.white,
                    CloseIcon = CloseIconKind.arrow,
                    AnalyticsScreenName = "Permissions",
                    AutomationID = Automation.PermissionsPage,
                    BackCommand = BackCommand
                };

                // The order in which items are added here (camera, microphone, then storage on
                // Android) becomes the order of MenuItems.
                var items = new List<MenuItem>();

                // Each item starts unchecked; the load methods started from OnAppearing replace
                // the state with the platform's answer.
                CameraPermissionsMenuItem = new MenuItem
                {
                    Kind = MenuItemKind.MenuDisplayItemCheckbox,
                    Title = Text_CameraPermissionsTitle,
                    Subtext = Text_CameraPermissionsSubtitle,
                    OnTappedCommand = ToggleCameraPermissionsCommand,
                    CustomMargin = new Thickness(0),
                    HasBottomDivider = true,
                    CheckBoxState = CheckBoxState.off_enabled
                };
                items.Add(CameraPermissionsMenuItem);

                MicrophonePermissionMenuItem = new MenuItem
                {
                    Kind = MenuItemKind.MenuDisplayItemCheckbox,
                    Title = Text_MicrophonePermissionTitle,
                    Subtext = Text_MicrophonePermissionSubtitle,
                    OnTappedCommand = ToggleMicrophonePermissionCommand,
                    CustomMargin = new Thickness(0),
                    HasBottomDivider = true,
                    CheckBoxState = CheckBoxState.off_enabled
                };
                items.Add(MicrophonePermissionMenuItem);

                // We do not need this for iOS. We are only checking it on the Android side.
                if (IsAndroid)
                {
                    MediaStoragePermissionMenuItem = new MenuItem
                    {
                        Kind = MenuItemKind.MenuDisplayItemCheckbox,
                        Title = Text_StoragePermssionTitle,
                        Subtext = Text_StoragePermssionSubtitle,
                        OnTappedCommand = ToggleStoragePermissionCommand,
                        CustomMargin = new Thickness(0),
                        HasBottomDivider = true,
                        CheckBoxState = CheckBoxState.off_enabled
                    };
                    items.Add(MediaStoragePermissionMenuItem);
                }
                // Save the actual content to the menu items.
                MenuItems = new ObservableCollection<MenuItem>(items);
            });
        }

        #endregion
        
        #region Lifecycle
        
        /// <summary>
        /// The task from ExecuteMethodAsync is not awaited, so OnAppearing does not wait for the
        /// checks. Inside it, the three status checks run at the same time through Task.WhenAll.
        /// The storage load is included on every platform and does nothing off Android.
        /// </summary>
        public override void OnAppearing()
        {
            ExecuteMethodAsync(nameof(OnAppearing), async () =>
            {
                base.OnAppearing();
                await Task.WhenAll(LoadCameraPermissionsAsync(),
                    LoadMediaStoragePermissionAsync(),
                    LoadMicrophonePermissionsAsync());
            });
        }
        #endregion

        #region Data Loading

        /// <summary>
        /// Maps the status to two checkbox states: Granted gives on_enabled, while Denied, Unknown
        /// or any other value gives off_enabled. The item is used without a null check because
        /// Initialize always creates the camera and microphone items.
        /// </summary>
        protected Task LoadCameraPermissionsAsync()
        {
            return ExecuteMethodAsync(nameof(LoadCameraPermissionsAsync), async () =>
            {
                PermissionStatus checkStatus = await API.ViewPlatform.CheckCameraPermissionStatusAsync();
                CheckBoxState checkBoxState = CheckBoxState.off_enabled;
                if (checkStatus == PermissionStatus.Granted)
                {
                    checkBoxState = CheckBoxState.on_enabled;
                }

                CameraPermissionsMenuItem.CheckBoxState = checkBoxState;
            });
        }

        protected Task LoadMediaStoragePermissionAsync()
        {
            return ExecuteMethodAsync(nameof(LoadMediaStoragePermissionAsync), async () =>
            {
                // Repeats the IsAndroid test from Initialize; without it, the assignment below
                // would reach the null storage item on other platforms.
                if (IsAndroid)
                {
                    PermissionStatus checkStatus = await API.ViewPlatform.CheckStoragePermissionStatusAsync();
                    CheckBoxState checkBoxState = CheckBoxState.off_enabled;
                    if (checkStatus == PermissionStatus.Granted)
                    {
                        checkBoxState = CheckBoxState.on_enabled;
                    }

                    MediaStoragePermissionMenuItem.CheckBoxState = checkBoxState;
                }
            });
        }

        /// <summary>
        /// Same Granted-to-on mapping as the camera load, applied to the microphone item.
        /// </summary>
        protected Task LoadMicrophonePermissionsAsync()
        {
            return ExecuteMethodAsync(nameof(LoadMicrophonePermissionsAsync), async () =>
            {
                PermissionStatus checkStatus = await API.ViewPlatform.CheckMicrophonePermissionStatusAsync();
                CheckBoxState checkBoxState = CheckBoxState.off_enabled;
                if (checkStatus == PermissionStatus.Granted)
                {
                    checkBoxState = CheckBoxState.on_enabled;
                }

                MicrophonePermissionMenuItem.CheckBoxState = checkBoxState;
            });
        }
        #endregion

        #region Toggle Permissions

        /// <summary>
        /// Command to be used when the user taps on the Camera permissions menu item
        /// </summary>
        public IAsyncRelayCommand ToggleCameraPermissionsCommand =>
            _toggleCameraPermissionsCommand ??= new AsyncRelayCommand(ToggleCameraPermissionsAsync);

        /// <summary>
        /// Traced cases: Android, Denied, preference unset leads to the system request. Android,
        /// Denied, preference set leads to the dialog. iOS, Denied leads straight to the dialog,
        /// since off Android only Unknown allows a request. Granted on any platform takes the outer
        /// else branch and also shows the dialog.
        /// </summary>
        protected Task ToggleCameraPermissionsAsync()
        {
            return ExecuteMethodAsync(nameof(ToggleCameraPermissionsAsync), async () =>
            {
                PermissionStatus checkStatus = await API.ViewPlatform.CheckCameraPermissionStatusAsync();
                
                // Analytics records the state at the moment of the tap, before any request is
                // made.
                var isToggleON = checkStatus == PermissionStatus.Granted;
                API.SegmentAnalytics.TrackPermissionTapped(isToggleON, "camera");

                // On Android any non-granted status qualifies for an in-app request, elsewhere
                // only Unknown does; the stored preference below limits the request to one
                // attempt.
                if (checkStatus == PermissionStatus.Unknown || (IsAndroid && checkStatus != PermissionStatus.Granted))
                {
                    if (!AppPreferencesUtility.HasShownCameraPermission())
                    {
                        // Only a Granted result turns the checkbox on; a refusal leaves the
                        // checkbox as it was and is only tracked.
                        var camRequestResult = await API.ViewPlatform.RequestCameraPermissionAsync();
                        if (camRequestResult == PermissionStatus.Granted)
                        {
                            CameraPermissionsMenuItem.CheckBoxState = CheckBoxState.on_enabled;
                            API.SegmentAnalytics.TrackInAppPermissionPopupTapped("camera", true);
                        }
                        else
                        {
                            API.SegmentAnalytics.TrackInAppPermissionPopupTapped("camera", false);
                        }

                        // Set after the request whatever its outcome, so the next tap with a
                        // non-granted status shows the dialog instead of asking again.
                        AppPreferencesUtility.SetHasShownCameraPermission(true);
                    }
                    else
                    {
                        // Already shown, so we cannot change the settings.
                        // We send the user the message to let them know and provide 
                        // them with the CTA for OS system settings
                        await ShowCameraPermissionsNotGrantedErrorAsync();
                    }
                }
                else
                {
                    await ShowCameraPermissionsNotGrantedErrorAsync();
                }
            });
        }

        public IAsyncRelayCommand ToggleStoragePermissionCommand =>
            _toggleStoragePermissionCommand ??= new AsyncRelayCommand(ToggleStoragePermissionAsync);

        /// <summary>
        /// Mirrors ToggleCameraPermissionsAsync with the storage status check, request, preference
        /// and analytics label; Initialize attaches this command only to the storage item, which
        /// exists only on Android.
        /// </summary>
        protected Task ToggleStoragePermissionAsync()
        {
            return ExecuteMethodAsync(nameof(ToggleStoragePermissionAsync), async () =>
            {
                PermissionStatus checkStatus = await API.ViewPlatform.CheckStoragePermissionStatusAsync();
                
                var isToggleON = checkStatus == PermissionStatus.Granted;
                API.SegmentAnalytics.TrackPermissionTapped(isToggleON, "storage");

                if (checkStatus == PermissionStatus.Unknown || (IsAndroid && checkStatus != PermissionStatus.Granted))
                {
                    if (!AppPreferencesUtility.HasShownStoragePermission())
                    {
                        var result = await API.ViewPlatform.RequestStoragePermissionAsync();
                        if (result == PermissionStatus.Granted)
                        {
                            // Used here without a platform check; when the tap comes from the
                            // storage item, that item exists because it was created on Android.
                            MediaStoragePermissionMenuItem.CheckBoxState = CheckBoxState.on_enabled;
                            API.SegmentAnalytics.TrackInAppPermissionPopupTapped("storage", true);
                        }
                        else
                        {
                            API.SegmentAnalytics.TrackInAppPermissionPopupTapped("storage", false);
                        }
                        // Marked as shown regardless of the result, as in the camera flow.
                        AppPreferencesUtility.SetHasShownStoragePermission(true);
                    }
                    else
                    {
                        // Already shown, so we cannot change the settings.
                        // We send the user the message to let them know and provide 
                        // them with the CTA for OS system settings
                        await ShowStoragePermissionsNotGrantedErrorAsync();
                    }
                }
                else
                {
                    await ShowStoragePermissionsNotGrantedErrorAsync();
                }
            });
        }

        public IAsyncRelayCommand ToggleMicrophonePermissionCommand =>
            _toggleMicrophonePermissionCommand ??= new AsyncRelayCommand(ToggleMicrophonePermissionAsync);

        /// <summary>
        /// Same flow as the camera toggle, using the microphone status check, request, preference
        /// and label.
        /// </summary>
        public Task ToggleMicrophonePermissionAsync()
        {
            return ExecuteMethodAsync(nameof(ToggleMicrophonePermissionAsync), async () =>
            {
                PermissionStatus checkStatus = await API.ViewPlatform.CheckMicrophonePermissionStatusAsync();
                
                var isToggleON = checkStatus == PermissionStatus.Granted;
                API.SegmentAnalytics.TrackPermissionTapped(isToggleON, "microphone");

                if (checkStatus == PermissionStatus.Unknown || (IsAndroid && checkStatus != PermissionStatus.Granted))
                {
                    if (!AppPreferencesUtility.HasShownMicrophonePermission())
                    {
                        var micRequestResult = await API.ViewPlatform.RequestMicrophonePermissionAsync();
                        if (micRequestResult == PermissionStatus.Granted)
                        {
                            MicrophonePermissionMenuItem.CheckBoxState = CheckBoxState.on_enabled;
                            API.SegmentAnalytics?.TrackInAppPermissionPopupTapped("microphone",true);
                        }
                        else
                        {
                            API.SegmentAnalytics.TrackInAppPermissionPopupTapped("microphone", false);
                        }
                        
                        // Recorded once the request returns, so a later tap without Granted goes
                        // to the dialog.
                        AppPreferencesUtility.SetHasShownMicrophonePermission(true);
                    }
                    else
                    {
                        // Already shown, so we cannot change the settings.
                        // We send the user the message to let them know and provide 
                        // them with the CTA for OS system settings
                        await ShowMicrophonePermissionsNotGrantedErrorAsync();
                    }
                }
                else
                {
                    await ShowMicrophonePermissionsNotGrantedErrorAsync();
                }
            });
        }
        #endregion
    }
}

/*
 * Shows popups for device permissions that were not granted (camera, storage, microphone and
 * notifications) and handles their two buttons. Each Show method fills an ErrorPopupParameters
 * with the localized title and body for its kind and the shared button texts. It wires the primary
 * button to GoToSettingsForPermissionCommand with a kind string as parameter and the secondary
 * button to ClosePermissionErrorPopupCommand, then opens a GenericErrorPopup through
 * Navigation.ShowModalAsync. Both button handlers record the tap with SegmentAnalytics and close
 * the popup through API.PopupNavigation. The primary handler then opens the app's page in the
 * system settings.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Modals;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels.Fragments;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.ViewModels.Menu
{
    /// <summary>
    /// Unlike DeleteAccountViewModel, this menu view model builds no header or menu items of its
    /// own and mainly exposes the permission popups.
    /// </summary>
    public class DevicePermissionsMenuViewModel : MenuViewModel
    {
        #region Private Fields

        // Commands
        private IAsyncRelayCommand<string> _goToSettingsForMissionCommand;
        /// <summary>
        /// Backs ClosePermissionErrorPopupCommand; the field above backs
        /// GoToSettingsForPermissionCommand despite its name.
        /// </summary>
        private IAsyncRelayCommand<string> _closePermissionErrorPopupCommand;

        #endregion

        #region Constructors

        /// <summary>
        /// Forwards its caller-chosen trackPrefix, navigation and dashboard view model to
        /// MenuViewModel and does nothing else.
        /// </summary>
        public DevicePermissionsMenuViewModel(string trackPrefix, INavigation navigation, SettingsDashboardViewModel settingsDashboardViewModel)
        : base(trackPrefix, navigation, settingsDashboardViewModel)
        {
        }

        #endregion

        #region Public A-Z Properties
        /// <summary>
        /// Title and body texts come in pairs per permission kind, while the two button texts below
        /// are shared by all four popups.
        /// </summary>
        public string Text_CameraPermissionNotGrantedTitle
            => API.Language.Localize(I18NTokenSection.permissions, I18NToken.Permissions_Camera, "Camera Permission");

        public string Text_CameraPermissionNotGrantedBody
            => API.Language.Localize(I18NTokenSection.permissions, I18NToken.Permissions_Camera_GoToSettings_Generic_Body, "Go to your phone Settings to change camera permission on Obvetix.");

        public string Text_StoragePermissionNotGrantedTitle
            => API.Language.Localize(I18NTokenSection.permissions, I18NToken.Permissions_Storage, "Storage Permission");

        public string Text_StoragePermissionNotGrantedBody
            => API.Language.Localize(I18NTokenSection.permissions, I18NToken.Permissions_Storage_GoToSettings_Generic_Body, "Go to your phone Settings to change file storage access on Obvetix.");

        public string Text_MicrophonePermissionNotGrantedTitle
            => API.Language.Localize(I18NTokenSection.permissions, I18NToken.Permissions_Microphone, "Microphone Permission");

        public string Text_MicrophonePermissionNotGrantedBody
            => API.Language.Localize(I18NTokenSection.permissions, I18NToken.Permissions_Microphone_GoToSettings_Generic_Body, "Go to your phone Settings to change microphone access on Obvetix.");

        public string Text_NotGrantedPrimaryButton
            => API.Language.Localize(I18NTokenSection.permissions, I18NToken.Permissions_GoToSettings, "Go to Settings");

        /// <summary>
        /// This button text comes from the general section rather than the permissions section.
        /// </summary>
        public string Text_NotGrantedSecondaryButton
            => API.Language.Localize(I18NTokenSection.general, I18NToken.General_NotNow, "Not now");

        public string Text_NotificationPermissionNotGrantedTitle
            => API.Language.Localize(I18NTokenSection.permissions, I18NToken.Permissions_Notification, "Get Notifications");

        public string Text_NotificationPermissionNotGrantedBody
            => API.Language.Localize(I18NTokenSection.permissions, I18NToken.Permissions_Notification_GoToSettings_Generic_Body, "Go to your phone Settings to change notification preferences on Obvetix.");

        #endregion

        #region Public Asynchronous Commands

        public IAsyncRelayCommand<string> GoToSettingsForPermissionCommand
        {
            // Created on first read and cached; the generic type lets the popup's
            // PrimaryButtonCommandParameter arrive as permissionKind.
            get => _goToSettingsForMissionCommand ?? (_goToSettingsForMissionCommand = new AsyncRelayCommand<string>(GoToSettingsAsync));
        }

        /// <summary>
        /// The kind string sets the tracked value. For example, the notification popup's primary
        /// button calls this with "push" and tracks ("push", true).
        /// </summary>
        public Task GoToSettingsAsync(string permissionKind)
        {
            return ExecuteMethodAsync(nameof(GoToSettingsAsync), async () =>
            {
                // Track
                API.SegmentAnalytics.TrackSettingsPermissionPopupTapped(permissionKind, true);

                // Dismiss the error dialog.
                await API.PopupNavigation.PopAsync(false);

                // Go to the device settings.
                AppInfo.ShowSettingsUI();
            });
        }

        public IAsyncRelayCommand<string> ClosePermissionErrorPopupCommand
        {
            get => _closePermissionErrorPopupCommand ?? (_closePermissionErrorPopupCommand = new AsyncRelayCommand<string>(ClosePermissionErrorPopupAsync));
        }

        /// <summary>
        /// Records the tap with false in place of true, then only closes the popup and stays in the
        /// app.
        /// </summary>
        public Task ClosePermissionErrorPopupAsync(string permissionKind)
        {
            return ExecuteMethodAsync(nameof(ClosePermissionErrorPopupAsync), async () =>
            {
                // Tracking Data
                API.SegmentAnalytics.TrackSettingsPermissionPopupTapped(permissionKind, false);

                // Dismiss the error dialog.
                await API.PopupNavigation.PopAsync(true);
            });
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The literal "camera" passed as PrimaryButtonCommandParameter is what GoToSettingsAsync
        /// receives and tracks as permissionKind.
        /// </summary>
        public Task ShowCameraPermissionsNotGrantedErrorAsync()
        {
            return ExecuteMethodAsync(nameof(ShowCameraPermissionsNotGrantedErrorAsync), async () =>
            {
                var errorPopupParams = new ErrorPopupParameters()
                {
                    Text_Title = Text_CameraPermissionNotGrantedTitle,
                    Text_Body = Text_CameraPermissionNotGrantedBody,
                    Text_PrimaryButton = Text_NotGrantedPrimaryButton,
                    Text_SecondaryButton = Text_NotGrantedSecondaryButton,
                    PrimaryButtonCommand = GoToSettingsForPermissionCommand,
                    PrimaryButtonCommandParameter = "camera",
                    SecondaryButtonCommand = ClosePermissionErrorPopupCommand
                };

                // Opening goes through Navigation.ShowModalAsync, while both button handlers close
                // the popup through API.PopupNavigation.PopAsync.
                await Navigation.ShowModalAsync<GenericErrorPopup, ErrorPopupParameters>(errorPopupParams);
            });
        }

        /// <summary>
        /// Same layout as the camera popup, with the storage texts and the kind string "storage".
        /// </summary>
        public Task ShowStoragePermissionsNotGrantedErrorAsync()
        {
            return ExecuteMethodAsync(nameof(ShowStoragePermissionsNotGrantedErrorAsync), async () =>
            {
                var errorPopupParams = new ErrorPopupParameters()
                {
                    Text_Title = Text_StoragePermissionNotGrantedTitle,
                    Text_Body = Text_StoragePermissionNotGrantedBody,
                    Text_PrimaryButton = Text_NotGrantedPrimaryButton,
                    Text_SecondaryButton = Text_NotGrantedSecondaryButton,
                    PrimaryButtonCommand = GoToSettingsForPermissionCommand,
                    PrimaryButtonCommandParameter = "storage",
                    SecondaryButtonCommand = ClosePermissionErrorPopupCommand
                };

                await Navigation.ShowModalAsync<GenericErrorPopup, ErrorPopupParameters>(errorPopupParams);
            });
        }

        /// <summary>
        /// Same layout as the camera popup, with the microphone texts and the kind string
        /// "microphone".
        /// </summary>
        public Task ShowMicrophonePermissionsNotGrantedErrorAsync()
        {
            return ExecuteMethodAsync(nameof(ShowMicrophonePermissionsNotGrantedErrorAsync), async () =>
            {
                var errorPopupParams = new ErrorPopupParameters()
                {
                    Text_Title = Text_MicrophonePermissionNotGrantedTitle,
                    Text_Body = Text_MicrophonePermissionNotGrantedBody,
                    Text_PrimaryButton = Text_NotGrantedPrimaryButton,
                    Text_SecondaryButton = Text_NotGrantedSecondaryButton,
                    PrimaryButtonCommand = GoToSettingsForPermissionCommand,
                    PrimaryButtonCommandParameter = "microphone",
                    SecondaryButtonCommand = ClosePermissionErrorPopupCommand
                };

                await Navigation.ShowModalAsync<GenericErrorPopup, ErrorPopupParameters>(errorPopupParams);
            });
        }

        /// <summary>
        /// Notifications use the kind string "push", not a word matching the popup title, so
        /// tracking records "push".
        /// </summary>
        public Task ShowNotificationPermissionsNotGrantedErrorAsync()
        {
            return ExecuteMethodAsync(nameof(ShowNotificationPermissionsNotGrantedErrorAsync), async () =>
            {
                var errorPopupParams = new ErrorPopupParameters()
                {
                    Text_Title = Text_NotificationPermissionNotGrantedTitle,
                    Text_Body = Text_NotificationPermissionNotGrantedBody,
                    Text_PrimaryButton = Text_NotGrantedPrimaryButton,
                    Text_SecondaryButton = Text_NotGrantedSecondaryButton,
                    PrimaryButtonCommand = GoToSettingsForPermissionCommand,
                    PrimaryButtonCommandParameter = "push",
                    SecondaryButtonCommand = ClosePermissionErrorPopupCommand
                };

                await Navigation.ShowModalAsync<GenericErrorPopup, ErrorPopupParameters>(errorPopupParams);
            });
        }

        #endregion
    }
}

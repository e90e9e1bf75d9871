using System.Threading.Tasks;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.MessageData;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.Core.Mock
{
    public class MockViewPlatform : BaseClass, IViewPlatform
    {
        /// <summary>
        /// Defaults to false, so until SetHasPushNotificationPermissions(true) runs, the async
        /// check reports false and notifications carry IsGranted = false.
        /// </summary>
        private bool _hasPushNotificationPermissions;

        public MockViewPlatform()
            : base("MockViewPlatform")
        {
        }

        public string ShortName
        {
            get
            {
                return "android";
            }
        }


        public string VersionNumber
        {
            get
            {
                return "1.99";
            }
        }

        public string BuildNumber
        {
            get
            {
                return "19900";
            }
        }

        public void OnSessionEnded()
        {
            
        }

        public void VerifyWithVerisoulIfAvailable(string url)
        {
            
        }

        public void RegisterForPushNotifications()
        {
            // No prompt is shown; registration only republishes the current flag through
            // NotifyNotificationStatusListeners.
            NotifyNotificationStatusListeners(0);
        }

        public Task<bool> HasPushNotificationPermissionsAsync()
        {
            return Task.FromResult(_hasPushNotificationPermissions);
        }

        public void SetHasPushNotificationPermissions(bool hasPushNotificationPermissions)
        {
            _hasPushNotificationPermissions = hasPushNotificationPermissions;
        }

        /// <summary>
        /// requestCode is ignored. IsGranted mirrors the flag, so after
        /// SetHasPushNotificationPermissions(true) subscribers receive IsGranted = true.
        /// </summary>
        public void NotifyNotificationStatusListeners(int requestCode = 0)
        {
            if (_hasPushNotificationPermissions)
            {
                Messaging.Send(new PermissionStatusChangedMessage() { IsGranted = true });
            }
            else
            {
                Messaging.Send(new PermissionStatusChangedMessage() { IsGranted = false });
            }
        }

        /// <summary>
        /// Returns Granted whatever the stored push flag holds, so it can disagree with
        /// HasPushNotificationPermissionsAsync.
        /// </summary>
        public Task<PermissionStatus> CheckNotificationPermissionStatusAsync()
        {
            return Task.FromResult(PermissionStatus.Granted);
        }

        public Task<PermissionStatus> RequestCameraPermissionAsync()
        {
            return Task.FromResult(PermissionStatus.Granted);
        }

        public Task<PermissionStatus> CheckCameraPermissionStatusAsync()
        {
            return Task.FromResult(PermissionStatus.Granted);
        }

        public Task<PermissionStatus> RequestStoragePermissionAsync()
        {
            return Task.FromResult(PermissionStatus.Granted);
        }

        public Task<PermissionStatus> CheckStoragePermissionStatusAsync()
        {
            return Task.FromResult(PermissionStatus.Granted);
        }

        public Task<PermissionStatus> RequestCameraAndStoragePermissionsAsync()
        {
            return Task.FromResult(PermissionStatus.Granted);
        }

        public Task<PermissionStatus> CheckCameraAndStoragePermissionStatusAsync()
        {
            return Task.FromResult(PermissionStatus.Granted);
        }

        public Task<PermissionStatus> CheckMicrophonePermissionStatusAsync()
        {
            return Task.FromResult(PermissionStatus.Granted);
        }

        public Task<PermissionStatus> RequestMicrophonePermissionAsync()
        {
            return Task.FromResult(PermissionStatus.Granted);
        }

        /// <summary>
        /// No conversion is done; callers get null instead of JPEG bytes.
        /// </summary>
        public byte[] GetImageAsJpeg(byte[] imageBytes)
        {
            return null;
        }

        /// <summary>
        /// These three UI settings have empty bodies and change nothing.
        /// </summary>
        public void SetStatusBarColor(Color backgroundColor) { }

        public void ToggleViewResizeWithKeyboard(bool shouldResize) { }

        public void SetScreenshotPrevention(bool isEnabled) { }

        /// <summary>
        /// Completes with an empty string instead of a path to a compressed file.
        /// </summary>
        public Task<string> CompressVideoAsync(string filePath)
        {
            return Task.FromResult(string.Empty);
        }

        /// <summary>
        /// Both arguments are ignored, and the task completes with a null ImageSource.
        /// </summary>
        public Task<ImageSource> GenerateThumbnailAsync(string filePath, long usecond = 1L)
        {
            return Task.FromResult((ImageSource)null);
        }
    }
}

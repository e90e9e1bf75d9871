using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.Core.Interfaces
{
    /// <summary>
    /// This interface allows each platform to overwrite any methods that need to be 
    /// called from (or exist on) the Core lib.
    /// </summary>
    public interface IViewPlatform
    {
        /// <summary>
        /// Each platform supplies its own values for these name and version strings.
        /// </summary>
        string ShortName { get; }
        string VersionNumber { get; }
        string BuildNumber { get; }
        void OnSessionEnded();
        void RegisterForPushNotifications();
        Task<bool> HasPushNotificationPermissionsAsync();
        /// <summary>
        /// requestCode defaults to 0 when the caller has no code to pass on.
        /// </summary>
        void NotifyNotificationStatusListeners(int requestCode = 0);
        /// <summary>
        /// HasPushNotificationPermissionsAsync answers yes or no; this returns the full
        /// PermissionStatus.
        /// </summary>
        Task<PermissionStatus> CheckNotificationPermissionStatusAsync();
        Task<PermissionStatus> RequestCameraPermissionAsync();
        Task<PermissionStatus> CheckCameraPermissionStatusAsync();
        Task<PermissionStatus> RequestStoragePermissionAsync();
        Task<PermissionStatus> CheckStoragePermissionStatusAsync();
        /// <summary>
        /// The combined request and check report a single PermissionStatus covering both camera and
        /// storage.
        /// </summary>
        Task<PermissionStatus> RequestCameraAndStoragePermissionsAsync();
        Task<PermissionStatus> CheckCameraAndStoragePermissionStatusAsync();
        /// <summary>
        /// Checks mic permissions.
        /// </summary>
        Task<PermissionStatus> CheckMicrophonePermissionStatusAsync();
        /// <summary>
        /// Requests mic permissions.
        /// </summary>
        /// <returns>The enumerator value of the permission callback result.</returns> 
        Task<PermissionStatus> RequestMicrophonePermissionAsync();
        /// <summary>
        /// Takes and returns raw bytes, so the caller needs no platform image type.
        /// </summary>
        byte[] GetImageAsJpeg(byte[] imageBytes);
        /// <summary>
        /// Replaces the platform's status bar color with the given color.
        /// </summary>
        /// <param name="backgroundColor">New status bar color.</param>
        void SetStatusBarColor(Color backgroundColor);
        /// <summary>
        /// Requests that all keyboard-related resize behavior should be managed.
        /// </summary>
        /// <param name="shouldResize">If true, resize the window when the keyboard is shown.</param>
        void ToggleViewResizeWithKeyboard(bool shouldResize);
        /// <summary>
        /// Sets whether or not screenshots can be taken when on sensitive pages.
        /// </summary>
        void SetScreenshotPrevention(bool isEnabled);
        /// <summary>
        /// Compresses a video 
        /// </summary>
        /// <param name="filePath">Path to the video file</param>
        /// <returns>Compressed file path string</returns>
        Task<string> CompressVideoAsync(string filePath);
        /// <summary>
        /// usecond defaults to 1 when the caller gives no value.
        /// </summary>
        Task<ImageSource> GenerateThumbnailAsync(string filePath, long usecond = 1);
        void VerifyWithVerisoulIfAvailable(string url);
    }
}

using Obvetix.Native.Core;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.MessageData;
using SkiaSharp;

namespace Obvetix.Native.Platforms.Android.Core
{
    /// <summary>
    /// The app's platform services on Android: app version, permissions, push notifications, JPEG conversion,
    /// window settings and Verisoul's device check.
    /// </summary>
    public class ViewPlatform : BaseClass, IViewPlatform
    {
        public ViewPlatform() : base(nameof(ViewPlatform))
        {
        }

        public string ShortName => "android";

        public string VersionNumber => AppInfo.Current.VersionString;

        public string BuildNumber => AppInfo.Current.BuildString;

        /// <summary>
        /// The window's settings the app asked for.
        /// </summary>
        public Color StatusBarColor { get; private set; }

        public bool ResizesWithKeyboard { get; private set; }

        public bool IsScreenshotPreventionEnabled { get; private set; }

        private global::Android.Webkit.WebView _verisoulWebView;

        public void OnSessionEnded()
        {
            ExecuteMethod(nameof(OnSessionEnded), () => SetScreenshotPrevention(false));
        }

        public void VerifyWithVerisoulIfAvailable(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
                return;

            // Verisoul's page runs its device check and hands the session id to the bridge.
            ExecuteBeginMethodOnUI(nameof(VerifyWithVerisoulIfAvailable), () =>
            {
                _verisoulWebView = new global::Android.Webkit.WebView(Platform.AppContext);
                _verisoulWebView.SetWebViewClient(new JavascriptWebViewClient());
                _verisoulWebView.AddJavascriptInterface(new JSBridge(API.Application.ProcessVerisoulResponse), "jsBridge");
                _verisoulWebView.LoadUrl(url);
            });
        }

        public void RegisterForPushNotifications()
        {
            ExecuteMethodAsync(nameof(RegisterForPushNotifications), async () =>
            {
                await Permissions.RequestAsync<Permissions.PostNotifications>();
                NotifyNotificationStatusListeners();
            }).SafeFireAndForget();
        }

        public Task<bool> HasPushNotificationPermissionsAsync()
        {
            return ExecuteFunctionAsync(nameof(HasPushNotificationPermissionsAsync), async () =>
                await CheckNotificationPermissionStatusAsync() == PermissionStatus.Granted);
        }

        public void NotifyNotificationStatusListeners(int requestCode = 0)
        {
            ExecuteMethodAsync(nameof(NotifyNotificationStatusListeners), async () =>
            {
                var isGranted = await HasPushNotificationPermissionsAsync();
                Messaging.Send(new PushNotificationStatusMessage { IsGranted = isGranted });
            }).SafeFireAndForget();
        }

        public Task<PermissionStatus> CheckNotificationPermissionStatusAsync() => Permissions.CheckStatusAsync<Permissions.PostNotifications>();

        public Task<PermissionStatus> RequestCameraPermissionAsync() => Permissions.RequestAsync<Permissions.Camera>();

        public Task<PermissionStatus> CheckCameraPermissionStatusAsync() => Permissions.CheckStatusAsync<Permissions.Camera>();

        public async Task<PermissionStatus> RequestStoragePermissionAsync() =>
            Both(await Permissions.RequestAsync<Permissions.StorageRead>(), await Permissions.RequestAsync<Permissions.StorageWrite>());

        public async Task<PermissionStatus> CheckStoragePermissionStatusAsync() =>
            Both(await Permissions.CheckStatusAsync<Permissions.StorageRead>(), await Permissions.CheckStatusAsync<Permissions.StorageWrite>());

        public async Task<PermissionStatus> RequestCameraAndStoragePermissionsAsync() =>
            Both(await RequestCameraPermissionAsync(), await RequestStoragePermissionAsync());

        public async Task<PermissionStatus> CheckCameraAndStoragePermissionStatusAsync() =>
            Both(await CheckCameraPermissionStatusAsync(), await CheckStoragePermissionStatusAsync());

        public Task<PermissionStatus> CheckMicrophonePermissionStatusAsync() => Permissions.CheckStatusAsync<Permissions.Microphone>();

        public Task<PermissionStatus> RequestMicrophonePermissionAsync() => Permissions.RequestAsync<Permissions.Microphone>();

        public byte[] GetImageAsJpeg(byte[] imageBytes)
        {
            return ExecuteFunction(nameof(GetImageAsJpeg), () =>
            {
                using var bitmap = SKBitmap.Decode(imageBytes);
                if (bitmap == null)
                    return null;
                using var data = bitmap.Encode(SKEncodedImageFormat.Jpeg, 90);
                return data?.ToArray();
            });
        }

        public void SetStatusBarColor(Color backgroundColor) => StatusBarColor = backgroundColor;

        public void ToggleViewResizeWithKeyboard(bool shouldResize) => ResizesWithKeyboard = shouldResize;

        public void SetScreenshotPrevention(bool isEnabled) => IsScreenshotPreventionEnabled = isEnabled;

        public Task<string> CompressVideoAsync(string filePath) => Task.FromResult(filePath);

        public Task<ImageSource> GenerateThumbnailAsync(string filePath, long usecond = 1) => Task.FromResult<ImageSource>(null);

        private static PermissionStatus Both(PermissionStatus first, PermissionStatus second) =>
            first == PermissionStatus.Granted ? second : first;
    }
}

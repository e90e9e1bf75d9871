// Stands in for the Essentials members the app calls (Microsoft.Maui.Essentials throws on plain net10.0):
// device and app info (an Android phone), preferences and secure storage in memory, connectivity with a switch,
// launcher/browser/share printed through the TextDevice, permissions granted, file system under a temp folder,
// media picker returning a photo file.
using System.Collections.Concurrent;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;

namespace Microsoft.Maui.Devices
{
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string _name;
        DevicePlatform(string name) { _name = name; }
        public static DevicePlatform Android { get; } = new("Android");
        public static DevicePlatform iOS { get; } = new("iOS");
        public static DevicePlatform Create(string devicePlatform) => new(devicePlatform);
        public bool Equals(DevicePlatform other) => string.Equals(_name, other._name, StringComparison.Ordinal);
        public override bool Equals(object? obj) => obj is DevicePlatform p && Equals(p);
        public override int GetHashCode() => _name?.GetHashCode() ?? 0;
        public override string ToString() => _name ?? "";
        public static bool operator ==(DevicePlatform a, DevicePlatform b) => a.Equals(b);
        public static bool operator !=(DevicePlatform a, DevicePlatform b) => !a.Equals(b);
    }

    public readonly struct DeviceIdiom : IEquatable<DeviceIdiom>
    {
        readonly string _name;
        DeviceIdiom(string name) { _name = name; }
        public static DeviceIdiom Phone { get; } = new("Phone");
        public bool Equals(DeviceIdiom other) => string.Equals(_name, other._name, StringComparison.Ordinal);
        public override bool Equals(object? obj) => obj is DeviceIdiom p && Equals(p);
        public override int GetHashCode() => _name?.GetHashCode() ?? 0;
        public override string ToString() => _name ?? "";
        public static bool operator ==(DeviceIdiom a, DeviceIdiom b) => a.Equals(b);
        public static bool operator !=(DeviceIdiom a, DeviceIdiom b) => !a.Equals(b);
    }

    public interface IDeviceInfo
    {
        string Model { get; }
        string Name { get; }
        string VersionString { get; }
        Version Version { get; }
        DevicePlatform Platform { get; }
    }

    /// <summary>An Android phone.</summary>
    public static class DeviceInfo
    {
        sealed class Phone : IDeviceInfo
        {
            public string Model => "Pixel 7";
            public string Name => "Pixel 7";
            public string VersionString => "14";
            public Version Version => new(14, 0);
            public DevicePlatform Platform => DevicePlatform.Android;
        }
        public static IDeviceInfo Current { get; } = new Phone();
        public static string Model => Current.Model;
        public static string Name => Current.Name;
        public static string VersionString => Current.VersionString;
        public static Version Version => Current.Version;
        public static DevicePlatform Platform => Current.Platform;
    }

    public enum DisplayOrientation { Unknown, Portrait, Landscape }
    public enum DisplayRotation { Unknown, Rotation0, Rotation90, Rotation180, Rotation270 }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation, DisplayRotation rotation)
        { Width = width; Height = height; Density = density; Orientation = orientation; Rotation = rotation; }
        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
        public DisplayOrientation Orientation { get; }
        public DisplayRotation Rotation { get; }
    }

    public class DisplayInfoChangedEventArgs : EventArgs
    {
        public DisplayInfoChangedEventArgs(DisplayInfo displayInfo) { DisplayInfo = displayInfo; }
        public DisplayInfo DisplayInfo { get; }
    }

    public interface IDeviceDisplay
    {
        bool KeepScreenOn { get; set; }
        DisplayInfo MainDisplayInfo { get; }
    }

    public static class DeviceDisplay
    {
        sealed class Display : IDeviceDisplay
        {
            public bool KeepScreenOn { get; set; }
            public DisplayInfo MainDisplayInfo => new(1080, 2400, 2.625, DisplayOrientation.Portrait, DisplayRotation.Rotation0);
        }
        public static IDeviceDisplay Current { get; } = new Display();
        public static DisplayInfo MainDisplayInfo => Current.MainDisplayInfo;
    }
}

namespace Microsoft.Maui.Storage
{
    public interface IPreferences
    {
        void Remove(string key, string? sharedName = null);
        void Clear(string? sharedName = null);
        void Set<T>(string key, T value, string? sharedName = null);
        T Get<T>(string key, T defaultValue, string? sharedName = null);
    }

    /// <summary>Preferences kept in memory for the life of the process (the tests clear them between runs).</summary>
    public static class Preferences
    {
        sealed class Store : IPreferences
        {
            readonly ConcurrentDictionary<(string shared, string key), object?> _values = new();
            public void Remove(string key, string? sharedName = null) => _values.TryRemove((sharedName ?? "", key), out _);
            public void Clear(string? sharedName = null) { foreach (var k in _values.Keys.Where(k => sharedName == null || k.shared == sharedName)) _values.TryRemove(k, out _); }
            public void Set<T>(string key, T value, string? sharedName = null)
            {
                if (value == null) Remove(key, sharedName); else _values[(sharedName ?? "", key)] = value;
            }
            public T Get<T>(string key, T defaultValue, string? sharedName = null)
                => _values.TryGetValue((sharedName ?? "", key), out var v) ? (v is T t ? t : (T)Convert.ChangeType(v, typeof(T))!) : defaultValue;
        }
        public static IPreferences Default { get; } = new Store();
        public static void Remove(string key, string? sharedName = null) => Default.Remove(key, sharedName);
        public static void Clear(string? sharedName = null) => Default.Clear(sharedName);
        public static string Get(string key, string defaultValue, string? sharedName = null) => Default.Get(key, defaultValue, sharedName);
        public static bool Get(string key, bool defaultValue, string? sharedName = null) => Default.Get(key, defaultValue, sharedName);
        public static int Get(string key, int defaultValue, string? sharedName = null) => Default.Get(key, defaultValue, sharedName);
        public static long Get(string key, long defaultValue, string? sharedName = null) => Default.Get(key, defaultValue, sharedName);
        public static double Get(string key, double defaultValue, string? sharedName = null) => Default.Get(key, defaultValue, sharedName);
        public static DateTime Get(string key, DateTime defaultValue, string? sharedName = null) => Default.Get(key, defaultValue, sharedName);
        public static void Set(string key, string value, string? sharedName = null) => Default.Set(key, value, sharedName);
        public static void Set(string key, bool value, string? sharedName = null) => Default.Set(key, value, sharedName);
        public static void Set(string key, int value, string? sharedName = null) => Default.Set(key, value, sharedName);
        public static void Set(string key, long value, string? sharedName = null) => Default.Set(key, value, sharedName);
        public static void Set(string key, double value, string? sharedName = null) => Default.Set(key, value, sharedName);
        public static void Set(string key, DateTime value, string? sharedName = null) => Default.Set(key, value, sharedName);
    }

    public interface ISecureStorage
    {
        Task<string?> GetAsync(string key);
        Task SetAsync(string key, string value);
        bool Remove(string key);
        void RemoveAll();
    }

    public static class SecureStorage
    {
        sealed class Store : ISecureStorage
        {
            readonly ConcurrentDictionary<string, string> _values = new();
            public Task<string?> GetAsync(string key) => Task.FromResult(_values.TryGetValue(key, out var v) ? v : null);
            public Task SetAsync(string key, string value) { _values[key] = value; return Task.CompletedTask; }
            public bool Remove(string key) => _values.TryRemove(key, out _);
            public void RemoveAll() => _values.Clear();
        }
        public static ISecureStorage Default { get; } = new Store();
        public static bool Remove(string key) => Default.Remove(key);
        public static void RemoveAll() => Default.RemoveAll();
    }

    public class FileBase
    {
        public FileBase(string fullPath) { FullPath = fullPath; FileName = Path.GetFileName(fullPath); }
        public string FullPath { get; }
        public string FileName { get; set; }
        public string? ContentType { get; set; }
        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public class ReadOnlyFile : FileBase { public ReadOnlyFile(string fullPath) : base(fullPath) { } }
    public class FileResult : FileBase { public FileResult(string fullPath) : base(fullPath) { } public FileResult(string fullPath, string contentType) : base(fullPath) { ContentType = contentType; } }

    public interface IFileSystem
    {
        string CacheDirectory { get; }
        string AppDataDirectory { get; }
        Task<Stream> OpenAppPackageFileAsync(string filename);
    }

    /// <summary>App data and cache under a temp folder per process; package files from the app's output folder.</summary>
    public static class FileSystem
    {
        sealed class Fs : IFileSystem
        {
            static readonly string Root = Path.Combine(Path.GetTempPath(), "obvetix-device-" + Environment.ProcessId);
            public string CacheDirectory => Directory.CreateDirectory(Path.Combine(Root, "cache")).FullName;
            public string AppDataDirectory => Directory.CreateDirectory(Path.Combine(Root, "files")).FullName;
            static string? Find(string filename)
            {
                var name = filename.Replace('\\', '/');
                foreach (var dir in new[] { AppContext.BaseDirectory, Path.Combine(AppContext.BaseDirectory, "Resources", "Raw") })
                {
                    var p = Path.Combine(dir, name);
                    if (File.Exists(p)) return p;
                }
                return Directory.EnumerateFiles(AppContext.BaseDirectory, Path.GetFileName(name), SearchOption.AllDirectories).FirstOrDefault();
            }
            public Task<Stream> OpenAppPackageFileAsync(string filename)
                => Task.FromResult<Stream>(File.OpenRead(Find(filename) ?? throw new FileNotFoundException($"App package file not found: {filename}", filename)));
        }
        public static IFileSystem Current { get; } = new Fs();
        public static string CacheDirectory => Current.CacheDirectory;
        public static string AppDataDirectory => Current.AppDataDirectory;
        public static Task<Stream> OpenAppPackageFileAsync(string filename) => Current.OpenAppPackageFileAsync(filename);
    }
}

namespace Microsoft.Maui.Networking
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }
    public enum ConnectionProfile { Unknown, Bluetooth, Cellular, Ethernet, WiFi }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access, IEnumerable<ConnectionProfile> connectionProfiles) { NetworkAccess = access; ConnectionProfiles = connectionProfiles; }
        public NetworkAccess NetworkAccess { get; }
        public IEnumerable<ConnectionProfile> ConnectionProfiles { get; }
    }

    public interface IConnectivity
    {
        IEnumerable<ConnectionProfile> ConnectionProfiles { get; }
        NetworkAccess NetworkAccess { get; }
        event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }

    /// <summary>Network state with a switch (the device's "network on|off").</summary>
    public static class Connectivity
    {
        sealed class State : IConnectivity
        {
            public NetworkAccess Access = NetworkAccess.Internet;
            public IEnumerable<ConnectionProfile> ConnectionProfiles => Access == NetworkAccess.Internet ? new[] { ConnectionProfile.WiFi } : Array.Empty<ConnectionProfile>();
            public NetworkAccess NetworkAccess => Access;
            public event EventHandler<ConnectivityChangedEventArgs>? ConnectivityChanged;
            public void Raise() => ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(Access, ConnectionProfiles));
        }
        static readonly State _state = new();
        public static IConnectivity Current => _state;
        public static NetworkAccess NetworkAccess => _state.NetworkAccess;
        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add => _state.ConnectivityChanged += value;
            remove => _state.ConnectivityChanged -= value;
        }

        /// <summary>Turns the network on or off and tells the listeners.</summary>
        public static void SetNetworkAccess(NetworkAccess access)
        {
            if (_state.Access == access) return;
            _state.Access = access;
            MainThread.BeginInvokeOnMainThread(_state.Raise);
        }
    }
}

namespace Microsoft.Maui.ApplicationModel
{

    public interface IAppInfo
    {
        string PackageName { get; }
        string Name { get; }
        string VersionString { get; }
        Version Version { get; }
        string BuildString { get; }
        void ShowSettingsUI();
    }

    public static class AppInfo
    {
        sealed class Info : IAppInfo
        {
            public string PackageName => "com.obvetix.native";
            public string Name => "Obvetix";
            // the installed version: the setting OBVETIX_APP_VERSION (an older install), else 1.0.0
            public string VersionString => Environment.GetEnvironmentVariable("OBVETIX_APP_VERSION") ?? "1.0.0";
            public Version Version => Version.Parse(VersionString);
            public string BuildString => "1";
            public void ShowSettingsUI() => Microsoft.Maui.TextDevice.Print("[settings] app settings");
        }
        public static IAppInfo Current { get; } = new Info();
        public static string Name => Current.Name;
        public static string VersionString => Current.VersionString;
        public static Version Version => Current.Version;
        public static void ShowSettingsUI() => Current.ShowSettingsUI();
    }

    public static class VersionTracking
    {
        public static string CurrentVersion => AppInfo.VersionString;
        public static void Track() { }
    }
    public class BrowserLaunchOptions
    {
    }

    public interface IBrowser { Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options); }

    /// <summary>Opening a link prints "[browser] URL" through the device.</summary>
    public static class Browser
    {
        sealed class Impl : IBrowser
        {
            public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options) { Microsoft.Maui.TextDevice.Print("[browser] " + uri.OriginalString); return Task.FromResult(true); }
        }
        public static IBrowser Default { get; } = new Impl();
        public static Task OpenAsync(string uri) => Default.OpenAsync(new Uri(uri), new BrowserLaunchOptions());
        public static Task OpenAsync(Uri uri) => Default.OpenAsync(uri, new BrowserLaunchOptions());
    }

    public interface ILauncher
    {
        Task<bool> OpenAsync(Uri uri);
    }

    public static class Launcher
    {
        sealed class Impl : ILauncher
        {
            public Task<bool> OpenAsync(Uri uri) { Microsoft.Maui.TextDevice.Print("[browser] " + uri.OriginalString); return Task.FromResult(true); }
        }
        public static ILauncher Default { get; } = new Impl();
        public static Task<bool> OpenAsync(Uri uri) => Default.OpenAsync(uri);
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted, Limited }

    /// <summary>
    /// The device's permissions: each is granted (the member said yes) unless set otherwise by <see cref="SetStatus"/>;
    /// one not asked yet (Unknown) is asked for by the system's alert, which the member answers (Allow / Don't allow).
    /// </summary>
    public static partial class Permissions
    {
        static readonly Dictionary<string, PermissionStatus> _status = new();

        // the system asks for storage read and write as one
        static string Key(Type permission) => permission.Name.StartsWith("Storage") ? "Storage" : permission.Name;

        /// <summary>Sets what the device holds for a permission (Unknown: not asked yet).</summary>
        public static void SetStatus<TPermission>(PermissionStatus status) where TPermission : BasePermission { lock (_status) _status[Key(typeof(TPermission))] = status; }

        /// <summary>The same by the permission's name (its class; Storage for StorageRead and StorageWrite): the device's "permission" command.</summary>
        internal static void SetStatus(string permission, PermissionStatus status)
        {
            var type = typeof(Permissions).GetNestedType(permission == "Storage" ? nameof(StorageRead) : permission);
            if (type == null || !type.IsSubclassOf(typeof(BasePermission))) throw new ArgumentException($"No permission \"{permission}\"");
            lock (_status) _status[Key(type)] = status;
        }

        /// <summary>A new device: every permission granted.</summary>
        internal static void Reset() { lock (_status) _status.Clear(); }

        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> CheckStatusAsync() { lock (_status) return Task.FromResult(_status.GetValueOrDefault(Key(GetType()), PermissionStatus.Granted)); }
            public virtual async Task<PermissionStatus> RequestAsync()
            {
                var status = await CheckStatusAsync();
                if (status != PermissionStatus.Unknown) return status;
                var answer = await Microsoft.Maui.Controls.Alerts.Show(null, $"Allow Obvetix to use: {Key(GetType())}?", "Don't allow", "Allow");
                status = answer == "Allow" ? PermissionStatus.Granted : PermissionStatus.Denied;
                lock (_status) _status[Key(GetType())] = status;
                return status;
            }
        }
        public class BasePlatformPermission : BasePermission
        {
            public virtual (string androidPermission, bool isRuntime)[] RequiredPermissions => Array.Empty<(string, bool)>();
        }
        public class Camera : BasePlatformPermission { }
        public class Microphone : BasePlatformPermission { }
        public class Media : BasePlatformPermission { }
        public class StorageRead : BasePlatformPermission { }
        public class StorageWrite : BasePlatformPermission { }
        public class PostNotifications : BasePlatformPermission { }
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() => new TPermission().CheckStatusAsync();
        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() => new TPermission().RequestAsync();
    }
}

namespace Microsoft.Maui.ApplicationModel.DataTransfer
{
    public abstract class ShareRequestBase { public string? Title { get; set; } }

    public class ShareTextRequest : ShareRequestBase
    {
        public ShareTextRequest() { }
        public ShareTextRequest(string text) { Text = text; }
        public ShareTextRequest(string text, string title) { Text = text; Title = title; }
        public string? Subject { get; set; }
        public string? Text { get; set; }
        public string? Uri { get; set; }
    }

    public class ShareFile : Microsoft.Maui.Storage.FileBase { public ShareFile(string fullPath) : base(fullPath) { } }

    public interface IShare { Task RequestAsync(ShareTextRequest request); }

    /// <summary>Sharing prints "[share] ..." through the device.</summary>
    public static class Share
    {
        sealed class Impl : IShare
        {
            public Task RequestAsync(ShareTextRequest request)
            {
                var parts = new[] { request.Title, request.Subject, request.Text, request.Uri }.Where(p => !string.IsNullOrEmpty(p));
                Microsoft.Maui.TextDevice.Print("[share] " + string.Join(" | ", parts));
                return Task.CompletedTask;
            }
        }
        public static IShare Default { get; } = new Impl();
        public static Task RequestAsync(ShareTextRequest request) => Default.RequestAsync(request);
    }
}

namespace Microsoft.Maui.Media
{
    public class MediaPickerOptions { public string? Title { get; set; } }

    public interface IMediaPicker
    {
        Task<FileResult?> CapturePhotoAsync(MediaPickerOptions? options = null);
        Task<FileResult?> CaptureVideoAsync(MediaPickerOptions? options = null);
    }

    /// <summary>The camera "takes" a small picture or video file in the cache folder and prints "[camera] file".</summary>
    public static class MediaPicker
    {
        sealed class Impl : IMediaPicker
        {
            static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");
            static Task<FileResult?> Make(string ext, string type, byte[] content)
            {
                var path = Path.Combine(FileSystem.CacheDirectory, $"{Guid.NewGuid():N}.{ext}");
                File.WriteAllBytes(path, content);
                Microsoft.Maui.TextDevice.Print("[camera] " + Path.GetFileName(path));
                return Task.FromResult<FileResult?>(new FileResult(path, type));
            }
            public Task<FileResult?> CapturePhotoAsync(MediaPickerOptions? options = null) => Make("png", "image/png", Png);
            public Task<FileResult?> CaptureVideoAsync(MediaPickerOptions? options = null) => Make("mp4", "video/mp4", new byte[16]);
        }
        public static IMediaPicker Default { get; } = new Impl();
    }
}

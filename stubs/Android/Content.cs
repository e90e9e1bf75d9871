// Stands in for Android.Content, Android.Content.PM, Android.Content.Res and Android.Net.Uri (Mono.Android):
// Context, Intent with its action, data Uri, class and extras, and the permission and flag enums.
namespace Android.Content
{
    using Android.OS;

    /// <summary>The app's environment; here only the object the app and the libraries hand around.</summary>
    public abstract class Context : Java.Lang.Object
    {
        protected Context() { }
        protected Context(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        protected ContextWrapper(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    [Flags]
    public enum ActivityFlags { NewTask = 0x10000000, SingleTop = 0x20000000, ClearTop = 0x04000000 }

    /// <summary>A message to a component: action, data Uri, the class it is meant for, flags and extras.</summary>
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        Bundle? _extras;

        public Intent() { }
        public Intent(string? action) { Action = action; }
        public Intent(string? action, Android.Net.Uri? uri) { Action = action; Data = uri; }
        public Intent(Context? packageContext, Type type) { ComponentType = type; }

        public string? Action { get; set; }
        public Android.Net.Uri? Data { get; set; }
        public string? DataString => Data?.ToString();
        /// <summary>The activity or receiver class the intent is addressed to (SetClass).</summary>
        public Type? ComponentType { get; private set; }
        public ActivityFlags Flags { get; private set; }
        /// <summary>A copy of the extras, or null when none were put.</summary>
        public Bundle? Extras => _extras == null ? null : new Bundle(_extras);

        public Intent SetClass(Context? packageContext, Type type) { ComponentType = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent PutExtras(Bundle? extras) { if (extras != null) (_extras ??= new Bundle()).PutAll(extras); return this; }
        public Intent PutExtra(string name, string? value) { (_extras ??= new Bundle()).PutString(name, value); return this; }
        public bool HasExtra(string name) => _extras?.ContainsKey(name) == true;
        public string? GetStringExtra(string name) => _extras?.GetString(name);
        public int GetIntExtra(string name, int defaultValue) => _extras == null ? defaultValue : _extras.GetInt(name, defaultValue);
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }
    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenLayout = 0x100, UiMode = 0x200, ScreenSize = 0x400, SmallestScreenSize = 0x800, Density = 0x1000 }
}

namespace Android.Content.Res
{
    // The app's resources; the platform code imports the namespace and calls nothing in it.
    public class Resources : Java.Lang.Object { }
}

namespace Android.Net
{
    /// <summary>An immutable URI reference (scheme, host, path, query parameters).</summary>
    public abstract class Uri : Java.Lang.Object
    {
        public static Uri Parse(string uriString) => new StringUri(uriString);
        public abstract string? Scheme { get; }
        public abstract string? Host { get; }
        public abstract string? Path { get; }
        public abstract ICollection<string> QueryParameterNames { get; }
        public abstract string? GetQueryParameter(string key);

        sealed class StringUri : Uri
        {
            readonly string _text;
            readonly System.Uri? _uri;
            readonly List<KeyValuePair<string, string>> _query = new();

            public StringUri(string text)
            {
                _text = text;
                System.Uri.TryCreate(text, UriKind.Absolute, out _uri);
                int q = text.IndexOf('?');
                if (q < 0) return;
                string query = text.Substring(q + 1);
                int hash = query.IndexOf('#');
                if (hash >= 0) query = query.Substring(0, hash);
                foreach (string pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = pair.IndexOf('=');
                    string key = System.Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
                    string value = eq < 0 ? "" : System.Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
                    _query.Add(new(key, value));
                }
            }

            public override string? Scheme => _uri?.Scheme;
            public override string? Host => _uri == null || _uri.Host.Length == 0 ? null : _uri.Host;
            public override string? Path => _uri?.AbsolutePath;
            public override ICollection<string> QueryParameterNames => _query.Select(p => p.Key).Distinct().ToList();
            public override string? GetQueryParameter(string key) => _query.Where(p => p.Key == key).Select(p => p.Value).FirstOrDefault();
            public override string ToString() => _text;
        }
    }
}

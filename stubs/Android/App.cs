// Stands in for Android.App (Mono.Android): Application (the process-wide context), Activity, PendingIntent, Notification,
// the manifest attributes, and Instrumentation, through which the host (the example, a test) plays the system's
// part: it creates the application and the activity and delivers their lifecycle calls and intents.
namespace Android.App
{
    using Android.Content;
    using Android.OS;
    using Android.Runtime;

    public class Application : ContextWrapper
    {
        static Context? _context;

        public Application() { }
        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>The application's context: the Application object the host created last (null before).</summary>
        public static Context Context => _context!;

        public virtual void OnCreate() { _context = this; }

        internal readonly List<IActivityLifecycleCallbacks> LifecycleCallbacks = new();

        /// <summary>Told of the activities' lifecycle calls the host makes (here: resumed).</summary>
        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => LifecycleCallbacks.Add(callback);

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityResumed(Activity activity);
        }
    }

    public class Activity : ContextWrapper
    {
        public Activity() { }
        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>The intent that started the activity (or the last one set).</summary>
        public virtual Intent? Intent { get; set; }
        public Android.Views.Window? Window { get; } = new Android.Views.Window();
        /// <summary>The view that has the focus (View.RequestFocus), null when none.</summary>
        public Android.Views.View? CurrentFocus { get; internal set; }
        public bool IsFinishing { get; private set; }

        protected internal virtual void OnCreate(Bundle? savedInstanceState) { }
        protected internal virtual void OnNewIntent(Intent? intent) { }
        protected internal virtual void OnResume() { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults) { }
        public void RunOnUiThread(Action action) => action();
        public virtual void Finish() => IsFinishing = true;
    }

    /// <summary>The host's side of the lifecycle: the calls the system makes on the app's components.</summary>
    public class Instrumentation
    {
        public virtual void CallApplicationOnCreate(Application app) => app.OnCreate();

        // As on Android, an activity created or handed a new intent is resumed next.
        public virtual void CallActivityOnCreate(Activity activity, Bundle? icicle) { activity.OnCreate(icicle); CallActivityOnResume(activity); }

        public virtual void CallActivityOnNewIntent(Activity activity, Intent? intent) { activity.OnNewIntent(intent); CallActivityOnResume(activity); }

        public virtual void CallActivityOnResume(Activity activity)
        {
            activity.OnResume();
            if (Application.Context is Application app)
                foreach (var callback in app.LifecycleCallbacks.ToList())
                    callback.OnActivityResumed(activity);
        }
    }

    [Flags]
    public enum PendingIntentFlags { OneShot = 0x40000000, NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x08000000, Immutable = 0x04000000, Mutable = 0x02000000 }

    /// <summary>An intent kept for later: Send hands it to the target the way the system would.</summary>
    public sealed class PendingIntent : Java.Lang.Object
    {
        PendingIntent(Intent intent, int requestCode, bool broadcast) { Intent = intent; RequestCode = requestCode; IsBroadcast = broadcast; }

        public Intent Intent { get; }
        public int RequestCode { get; }
        public bool IsBroadcast { get; }

        public static PendingIntent GetActivity(Context? context, int requestCode, Intent intent, PendingIntentFlags flags) => new(intent, requestCode, false);
        public static PendingIntent GetActivity(Context? context, int requestCode, Intent intent, PendingIntentFlags flags, Bundle? options) => new(intent, requestCode, false);
        public static PendingIntent GetBroadcast(Context? context, int requestCode, Intent intent, PendingIntentFlags flags) => new(intent, requestCode, true);
    }

    /// <summary>A notification as built: what a tap on it opens.</summary>
    public class Notification : Java.Lang.Object
    {
        public PendingIntent? ContentIntent { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string? Label { get; set; }
        public string? Icon { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string? Label { get; set; }
        public string? Icon { get; set; }
        public string? Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[]? Categories { get; set; }
        public string? DataScheme { get; set; }
        public string? DataHost { get; set; }
        public string? DataPathPrefix { get; set; }
        public bool AutoVerify { get; set; }
    }
}

namespace Android
{
    /// <summary>The manifest's permission names.</summary>
    public static class Manifest
    {
        public static class Permission
        {
            public const string Camera = "android.permission.CAMERA";
            public const string RecordAudio = "android.permission.RECORD_AUDIO";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string ReadMediaImages = "android.permission.READ_MEDIA_IMAGES";
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
        }
    }
}

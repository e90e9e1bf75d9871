// Stands in for the AndroidX bindings the app uses (AppCompat, Core's NotificationCompat): plain classes.
namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Android.App.Activity
    {
        public AppCompatActivity() { }
        protected AppCompatActivity(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class AppCompatTextView : Android.Widget.TextView
    {
        public AppCompatTextView(Android.Content.Context? context) : base(context) { }
    }

    public class AppCompatEditText : Android.Widget.EditText
    {
        public AppCompatEditText(Android.Content.Context? context) : base(context) { }
    }
}

namespace AndroidX.Core.App
{
    using Android.App;
    using Android.OS;

    public class NotificationCompat
    {
        /// <summary>Builds a notification: keeps what it opens (content intent) and its action buttons.</summary>
        public class Builder : Java.Lang.Object
        {
            readonly List<Action> _actions = new();
            public PendingIntent? ContentIntent { get; private set; }
            public IReadOnlyList<Action> Actions => _actions;
            public Builder(Android.Content.Context? context) { }
            public Builder SetContentIntent(PendingIntent? intent) { ContentIntent = intent; return this; }
            public Builder AddAction(Action? action) { if (action != null) _actions.Add(action); return this; }
            public Notification Build() => new() { ContentIntent = ContentIntent };
        }

        public class Action : Java.Lang.Object
        {
            Action(int icon, string? title, PendingIntent? intent, Bundle extras) { Icon = icon; Title = title; ActionIntent = intent; Extras = extras; }
            public int Icon { get; }
            public string? Title { get; }
            public PendingIntent? ActionIntent { get; }
            public Bundle Extras { get; }

            public class Builder : Java.Lang.Object
            {
                readonly int _icon;
                readonly string? _title;
                readonly PendingIntent? _intent;
                readonly Bundle _extras = new();
                public Builder(int icon, string? title, PendingIntent? intent) { _icon = icon; _title = title; _intent = intent; }
                public Builder AddExtras(Bundle? extras) { if (extras != null) _extras.PutAll(extras); return this; }
                public Action Build() => new(_icon, _title, _intent, new Bundle(_extras));
            }
        }
    }
}

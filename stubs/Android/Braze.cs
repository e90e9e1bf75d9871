// Stands in for the Braze Android SDK binding (Com.Braze, not served): nothing the app logs is sent; there is no
// Braze service on this device. A push the device receives and taps (HandlePush) is played as the SDK does: its
// events go to the subscribers, the tap opens what the notification opens.
namespace Com.Braze
{
    using Android.Content;
    using Android.OS;
    using Com.Braze.Enums;
    using Com.Braze.Events;
    using Com.Braze.Models.Outgoing;
    using Com.Braze.Models.Push;

    public class Braze : Java.Lang.Object
    {
        static Braze? _instance;
        readonly Context _application = Android.App.Application.Context;
        readonly List<IEventSubscriber> _pushSubscribers = new();

        Braze() { }

        /// <summary>Builds the push notifications (Braze's own when null).</summary>
        public static IBrazeNotificationFactory? CustomBrazeNotificationFactory { get; set; }

        // One instance per process: an application created again (the program started again) gets a new one.
        public static Braze GetInstance(Context? context) =>
            _instance != null && _instance._application == Android.App.Application.Context ? _instance : _instance = new Braze();

        public void ChangeUser(string? userId) { }

        public void LogCustomEvent(string? eventName, BrazeProperties? properties = null) { }

        public void RequestImmediateDataFlush() { }

        public void SubscribeToPushNotificationEvents(IEventSubscriber subscriber) => _pushSubscribers.Add(subscriber);

        /// <summary>A push with these extras arrives and is tapped: the subscribers get NotificationReceived, the tap hands
        /// the notification's content intent (else one with the extras) to the activity, then they get NotificationOpened.</summary>
        public void HandlePush(Android.App.Activity activity, Bundle? extras)
        {
            var payload = new BrazeNotificationPayload(extras, _application);
            TriggerPushEvent(new BrazePushEvent(BrazePushEventType.NotificationReceived, payload));
            var notification = CustomBrazeNotificationFactory?.CreateNotification(payload);
            new Android.App.Instrumentation().CallActivityOnNewIntent(activity, notification?.ContentIntent?.Intent ?? new Intent().PutExtras(extras));
            TriggerPushEvent(new BrazePushEvent(BrazePushEventType.NotificationOpened, payload));
        }

        void TriggerPushEvent(BrazePushEvent pushEvent) { foreach (var subscriber in _pushSubscribers.ToList()) subscriber.Trigger(pushEvent); }
    }
}

namespace Com.Braze.Models.Outgoing
{
    public class BrazeProperties : Java.Lang.Object
    {
        public BrazeProperties AddProperty(string key, string? value) => this;
    }
}

namespace Com.Braze
{
    /// <summary>Builds the notification shown for a push.</summary>
    public interface IBrazeNotificationFactory
    {
        Android.App.Notification? CreateNotification(Com.Braze.Models.Push.BrazeNotificationPayload payload);
    }

    /// <summary>Opens the URIs of Braze messages and pushes.</summary>
    public interface IBrazeDeeplinkHandler
    {
        enum IntentFlagPurpose { NotificationActionWithDeeplink, NotificationPushStoryPageClick, UriActionOpenWithWebview, UriActionOpenWithAction, UriUtilsGetMainActivityIntent }

        int GetIntentFlags(IntentFlagPurpose intentFlagPurpose);
        void GotoUri(Android.Content.Context context, Com.Braze.UI.Actions.UriAction uriAction);
    }
}

namespace Com.Braze.UI
{
    using Android.Content;

    public class BrazeDeeplinkHandler : Java.Lang.Object, IBrazeDeeplinkHandler
    {
        /// <summary>The handler Braze opens URIs with (SetBrazeDeeplinkHandler).</summary>
        public static IBrazeDeeplinkHandler Instance { get; private set; } = new BrazeDeeplinkHandler();
        public static void SetBrazeDeeplinkHandler(IBrazeDeeplinkHandler handler) => Instance = handler;

        /// <summary>A URI opened from a notification starts a new task, or comes back to the activity on top.</summary>
        public virtual int GetIntentFlags(IBrazeDeeplinkHandler.IntentFlagPurpose intentFlagPurpose)
            => (int)(intentFlagPurpose == IBrazeDeeplinkHandler.IntentFlagPurpose.UriUtilsGetMainActivityIntent
                ? ActivityFlags.NewTask | ActivityFlags.SingleTop
                : ActivityFlags.NewTask);

        /// <summary>Nothing to start on this device: the app's own override routes the URI.</summary>
        public virtual void GotoUri(Context context, Com.Braze.UI.Actions.UriAction uriAction) { }
    }
}

namespace Com.Braze.UI.Actions
{
    public class UriAction : Java.Lang.Object
    {
        public UriAction(Android.Net.Uri uri, bool useWebView = false) { Uri = uri; UseWebView = useWebView; }
        public Android.Net.Uri Uri { get; }
        public bool UseWebView { get; }
    }
}

namespace Com.Braze.Enums
{
    public enum BrazePushEventType { NotificationReceived, NotificationOpened, NotificationDeleted }
}

namespace Com.Braze.Events
{
    /// <summary>Told of Braze's events (here: a push received or opened, as a BrazePushEvent).</summary>
    public interface IEventSubscriber
    {
        void Trigger(Java.Lang.Object p0);
    }

    public class BrazePushEvent : Java.Lang.Object
    {
        public BrazePushEvent(Com.Braze.Enums.BrazePushEventType eventType, Com.Braze.Models.Push.BrazeNotificationPayload notificationPayload)
        { EventType = eventType; NotificationPayload = notificationPayload; }
        public Com.Braze.Enums.BrazePushEventType EventType { get; }
        public Com.Braze.Models.Push.BrazeNotificationPayload NotificationPayload { get; }
    }
}

namespace Com.Braze.Models.Push
{
    using Android.Content;
    using Android.OS;

    /// <summary>A push as Braze reads it from the notification's extras: the app's key-value pairs and the action buttons
    /// (ab_a{i}_id, ab_a{i}_t, ab_a{i}_type, ab_a{i}_uri, ab_a{i}_use_webview).</summary>
    public class BrazeNotificationPayload : Java.Lang.Object
    {
        public BrazeNotificationPayload(Bundle? notificationExtras, Context? context = null)
        {
            NotificationExtras = notificationExtras ?? new Bundle();
            Context = context;
            var buttons = new List<ActionButton>();
            for (int i = 0; NotificationExtras.ContainsKey($"ab_a{i}_id"); i++)
            {
                buttons.Add(new ActionButton(i, NotificationExtras.GetString($"ab_a{i}_id"), NotificationExtras.GetString($"ab_a{i}_t"),
                    NotificationExtras.GetString($"ab_a{i}_type"), NotificationExtras.GetString($"ab_a{i}_uri"), NotificationExtras.GetString($"ab_a{i}_use_webview")));
            }
            ActionButtons = buttons;
        }

        public Bundle NotificationExtras { get; }
        public Context? Context { get; }
        public IList<ActionButton> ActionButtons { get; }
        public IDictionary<string, string> Extras => NotificationExtras.KeySet().ToDictionary(k => k, k => NotificationExtras.GetString(k) ?? "");

        public class ActionButton : Java.Lang.Object
        {
            public ActionButton(int actionIndex, string? actionId, string? text, string? type, string? uri, string? useWebview)
            { ActionIndex = actionIndex; ActionId = actionId; Text = text; Type = type; Uri = uri; UseWebview = useWebview; }
            public int ActionIndex { get; }
            public string? ActionId { get; }
            public string? Text { get; }
            public string? Type { get; }
            public string? Uri { get; }
            public string? UseWebview { get; }
            public override string ToString() => $"ActionButton{{index={ActionIndex}, id={ActionId}, type={Type}, uri={Uri}}}";
        }
    }
}

namespace Com.Braze.Push
{
    using Android.Content;

    public static class BrazeNotificationUtils
    {
        static readonly List<int> Cancelled = new();

        /// <summary>The receiver Braze's own notification broadcasts go to.</summary>
        public static Type NotificationReceiverClass => typeof(BrazeNotificationReceiver);

        /// <summary>The notification ids cancelled so far.</summary>
        public static IReadOnlyList<int> CancelledNotifications { get { lock (Cancelled) return Cancelled.ToList(); } }

        public static void CancelNotification(Context? context, int notificationId) { lock (Cancelled) Cancelled.Add(notificationId); }
    }

    public class BrazeNotificationReceiver : Java.Lang.Object { }
}

namespace Com.Braze.Support
{
    public static class BrazeLogger
    {
        public static void D(string tag, string message) => System.Diagnostics.Debug.WriteLine($"D/{tag}: {message}");
        public static void V(string tag, string message) => System.Diagnostics.Debug.WriteLine($"V/{tag}: {message}");
    }

    public static class IntentUtils
    {
        static int _last;
        /// <summary>A request code not used before, so that each pending intent stays apart.</summary>
        public static int RequestCode => Interlocked.Increment(ref _last);
    }
}

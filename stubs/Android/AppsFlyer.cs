// Stands in for the AppsFlyer Android SDK binding (Com.Appsflyer, not served) and the Org.Json.JSONObject it hands
// back. Nothing is sent. PerformOnAppAttribution resolves a OneLink the way the SDK does for a long link: its query
// parameters (deep_link_value, deep_link_sub1..., c = campaign, pid = media source, any other) become the deep link's
// click event, handed to the listener subscribed with SubscribeForDeepLink. Once started, the SDK does the same with
// the http(s) link an activity is resumed with (an app link opened on the device).
namespace Org.Json
{
    public class JSONObject : Java.Lang.Object
    {
        readonly Dictionary<string, string> _values = new();
        public JSONObject Put(string name, string value) { _values[name] = value; return this; }
        public bool Has(string name) => _values.ContainsKey(name);
        /// <summary>The value of the name, "" when there is none.</summary>
        public string OptString(string name) => _values.TryGetValue(name, out var value) ? value : "";
    }
}

namespace Com.Appsflyer.Deeplink
{
    public class DeepLink : Java.Lang.Object
    {
        public DeepLink(Org.Json.JSONObject clickEvent) { ClickEvent = clickEvent; }
        public Org.Json.JSONObject ClickEvent { get; }
        public string? DeepLinkValue => Value("deep_link_value");
        public string? Campaign => Value("c");
        public string? MediaSource => Value("pid");
        string? Value(string name) => ClickEvent.Has(name) ? ClickEvent.OptString(name) : null;
    }

    public class DeepLinkResult : Java.Lang.Object
    {
        public enum StatusEnum { Found, NotFound, Error }

        public DeepLinkResult(DeepLink? deepLink, StatusEnum status) { DeepLink = deepLink; Status = status; }
        public DeepLink? DeepLink { get; }
        public StatusEnum Status { get; }
    }

    public interface IDeepLinkListener
    {
        void OnDeepLinking(DeepLinkResult result);
    }
}

namespace Com.Appsflyer.Share
{
    // AppsFlyer's invite links: a long OneLink (on a placeholder domain) carrying the parameters added, which
    // PerformOnAppAttribution resolves back into a deep link.
    public static class ShareInviteHelper
    {
        public static LinkGenerator GenerateInviteUrl(Android.Content.Context? context) => new();
    }

    public class LinkGenerator : Java.Lang.Object
    {
        readonly List<KeyValuePair<string, string>> _parameters = new() { new("pid", "af_app_invites") };

        public LinkGenerator AddParameter(string key, string value) { _parameters.Add(new(key, value)); return this; }

        public void GenerateLink(Android.Content.Context? context, CreateOneLinkHttpTask.IResponseListener listener) =>
            listener.OnResponse("https://obvetix.onelink.example/invite?"
                + string.Join("&", _parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value))));
    }

    public static class CreateOneLinkHttpTask
    {
        public interface IResponseListener
        {
            void OnResponse(string oneLinkUrl);
            void OnResponseError(string error);
        }
    }
}

namespace Com.Appsflyer
{
    using Com.Appsflyer.Deeplink;

    public class AppsFlyerLib : Java.Lang.Object
    {
        IDeepLinkListener? _deepLinkListener;
        readonly List<string> _attributed = new();

        public static AppsFlyerLib Instance { get; } = new();

        public void SubscribeForDeepLink(IDeepLinkListener listener) => _deepLinkListener = listener;

        public void Start(Android.Content.Context? context)
        {
            if (context is Android.App.Application app && !app.LifecycleCallbacks.OfType<AppLinkWatcher>().Any())
                app.RegisterActivityLifecycleCallbacks(new AppLinkWatcher(this));
        }

        sealed class AppLinkWatcher : Java.Lang.Object, Android.App.Application.IActivityLifecycleCallbacks
        {
            readonly AppsFlyerLib _lib;
            Android.Content.Intent? _seen;
            public AppLinkWatcher(AppsFlyerLib lib) { _lib = lib; }

            public void OnActivityResumed(Android.App.Activity activity)
            {
                var intent = activity.Intent;
                if (intent == null || intent == _seen || intent.Data?.Scheme is not ("http" or "https")) return;
                _seen = intent;
                _lib.Resolve(intent.Data.ToString()!);
            }
        }

        public void PerformOnAppAttribution(Android.Content.Context? context, Java.Net.URI uri) => Resolve(uri.ToString());

        void Resolve(string link)
        {
            lock (_attributed) _attributed.Add(link);

            var clickEvent = new Org.Json.JSONObject().Put("link", link);
            var parsed = Android.Net.Uri.Parse(link);
            foreach (string name in parsed.QueryParameterNames)
                clickEvent.Put(name, parsed.GetQueryParameter(name) ?? "");

            var result = clickEvent.Has("deep_link_value")
                ? new DeepLinkResult(new DeepLink(clickEvent), DeepLinkResult.StatusEnum.Found)
                : new DeepLinkResult(null, DeepLinkResult.StatusEnum.NotFound);
            _deepLinkListener?.OnDeepLinking(result);
        }
    }
}

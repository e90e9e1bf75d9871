// Stands in for the Braze Android SDK binding (Com.Braze, not served): the calls the app makes are recorded in
// Braze.Recorded and nothing is sent; there is no Braze service on this device.
namespace Com.Braze
{
    using Android.Content;
    using Com.Braze.Models.Outgoing;

    // One recorded call: Kind is changeUser, logCustomEvent or requestImmediateDataFlush.
    public record BrazeCall(string Kind, string? UserId, string? Name, IReadOnlyDictionary<string, string>? Properties);

    public class Braze : Java.Lang.Object
    {
        static Braze? _instance;
        static readonly List<BrazeCall> RecordedCalls = new();

        Braze() { }

        /// <summary>The current user's id (ChangeUser), null while anonymous.</summary>
        public string? CurrentUserId { get; private set; }

        // Every call made on the Braze instance, oldest first.
        public static IReadOnlyList<BrazeCall> Recorded { get { lock (RecordedCalls) return RecordedCalls.ToList(); } }

        public static Braze GetInstance(Context? context) => _instance ??= new Braze();

        public void ChangeUser(string? userId)
        {
            CurrentUserId = userId;
            Record(new BrazeCall("changeUser", userId, null, null));
        }

        public void LogCustomEvent(string? eventName, BrazeProperties? properties = null)
            => Record(new BrazeCall("logCustomEvent", CurrentUserId, eventName, properties?.Properties));

        public void RequestImmediateDataFlush() => Record(new BrazeCall("requestImmediateDataFlush", CurrentUserId, null, null));

        static void Record(BrazeCall call) { lock (RecordedCalls) RecordedCalls.Add(call); }
    }
}

namespace Com.Braze.Models.Outgoing
{
    public class BrazeProperties : Java.Lang.Object
    {
        readonly Dictionary<string, string> _properties = new();
        public IReadOnlyDictionary<string, string> Properties => new Dictionary<string, string>(_properties);
        public BrazeProperties AddProperty(string key, string? value) { _properties[key] = value ?? ""; return this; }
    }
}

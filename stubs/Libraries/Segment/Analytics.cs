// Stand-in for Segment.Analytics.CSharp (not served): records each call in Analytics.Recorded and sends nothing.
using Segment.Analytics.Utilities;

namespace Segment.Analytics
{
    public class Configuration
    {
        public Configuration(string writeKey, int flushAt = 20, int flushInterval = 30, bool autoAddSegmentDestination = true, IStorageProvider? storageProvider = null)
        {
            WriteKey = writeKey;
            StorageProvider = storageProvider;
        }

        public string WriteKey { get; }

        public IStorageProvider? StorageProvider { get; }
    }

    // One recorded call: Kind is identify, alias, screen, track, flush or reset.
    public record AnalyticsCall(string Kind, string? UserId, string? Name, IReadOnlyDictionary<string, object>? Properties);

    public class Analytics
    {
        static readonly List<AnalyticsCall> RecordedCalls = new();

        string _anonymousId = Guid.NewGuid().ToString();
        string? _userId;

        public Analytics(Configuration configuration)
        {
            Configuration = configuration;
        }

        public Configuration Configuration { get; }

        // Every call made on any Analytics, oldest first.
        public static IReadOnlyList<AnalyticsCall> Recorded
        {
            get
            {
                lock (RecordedCalls)
                {
                    return RecordedCalls.ToList();
                }
            }
        }

        public string AnonymousId() => _anonymousId;

        public void Identify(string userId, Dictionary<string, object>? traits = null)
        {
            _userId = userId;
            Record("identify", null, traits);
        }

        public void Alias(string newId)
        {
            Record("alias", newId, null);
            _userId = newId;
        }

        public void Screen(string title, Dictionary<string, object>? properties = null) => Record("screen", title, properties);

        public void Track(string name, Dictionary<string, object>? properties = null) => Record("track", name, properties);

        public void Flush() => Record("flush", null, null);

        // Forgets the user and starts a new anonymous id, as after a logout.
        public void Reset()
        {
            Record("reset", null, null);
            _userId = null;
            _anonymousId = Guid.NewGuid().ToString();
        }

        void Record(string kind, string? name, Dictionary<string, object>? properties)
        {
            var call = new AnalyticsCall(kind, _userId ?? _anonymousId, name, properties is null ? null : new Dictionary<string, object>(properties));
            lock (RecordedCalls)
            {
                RecordedCalls.Add(call);
            }
        }
    }
}

namespace Segment.Analytics.Utilities
{
    // What the app's storage provider implements; the stand-in keeps nothing on disk, so it asks nothing of it.
    public interface IStorageProvider
    {
    }
}

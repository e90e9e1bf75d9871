// Stand-in for Segment.Analytics.CSharp (not served): sends nothing.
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

    public class Analytics
    {
        string _anonymousId = Guid.NewGuid().ToString();

        public Analytics(Configuration configuration)
        {
            Configuration = configuration;
        }

        public Configuration Configuration { get; }

        public string AnonymousId() => _anonymousId;

        public void Identify(string userId, Dictionary<string, object>? traits = null) { }

        public void Alias(string newId) { }

        public void Screen(string title, Dictionary<string, object>? properties = null) { }

        public void Track(string name, Dictionary<string, object>? properties = null) { }

        public void Flush() { }

        // Starts a new anonymous id, as after a logout.
        public void Reset() => _anonymousId = Guid.NewGuid().ToString();
    }
}

namespace Segment.Analytics.Utilities
{
    // What the app's storage provider implements; the stand-in keeps nothing on disk, so it asks nothing of it.
    public interface IStorageProvider
    {
    }
}

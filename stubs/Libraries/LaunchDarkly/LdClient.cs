// Stand-in for LaunchDarkly.ClientSdk (not served): the client. The flag values are read from flags.json
// beside the program (stubs/Libraries/flags.json: key -> JSON value); a flag that is absent there, or whose
// value is of another type, gives the caller's default, as LaunchDarkly does for an unknown flag.
using System.Text.Json.Nodes;
using LaunchDarkly.Sdk.Client.Interfaces;

namespace LaunchDarkly.Sdk.Client
{
    public sealed class LdClient : ILdClient
    {
        readonly Dictionary<string, LdValue> _flags;

        LdClient(Configuration configuration, Context context, Dictionary<string, LdValue> flags)
        {
            Configuration = configuration;
            Context = context;
            _flags = flags;
        }

        public Configuration Configuration { get; }

        public Context Context { get; private set; }

        public IFlagTracker FlagTracker { get; } = new FlagTrackerImpl();

        public static LdClient Init(Configuration config, Context initialContext, TimeSpan maxWaitTime)
        {
            var flags = new Dictionary<string, LdValue>();
            string path = Path.Combine(AppContext.BaseDirectory, "flags.json");
            if (File.Exists(path) && JsonNode.Parse(File.ReadAllText(path)) is JsonObject json)
            {
                foreach (KeyValuePair<string, JsonNode?> flag in json)
                {
                    flags[flag.Key] = LdValue.FromNode(flag.Value?.DeepClone());
                }
            }
            return new LdClient(config, initialContext, flags);
        }

        public bool BoolVariation(string key, bool defaultValue = false)
            => _flags.TryGetValue(key, out LdValue value) && value.Type == LdValueType.Bool ? value.AsBool : defaultValue;

        public int IntVariation(string key, int defaultValue = 0)
            => _flags.TryGetValue(key, out LdValue value) && value.Type == LdValueType.Number ? value.AsInt : defaultValue;

        public LdValue JsonVariation(string key, LdValue defaultValue)
            => _flags.TryGetValue(key, out LdValue value) ? value : defaultValue;

        public bool Identify(Context context, TimeSpan maxWaitTime)
        {
            Context = context;
            return true;
        }

        public void Dispose()
        {
        }

        sealed class FlagTrackerImpl : IFlagTracker
        {
            // The values in flags.json do not change while the app runs, so this never fires.
            public event EventHandler<FlagValueChangeEvent>? FlagValueChanged;
        }
    }
}

namespace LaunchDarkly.Sdk.Client.Interfaces
{
    public interface ILdClient : IDisposable
    {
        IFlagTracker FlagTracker { get; }

        bool BoolVariation(string key, bool defaultValue = false);

        int IntVariation(string key, int defaultValue = 0);

        LdValue JsonVariation(string key, LdValue defaultValue);

        bool Identify(Context context, TimeSpan maxWaitTime);
    }

    public interface IFlagTracker
    {
        event EventHandler<FlagValueChangeEvent> FlagValueChanged;
    }

    public readonly struct FlagValueChangeEvent
    {
        public string Key { get; }

        public LdValue NewValue { get; }
    }
}

// Stand-in for LaunchDarkly.ClientSdk (not served): the evaluation context (who the flags are asked for).
namespace LaunchDarkly.Sdk
{
    public readonly struct Context
    {
        internal Context(string key, IReadOnlyDictionary<string, long> attributes)
        {
            Key = key;
            Attributes = attributes;
        }

        public string Key { get; }

        internal IReadOnlyDictionary<string, long> Attributes { get; }

        public static ContextBuilder Builder(string key) => new(key);
    }

    public class ContextBuilder
    {
        readonly string _key;
        readonly Dictionary<string, long> _attributes = new();

        internal ContextBuilder(string key)
        {
            _key = key;
        }

        public ContextBuilder Set(string attributeName, long value)
        {
            _attributes[attributeName] = value;
            return this;
        }

        public Context Build() => new(_key, new Dictionary<string, long>(_attributes));
    }
}

// Stand-in for LaunchDarkly.ClientSdk (not served): the flag value type, a JSON value.
using System.Text.Json.Nodes;

namespace LaunchDarkly.Sdk
{
    public enum LdValueType
    {
        Null,
        Bool,
        Number,
        String,
        Array,
        Object
    }

    public readonly struct LdValue : IEquatable<LdValue>
    {
        readonly JsonNode? _node;

        LdValue(JsonNode? node)
        {
            _node = node;
        }

        public static LdValue Null => default;

        internal static LdValue FromNode(JsonNode? node) => new(node);

        public LdValueType Type => _node?.GetValueKind() switch
        {
            null or System.Text.Json.JsonValueKind.Null => LdValueType.Null,
            System.Text.Json.JsonValueKind.True or System.Text.Json.JsonValueKind.False => LdValueType.Bool,
            System.Text.Json.JsonValueKind.Number => LdValueType.Number,
            System.Text.Json.JsonValueKind.String => LdValueType.String,
            System.Text.Json.JsonValueKind.Array => LdValueType.Array,
            _ => LdValueType.Object
        };

        internal bool AsBool => _node!.GetValue<bool>();

        internal int AsInt => (int)_node!.GetValue<double>();

        // The value as JSON text ("null" for Null).
        public override string ToString() => _node?.ToJsonString() ?? "null";

        public bool Equals(LdValue other) => ToString() == other.ToString();

        public override bool Equals(object? obj) => obj is LdValue other && Equals(other);

        public override int GetHashCode() => ToString().GetHashCode();

        public static bool operator ==(LdValue a, LdValue b) => a.Equals(b);

        public static bool operator !=(LdValue a, LdValue b) => !a.Equals(b);
    }
}

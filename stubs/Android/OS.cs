// Stands in for Android.OS (Mono.Android): Bundle, the key-value map that intents and notifications carry.
namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object?> _values = new();

        public Bundle() { }
        public Bundle(Bundle? bundle) { if (bundle != null) PutAll(bundle); }

        public ICollection<string> KeySet() => _values.Keys.ToList();
        public bool ContainsKey(string key) => _values.ContainsKey(key);
        public object? Get(string key) => _values.TryGetValue(key, out var value) ? value : null;
        public void PutAll(Bundle bundle) { foreach (var kv in bundle._values) _values[kv.Key] = kv.Value; }
        public void PutString(string key, string? value) => _values[key] = value;
        public void PutInt(string key, int value) => _values[key] = value;
        public string? GetString(string key) => Get(key)?.ToString();
        public int GetInt(string key, int defaultValue = 0) => Get(key) switch
        {
            int i => i,
            string s when int.TryParse(s, out int parsed) => parsed,
            _ => defaultValue
        };
    }
}

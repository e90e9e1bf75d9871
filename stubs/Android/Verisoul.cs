// Stands in for Verisoul's device check (the page its service serves to the app's web view at the app config's
// VerisoulWebviewUri): each load starts a session with a fresh id, which the page's script hands to the app's
// bridge (jsBridge.verisoulHandler) as {"session_id": "..."}.
namespace Android.Webkit
{
    public static class VerisoulService
    {
        /// <summary>The host the service's page is served from (the seed's VerisoulWebviewUri).</summary>
        const string Host = "verisoul.example";

        /// <summary>The ids of the sessions the page started, oldest first.</summary>
        public static List<string> Sessions { get; } = new();

        /// <summary>The service's page for a load of the address (null for another host), with a new session's id.</summary>
        internal static string? Page(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || uri.Host != Host) return null;
            var id = Guid.NewGuid().ToString();
            lock (Sessions) Sessions.Add(id);
            return $"<html><body><script>jsBridge.verisoulHandler(JSON.stringify({{ session_id: \"{id}\" }}));</script></body></html>";
        }
    }
}

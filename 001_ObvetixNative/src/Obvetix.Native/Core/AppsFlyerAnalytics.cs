using Obvetix.Native.Core.Interfaces;

namespace Obvetix.Native.Core
{
    /// <summary>
    /// Keeps the AppsFlyer attribution events tracked, with their member.
    /// </summary>
    public class AppsFlyerAnalytics : BaseClass, IAppsFlyerAnalytics
    {
        private readonly List<(string UserId, string Name, Dictionary<string, object> Properties)> _tracked = new();

        public AppsFlyerAnalytics() : base(nameof(AppsFlyerAnalytics))
        {
        }

        public string UserId { get; set; }

        /// <summary>
        /// The events and screens tracked so far, in order (screens under "screen:NAME").
        /// </summary>
        public IReadOnlyList<(string UserId, string Name, Dictionary<string, object> Properties)> Tracked
        {
            get { lock (_tracked) return _tracked.ToList(); }
        }

        public void TrackEvent(string eventName, Dictionary<string, object> properties)
        {
            ExecuteMethod(nameof(TrackEvent), () => Record(eventName, properties));
        }

        public void TrackScreenView(string screen, Dictionary<string, object> properties)
        {
            ExecuteMethod(nameof(TrackScreenView), () => Record("screen:" + screen, properties));
        }

        private void Record(string name, Dictionary<string, object> properties)
        {
            lock (_tracked)
            {
                _tracked.Add((UserId, name, properties == null ? new Dictionary<string, object>() : new Dictionary<string, object>(properties)));
            }
        }
    }
}

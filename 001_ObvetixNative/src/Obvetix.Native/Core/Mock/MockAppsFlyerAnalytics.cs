/*
 * No-op IAppsFlyerAnalytics. UserId is a plain stored property, and both tracking calls discard
 * their event names and properties.
 */
using System.Collections.Generic;
using Obvetix.Native.Core.Interfaces;

namespace Obvetix.Native.Core.Mock
{
    public class MockAppsFlyerAnalytics : IAppsFlyerAnalytics
    {
        public string UserId { get; set; }

        public void TrackEvent(string eventName, Dictionary<string, object> properties)
        {
        }

        public void TrackScreenView(string screen, Dictionary<string, object> properties)
        {
        }
    }
}

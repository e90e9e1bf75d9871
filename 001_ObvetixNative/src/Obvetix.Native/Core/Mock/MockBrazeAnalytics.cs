/*
 * No-op IObvetixBrazeAnalytics. Changing the user, logging events and flushing all have empty
 * bodies, so nothing is kept.
 */
using System.Collections.Generic;
using Obvetix.Native.Core.Interfaces;

namespace Obvetix.Native.Core.Mock
{
    public class MockBrazeAnalytics : IObvetixBrazeAnalytics
    {
        public void ChangeUser(string userId)
        {
        }

        public void LogCustomEvent(string eventName, Dictionary<string, object> values = null)
        {
        }

        public void Flush()
        {
        }
    }
}

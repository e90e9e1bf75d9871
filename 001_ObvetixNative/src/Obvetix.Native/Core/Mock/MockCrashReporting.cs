/*
 * Inert IObvetixCrashReporting. Initialization, user id and error tracking do nothing. Callers are
 * always told no crash happened in the last session.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Data.Models;

namespace Obvetix.Native.Core.Mock
{
    public class MockCrashReporting : IObvetixCrashReporting
    {
        public void Initialize()
        {
        }

        public void SetUserID(string userID)
        {
        }

        public Task<bool> DidCrashInLastSessionAsync()
        {
            return Task.FromResult(false);
        }

        public Task<CrashReport> GetLastSessionCrashReportAsync()
        {
            // Completes with a null report, so callers must check for null before reading it.
            return Task.FromResult((CrashReport)null);
        }

        public void TrackError(Exception ex, Dictionary<string, string> properties = null)
        {
        }
    }
}

/*
 * Implements ILogger for errors: the exception is passed with its source to FormatException, then
 * sent with optional properties to the crash-reporting service taken from ServiceHelper.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Interfaces;
using System.Runtime.CompilerServices;

namespace Obvetix.Native.Core
{
    public class Logger : ILogger
    {
        public Logger()
        {

        }

        public void LogDebug(string message, [CallerMemberName] string caller = null)
        {
        }

        public void LogError(string source, Exception ex, Dictionary<string, string> properties = null)
        {
            ex.FormatException(source);
            // The null-conditional call means no report is sent when no crash-reporting service
            // resolves.
            ServiceHelper.GetService<IObvetixCrashReporting>()?.TrackError(ex, properties);
        }
    }
}

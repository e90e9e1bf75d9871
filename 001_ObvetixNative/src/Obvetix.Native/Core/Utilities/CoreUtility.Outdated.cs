using System.Net;
using Suzy.SDK.Exceptions;

namespace Obvetix.Native.Core.Utilities
{
    public static partial class CoreUtility
    {
        /// <summary>
        /// Whether the backend refused the call because this version of the app is too old
        /// (HTTP 426 Upgrade Required), with the backend's message.
        /// </summary>
        public static (bool IsAppOutOfDate, string Message) IsOutdated(this Exception ex)
        {
            if (ex?.FirstNonAggregateOrInnerException() is EndpointException endpointException &&
                endpointException.StatusCode == HttpStatusCode.UpgradeRequired)
            {
                return (true, endpointException.Message);
            }

            return (false, string.Empty);
        }

        /// <summary>
        /// Acts on the exceptions the whole app answers the same way: a backend that no longer accepts
        /// this version of the app ends the session as outdated.
        /// </summary>
        public static void HandleException(this Exception ex)
        {
            var (isAppOutOfDate, message) = ex.IsOutdated();
            if (isAppOutOfDate)
                API.Application.Outdated(message);
        }
    }
}

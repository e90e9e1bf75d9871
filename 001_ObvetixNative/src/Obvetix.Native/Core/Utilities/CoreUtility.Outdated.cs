using System.Net;
using Suzy.SDK.Exceptions;

namespace Obvetix.Native.Core.Utilities
{
    public static partial class CoreUtility
    {
        /// <summary>
        /// Gets a value indicating whether the backend refused this app version (HTTP 426).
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
        /// Handles the exceptions common to the whole app.
        /// </summary>
        public static void HandleException(this Exception ex)
        {
            var (isAppOutOfDate, message) = ex.IsOutdated();
            if (isAppOutOfDate)
                API.Application.Outdated(message);
        }
    }
}

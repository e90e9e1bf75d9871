/*
 * Tracks whether the device has Internet access through the MAUI Connectivity API, and sends a
 * NetworkConnectionChangedMessage only when that yes/no state flips. The change handler checks
 * each event against a cached flag, and the notifier updates the flag whenever it sends. It also
 * maps exceptions to a status code.
 */
using System;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.MessageData;
using Microsoft.Maui.Networking;
using Suzy.SDK.Exceptions;

namespace Obvetix.Native.Core.Protocols
{
    public class NetworkProtocol : BaseProtocol, INetworkProtocol
    {
        #region Constructor
        public NetworkProtocol(): base("NetworkProtocol")
        {
            // Removing before adding keeps a second registration by this instance from running the
            // handler twice for each change on this static event.
            Connectivity.ConnectivityChanged -= OnConnectivityChanged;
            Connectivity.ConnectivityChanged += OnConnectivityChanged;

            // The flag is seeded without sending a message, so the first event notifies only if it
            // differs from the state at construction.
            _hasInternetConnection = IsConnectedToInternet();
        }
        #endregion

        private bool _hasInternetConnection { get; set; }

        public bool IsConnectedToInternet()
        {
            NetworkAccess networkAccess = Connectivity.NetworkAccess;
            return networkAccess == NetworkAccess.Internet;
        }

        private void OnConnectivityChanged(object sender, ConnectivityChangedEventArgs args)
        {
            ExecuteMethod(nameof(OnConnectivityChanged), () =>
            {
                // Only a flip between Internet and some other access level notifies. For example,
                // a move from Local to ConstrainedInternet while the flag is false sends nothing.
                if ((args.NetworkAccess != NetworkAccess.Internet && _hasInternetConnection) ||
                (args.NetworkAccess == NetworkAccess.Internet && !_hasInternetConnection))
                {
                    NotifyConnectivityChangedListeners(args.NetworkAccess);
                }
            });
        }

        public void NotifyConnectivityChangedListeners(NetworkAccess networkAccess)
        {
            ExecuteMethodOrSkip(nameof(NotifyConnectivityChangedListeners), () =>
            {
                switch (networkAccess)
                {
                    case NetworkAccess.Internet:
                        _hasInternetConnection = true;
                        Messaging.Send(new NetworkConnectionChangedMessage { IsConnected = true });
                        break;
                    // Every non-Internet value, Unknown included, counts as disconnected.
                    default:
                        _hasInternetConnection = false;
                        Messaging.Send(new NetworkConnectionChangedMessage { IsConnected = false });
                        break;
                }
            });
        }

        public int? GetExceptionStatusCode(Exception ex)
        {
            return ExecuteFunction(nameof(GetExceptionStatusCode), () =>
            {
                int? errorStatusCode = null;
                // Wrapper exceptions are unwrapped first. Anything that is not an
                // EndpointException yields null.
                var endpointException = ex.FirstNonAggregateOrInnerException() as EndpointException;
                if (endpointException is not null)
                {
                    int? statusCode = (int?)endpointException.StatusCode;
                    // A timeout is checked first and reported as 0, whatever StatusCode holds.
                    if (endpointException is EndpointTimeoutException)
                    {
                        errorStatusCode = 0;
                    }
                    else if ((statusCode >= 500 && statusCode < 600) || statusCode == 404)
                    {
                        // Only 5xx codes and 404 pass through. A 503 returns 503, a 400 returns
                        // null, and a null StatusCode fails both comparisons and returns null.
                        errorStatusCode = statusCode;
                    }
                }
                return errorStatusCode;
            });
        }
    }
}

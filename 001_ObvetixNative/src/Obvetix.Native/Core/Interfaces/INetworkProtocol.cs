/*
 * Connectivity check, listener notification with a NetworkAccess value, and a nullable status code
 * read from exceptions.
 */
using System;
using Microsoft.Maui.Networking;

namespace Obvetix.Native.Core.Interfaces;

public interface INetworkProtocol
{
    bool IsConnectedToInternet();

    void NotifyConnectivityChangedListeners(NetworkAccess networkAccess);

    int? GetExceptionStatusCode(Exception ex);
}

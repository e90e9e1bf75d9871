/*
 * Holds the current deep link result, its mission error state and the current route. It exposes
 * route registration, deferred-result processing, direct processing of a DeepLinkResult and a data
 * reset. DeepLinkMissionErrorCode is nullable, so having no code is a representable state.
 */
using System.Threading.Tasks;
using Obvetix.Native.Data.Models;
using Obvetix.Native.Data.Models.DeepLinkRoutes;
using Obvetix.Native.Shared;

namespace Obvetix.Native.Core.Interfaces;

public interface IDeepLinkManager
{
    DeepLinkResult DeepLinkResult { get; set; }

    bool HasDeepLinkMissionError { get; set; }

    RespondProtocolErrorCodes? DeepLinkMissionErrorCode { get; set; }

    bool HasDeferredProcessing { get; }

    DeepLinkRoute CurrentRoute { get; }

    bool IsMissionDeeplink { get; }

    void RegisterAllRoutes();

    Task ProcessDeferredDeeplinkResultIfNecessaryAsync();

    Task ProcessDeepLinkAsync(DeepLinkResult deepLinkResult);

    void SetDeferredRouteDataIfNecessary();

    void ResetDeeplinkData();
}

using System.Net.Http;

namespace Obvetix.Native.Platforms.Android.Core
{
    /// <summary>
    /// The HTTP handler the app gives the feature flag client on Android: the platform's own network stack,
    /// here the runtime's.
    /// </summary>
    public class ObvetixAndroidMessageHandler : HttpClientHandler
    {
    }
}

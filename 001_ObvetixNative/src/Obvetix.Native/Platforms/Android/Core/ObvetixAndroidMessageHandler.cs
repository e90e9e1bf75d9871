using System.Net.Http;

namespace Obvetix.Native.Platforms.Android.Core
{
    /// <summary>
    /// The HTTP handler of the feature flag client on Android.
    /// </summary>
    public class ObvetixAndroidMessageHandler : HttpClientHandler
    {
    }
}

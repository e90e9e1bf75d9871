// Stand-in for Sentry.Maui (not served): UseSentry starts the served Sentry SDK with the app's options; the
// options' transport records what would be sent and sends nothing (see SentryMauiOptions).
using Sentry;
using Sentry.Maui;

namespace Microsoft.Maui.Hosting
{
    public static class SentryMauiAppBuilderExtensions
    {
        public static MauiAppBuilder UseSentry(this MauiAppBuilder builder, Action<SentryMauiOptions> configureOptions)
        {
            var options = new SentryMauiOptions();
            configureOptions(options);
            SentrySdk.Init(options);
            return builder;
        }
    }
}

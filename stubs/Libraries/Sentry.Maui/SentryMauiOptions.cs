// Stand-in for Sentry.Maui (not served), over the served Sentry 7.0.1: the options the app sets in UseSentry.
// The transport sends nothing.
using Sentry.Extensibility;
using Sentry.Protocol.Envelopes;

namespace Sentry.Maui
{
    public class SentryMauiOptions : SentryOptions
    {
        public SentryMauiOptions()
        {
            Transport = new NoTransport();
        }

        sealed class NoTransport : ITransport
        {
            public Task SendEnvelopeAsync(Envelope envelope, CancellationToken cancellationToken = default) => Task.CompletedTask;
        }
    }
}

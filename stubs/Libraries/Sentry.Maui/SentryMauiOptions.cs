// Stand-in for Sentry.Maui (not served), over the served Sentry 7.0.1: the options the app sets in UseSentry.
// The transport records each envelope Sentry would send (Recorded) and sends nothing.
using Sentry.Extensibility;
using Sentry.Protocol.Envelopes;

namespace Sentry.Maui
{
    public class SentryMauiOptions : SentryOptions
    {
        public SentryMauiOptions()
        {
            Transport = new RecordingTransport();
        }

        // Every envelope (event, session...) handed to the transport, oldest first.
        public static IReadOnlyList<Envelope> Recorded
        {
            get
            {
                lock (RecordingTransport.Envelopes)
                {
                    return RecordingTransport.Envelopes.ToList();
                }
            }
        }

        sealed class RecordingTransport : ITransport
        {
            public static readonly List<Envelope> Envelopes = new();

            public Task SendEnvelopeAsync(Envelope envelope, CancellationToken cancellationToken = default)
            {
                lock (Envelopes)
                {
                    Envelopes.Add(envelope);
                }
                return Task.CompletedTask;
            }
        }
    }
}

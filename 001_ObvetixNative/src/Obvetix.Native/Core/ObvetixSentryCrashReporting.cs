using Newtonsoft.Json;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Data.Models;
using Sentry;

namespace Obvetix.Native.Core
{
    /// <summary>
    /// Crash reporting through Sentry.
    /// </summary>
    public class ObvetixSentryCrashReporting : BaseClass, IObvetixCrashReporting
    {
        public const string LAST_CRASH_KEY = "crash_reporting_last_crash";

        private readonly DateTimeOffset _appStartTime = DateTimeOffset.UtcNow;
        private CrashReport _lastSessionCrash;
        private bool _initialized;

        public ObvetixSentryCrashReporting() : base(nameof(ObvetixSentryCrashReporting))
        {
        }

        public void Initialize()
        {
            ExecuteMethod(nameof(Initialize), () =>
            {
                if (_initialized)
                    return;
                _initialized = true;

                // The crash kept by the previous session is this session's "last session crash".
                var stored = Preferences.Default.Get<string>(LAST_CRASH_KEY, null);
                if (!string.IsNullOrEmpty(stored))
                {
                    _lastSessionCrash = JsonConvert.DeserializeObject<CrashReport>(stored);
                    Preferences.Default.Remove(LAST_CRASH_KEY);
                }

                AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
                {
                    if (args.ExceptionObject is Exception ex)
                        KeepCrash(ex);
                };
            });
        }

        public void SetUserID(string userID)
        {
            ExecuteMethod(nameof(SetUserID), () =>
            {
                SentrySdk.ConfigureScope(scope => scope.User = new SentryUser { Id = userID });
            });
        }

        public Task<bool> DidCrashInLastSessionAsync() => Task.FromResult(_lastSessionCrash != null);

        public Task<CrashReport> GetLastSessionCrashReportAsync() => Task.FromResult(_lastSessionCrash);

        public void TrackError(Exception ex, Dictionary<string, string> properties = null)
        {
            ExecuteMethod(nameof(TrackError), () =>
            {
                SentrySdk.CaptureException(ex, scope =>
                {
                    foreach (var property in properties ?? new Dictionary<string, string>())
                        scope.SetTag(property.Key, property.Value ?? string.Empty);
                });
            });
        }

        private void KeepCrash(Exception ex)
        {
            var eventId = SentrySdk.CaptureException(ex);
            var report = new CrashReport
            {
                CrashID = eventId.ToString(),
                AppStartTime = _appStartTime,
                AppErrorTime = DateTimeOffset.UtcNow,
                StackTrace = ex.ToString()
            };
            Preferences.Default.Set(LAST_CRASH_KEY, JsonConvert.SerializeObject(report));
        }
    }
}

using System.Runtime.CompilerServices;
using Controls.UserDialogs.Maui;
using Mopups.Interfaces;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.Utilities;

namespace Obvetix.Native.Core
{
    /// <summary>
    /// Base class of the view models, protocols and services.
    /// </summary>
    public abstract class BaseClass : PropertyClass
    {
        private readonly HashSet<string> _runningMethods = new HashSet<string>();

        protected BaseClass()
        {
        }

        protected BaseClass(string trackPrefix)
        {
            TrackPrefix = trackPrefix;
        }

        /// <summary>
        /// Gets or sets the prefix of the track names.
        /// </summary>
        public string TrackPrefix { get; set; }

        #region Services

        public IObvetixAPI API => global::Obvetix.Native.Core.API.Current;

        public IObvetixLanguage Language => global::Obvetix.Native.Core.API.Language;

        public ILogger Logger => global::Obvetix.Native.Core.API.Logger;

        public IUserDialogs Dialogs => global::Obvetix.Native.Core.API.Dialogs;

        public IObvetixSegmentAnalytics SegmentAnalytics => global::Obvetix.Native.Core.API.SegmentAnalytics;

        public IViewPlatform ViewPlatform => global::Obvetix.Native.Core.API.ViewPlatform;

        public IObvetixAppRating AppRating => global::Obvetix.Native.Core.API.AppRating;

        public IPopupNavigation PopupNavigation => global::Obvetix.Native.Core.API.PopupNavigation;

        #endregion

        #region Execute

        public void ExecuteMethod(string method, Action action, Action<Exception>? onError = null, bool rethrow = false)
        {
            CoreUtility.ExecuteMethod(GetTrackName(method), action, rethrow, onError);
        }

        public void ExecuteMethod(Action action, string? currentPlacement = null, bool measure = false, [CallerMemberName] string method = "")
        {
            CoreUtility.ExecuteMethod(GetTrackName(method, currentPlacement), action, measure: measure);
        }

        public T ExecuteFunction<T>(string method, Func<T> function, Action<Exception>? onError = null, bool rethrow = false, T defaultReturn = default)
        {
            return CoreUtility.ExecuteFunction(GetTrackName(method), function, rethrow, onError, defaultReturn);
        }

        public T ExecuteFunction<T>(Func<T> function, string? currentPlacement = null, bool measure = false, [CallerMemberName] string method = "")
        {
            return CoreUtility.ExecuteFunction(GetTrackName(method, currentPlacement), function, measure: measure);
        }

        /// <summary>
        /// Executes a function that returns language sections.
        /// </summary>
        public List<I18NTokenSection> ExecuteFunction(string method, Func<List<I18NTokenSection>> function, Action<Exception>? onError = null, bool rethrow = false, List<I18NTokenSection> defaultReturn = null) =>
            ExecuteFunction<List<I18NTokenSection>>(method, function, onError, rethrow, defaultReturn);

        public List<I18NTokenSection> ExecuteFunction(Func<List<I18NTokenSection>> function, string? currentPlacement = null, bool measure = false, [CallerMemberName] string method = "") =>
            ExecuteFunction<List<I18NTokenSection>>(function, currentPlacement, measure, method);

        public Task ExecuteMethodAsync(string method, Func<Task> action, Action<Exception>? onError = null, bool rethrow = false, bool forceSynchronous = false, bool showLoadingHud = false)
        {
            if (forceSynchronous)
            {
                ExecuteMethod(method, () => WithLoadingHud(action, showLoadingHud).GetAwaiter().GetResult(), onError, rethrow);
                return Task.CompletedTask;
            }

            return CoreUtility.ExecuteMethodAsync(GetTrackName(method), () => WithLoadingHud(action, showLoadingHud), rethrow, onError);
        }

        public Task ExecuteMethodAsync(Func<Task> action, string? currentPlacement = null, bool measure = false, [CallerMemberName] string method = "")
        {
            return CoreUtility.ExecuteMethodAsync(GetTrackName(method, currentPlacement), action, measure: measure);
        }

        public Task<T> ExecuteFunctionAsync<T>(string method, Func<Task<T>> function, Action<Exception>? onError = null, bool rethrow = false, T defaultReturn = default, bool showLoadingHud = false)
        {
            return CoreUtility.ExecuteFunctionAsync(GetTrackName(method), async () =>
            {
                T result = default;
                await WithLoadingHud(async () => result = await function(), showLoadingHud);
                return result;
            }, rethrow, onError, defaultReturn);
        }

        public Task<T> ExecuteFunctionAsync<T>(Func<Task<T>> function, string? currentPlacement = null, bool measure = false, [CallerMemberName] string method = "")
        {
            return CoreUtility.ExecuteFunctionAsync(GetTrackName(method, currentPlacement), function, measure: measure);
        }

        /// <summary>
        /// Runs the method unless a call of the same method is still running on this instance.
        /// </summary>
        public void ExecuteMethodOrSkip(string method, Action action)
        {
            if (!TryStart(method))
                return;

            try
            {
                ExecuteMethod(method, action);
            }
            finally
            {
                End(method);
            }
        }

        /// <summary>
        /// Runs the method unless a call of the same method is still running on this instance.
        /// </summary>
        public async Task ExecuteMethodOrSkipAsync(string method, Func<Task> action)
        {
            if (!TryStart(method))
                return;

            try
            {
                await ExecuteMethodAsync(method, action);
            }
            finally
            {
                End(method);
            }
        }

        public void ExecuteBeginMethodOnUI(string method, Action action)
        {
            CoreUtility.ExecuteBeginMethodOnUI(GetTrackName(method), action);
        }

        public Task ExecuteMethodOnUIAsync(string method, Func<Task> action, Action<Exception>? onError = null, bool rethrow = false)
        {
            return CoreUtility.ExecuteMethodOnUIAsync(GetTrackName(method), action, rethrow, onError);
        }

        public Task ExecuteMethodOnUIOrSkipAsync(string method, Func<Task> action)
        {
            return MainThread.InvokeOnMainThreadAsync(() => ExecuteMethodOrSkipAsync(method, action));
        }

        public void BeginInvokeOnMainThread(Action action)
        {
            MainThread.BeginInvokeOnMainThread(action);
        }

        #endregion

        /// <summary>
        /// Logs the exception under "TrackPrefix.method".
        /// </summary>
        public void LogError(Exception ex, [CallerMemberName] string method = "")
        {
            Logger?.LogError(GetTrackName(method), ex);
        }

        private string GetTrackName(string method, string? currentPlacement = null)
        {
            string name = string.IsNullOrEmpty(TrackPrefix) ? method : $"{TrackPrefix}.{method}";
            return string.IsNullOrEmpty(currentPlacement) ? name : $"{name}.{currentPlacement}";
        }

        private async Task WithLoadingHud(Func<Task> action, bool showLoadingHud)
        {
            if (!showLoadingHud)
            {
                await action();
                return;
            }

            Dialogs.ShowLoading();
            try
            {
                await action();
            }
            finally
            {
                Dialogs.HideHud();
            }
        }

        private bool TryStart(string method)
        {
            lock (_runningMethods)
                return _runningMethods.Add(method);
        }

        private void End(string method)
        {
            lock (_runningMethods)
                _runningMethods.Remove(method);
        }
    }
}

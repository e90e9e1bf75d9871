using System.Runtime.CompilerServices;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.Utilities;

namespace Obvetix.Native.Core.Elements
{
    /// <summary>
    /// Base class of the app's views.
    /// </summary>
    public abstract class BaseContentView : ContentView
    {
        private readonly HashSet<string> _runningMethods = new HashSet<string>();

        protected BaseContentView() : this(null)
        {
        }

        protected BaseContentView(string trackPrefix)
        {
            TrackPrefix = trackPrefix ?? GetType().Name;
            Loaded += (_, _) => ExecuteMethod(nameof(OnAppearing), OnAppearing);
            Unloaded += (_, _) => ExecuteMethod(nameof(OnDisappearing), OnDisappearing);
        }

        public string TrackPrefix { get; set; }

        public IObvetixAPI API => global::Obvetix.Native.Core.API.Current;

        /// <summary>
        /// Called when the view is put on the screen.
        /// </summary>
        protected virtual void OnAppearing()
        {
        }

        /// <summary>
        /// Called when the view is taken off the screen.
        /// </summary>
        protected virtual void OnDisappearing()
        {
        }

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Logs a trace of the view's behaviour under its track prefix.
        /// </summary>
        protected void LogTrace(string message)
        {
            API.Logger.LogDebug(message, TrackPrefix);
        }

        #region Execute

        public void ExecuteMethod(string method, Action executable, Action<Exception>? onError = null, bool rethrow = false) =>
            CoreUtility.ExecuteMethod(TrackName(method), executable, rethrow, onError);

        public void ExecuteMethod(Action action, [CallerMemberName] string method = "") =>
            CoreUtility.ExecuteMethod(TrackName(method), action);

        public T ExecuteFunction<T>(string method, Func<T> function, Action<Exception>? onError = null, bool rethrow = false) =>
            CoreUtility.ExecuteFunction(TrackName(method), function, rethrow, onError);

        public T ExecuteFunction<T>(Func<T> function, [CallerMemberName] string method = "") =>
            CoreUtility.ExecuteFunction(TrackName(method), function);

        public Task ExecuteMethodAsync(string method, Func<Task> action, Action<Exception>? onError = null, bool rethrow = false, bool forceSynchronous = false)
        {
            if (!forceSynchronous)
                return CoreUtility.ExecuteMethodAsync(TrackName(method), action, rethrow, onError);

            CoreUtility.ExecuteMethod(TrackName(method), () => action().GetAwaiter().GetResult(), rethrow, onError);
            return Task.CompletedTask;
        }

        public Task ExecuteMethodAsync(Func<Task> action, [CallerMemberName] string method = "") =>
            CoreUtility.ExecuteMethodAsync(TrackName(method), action);

        public void ExecuteMethodOnMainThread(string method, Action action, Action<Exception>? onError = null) =>
            MainThread.BeginInvokeOnMainThread(() => CoreUtility.ExecuteMethod(TrackName(method), action, onError: onError));

        public Task ExecuteMethodOnMainThreadAsync(string method, Func<Task> action, Action<Exception>? onError = null) =>
            MainThread.InvokeOnMainThreadAsync(() => CoreUtility.ExecuteMethodAsync(TrackName(method), action, onError: onError));

        /// <summary>
        /// Runs the method on the main thread unless a call of it is still running.
        /// </summary>
        public void ExecuteMethodOnMainThreadOrSkip(string method, Action action)
        {
            lock (_runningMethods)
            {
                if (!_runningMethods.Add(method))
                    return;
            }

            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    CoreUtility.ExecuteMethod(TrackName(method), action);
                }
                finally
                {
                    lock (_runningMethods)
                        _runningMethods.Remove(method);
                }
            });
        }

        private string TrackName(string method) => string.IsNullOrEmpty(TrackPrefix) ? method : $"{TrackPrefix}.{method}";

        #endregion
    }
}

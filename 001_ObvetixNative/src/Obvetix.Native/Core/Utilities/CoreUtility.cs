using System.Diagnostics;
using Obvetix.Native.Core.Interfaces;

namespace Obvetix.Native.Core.Utilities
{
    /// <summary>
    /// Runs code and logs its exceptions instead of throwing them.
    /// </summary>
    public static partial class CoreUtility
    {
        public static ILogger Logger => ServiceHelper.GetService<ILogger>();

        public static void ExecuteMethod(string method, Action action, bool rethrow = false, Action<Exception>? onError = null, bool measure = false)
        {
            var watch = measure ? Stopwatch.StartNew() : null;
            try
            {
                action();
            }
            catch (Exception ex)
            {
                HandleError(method, ex, onError);
                if (rethrow)
                    throw;
            }
            finally
            {
                LogDuration(method, watch);
            }
        }

        public static T ExecuteFunction<T>(string method, Func<T> function, bool rethrow = false, Action<Exception>? onError = null, T defaultReturn = default, bool measure = false)
        {
            var watch = measure ? Stopwatch.StartNew() : null;
            try
            {
                return function();
            }
            catch (Exception ex)
            {
                HandleError(method, ex, onError);
                if (rethrow)
                    throw;
                return defaultReturn;
            }
            finally
            {
                LogDuration(method, watch);
            }
        }

        public static async Task ExecuteMethodAsync(string method, Func<Task> action, bool rethrow = false, Action<Exception>? onError = null, bool measure = false)
        {
            var watch = measure ? Stopwatch.StartNew() : null;
            try
            {
                await action();
            }
            catch (Exception ex)
            {
                HandleError(method, ex, onError);
                if (rethrow)
                    throw;
            }
            finally
            {
                LogDuration(method, watch);
            }
        }

        public static async Task<T> ExecuteFunctionAsync<T>(string method, Func<Task<T>> function, bool rethrow = false, Action<Exception>? onError = null, T defaultReturn = default, bool measure = false)
        {
            var watch = measure ? Stopwatch.StartNew() : null;
            try
            {
                return await function();
            }
            catch (Exception ex)
            {
                HandleError(method, ex, onError);
                if (rethrow)
                    throw;
                return defaultReturn;
            }
            finally
            {
                LogDuration(method, watch);
            }
        }

        /// <summary>
        /// Queues the method on the main thread and returns at once.
        /// </summary>
        public static void ExecuteBeginMethodOnUI(string method, Action action)
        {
            MainThread.BeginInvokeOnMainThread(() => ExecuteMethod(method, action));
        }

        /// <summary>
        /// Runs the method on the main thread; the task ends when it has run.
        /// </summary>
        public static Task ExecuteMethodOnUIAsync(string method, Func<Task> action, bool rethrow = false, Action<Exception>? onError = null)
        {
            return MainThread.InvokeOnMainThreadAsync(() => ExecuteMethodAsync(method, action, rethrow, onError));
        }

        private static void HandleError(string method, Exception ex, Action<Exception>? onError)
        {
            Logger?.LogError(method, ex);
            onError?.Invoke(ex);
        }

        private static void LogDuration(string method, Stopwatch? watch)
        {
            if (watch != null)
                Logger?.LogDebug($"{method} took {watch.ElapsedMilliseconds} ms", method);
        }

        /// <summary>
        /// The number of items of a list of any kind (an item source).
        /// </summary>
        public static int EnumberableCount(this System.Collections.IEnumerable source)
        {
            return source?.Cast<object>().Count() ?? 0;
        }
    }
}

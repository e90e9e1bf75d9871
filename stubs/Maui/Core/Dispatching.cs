// Stands in for Microsoft.Maui.Dispatching and Essentials' MainThread: one main thread (run by the TextDevice)
// with a SynchronizationContext; dispatchers and timers post their work to it. With no device running,
// the calling thread counts as the main thread and work runs at once.
using System.Collections.Concurrent;

namespace Microsoft.Maui.Dispatching
{
    public interface IDispatcher
    {
        IDispatcherTimer CreateTimer();
    }

    public interface IDispatcherTimer
    {
        TimeSpan Interval { get; set; }
        bool IsRepeating { get; set; }
        bool IsRunning { get; }
        event EventHandler Tick;
        void Start();
        void Stop();
    }

    /// <summary>The app's main thread: a queue of work run one item at a time, and a way to wait until it is idle.</summary>
    public sealed class MainLoop : SynchronizationContext, IDisposable
    {
        readonly BlockingCollection<(SendOrPostCallback d, object? state)> _queue = new();
        readonly Thread _thread;
        int _busy;
        long _lastWork = Environment.TickCount64;
        public static MainLoop? Current { get; private set; }
        public event Action<Exception>? UnhandledException;

        public MainLoop()
        {
            _thread = new Thread(Run) { IsBackground = true, Name = "main" };
            Current = this;
            _thread.Start();
        }

        public bool IsMainThread => Thread.CurrentThread == _thread;

        void Run()
        {
            SetSynchronizationContext(this);
            foreach (var (d, state) in _queue.GetConsumingEnumerable())
            {
                Interlocked.Exchange(ref _busy, 1);
                try { d(state); }
                catch (Exception ex) { UnhandledException?.Invoke(ex); }
                finally { Interlocked.Exchange(ref _lastWork, Environment.TickCount64); Interlocked.Exchange(ref _busy, 0); }
            }
        }

        public override void Post(SendOrPostCallback d, object? state)
        {
            if (_queue.IsAddingCompleted) return;
            Interlocked.Exchange(ref _lastWork, Environment.TickCount64);
            _queue.Add((d, state));
        }

        public override void Send(SendOrPostCallback d, object? state)
        {
            if (IsMainThread) { d(state); return; }
            Invoke(() => d(state));
        }

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs the action on the main thread and waits for it (its exception comes back to the caller).</summary>
        public void Invoke(Action action)
        {
            if (IsMainThread) { action(); return; }
            Exception? error = null;
            using var done = new ManualResetEventSlim();
            Post(_ => { try { action(); } catch (Exception ex) { error = ex; } finally { done.Set(); } }, null);
            done.Wait();
            if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Waits until the queue is empty and no work has run for the settle time (or the limit passes).</summary>
        public bool WaitIdle(TimeSpan settle, TimeSpan limit)
        {
            var end = Environment.TickCount64 + (long)limit.TotalMilliseconds;
            while (Environment.TickCount64 < end)
            {
                if (_queue.Count == 0 && Volatile.Read(ref _busy) == 0 && Environment.TickCount64 - Interlocked.Read(ref _lastWork) >= settle.TotalMilliseconds)
                    return true;
                Thread.Sleep(5);
            }
            return false;
        }

        public void Dispose()
        {
            _queue.CompleteAdding();
            if (!IsMainThread) _thread.Join(1000);
            if (Current == this) Current = null;
        }
    }

    public sealed class Dispatcher : IDispatcher
    {
        public static IDispatcher Main { get; } = new Dispatcher();
        public static IDispatcher? GetForCurrentThread() => Main;
        public IDispatcherTimer CreateTimer() => new DispatcherTimer();
    }

    /// <summary>A timer whose Tick runs on the main thread.</summary>
    public sealed class DispatcherTimer : IDispatcherTimer
    {
        Timer? _timer;
        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => _timer != null;
        public event EventHandler? Tick;
        public void Start()
        {
            Stop();
            var period = Interval <= TimeSpan.Zero ? TimeSpan.FromMilliseconds(1) : Interval;
            _timer = new Timer(_ => MainThread.BeginInvokeOnMainThread(() =>
            {
                if (_timer == null) return;
                if (!IsRepeating) Stop();
                Tick?.Invoke(this, EventArgs.Empty);
            }), null, period, IsRepeating ? period : Timeout.InfiniteTimeSpan);
        }
        public void Stop() { _timer?.Dispose(); _timer = null; }
    }

    public static class DispatcherExtensions
    {
        public static void StartTimer(this IDispatcher dispatcher, TimeSpan interval, Func<bool> callback)
        {
            var timer = dispatcher.CreateTimer();
            timer.Interval = interval;
            timer.Tick += (s, e) => { if (!callback()) timer.Stop(); };
            timer.Start();
        }
    }
}

namespace Microsoft.Maui.ApplicationModel
{
    using Microsoft.Maui.Dispatching;

    public static class MainThread
    {
        public static bool IsMainThread => MainLoop.Current?.IsMainThread ?? true;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread) action();
            else MainLoop.Current!.Post(_ => action(), null);
        }

        public static Task InvokeOnMainThreadAsync(Action action)
        {
            if (IsMainThread) { action(); return Task.CompletedTask; }
            var tcs = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            BeginInvokeOnMainThread(() => { try { action(); tcs.SetResult(); } catch (Exception ex) { tcs.SetException(ex); } });
            return tcs.Task;
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask)
        {
            if (IsMainThread) return funcTask();
            var tcs = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            BeginInvokeOnMainThread(async () => { try { await funcTask(); tcs.SetResult(); } catch (Exception ex) { tcs.SetException(ex); } });
            return tcs.Task;
        }
    }
}

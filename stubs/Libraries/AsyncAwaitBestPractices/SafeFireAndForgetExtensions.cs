// Stand-in for AsyncAwaitBestPractices (not served): SafeFireAndForget, the one member the app calls.
namespace AsyncAwaitBestPractices
{
    public static class SafeFireAndForgetExtensions
    {
        // Runs the task without awaiting it; an exception goes to onException instead of being lost or crashing.
        public static async void SafeFireAndForget(this Task task, Action<Exception>? onException = null, bool continueOnCapturedContext = false)
        {
            try
            {
                await task.ConfigureAwait(continueOnCapturedContext);
            }
            catch (Exception ex) when (onException is not null)
            {
                onException(ex);
            }
        }
    }
}

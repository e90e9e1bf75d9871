namespace Obvetix.Native.Core
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The exception that actually happened: aggregates (from tasks) are unwrapped to their first inner exception.
        /// </summary>
        public static Exception FirstNonAggregateOrInnerException(this Exception ex)
        {
            while (ex is AggregateException aggregate && aggregate.InnerException != null)
                ex = aggregate.InnerException;

            return ex;
        }

        /// <summary>
        /// The text logged for an exception raised in <paramref name="source"/>.
        /// </summary>
        public static string FormatException(this Exception ex, string source)
        {
            ex = ex.FirstNonAggregateOrInnerException();
            return $"{source} :: {ex.GetType().Name} :: {ex.Message}{Environment.NewLine}{ex.StackTrace}";
        }
    }
}

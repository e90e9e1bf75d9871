using Obvetix.Native.Core.Utilities;

namespace Obvetix.Native.Core.Elements
{
    /// <summary>
    /// Base of the app's template selectors: a selection that fails is logged and gives no template.
    /// </summary>
    public abstract class BaseDataTemplateSelector : DataTemplateSelector
    {
        public T ExecuteFunction<T>(string method, Func<T> function, Action<Exception>? onError = null, bool rethrow = false) =>
            CoreUtility.ExecuteFunction($"{GetType().Name}.{method}", function, rethrow, onError);
    }
}

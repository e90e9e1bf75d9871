using System.Runtime.CompilerServices;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.Core.Elements
{
    /// <summary>
    /// Base class of the app's pages.
    /// </summary>
    public abstract class BaseContentPage<TViewModel> : ContentPage where TViewModel : class
    {
        protected BaseContentPage()
        {
        }

        protected BaseContentPage(TViewModel viewModel)
        {
            BindingContext = viewModel;
        }

        public TViewModel ViewModel => BindingContext as TViewModel;

        public string TrackPrefix => GetType().Name;

        public IObvetixAPI API => global::Obvetix.Native.Core.API.Current;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ExecuteMethod(nameof(OnAppearing), () => (ViewModel as IBaseViewModel)?.OnAppearing());
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ExecuteMethod(nameof(OnDisappearing), () => (ViewModel as IBaseViewModel)?.OnDisappearing());
        }

        /// <summary>
        /// Hides the keyboard by taking the focus from the page's inputs.
        /// </summary>
        protected void CloseKeyboard()
        {
            ExecuteMethod(nameof(CloseKeyboard), () =>
            {
                foreach (var input in Descendants(this).OfType<InputView>().Where(i => i.IsFocused))
                    input.Unfocus();
            });
        }

        private static IEnumerable<Element> Descendants(Element element) =>
            element.LogicalChildren.SelectMany(child => Descendants(child).Prepend(child));

        #region Execute

        public void ExecuteMethod(string method, Action action, Action<Exception>? onError = null, bool rethrow = false) =>
            CoreUtility.ExecuteMethod(TrackName(method), action, rethrow, onError);

        public void ExecuteMethod(Action action, [CallerMemberName] string method = "") =>
            ExecuteMethod(method, action);

        public Task ExecuteMethodAsync(Func<Task> action, [CallerMemberName] string method = "") =>
            ExecuteMethodAsync(method, action);

        public T ExecuteFunction<T>(string method, Func<T> function, Action<Exception>? onError = null, bool rethrow = false) =>
            CoreUtility.ExecuteFunction(TrackName(method), function, rethrow, onError);

        public T ExecuteFunction<T>(Func<T> function, [CallerMemberName] string method = "") =>
            ExecuteFunction(method, function);

        public Task ExecuteMethodAsync(string method, Func<Task> action, Action<Exception>? onError = null, bool rethrow = false) =>
            CoreUtility.ExecuteMethodAsync(TrackName(method), action, rethrow, onError);

        public void ExecuteMethodOnMainThread(string method, Action action, Action<Exception>? onError = null) =>
            MainThread.BeginInvokeOnMainThread(() => CoreUtility.ExecuteMethod(TrackName(method), action, onError: onError));

        public void ExecuteMethodOnMainThread(Action action, [CallerMemberName] string method = "") =>
            ExecuteMethodOnMainThread(method, action);

        public Task ExecuteMethodOnMainThreadAsync(string method, Func<Task> action, Action<Exception>? onError = null) =>
            MainThread.InvokeOnMainThreadAsync(() => CoreUtility.ExecuteMethodAsync(TrackName(method), action, onError: onError));

        public Task ExecuteMethodOnMainThreadAsync(Func<Task> action, [CallerMemberName] string method = "") =>
            ExecuteMethodOnMainThreadAsync(method, action);

        private string TrackName(string method) => $"{TrackPrefix}.{method}";

        #endregion
    }
}

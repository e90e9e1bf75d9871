using System.Runtime.CompilerServices;
using Mopups.Pages;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.Core.Elements
{
    /// <summary>
    /// Base of the app's popups: the Execute* wrappers log an exception under "Popup.method".
    /// </summary>
    public abstract class BasePopupPage : PopupPage
    {
        public string TrackPrefix => GetType().Name;

        public IObvetixAPI API => global::Obvetix.Native.Core.API.Current;

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        #region Execute

        public void ExecuteMethod(string method, Action action, Action<Exception>? onError = null, bool rethrow = false) =>
            CoreUtility.ExecuteMethod(TrackName(method), action, rethrow, onError);

        public T ExecuteFunction<T>(string method, Func<T> function, Action<Exception>? onError = null, bool rethrow = false) =>
            CoreUtility.ExecuteFunction(TrackName(method), function, rethrow, onError);

        public Task ExecuteMethodAsync(string method, Func<Task> action, Action<Exception>? onError = null, bool rethrow = false) =>
            CoreUtility.ExecuteMethodAsync(TrackName(method), action, rethrow, onError);

        public void ExecuteMethodOnMainThread(string method, Action action, Action<Exception>? onError = null) =>
            MainThread.BeginInvokeOnMainThread(() => CoreUtility.ExecuteMethod(TrackName(method), action, onError: onError));

        public Task ExecuteMethodOnUIAsync(string method, Func<Task> action, Action<Exception>? onError = null, bool rethrow = false) =>
            CoreUtility.ExecuteMethodOnUIAsync(TrackName(method), action, rethrow, onError);

        private string TrackName(string method) => $"{TrackPrefix}.{method}";

        #endregion
    }

    /// <summary>
    /// A popup bound to its view model, which it tells when it appears and disappears.
    /// </summary>
    public abstract class BasePopupPage<TViewModel> : BasePopupPage where TViewModel : class
    {
        protected BasePopupPage()
        {
        }

        protected BasePopupPage(TViewModel viewModel)
        {
            BindingContext = viewModel;
        }

        public TViewModel ViewModel => BindingContext as TViewModel;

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
    }
}

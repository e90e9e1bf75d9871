// Stand-in for Controls.UserDialogs.Maui (not served): alerts and confirms are shown by the device
// (TextDevice.ShowAlert) and answered by a tap on a button; loading shows as the device's loading line;
// a toast is printed by the device as "[toast] ...".
namespace Controls.UserDialogs.Maui
{
    public class AlertConfig
    {
        public string? Title { get; set; }
        public string? Message { get; set; }
        public string OkText { get; set; } = "Ok";
    }

    public class ConfirmConfig
    {
        public string? Title { get; set; }
        public string? Message { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
    }

    public interface IUserDialogs
    {
        void Alert(string message, string? title = null, string? okText = null, Action? onOk = null);

        Task AlertAsync(string message, string? title = null, string? okText = null);

        Task AlertAsync(AlertConfig config);

        Task<bool> ConfirmAsync(string message, string? title = null, string? okText = null, string? cancelText = null);

        Task<bool> ConfirmAsync(ConfirmConfig config);

        void ShowLoading(string? title = null);

        void HideHud();

        void ErrorToast(string title, string description, TimeSpan dismissTimer);
    }

    public class UserDialogs : IUserDialogs
    {
        static IUserDialogs? _instance;

        public static IUserDialogs Instance => _instance ??= new UserDialogs();

        public async void Alert(string message, string? title = null, string? okText = null, Action? onOk = null)
        {
            await AlertAsync(message, title, okText);
            onOk?.Invoke();
        }

        public Task AlertAsync(string message, string? title = null, string? okText = null)
            => AlertAsync(new AlertConfig { Message = message, Title = title, OkText = okText ?? "Ok" });

        public Task AlertAsync(AlertConfig config) => TextDevice.ShowAlert(config.Title, config.Message, config.OkText);

        public Task<bool> ConfirmAsync(string message, string? title = null, string? okText = null, string? cancelText = null)
            => ConfirmAsync(new ConfirmConfig { Message = message, Title = title, OkText = okText ?? "Ok", CancelText = cancelText ?? "Cancel" });

        public async Task<bool> ConfirmAsync(ConfirmConfig config)
            => await TextDevice.ShowAlert(config.Title, config.Message, config.CancelText, config.OkText) == config.OkText;

        public void ShowLoading(string? title = null) => TextDevice.ShowLoading(title ?? "Loading");

        public void HideHud() => TextDevice.HideLoading();

        public void ErrorToast(string title, string description, TimeSpan dismissTimer)
            => TextDevice.Print("[toast] " + string.Join(" - ", new[] { title, description }.Where(t => !string.IsNullOrEmpty(t))));
    }
}

namespace Controls.UserDialogs.Maui
{
    public static class MauiAppBuilderExtensions
    {
        /// <summary>Sets the dialogs up: the device shows them, nothing to configure.</summary>
        public static Microsoft.Maui.Hosting.MauiAppBuilder UseUserDialogs(this Microsoft.Maui.Hosting.MauiAppBuilder builder) => builder;
    }
}

// Stand-in for Mopups (not served): the popup stack. It is the device's popup layer (TextDevice.ShowPopup /
// HidePopup), so the device shows the top popup, and its back button closes it, as on a phone.
using Mopups.Interfaces;
using Mopups.Pages;

namespace Mopups.Interfaces
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);

        Task PopAllAsync(bool animate = true);
    }
}

namespace Mopups.Services
{
    public class MopupService : IPopupNavigation
    {
        static IPopupNavigation? _instance;

        public static IPopupNavigation Instance => _instance ??= new MopupService();

        public IReadOnlyList<PopupPage> PopupStack => TextDevice.Popups.OfType<PopupPage>().ToList();

        public Task PushAsync(PopupPage page, bool animate = true) => MainThread.InvokeOnMainThreadAsync(() =>
        {
            if (PopupStack.Contains(page))
            {
                throw new InvalidOperationException("This popup page is already shown.");
            }
            TextDevice.ShowPopup(page);
        });

        public Task PopAsync(bool animate = true) => MainThread.InvokeOnMainThreadAsync(() =>
        {
            PopupPage page = PopupStack.LastOrDefault() ?? throw new IndexOutOfRangeException("No Page in PopupStack");
            TextDevice.HidePopup(page);
        });

        public Task PopAllAsync(bool animate = true) => MainThread.InvokeOnMainThreadAsync(() =>
        {
            if (PopupStack.Count == 0)
            {
                throw new IndexOutOfRangeException("No Page in PopupStack");
            }
            foreach (PopupPage page in PopupStack.Reverse())
            {
                TextDevice.HidePopup(page);
            }
        });
    }
}

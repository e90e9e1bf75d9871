using Mopups.Pages;
using Obvetix.Native.Core.Elements;

namespace Obvetix.Native.Modals;

/// <summary>
/// A short message over the screen that closes by itself.
/// </summary>
public class SnackbarPopup : BasePopupPage
{
    public const int DISPLAY_DURATION_MILLISECONDS = 4000;

    private readonly Label _iconLabel = new Label { IsVisible = false, FontSize = 24 };
    private readonly Label _headingLabel = new Label { IsVisible = false, FontAttributes = FontAttributes.Bold };
    private readonly Label _messageLabel = new Label { IsVisible = false };

    public SnackbarPopup()
    {
        CloseWhenBackgroundIsClicked = true;
        Content = new VerticalStackLayout
        {
            VerticalOptions = LayoutOptions.End,
            Padding = new Thickness(16),
            Children = { _iconLabel, _headingLabel, _messageLabel }
        };
    }

    public string IconText
    {
        get => _iconLabel.Text;
        set => SetText(_iconLabel, value);
    }

    public string Heading
    {
        get => _headingLabel.Text;
        set => SetText(_headingLabel, value);
    }

    public string Message
    {
        get => _messageLabel.Text;
        set => SetText(_messageLabel, value);
    }

    public FormattedString FormattedMessage
    {
        get => _messageLabel.FormattedText;
        set
        {
            _messageLabel.FormattedText = value;
            _messageLabel.IsVisible = value != null;
        }
    }

    /// <summary>
    /// Shows the snackbar; it closes itself after <see cref="DISPLAY_DURATION_MILLISECONDS"/>.
    /// </summary>
    public Task ShowAsync()
    {
        return ExecuteMethodAsync(nameof(ShowAsync), async () =>
        {
            await MainThread.InvokeOnMainThreadAsync(() => API.PopupNavigation.PushAsync(this, true));
            CloseLaterAsync();
        });
    }

    /// <summary>
    /// Closes the snackbar if it is still the popup on top.
    /// </summary>
    public void Close()
    {
        ExecuteMethod(nameof(Close), () =>
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                if (API.PopupNavigation.PopupStack.LastOrDefault() == this)
                    await API.PopupNavigation.PopAsync(true);
            });
        });
    }

    private async void CloseLaterAsync()
    {
        await Task.Delay(DISPLAY_DURATION_MILLISECONDS);
        Close();
    }

    private static void SetText(Label label, string text)
    {
        label.Text = text;
        label.IsVisible = !string.IsNullOrEmpty(text);
    }
}

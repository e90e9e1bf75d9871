/*
 * Shows a popup with a title, body and button label, or a formatted title and button label, bound
 * to its own properties; the close command pops the top popup.
 */
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core.Elements;
using Mopups.Services;

namespace Obvetix.Native.Modals;

public partial class InformationPopup : BasePopupPage
{
	AsyncRelayCommand _closePopupCommand;

	public InformationPopup(string title, string body, string button)
	{
		InitializeComponent();
		Text_Title = title;
		Text_Body = body;
		Text_Button = button;

		// These properties raise no change notifications, so they are filled before the binding
		// context is set.
		BindingContext = this;
	}

	public InformationPopup(FormattedString title, string buttonText)
	{
		InitializeComponent();
		TitleFormatted = title;
		Text_Button = buttonText;

		BindingContext = this;
	}

    public FormattedString TitleFormatted { get; set; }
    public string Text_Title { get; set; }
    public string Text_Body { get; set; }
    public string Text_Button { get; set; }
    /// <summary>
    /// Created once, then reused.
    /// </summary>
    public AsyncRelayCommand ClosePopupCommand => _closePopupCommand ??= new AsyncRelayCommand(ClosePopupAsync);

    protected Task ClosePopupAsync()
	{
		return ExecuteMethodAsync(nameof(ClosePopupAsync), () => API.PopupNavigation.PopAsync(true), null, false);
	}
}

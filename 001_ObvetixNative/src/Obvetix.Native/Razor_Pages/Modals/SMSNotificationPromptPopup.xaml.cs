/*
 * Popup code-behind that passes its prompt view model to the generic base popup page.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Modals;

public partial class SMSNotificationPromptPopup : BasePopupPage<SMSNotificationPermissionPromptViewModel>
{
	public SMSNotificationPromptPopup(SMSNotificationPermissionPromptViewModel vm) : base(vm)
	{
		// Builds the controls declared in XAML; without this call the popup has no content.
		InitializeComponent();
	}
}

/*
 * Supplies a confirmation popup's title, body and button texts, async confirm and deny functions,
 * and a command for each of the two buttons.
 */
using CommunityToolkit.Mvvm.Input;

namespace Obvetix.Native.ViewModels.Interfaces;

public interface IConfirmationPopupViewModel
{
	string Text_Title { get; }
	string Text_Body { get; }
	string Text_ConfirmButtonText { get; }
	string Text_DenyButtonText { get; }
	Func<Task> ConfirmFunc { get; }
	Func<Task> DenyFunc { get; }

	IAsyncRelayCommand ConfirmCommand { get; }
	IAsyncRelayCommand DenyCommand { get; }

}

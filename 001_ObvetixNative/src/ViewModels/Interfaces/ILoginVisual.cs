/*
 * Passes keyboard visibility changes to the login view, with true meaning the keyboard is visible.
 */
namespace Obvetix.Native.ViewModels.Interfaces;

public interface ILoginVisual
{
	void OnKeyboardVisibilityChanged(bool isKeyboardVisible);
}

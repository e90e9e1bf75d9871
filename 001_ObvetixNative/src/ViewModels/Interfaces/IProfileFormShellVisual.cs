/*
 * Lets the profile form shell show or hide its progress bar and set its percentage.
 */
namespace Obvetix.Native.ViewModels.Interfaces;

public interface IProfileFormShellVisual
{
	void ShowProgressBar();
	void HideProgressBar();
	void SetProgressPercentage(double percent);
}

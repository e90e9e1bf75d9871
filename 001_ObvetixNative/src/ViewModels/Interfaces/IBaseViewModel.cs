/*
 * Declares the OnAppearing and OnDisappearing lifecycle hooks for view models.
 */
namespace Obvetix.Native.ViewModels.Interfaces;

public interface IBaseViewModel
{
	void OnAppearing();
	void OnDisappearing();
}

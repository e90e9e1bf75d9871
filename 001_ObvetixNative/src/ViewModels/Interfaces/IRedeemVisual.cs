/*
 * Extends ILoadingVisual with a reset of the loading views and its own appearing and disappearing
 * hooks.
 */
namespace Obvetix.Native.ViewModels.Interfaces;

public interface IRedeemVisual : ILoadingVisual
{
	void ResetLoadingViews();
	void OnDisappearing();
	void OnAppearing();
}

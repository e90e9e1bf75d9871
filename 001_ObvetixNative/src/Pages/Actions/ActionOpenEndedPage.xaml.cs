/*
 * Page for its view model that fades out and hides an overlay when shown, and sends the hardware
 * back button to the view model's cancel instead of default navigation.
 */
using Obvetix.Native.Controls;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Actions;

namespace Obvetix.Native.Pages.Actions;

public partial class ActionOpenEndedPage : BaseContentPage<ActionOpenEndedViewModel>
{
	public ActionOpenEndedPage(ActionOpenEndedViewModel viewModel) : base(viewModel)
	{
		InitializeComponent();
	}

	protected override void OnAppearing() =>
		ExecuteMethodAsync(nameof(OnAppearing), async () =>
		{
			base.OnAppearing();

			// Awaits the 250 ms fade to zero opacity before hiding, so the overlay vanishes only
			// after the animation ends.
			await vwOverlay.FadeTo(0, 250, Easing.Linear);
			vwOverlay.IsVisible = false;
		});

	protected override void OnDisappearing() =>
		ExecuteMethod(nameof(OnDisappearing), () =>
		{
			base.OnDisappearing();
		});

	protected override bool OnBackButtonPressed() =>
		ExecuteFunction(nameof(OnBackButtonPressed), () =>
		{
			// Started without awaiting because this override must return synchronously.
			ViewModel.CancelAsync().SafeFireAndForget();

			// Returning true marks the press as handled, so the platform does not pop the page
			// itself.
			return true;
		});
}

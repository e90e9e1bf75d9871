/*
 * Fades out and hides an overlay each time the page appears, and turns the hardware back button
 * into a cancel call on the view model.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Actions;
using CommunityToolkit.Maui.Views;

namespace Obvetix.Native.Pages.Actions;

[XamlFilePath("Pages/Actions/ActionVideoOpenEndedPage.xaml")]
public partial class ActionVideoOpenEndedPage : BaseContentPage<ActionVideoOpenEndedViewModel>
{
    public ActionVideoOpenEndedPage(ActionVideoOpenEndedViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        ExecuteMethodOnMainThreadAsync(nameof(OnAppearing),
            async () =>
            {
                base.OnAppearing();

                if (vwOverlay.IsVisible)
                {
                    // A 250 ms linear fade to zero opacity, awaited so the overlay is hidden only
                    // after the fade ends.
                    await vwOverlay.FadeTo(0, 250, Easing.Linear);
                    vwOverlay.IsVisible = false;
                }
            }
        );
    }

    protected override bool OnBackButtonPressed()
    {
        return ExecuteFunction(nameof(OnBackButtonPressed),
            () =>
            {
                this.ViewModel.CancelAsync().SafeFireAndForget();
                // True marks the back press as handled, so the default back navigation does not
                // run.
                return true;
            });
    }
}

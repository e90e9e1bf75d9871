/*
 * Shows a grid of action items and keeps an instruction label pinned under a question header while
 * the content scrolls. The page gives itself to its view model as the visual, so the view model
 * can switch the submit animations. When the page appears, an overlay fades out and is then
 * hidden. Submit feedback runs in stages: the starting animation is shown, its finished event
 * swaps it for the progress animation, and ending hides both.
 */
using Obvetix.Native.Controls.Animations;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages.Actions.Visuals;
using Obvetix.Native.ViewModels.Actions;
using Microsoft.Maui.Controls.Xaml;

namespace Obvetix.Native.Pages.Actions;

[XamlFilePath("Pages/Actions/ActionCustomGridPage.xaml")]
public partial class ActionCustomGridPage : BaseContentPage<ActionCustomGridViewModel>, ICustomGridVisual
{
	public ActionCustomGridPage(ActionCustomGridViewModel viewModel) : base(viewModel)
	{
		InitializeComponent();

		// Setting Visual after InitializeComponent means the view model's animation calls reach
		// controls that already exist.
		ViewModel.Visual = this;
	}

	protected override async void OnAppearing()
	{
		await ExecuteMethodAsync(nameof(OnAppearing), async () =>
		{
			base.OnAppearing();

			// The overlay fades to transparent over 250 ms before it is hidden.
			await vwOverlay.FadeTo(0, 250, Easing.Linear);

            vwOverlay.IsVisible = false;
		});
	}

	public void StartSubmitButtonAnimation()
	{
        ExecuteMethodOnMainThread(nameof(StartSubmitButtonAnimation), () =>
        {
            progressAnimation.IsVisible = false;

            startingAnimation.IsVisible = true;
        });
	}

	public void EndSubmitButtonAnimation()
	{
        ExecuteMethodOnMainThread(nameof(EndSubmitButtonAnimation), () =>
        {
            startingAnimation.IsVisible = false;
            progressAnimation.IsVisible = false;
        });
    }

	public Task ScrollToRowItemAsync(ActionCustomGridItem rowItem)
	{
        return ExecuteMethodOnMainThreadAsync(nameof(ScrollToRowItemAsync), async () =>
		{
		});
	}

    protected override bool OnBackButtonPressed()
    {
        return ExecuteFunction<bool>(nameof(OnBackButtonPressed), () =>
        {
            // Cancel is not awaited, and returning true consumes the back press, so the view model
            // handles leaving the page.
            ViewModel.CancelAsync().SafeFireAndForget();

            return true;
        });
    }

    public void OnStartingAnimationFinished(object sender, EventArgs args)
    {
        ExecuteMethodOnMainThread(nameof(OnStartingAnimationFinished), () =>
        {
            startingAnimation.IsVisible = false;
            progressAnimation.IsVisible = true;
        });
    }

    void OnQuestionContainerSizeChanged(object sender, EventArgs args)
    {
        ExecuteMethod(nameof(OnQuestionContainerSizeChanged), () =>
        {
            // The top margin equals the header height, so the label starts directly below the
            // question container.
            instructionLabel.Margin = new Thickness(0, questionContainer.Height, 0, 0);
        });
    }

    void OnScrollContainerScrolled(object sender, ScrolledEventArgs args)
    {
        ExecuteMethod(nameof(OnScrollContainerScrolled), () =>
        {
            // The label follows the scroll until it has moved a full header height up. For
            // example, ScrollY 40 with a 100-high header gives TranslationY -40.
            if (instructionLabel.TranslationY > -questionContainer.Height || args.ScrollY < questionContainer.Height)
            {
                instructionLabel.TranslationY = -args.ScrollY;
            }
            else if (instructionLabel.TranslationY < questionContainer.Height)
            {
                // Past the header, the label is clamped at minus the header height, and Android
                // adds one more unit upward.
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    instructionLabel.TranslationY = -questionContainer.Height - 1;
                }
                else
                {
                    instructionLabel.TranslationY = -questionContainer.Height;
                }
            }
        });
    }

    private void Expander_OnExpandedChanged(object sender, CommunityToolkit.Maui.Core.ExpandedChangedEventArgs e)
    {
        ExecuteMethodAsync(nameof(Expander_OnExpandedChanged), async () =>
        {
            // The row item comes from the expander's binding context.
            var item = (sender as CommunityToolkit.Maui.Views.Expander).BindingContext as ActionCustomGridItem;

            await ViewModel.RowToggledAsync(item, true);
        });
    }
}

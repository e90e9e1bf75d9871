/*
 * Sets up the page without the iOS safe area, and on back cancels the view model and turns off
 * screenshot prevention. Carousel scroll events set the view model's splash arrow direction.
 */
using Obvetix.Native.Behaviors;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels.Actions;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using SkiaSharp;

namespace Obvetix.Native.Pages;

public partial class PrerollPage : BaseContentPage<PrerollViewModel>
{
	public PrerollPage(PrerollViewModel viewModel) : base(viewModel)
	{
		InitializeComponent();
		
		On<iOS>().SetUseSafeArea(false);
    }

    protected override bool OnBackButtonPressed()
    {
        return ExecuteFunction(() =>
        {
            ViewModel.CancelAsync().SafeFireAndForget();
            API.ViewPlatform.SetScreenshotPrevention(false);
            // Returning true marks the back press as handled, so the page does not run the default
            // back navigation.
            return true;
        });
    }

    private void CarouselView_OnScrolled(object sender, ItemsViewScrolledEventArgs e)
    {
        ExecuteMethod(() =>
        {
            // Arrow points down only for a positive delta that differs from the offset. For
            // example, offset 120 and delta 20 gives down, while offset 20 and delta 20 gives up.
            if (e.VerticalOffset != e.VerticalDelta && e.VerticalDelta > 0)
            {
                ViewModel.SplashArrowDirection = ArrowDirection.down;
                return;
            }

            ViewModel.SplashArrowDirection = ArrowDirection.up;

        });
    }
}

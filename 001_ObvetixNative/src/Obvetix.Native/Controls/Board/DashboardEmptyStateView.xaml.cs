/*
 * Plays the dashboard empty-state intro on the main thread. While pushSkip is visible it does
 * nothing; when the view model has an image source it shows the image and text at once; otherwise
 * it starts the Lottie animation, then fades the text and button in.
 */
using Obvetix.Native.Core.Elements;

namespace Obvetix.Native.Controls.Board;

public partial class DashboardEmptyStateView : BaseContentView
{
    public DashboardEmptyStateView()
        : base(nameof(DashboardEmptyStateView))
    {
        InitializeComponent();
    }

    public Task AnimateEmptyStateIntroAsync()
    {
        return ExecuteMethodOnMainThreadAsync(nameof(AnimateEmptyStateIntroAsync), async () =>
        {
            if (pushSkip.IsVisible)
            {
                return;
            }

            // A null or other BindingContext counts as having no image, so the animated path runs.
            if (!string.IsNullOrWhiteSpace((BindingContext as ViewModels.DashboardEmptyStateViewModel)?.ImageSource))
            {
                titleLabel.Opacity = 1;
                messageLabel.Opacity = 1;
                button.Opacity = 1;
                emptyStateImage.IsVisible = true;
                return;
            }

            titleLabel.Opacity = 0;
            messageLabel.Opacity = 0;
            button.Opacity = 0;
            lottieAnimation.IsVisible = true;

            await Task.Delay(700);

            var animation = new Microsoft.Maui.Controls.Animation();
            animation.Add(0, 0.5, new Microsoft.Maui.Controls.Animation(d => titleLabel.Opacity = d));
            animation.Add(0, 0.5, new Microsoft.Maui.Controls.Animation(d => messageLabel.Opacity = d));
            animation.Add(0.5, 0.9, new Microsoft.Maui.Controls.Animation(d => button.Opacity = d));
            // Over the 800 ms run, both labels fade in during 0–400 ms, the button fades in from
            // 400 to 720 ms, and its scale springs up to full size by 800 ms.
            animation.Add(0.5, 1, new Microsoft.Maui.Controls.Animation(d => button.Scale = d, easing: Easing.SpringOut));

            animation.Commit(this, $"{nameof(DashboardEmptyStateView)}.{nameof(AnimateEmptyStateIntroAsync)}", 16, 800);
        });
    }
}

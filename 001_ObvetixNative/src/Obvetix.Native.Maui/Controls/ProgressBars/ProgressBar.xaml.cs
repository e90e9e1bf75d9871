/*
 * A bindable progress bar that widens its inner progress element from zero to the share of its own
 * width that CurrentProgress is of TotalProgress. Changes to the total, the current value, the
 * width or the background color reach AnimateProgress through OnPropertyChanged, so each such
 * change replays the fill from zero.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Utilities;

namespace Obvetix.Native.Controls.ProgressBars;

public partial class ProgressBar : BaseContentView
{
	public static readonly BindableProperty CurrentProgressProperty = BindableProperty.Create(nameof(CurrentProgress),
		typeof(int), typeof(ProgressBar));

	public static readonly BindableProperty TotalProgressProperty = BindableProperty.Create(nameof(TotalProgress), 
		typeof(int), typeof(ProgressBar));

	public static readonly BindableProperty BackgroundProgressColorProperty = BindableProperty.Create(nameof(BackgroundProgressColor), typeof(Color), typeof(ProgressBar), default(Color));

	public static readonly BindableProperty ProgressColorProperty = BindableProperty.Create(nameof(ProgressColor),
		typeof(Color), typeof(ProgressBar), default(Color));

	public ProgressBar() : base("RewardGoalProgressBar")
	{
		InitializeComponent();

		// The background defaults to the GreyscaleWhite resource, with Colors.White passed as the
		// fallback.
		BackgroundProgressColor = ResourcesUtility.GetColorResource("GreyscaleWhite", Colors.White);
	}

	public int CurrentProgress
	{
		get => (int)GetValue(CurrentProgressProperty);
		set => SetValue(CurrentProgressProperty, value);
	}

	public int TotalProgress
	{
		get => (int)GetValue(TotalProgressProperty);
		set => SetValue(TotalProgressProperty, value);
	}

	public Color BackgroundProgressColor
	{
		get => (Color)GetValue(BackgroundProgressColorProperty);
		set => SetValue(BackgroundProgressColorProperty, value);
	}

	public Color ProgressColor
	{
		get => (Color)GetValue(ProgressColorProperty);
		set => SetValue(ProgressColorProperty, value);
	}

	protected void AnimateProgress()
	{
        ExecuteMethodOnMainThreadOrSkip(nameof(AnimateProgress), () =>
        {
            // All three values must be positive before anything is shown, which also keeps the
            // division below from dividing by zero.
            if (TotalProgress > 0 && CurrentProgress > 0 && Width > 0)
            {
                progress.IsVisible = true;

                var progresProportion = (double)CurrentProgress / TotalProgress;
                // Overshoot is capped at the full width: with width 200, 3 of 4 gives 150, while 5
                // of 4 gives 200.
                var progressDistance = progresProportion > 1 ? Width : Width * progresProportion;

                Task.Run(() =>
                    {
                        var animation = new Animation(width => progress.WidthRequest = width, 0, progressDistance, Easing.CubicOut);
                        // The animation steps every 60 ms over 1500 ms, under a fixed name owned
                        // by this view.
                        animation.Commit(this, "Reward Goal Progress Bar Animation", 60, 1500);
                    })
                    .SafeFireAndForget();

            }
        });
	}

    protected override void OnPropertyChanged(string propertyName = null)
    {
        ExecuteMethod(nameof(OnPropertyChanged), () =>
        {
            base.OnPropertyChanged(propertyName);

            // ProgressColor is not checked here, so changing it alone does not restart the
            // animation.
            if (propertyName == TotalProgressProperty.PropertyName
                || propertyName == CurrentProgressProperty.PropertyName
                || propertyName == WidthProperty.PropertyName
                || propertyName == BackgroundProgressColorProperty.PropertyName)
            {
                AnimateProgress();
            }
        });
    }
}

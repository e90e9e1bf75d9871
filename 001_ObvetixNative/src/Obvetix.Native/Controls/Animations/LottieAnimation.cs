using SkiaSharp.Extended.UI.Controls;

namespace Obvetix.Native.Controls.Animations;

/// <summary>
/// A Lottie animation that raises AnimationCompleted when it has played; RepeatCount -1 repeats for ever.
/// </summary>
public class LottieAnimation : SKLottieView
{
	bool _playing;

	public event EventHandler AnimationCompleted;

	public bool IsComplete { get; private set; }

	protected override void OnPropertyChanged(string propertyName = null)
	{
		base.OnPropertyChanged(propertyName);
		if (propertyName == nameof(IsVisible) || propertyName == nameof(Source) || propertyName == nameof(RepeatCount))
		{
			IsComplete = false;
			PlayAsync();
		}
	}

	async void PlayAsync()
	{
		if (_playing || !IsVisible || Source == null || RepeatCount < 0)
			return;
		_playing = true;
		await Task.Yield();
		await Task.Delay(TimeSpan.FromTicks(Duration.Ticks * (RepeatCount + 1)));
		_playing = false;
		if (!IsVisible || Source == null || RepeatCount < 0 || IsComplete)
			return;
		IsComplete = true;
		AnimationCompleted?.Invoke(this, EventArgs.Empty);
	}
}

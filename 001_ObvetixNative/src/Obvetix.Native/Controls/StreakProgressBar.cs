namespace Obvetix.Native.Controls;

/// <summary>
/// A streak challenge's progress: StreakCurrent of StreakTotal days.
/// </summary>
public class StreakProgressBar : ContentView
{
	public static readonly BindableProperty StreakTotalProperty = BindableProperty.Create(nameof(StreakTotal), typeof(int), typeof(StreakProgressBar), 0,
		propertyChanged: (b, o, n) => ((StreakProgressBar)b).Apply());
	public static readonly BindableProperty StreakCurrentProperty = BindableProperty.Create(nameof(StreakCurrent), typeof(int), typeof(StreakProgressBar), 0,
		propertyChanged: (b, o, n) => ((StreakProgressBar)b).Apply());

	readonly ProgressBar _bar = new();

	public StreakProgressBar()
	{
		Content = _bar;
	}

	public int StreakTotal { get => (int)GetValue(StreakTotalProperty); set => SetValue(StreakTotalProperty, value); }
	public int StreakCurrent { get => (int)GetValue(StreakCurrentProperty); set => SetValue(StreakCurrentProperty, value); }

	void Apply() => _bar.Progress = StreakTotal > 0 ? Math.Clamp((double)StreakCurrent / StreakTotal, 0, 1) : 0;
}

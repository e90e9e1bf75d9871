using Obvetix.Native.Core;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Controls;

/// <summary>
/// A pill in the dashboard's top bar: points, streak or challenges.
/// </summary>
public class PointsPill : ContentView
{
	static BindableProperty Shown(string name, Type type, object defaultValue = null) =>
		BindableProperty.Create(name, type, typeof(PointsPill), defaultValue, propertyChanged: (b, o, n) => ((PointsPill)b).Apply());

	public static readonly BindableProperty PillTypeProperty = Shown(nameof(PillType), typeof(PointsPillType), PointsPillType.None);
	public static readonly BindableProperty TextProperty = Shown(nameof(Text), typeof(string));
	public static readonly BindableProperty ShouldShowTextProperty = Shown(nameof(ShouldShowText), typeof(bool), true);
	public static readonly BindableProperty ShouldShowProgressProperty = Shown(nameof(ShouldShowProgress), typeof(bool), false);
	public static readonly BindableProperty ProgressPercentageProperty = Shown(nameof(ProgressPercentage), typeof(double), 0d);
	public static readonly BindableProperty ProgressColorProperty = Shown(nameof(ProgressColor), typeof(Color));

	readonly Label _icon = new() { FontFamily = "ObveTixIcon" };
	readonly Label _text = new();
	readonly ProgressBar _progress = new();
	int? _points;

	public PointsPill()
	{
		Content = new VerticalStackLayout { Children = { new HorizontalStackLayout { Children = { _icon, _text } }, _progress } };
		Apply();
	}

	public PointsPillType PillType { get => (PointsPillType)GetValue(PillTypeProperty); set => SetValue(PillTypeProperty, value); }
	public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
	public bool ShouldShowText { get => (bool)GetValue(ShouldShowTextProperty); set => SetValue(ShouldShowTextProperty, value); }
	public bool ShouldShowProgress { get => (bool)GetValue(ShouldShowProgressProperty); set => SetValue(ShouldShowProgressProperty, value); }
	public double ProgressPercentage { get => (double)GetValue(ProgressPercentageProperty); set => SetValue(ProgressPercentageProperty, value); }
	public Color ProgressColor { get => (Color)GetValue(ProgressColorProperty); set => SetValue(ProgressColorProperty, value); }

	/// <summary>
	/// Sets the points to their new value.
	/// </summary>
	public Task AnimateDashboardPointsAsync(int pointsToAnimateTo)
	{
		EnsurePointsSet(pointsToAnimateTo);
		return Task.CompletedTask;
	}

	public void EnsurePointsSet(int points)
	{
		_points = points;
		Apply();
	}

	void Apply()
	{
		_icon.Text = PillType switch
		{
			PointsPillType.Points => ObveTixIcons.Coins,
			PointsPillType.Challenges => ObveTixIcons.Trophy,
			PointsPillType.Streaks => ObveTixIcons.Bolt,
			_ => null
		};
		_text.Text = PillType == PointsPillType.Points ? _points?.ToString() : ShouldShowText ? Text : null;
		_progress.IsVisible = ShouldShowProgress;
		_progress.Progress = ProgressPercentage;
		_progress.ProgressColor = ProgressColor;
	}
}

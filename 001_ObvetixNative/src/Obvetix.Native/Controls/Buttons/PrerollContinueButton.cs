using System.Windows.Input;

namespace Obvetix.Native.Controls.Buttons;

/// <summary>
/// The button under a pre-roll web page that leaves the pre-roll: runs ContinueCommand when tapped.
/// </summary>
public class PrerollContinueButton : Button
{
	public static readonly BindableProperty ContinueCommandProperty = BindableProperty.Create(nameof(ContinueCommand), typeof(ICommand), typeof(PrerollContinueButton), null,
		propertyChanged: (b, o, n) => ((PrerollContinueButton)b).Command = (ICommand)n);

	public static readonly BindableProperty ButtonTextColorProperty = BindableProperty.Create(nameof(ButtonTextColor), typeof(Color), typeof(PrerollContinueButton), null,
		propertyChanged: (b, o, n) => ((PrerollContinueButton)b).TextColor = (Color)n);

	public PrerollContinueButton()
	{
		Text = "Continue";
	}

	public ICommand ContinueCommand { get => (ICommand)GetValue(ContinueCommandProperty); set => SetValue(ContinueCommandProperty, value); }
	public Color ButtonTextColor { get => (Color)GetValue(ButtonTextColorProperty); set => SetValue(ButtonTextColorProperty, value); }

	/// <summary>
	/// Shows the button.
	/// </summary>
	public Task BeginAnswerAnimationAsync()
	{
		Opacity = 1;
		return Task.CompletedTask;
	}
}

namespace Obvetix.Native.Controls.Buttons;

/// <summary>
/// A button whose text padding the caller sets (CustomPadding).
/// </summary>
public class PaddedButton : Button
{
	public static readonly BindableProperty CustomPaddingProperty = BindableProperty.Create(nameof(CustomPadding), typeof(Thickness), typeof(PaddedButton), default(Thickness),
		propertyChanged: (b, o, n) => ((PaddedButton)b).Padding = (Thickness)n);

	public Thickness CustomPadding { get => (Thickness)GetValue(CustomPaddingProperty); set => SetValue(CustomPaddingProperty, value); }
}

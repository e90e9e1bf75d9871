using System.Windows.Input;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Controls.Buttons;

/// <summary>
/// A text-only button: shows ButtonText and runs OnTappedCommand when tapped.
/// </summary>
public class SecondaryButton : Button
{
	public static readonly BindableProperty ButtonTextProperty = BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(SecondaryButton), null,
		propertyChanged: (b, o, n) => ((SecondaryButton)b).Text = (string)n);

	public static readonly BindableProperty OnTappedCommandProperty = BindableProperty.Create(nameof(OnTappedCommand), typeof(ICommand), typeof(SecondaryButton), null,
		propertyChanged: (b, o, n) => ((SecondaryButton)b).Command = (ICommand)n);

	public static readonly BindableProperty ButtonFontProperty = BindableProperty.Create(nameof(ButtonFont), typeof(ButtonFontKind), typeof(SecondaryButton), ButtonFontKind.Barlow,
		propertyChanged: (b, o, n) => ((SecondaryButton)b).FontFamily = n.ToString());

	public static readonly BindableProperty ButtonFontSizeProperty = BindableProperty.Create(nameof(ButtonFontSize), typeof(double), typeof(SecondaryButton), 14d,
		propertyChanged: (b, o, n) => ((SecondaryButton)b).FontSize = Convert.ToDouble(n));

	public static readonly BindableProperty IsFontBoldProperty = BindableProperty.Create(nameof(IsFontBold), typeof(bool), typeof(SecondaryButton), false,
		propertyChanged: (b, o, n) => ((SecondaryButton)b).FontAttributes = (bool)n ? FontAttributes.Bold : FontAttributes.None);

	public static readonly BindableProperty ButtonTextColorProperty = BindableProperty.Create(nameof(ButtonTextColor), typeof(Color), typeof(SecondaryButton), null,
		propertyChanged: (b, o, n) => ((SecondaryButton)b).TextColor = (Color)n);

	public string ButtonText { get => (string)GetValue(ButtonTextProperty); set => SetValue(ButtonTextProperty, value); }
	public ICommand OnTappedCommand { get => (ICommand)GetValue(OnTappedCommandProperty); set => SetValue(OnTappedCommandProperty, value); }
	public ButtonFontKind ButtonFont { get => (ButtonFontKind)GetValue(ButtonFontProperty); set => SetValue(ButtonFontProperty, value); }
	public double ButtonFontSize { get => (double)GetValue(ButtonFontSizeProperty); set => SetValue(ButtonFontSizeProperty, value); }
	public bool IsFontBold { get => (bool)GetValue(IsFontBoldProperty); set => SetValue(IsFontBoldProperty, value); }
	public Color ButtonTextColor { get => (Color)GetValue(ButtonTextColorProperty); set => SetValue(ButtonTextColorProperty, value); }
}

using System.Windows.Input;

namespace Obvetix.Native.Controls.Fabs;

/// <summary>
/// A round button that shows an icon glyph.
/// </summary>
public class IconFab : ContentView
{
	public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(IconFab), null,
		propertyChanged: (b, o, n) => ((IconFab)b)._tap.Command = (ICommand)n);

	public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(IconFab), null,
		propertyChanged: (b, o, n) => ((IconFab)b)._tap.CommandParameter = n);

	public static readonly BindableProperty IconTextProperty = BindableProperty.Create(nameof(IconText), typeof(string), typeof(IconFab), null,
		propertyChanged: (b, o, n) => ((IconFab)b)._icon.Text = (string)n);

	public static readonly BindableProperty IconColorProperty = BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(IconFab), null,
		propertyChanged: (b, o, n) => ((IconFab)b)._icon.TextColor = (Color)n);

	public static readonly BindableProperty IconFontSizeProperty = BindableProperty.Create(nameof(IconFontSize), typeof(double), typeof(IconFab), 24d,
		propertyChanged: (b, o, n) => ((IconFab)b)._icon.FontSize = (double)n);

	readonly Label _icon = new() { FontFamily = "ObveTixIcon", FontSize = 24, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
	readonly TapGestureRecognizer _tap = new();

	public IconFab()
	{
		Content = _icon;
		GestureRecognizers.Add(_tap);
	}

	public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
	public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
	public string IconText { get => (string)GetValue(IconTextProperty); set => SetValue(IconTextProperty, value); }
	public Color IconColor { get => (Color)GetValue(IconColorProperty); set => SetValue(IconColorProperty, value); }
	public double IconFontSize { get => (double)GetValue(IconFontSizeProperty); set => SetValue(IconFontSizeProperty, value); }
}

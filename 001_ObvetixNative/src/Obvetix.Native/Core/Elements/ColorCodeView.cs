/*
 * Lets a bound hex string set a PancakeView's background: each change of ColorCode runs the static
 * callback, which converts the string with ColorUtil.FromHex and assigns the result to Background.
 */
using Maui.PancakeView;

namespace Obvetix.Native.Core.Elements;

public class ColorCodeView: PancakeView
{
    public static readonly BindableProperty ColorCodeProperty = BindableProperty.Create(nameof(ColorCode), typeof(string), typeof(ColorCodeView), null, propertyChanged: OnColorCodeChanged);

    public string ColorCode
    {
        get => (string)GetValue(ColorCodeProperty);
        set => SetValue(ColorCodeProperty, value);
    }

    private static void OnColorCodeChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // A null or non-string new value leaves the current background unchanged.
        if (bindable is not ColorCodeView element || newValue is not string valueString) return;

        element.Background = ColorUtil.FromHex(valueString);
    }
}

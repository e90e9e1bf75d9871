/*
 * A Border subclass with no stroke, whose float CornerRadius property is turned into a uniformly
 * rounded RoundRectangle stroke shape.
 */
using Obvetix.Native.Core.Utilities;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.Controls;

public class RoundedRectangle : Border
{
    public static readonly BindableProperty CornerRadiusProperty =
        BindableProperty.Create(
            nameof(CornerRadius),
            typeof(float),
            typeof(RoundedRectangle),
            default(float));

    public RoundedRectangle()
    {
        StrokeThickness = 0;
    }

    /// <summary>
    /// Hides the inherited member of the same name; only this bindable property feeds the shape.
    /// </summary>
    public new float CornerRadius
    {
        get => (float)GetValue(CornerRadiusProperty);
        set => SetValue(CornerRadiusProperty, value);
    }

    protected override void OnPropertyChanged(string propertyName = null)
    {
        CoreUtility.ExecuteMethod($"{nameof(RoundedRectangle)}.{nameof(OnPropertyChanged)}", () =>
        {
            base.OnPropertyChanged(propertyName);
            // The shape is replaced only when CornerRadius changes, so a control that never sets
            // it keeps the base class StrokeShape.
            if (propertyName == CornerRadiusProperty.PropertyName)
            {
                StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle()
                {
                    CornerRadius = new(CornerRadius),
                };
            }


        });
    }
}

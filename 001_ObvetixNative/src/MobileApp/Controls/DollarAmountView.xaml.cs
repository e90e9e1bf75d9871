/*
 * Declares a composite view with one bindable string, DollarAmountText, which defaults to null.
 */
using Obvetix.Native.Core.Elements;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Controls;

public partial class DollarAmountView : BaseContentView
{
    public static readonly BindableProperty DollarAmountTextProperty = BindableProperty.Create(nameof(DollarAmountText), typeof(string), typeof(DollarAmountView), null);

    /// <summary>
    /// The base constructor receives this type's name, and InitializeComponent then builds the
    /// children declared in XAML.
    /// </summary>
    public DollarAmountView() : base(nameof(DollarAmountView))
    {
        InitializeComponent();
    }

    public string DollarAmountText
    {
        get => (string)GetValue(DollarAmountTextProperty);
        set => SetValue(DollarAmountTextProperty, value);
    }
}

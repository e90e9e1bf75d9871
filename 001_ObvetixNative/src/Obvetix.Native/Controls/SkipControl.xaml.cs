/*
 * A XAML-backed content view that exposes a bindable ICommand, so the hosting page can supply its
 * action through a binding.
 */
using System.Windows.Input;

using Obvetix.Native.Core.Elements;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Obvetix.Native.Controls;


[XamlFilePath("Controls/SkipControl.xaml")]
public partial class SkipControl : BaseContentView
{
	public SkipControl() : base(nameof(SkipControl))
    {
		InitializeComponent();
	}



    /// <summary>
    /// Registered with no default value, so Command is null until it is bound or set.
    /// </summary>
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SkipControl));
    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }
}

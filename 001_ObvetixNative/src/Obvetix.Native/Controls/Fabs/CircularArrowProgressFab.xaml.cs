/*
 * Defines a content view built from its XAML that exposes one bindable TappedCommand, stored in a
 * one-way BindableProperty; this class never invokes the command itself.
 */
using System.Windows.Input;
using Obvetix.Native.Core.Elements;

namespace Obvetix.Native.Controls.Fabs;

public partial class CircularArrowProgressFab : BaseContentView
{
	/// <summary>
	///  Backing BindableProperty for the TappedCommand property.
	/// </summary>
	public static readonly global::Microsoft.Maui.Controls.BindableProperty TappedCommandProperty = global::Microsoft.Maui.Controls.BindableProperty.Create("TappedCommand", typeof(global::System.Windows.Input.ICommand), typeof(CircularArrowProgressFab), default, global::Microsoft.Maui.Controls.BindingMode.OneWay, default, default, default, default, default);

	public CircularArrowProgressFab() : base("CircularArrowProgressFab")
	{
		InitializeComponent();
	}

	/// <summary>
	/// The getter casts the stored value and returns null when no command has been set.
	/// </summary>
	public ICommand TappedCommand
	{
		get => (ICommand)GetValue(TappedCommandProperty);
		set => SetValue(TappedCommandProperty, value);
	}
}

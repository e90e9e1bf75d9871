/*
 * A dashboard card whose title, body text, button label, tap command and button-enabled flag are
 * set from outside through five bindable properties. Each CLR property wraps GetValue/SetValue on
 * its static BindableProperty, so bindings and direct assignments read and write the same stored
 * value. The constructor hands its own type name to the base view and then builds the
 * markup-defined content.
 */
using System.Windows.Input;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.UITests.Data;

namespace Obvetix.Native.Pages.Fragments.Dashboard;

public partial class GetVerifiedFragment : BaseContentView
{
	/// <summary>
	/// Every property here uses TwoWay binding, so a value set on the view also flows back to the
	/// bound source. String properties start as null when nothing is bound.
	/// </summary>
	public static readonly BindableProperty HeaderTitleProperty =
		BindableProperty.Create(propertyName: nameof(HeaderTitle),
								returnType: typeof(string),
								declaringType: typeof(GetVerifiedFragment),
								defaultValue: default(string),
								propertyChanged: null,
								defaultBindingMode: BindingMode.TwoWay);

	public static readonly BindableProperty HeaderBodyProperty
		= BindableProperty.Create(propertyName: nameof(HeaderBody),
								returnType: typeof(string),
								declaringType: typeof(GetVerifiedFragment),
								defaultValue: default(string),
								propertyChanged: null,
								defaultBindingMode: BindingMode.TwoWay);

	public static readonly BindableProperty ButtonTextProperty =
		BindableProperty.Create(propertyName: nameof(ButtonText),
								returnType: typeof(string),
								declaringType: typeof(GetVerifiedFragment),
								defaultValue: default(string),
								propertyChanged: null,
								defaultBindingMode: BindingMode.TwoWay);

	public static readonly BindableProperty ButtonTappedCommandProperty =
		BindableProperty.Create(propertyName: nameof(ButtonTappedCommand),
								returnType: typeof(ICommand),
								declaringType: typeof(GetVerifiedFragment),
								defaultValue: default(ICommand),
								propertyChanged: null,
								defaultBindingMode: BindingMode.TwoWay);

	/// <summary>
	/// Unlike the others, this one defaults to true, so the button starts enabled when no value is
	/// bound.
	/// </summary>
	public static readonly BindableProperty IsButtonEnabledProperty =
		BindableProperty.Create(propertyName: nameof(IsButtonEnabled),
								returnType: typeof(bool),
								declaringType: typeof(GetVerifiedFragment),
								defaultValue: true,
								propertyChanged: null,
								defaultBindingMode: BindingMode.TwoWay);

	/// <summary>
	/// The casts in these getters hold because each property's registered return type matches. No
	/// change callback is registered, so a set only updates the stored value and its bindings.
	/// </summary>
	public string HeaderTitle
	{
		get => (string)GetValue(HeaderTitleProperty);
		set => SetValue(HeaderTitleProperty, value);
	}

	public string HeaderBody
	{
		get => (string)GetValue(HeaderBodyProperty);
		set => SetValue(HeaderBodyProperty, value);
	}

	public string ButtonText
	{
		get => (string)GetValue(ButtonTextProperty);
		set => SetValue(ButtonTextProperty, value);
	}

	public ICommand ButtonTappedCommand
	{
		get => (ICommand)GetValue(ButtonTappedCommandProperty);
		set => SetValue(ButtonTappedCommandProperty, value);
	}

	public bool IsButtonEnabled
	{
		get => (bool)GetValue(IsButtonEnabledProperty);
		set => SetValue(IsButtonEnabledProperty, value);
	}

	/// <summary>
	/// The base receives the literal "GetVerifiedFragment". InitializeComponent builds the child
	/// elements declared in the XAML.
	/// </summary>
	public GetVerifiedFragment() : base(nameof(GetVerifiedFragment))
	{
		InitializeComponent();
	}
}

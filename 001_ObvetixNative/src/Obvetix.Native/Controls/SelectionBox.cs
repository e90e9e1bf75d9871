using System.Windows.Input;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Controls;

/// <summary>
/// The box that selects an answer row.
/// </summary>
public class SelectionBox : ContentView
{
	public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(SelectionBox), false,
		propertyChanged: (b, o, n) => ((SelectionBox)b).ShowState());
	public static readonly BindableProperty IsSelectionEnabledProperty = BindableProperty.Create(nameof(IsSelectionEnabled), typeof(bool), typeof(SelectionBox), true,
		propertyChanged: (b, o, n) => ((SelectionBox)b).ShowState());
	public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SelectionBox), null);
	public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SelectionBox), null);
	public static readonly BindableProperty SelectionBoxKindProperty = BindableProperty.Create(nameof(SelectionBoxKind), typeof(SelectionBoxKind), typeof(SelectionBox), SelectionBoxKind.checkmark);
	public static readonly BindableProperty SelectionBoxBackgroundColorProperty = BindableProperty.Create(nameof(SelectionBoxBackgroundColor), typeof(Color), typeof(SelectionBox), null);
	public static readonly BindableProperty SelectionBoxBorderColorProperty = BindableProperty.Create(nameof(SelectionBoxBorderColor), typeof(Color), typeof(SelectionBox), null);

	readonly CheckBox _box = new();
	bool _showing;

	public SelectionBox()
	{
		Content = _box;
		_box.CheckedChanged += (s, e) => Tapped();
		var tap = new TapGestureRecognizer();
		tap.Tapped += (s, e) => Tapped();
		GestureRecognizers.Add(tap);
	}

	public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }
	public bool IsSelectionEnabled { get => (bool)GetValue(IsSelectionEnabledProperty); set => SetValue(IsSelectionEnabledProperty, value); }
	public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
	public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
	public SelectionBoxKind SelectionBoxKind { get => (SelectionBoxKind)GetValue(SelectionBoxKindProperty); set => SetValue(SelectionBoxKindProperty, value); }
	public Color SelectionBoxBackgroundColor { get => (Color)GetValue(SelectionBoxBackgroundColorProperty); set => SetValue(SelectionBoxBackgroundColorProperty, value); }
	public Color SelectionBoxBorderColor { get => (Color)GetValue(SelectionBoxBorderColorProperty); set => SetValue(SelectionBoxBorderColorProperty, value); }

	void Tapped()
	{
		if (_showing)
			return;
		if (IsSelectionEnabled && (Command?.CanExecute(CommandParameter) ?? false))
			Command.Execute(CommandParameter);
		ShowState();
	}

	void ShowState()
	{
		_showing = true;
		_box.IsChecked = IsSelected;
		_box.IsEnabled = IsSelectionEnabled;
		_showing = false;
	}
}

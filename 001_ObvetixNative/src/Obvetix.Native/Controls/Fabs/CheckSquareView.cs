using System.Windows.Input;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Controls.Fabs;

/// <summary>
/// A check box whose state the view model sets.
/// </summary>
public class CheckSquareView : ContentView
{
	public static readonly BindableProperty BoxStateProperty = BindableProperty.Create(nameof(BoxState), typeof(CheckBoxState), typeof(CheckSquareView), CheckBoxState.off_enabled,
		propertyChanged: (b, o, n) => ((CheckSquareView)b).ShowState());

	public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CheckSquareView), null);

	readonly CheckBox _box = new();
	bool _showing;

	public CheckSquareView()
	{
		Content = _box;
		_box.CheckedChanged += (s, e) => Tapped();
		var tap = new TapGestureRecognizer();
		tap.Tapped += (s, e) => Tapped();
		GestureRecognizers.Add(tap);
	}

	public CheckBoxState BoxState { get => (CheckBoxState)GetValue(BoxStateProperty); set => SetValue(BoxStateProperty, value); }
	public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

	void Tapped()
	{
		if (_showing)
			return;
		if (BoxState != CheckBoxState.off_disabled && BoxState != CheckBoxState.on_disabled && (Command?.CanExecute(null) ?? false))
			Command.Execute(null);
		ShowState();
	}

	void ShowState()
	{
		_showing = true;
		_box.IsChecked = BoxState == CheckBoxState.on_enabled || BoxState == CheckBoxState.on_disabled;
		_box.IsEnabled = BoxState != CheckBoxState.off_disabled && BoxState != CheckBoxState.on_disabled;
		_showing = false;
	}
}

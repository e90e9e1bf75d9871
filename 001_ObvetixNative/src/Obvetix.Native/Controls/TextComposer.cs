using System.Windows.Input;
using Obvetix.Native.Core;

namespace Obvetix.Native.Controls;

/// <summary>
/// The answer box of an open-ended question.
/// </summary>
public class TextComposer : ContentView
{
	public const string SendButtonAutomationId = "TextComposer_SendButton";

	static BindableProperty Shown(string name, Type type, object defaultValue = null, BindingMode mode = BindingMode.OneWay) =>
		BindableProperty.Create(name, type, typeof(TextComposer), defaultValue, mode, propertyChanged: (b, o, n) => ((TextComposer)b).Apply());

	public static readonly BindableProperty TextProperty = Shown(nameof(Text), typeof(string), null, BindingMode.TwoWay);
	public static readonly BindableProperty PlaceholderProperty = Shown(nameof(Placeholder), typeof(string));
	public static readonly BindableProperty MinLengthProperty = Shown(nameof(MinLength), typeof(int?));
	public static readonly BindableProperty MaxLengthProperty = Shown(nameof(MaxLength), typeof(int?));
	public static readonly BindableProperty CompleteCommandProperty = Shown(nameof(CompleteCommand), typeof(ICommand));
	public static readonly BindableProperty IsSubmittingProperty = Shown(nameof(IsSubmitting), typeof(bool), false);
	public static readonly BindableProperty IsButtonFullyOpaqueProperty = Shown(nameof(IsButtonFullyOpaque), typeof(bool), false);
	public static readonly BindableProperty IsTextInputFocusedProperty = BindableProperty.Create(nameof(IsTextInputFocused), typeof(bool), typeof(TextComposer), false, BindingMode.OneWayToSource);

	readonly Editor _editor = new() { AutoSize = EditorAutoSizeOption.TextChanges };
	readonly Button _send = new() { Text = ObveTixIcons.ArrowUp, FontFamily = "ObveTixIcon", AutomationId = SendButtonAutomationId };

	public TextComposer()
	{
		_editor.TextChanged += (s, e) =>
		{
			if (Text != e.NewTextValue)
				Text = e.NewTextValue;
		};
		_editor.Focused += (s, e) => IsTextInputFocused = true;
		_editor.Unfocused += (s, e) => IsTextInputFocused = false;
		Content = new Grid
		{
			ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) },
			Children = { _editor, _send }
		};
		Grid.SetColumn(_send, 1);
		Apply();
	}

	public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
	public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
	public int? MinLength { get => (int?)GetValue(MinLengthProperty); set => SetValue(MinLengthProperty, value); }
	public int? MaxLength { get => (int?)GetValue(MaxLengthProperty); set => SetValue(MaxLengthProperty, value); }
	public ICommand CompleteCommand { get => (ICommand)GetValue(CompleteCommandProperty); set => SetValue(CompleteCommandProperty, value); }
	public bool IsSubmitting { get => (bool)GetValue(IsSubmittingProperty); set => SetValue(IsSubmittingProperty, value); }
	public bool IsButtonFullyOpaque { get => (bool)GetValue(IsButtonFullyOpaqueProperty); set => SetValue(IsButtonFullyOpaqueProperty, value); }
	public bool IsTextInputFocused { get => (bool)GetValue(IsTextInputFocusedProperty); set => SetValue(IsTextInputFocusedProperty, value); }

	void Apply()
	{
		if (_editor.Text != Text)
			_editor.Text = Text;
		_editor.Placeholder = Placeholder;
		_editor.MaxLength = MaxLength is > 0 ? MaxLength.Value : int.MaxValue;
		_editor.IsReadOnly = IsSubmitting;
		_send.Command = CompleteCommand;
		_send.IsEnabled = !IsSubmitting;
		_send.Opacity = IsButtonFullyOpaque ? 1 : 0.5;
	}
}

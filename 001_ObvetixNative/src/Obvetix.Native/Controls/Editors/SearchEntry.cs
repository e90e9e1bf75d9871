using System.Windows.Input;
using Obvetix.Native.Core;

namespace Obvetix.Native.Controls.Editors;

/// <summary>
/// The search field of the rewards lists.
/// </summary>
public class SearchEntry : ContentView
{
	public static readonly BindableProperty EntryTextProperty = BindableProperty.Create(nameof(EntryText), typeof(string), typeof(SearchEntry), null, BindingMode.TwoWay,
		propertyChanged: (b, o, n) => { var s = (SearchEntry)b; if (s._entry.Text != (string)n) s._entry.Text = (string)n; });
	public static readonly BindableProperty ClearCommandProperty = BindableProperty.Create(nameof(ClearCommand), typeof(ICommand), typeof(SearchEntry), null,
		propertyChanged: (b, o, n) => ((SearchEntry)b)._clear.Command = (ICommand)n);
	public static readonly BindableProperty CanClearProperty = BindableProperty.Create(nameof(CanClear), typeof(bool), typeof(SearchEntry), false,
		propertyChanged: (b, o, n) => ((SearchEntry)b)._clear.IsVisible = (bool)n);
	public static readonly BindableProperty UnfocusedCommandProperty = BindableProperty.Create(nameof(UnfocusedCommand), typeof(ICommand), typeof(SearchEntry), null);

	readonly Entry _entry = new();
	readonly Button _clear = new() { Text = ObveTixIcons.Times, FontFamily = "ObveTixIcon", IsVisible = false };

	public SearchEntry()
	{
		_entry.TextChanged += (s, e) => EntryText = e.NewTextValue;
		_entry.Unfocused += (s, e) =>
		{
			if (UnfocusedCommand?.CanExecute(null) ?? false)
				UnfocusedCommand.Execute(null);
		};
		Content = new Grid
		{
			ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) },
			Children = { _entry, _clear }
		};
		Grid.SetColumn(_clear, 1);
	}

	public string EntryText { get => (string)GetValue(EntryTextProperty); set => SetValue(EntryTextProperty, value); }
	public ICommand ClearCommand { get => (ICommand)GetValue(ClearCommandProperty); set => SetValue(ClearCommandProperty, value); }
	public bool CanClear { get => (bool)GetValue(CanClearProperty); set => SetValue(CanClearProperty, value); }
	public ICommand UnfocusedCommand { get => (ICommand)GetValue(UnfocusedCommandProperty); set => SetValue(UnfocusedCommandProperty, value); }
}

using System.Collections;

namespace Obvetix.Native.Controls.Editors;

/// <summary>
/// A labelled drop-down with an error text.
/// </summary>
public class DefaultDropdownEditor : ContentView
{
	static BindableProperty Shown(string name, Type type, object defaultValue = null) =>
		BindableProperty.Create(name, type, typeof(DefaultDropdownEditor), defaultValue, propertyChanged: (b, o, n) => ((DefaultDropdownEditor)b).Apply());

	public static readonly BindableProperty LabelTextProperty = Shown(nameof(LabelText), typeof(string));
	public static readonly BindableProperty PlaceholderTextProperty = Shown(nameof(PlaceholderText), typeof(string));
	public static readonly BindableProperty ItemSourceProperty = BindableProperty.Create(nameof(ItemSource), typeof(IList), typeof(DefaultDropdownEditor), null,
		propertyChanged: (b, o, n) => ((DefaultDropdownEditor)b).ItemsChanged());
	public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(DefaultDropdownEditor), null, BindingMode.TwoWay,
		propertyChanged: (b, o, n) => ((DefaultDropdownEditor)b).Apply());
	public static readonly BindableProperty ItemDisplayBindingProperty = BindableProperty.Create(nameof(ItemDisplayBinding), typeof(BindingBase), typeof(DefaultDropdownEditor), null,
		propertyChanged: (b, o, n) => ((DefaultDropdownEditor)b).ItemsChanged());
	public static readonly BindableProperty IsItemSelectedProperty = BindableProperty.Create(nameof(IsItemSelected), typeof(bool), typeof(DefaultDropdownEditor), false, BindingMode.OneWayToSource);
	public static readonly BindableProperty CustomErrorTextProperty = Shown(nameof(CustomErrorText), typeof(string));
	public static readonly BindableProperty HasErrorProperty = Shown(nameof(HasError), typeof(bool), false);
	public static readonly BindableProperty DropDownBackgroundColorProperty = Shown(nameof(DropDownBackgroundColor), typeof(Color));
	public static readonly BindableProperty ItemSelectedTextColorProperty = Shown(nameof(ItemSelectedTextColor), typeof(Color));

	readonly Label _label = new();
	readonly Picker _picker = new();
	readonly Label _error = new() { IsVisible = false };
	bool _settingItems;

	public DefaultDropdownEditor()
	{
		_picker.SelectedIndexChanged += (s, e) =>
		{
			if (!_settingItems && !Equals(SelectedItem, _picker.SelectedItem))
				SelectedItem = _picker.SelectedItem;
		};
		Content = new VerticalStackLayout { Children = { _label, _picker, _error } };
		Apply();
	}

	public string LabelText { get => (string)GetValue(LabelTextProperty); set => SetValue(LabelTextProperty, value); }
	public string PlaceholderText { get => (string)GetValue(PlaceholderTextProperty); set => SetValue(PlaceholderTextProperty, value); }
	public IList ItemSource { get => (IList)GetValue(ItemSourceProperty); set => SetValue(ItemSourceProperty, value); }
	public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
	public BindingBase ItemDisplayBinding { get => (BindingBase)GetValue(ItemDisplayBindingProperty); set => SetValue(ItemDisplayBindingProperty, value); }
	public bool IsItemSelected { get => (bool)GetValue(IsItemSelectedProperty); set => SetValue(IsItemSelectedProperty, value); }
	public string CustomErrorText { get => (string)GetValue(CustomErrorTextProperty); set => SetValue(CustomErrorTextProperty, value); }
	public bool HasError { get => (bool)GetValue(HasErrorProperty); set => SetValue(HasErrorProperty, value); }
	public Color DropDownBackgroundColor { get => (Color)GetValue(DropDownBackgroundColorProperty); set => SetValue(DropDownBackgroundColorProperty, value); }
	public Color ItemSelectedTextColor { get => (Color)GetValue(ItemSelectedTextColorProperty); set => SetValue(ItemSelectedTextColorProperty, value); }

	// A new list keeps the view model's selection (the picker alone would clear it).
	void ItemsChanged()
	{
		_settingItems = true;
		_picker.ItemDisplayBinding = ItemDisplayBinding;
		_picker.ItemsSource = ItemSource;
		_settingItems = false;
		Apply();
	}

	void Apply()
	{
		_label.Text = LabelText;
		_label.IsVisible = !string.IsNullOrEmpty(LabelText);
		_picker.Title = PlaceholderText;
		_picker.BackgroundColor = DropDownBackgroundColor;
		_picker.TextColor = ItemSelectedTextColor;
		if (!Equals(_picker.SelectedItem, SelectedItem))
			_picker.SelectedItem = SelectedItem;
		_error.Text = CustomErrorText;
		_error.IsVisible = HasError && !string.IsNullOrEmpty(CustomErrorText);
		IsItemSelected = SelectedItem != null;
	}
}

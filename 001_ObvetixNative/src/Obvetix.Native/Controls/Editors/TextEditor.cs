using System.Text.RegularExpressions;
using System.Windows.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;

namespace Obvetix.Native.Controls.Editors;

/// <summary>
/// A labelled text field that checks what is typed: IsValid tells the view model whether the text meets the
/// field's rules (IsRequired, MinLength, MaxLength, IsEmail, IsNumeric, IsPhoneNumber); WasTouched turns true once
/// the member has typed or left the field, and from then on the broken rule's message shows under it; the view model's
/// CustomErrorMessage shows there instead while IsCustomErrorVisible.
/// </summary>
public class TextEditor : ContentView
{
	static BindableProperty Rule(string name, Type type, object defaultValue = null) =>
		BindableProperty.Create(name, type, typeof(TextEditor), defaultValue, propertyChanged: (b, o, n) => ((TextEditor)b).Apply());

	public static readonly BindableProperty LabelTextProperty = Rule(nameof(LabelText), typeof(string));
	public static readonly BindableProperty EntryTextProperty = BindableProperty.Create(nameof(EntryText), typeof(string), typeof(TextEditor), null, BindingMode.TwoWay,
		propertyChanged: (b, o, n) => ((TextEditor)b).ApplyText());
	public static readonly BindableProperty PlaceholderTextProperty = Rule(nameof(PlaceholderText), typeof(string));
	public static readonly BindableProperty LabelFontFamilyProperty = Rule(nameof(LabelFontFamily), typeof(string));
	public static readonly BindableProperty IsRequiredProperty = Rule(nameof(IsRequired), typeof(bool), false);
	public static readonly BindableProperty MinLengthProperty = Rule(nameof(MinLength), typeof(int?));
	public static readonly BindableProperty MaxLengthProperty = Rule(nameof(MaxLength), typeof(int?));
	public static readonly BindableProperty IsEmailProperty = Rule(nameof(IsEmail), typeof(bool), false);
	public static readonly BindableProperty IsNumericProperty = Rule(nameof(IsNumeric), typeof(bool), false);
	public static readonly BindableProperty IsPhoneNumberProperty = Rule(nameof(IsPhoneNumber), typeof(bool), false);
	public static readonly BindableProperty IsPasswordProperty = Rule(nameof(IsPassword), typeof(bool), false);
	public static readonly BindableProperty IsTextPredictionEnabledProperty = Rule(nameof(IsTextPredictionEnabled), typeof(bool), true);
	public static readonly BindableProperty ReturnTypeProperty = Rule(nameof(ReturnType), typeof(ReturnType), ReturnType.Default);
	public static readonly BindableProperty ReturnCommandProperty = Rule(nameof(ReturnCommand), typeof(ICommand));
	public static readonly BindableProperty PhoneCountryCodeProperty = BindableProperty.Create(nameof(PhoneCountryCode), typeof(string), typeof(TextEditor), null);
	public static readonly BindableProperty TrailingIconKindProperty = BindableProperty.Create(nameof(TrailingIconKind), typeof(EntryTrailingIconKind), typeof(TextEditor), EntryTrailingIconKind.None);
	public static readonly BindableProperty IsAutoFocusPreventableProperty = BindableProperty.Create(nameof(IsAutoFocusPreventable), typeof(bool), typeof(TextEditor), false);
	public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(TextEditor), true, BindingMode.OneWayToSource);
	public static readonly BindableProperty WasTouchedProperty = BindableProperty.Create(nameof(WasTouched), typeof(bool), typeof(TextEditor), false, BindingMode.TwoWay,
		propertyChanged: (b, o, n) => ((TextEditor)b).Apply());
	public static readonly BindableProperty IsEntryFocusedProperty = BindableProperty.Create(nameof(IsEntryFocused), typeof(bool), typeof(TextEditor), false, BindingMode.OneWayToSource);
	public static readonly BindableProperty IsCustomErrorVisibleProperty = BindableProperty.Create(nameof(IsCustomErrorVisible), typeof(bool), typeof(TextEditor), false, BindingMode.TwoWay,
		propertyChanged: (b, o, n) => ((TextEditor)b).Apply());
	public static readonly BindableProperty CustomErrorMessageProperty = Rule(nameof(CustomErrorMessage), typeof(string));

	readonly Label _label = new();
	readonly Entry _entry = new();
	readonly Label _error = new() { IsVisible = false };

	public TextEditor()
	{
		_entry.TextChanged += (s, e) =>
		{
			if (_entry.IsFocused)
			{
				WasTouched = true;
				IsCustomErrorVisible = false;
			}
			if (EntryText != e.NewTextValue)
				EntryText = e.NewTextValue;
		};
		_entry.Focused += (s, e) => IsEntryFocused = true;
		_entry.Unfocused += (s, e) =>
		{
			IsEntryFocused = false;
			WasTouched = true;
		};
		Content = new VerticalStackLayout { Children = { _label, _entry, _error } };
		Apply();
	}

	public string LabelText { get => (string)GetValue(LabelTextProperty); set => SetValue(LabelTextProperty, value); }
	public string EntryText { get => (string)GetValue(EntryTextProperty); set => SetValue(EntryTextProperty, value); }
	public string PlaceholderText { get => (string)GetValue(PlaceholderTextProperty); set => SetValue(PlaceholderTextProperty, value); }
	public string LabelFontFamily { get => (string)GetValue(LabelFontFamilyProperty); set => SetValue(LabelFontFamilyProperty, value); }
	public bool IsRequired { get => (bool)GetValue(IsRequiredProperty); set => SetValue(IsRequiredProperty, value); }
	public int? MinLength { get => (int?)GetValue(MinLengthProperty); set => SetValue(MinLengthProperty, value); }
	public int? MaxLength { get => (int?)GetValue(MaxLengthProperty); set => SetValue(MaxLengthProperty, value); }
	public bool IsEmail { get => (bool)GetValue(IsEmailProperty); set => SetValue(IsEmailProperty, value); }
	public bool IsNumeric { get => (bool)GetValue(IsNumericProperty); set => SetValue(IsNumericProperty, value); }
	public bool IsPhoneNumber { get => (bool)GetValue(IsPhoneNumberProperty); set => SetValue(IsPhoneNumberProperty, value); }
	public bool IsPassword { get => (bool)GetValue(IsPasswordProperty); set => SetValue(IsPasswordProperty, value); }
	public bool IsTextPredictionEnabled { get => (bool)GetValue(IsTextPredictionEnabledProperty); set => SetValue(IsTextPredictionEnabledProperty, value); }
	public ReturnType ReturnType { get => (ReturnType)GetValue(ReturnTypeProperty); set => SetValue(ReturnTypeProperty, value); }
	public ICommand ReturnCommand { get => (ICommand)GetValue(ReturnCommandProperty); set => SetValue(ReturnCommandProperty, value); }
	public string PhoneCountryCode { get => (string)GetValue(PhoneCountryCodeProperty); set => SetValue(PhoneCountryCodeProperty, value); }
	public EntryTrailingIconKind TrailingIconKind { get => (EntryTrailingIconKind)GetValue(TrailingIconKindProperty); set => SetValue(TrailingIconKindProperty, value); }
	public bool IsAutoFocusPreventable { get => (bool)GetValue(IsAutoFocusPreventableProperty); set => SetValue(IsAutoFocusPreventableProperty, value); }
	public bool IsValid { get => (bool)GetValue(IsValidProperty); set => SetValue(IsValidProperty, value); }
	public bool WasTouched { get => (bool)GetValue(WasTouchedProperty); set => SetValue(WasTouchedProperty, value); }
	public bool IsEntryFocused { get => (bool)GetValue(IsEntryFocusedProperty); set => SetValue(IsEntryFocusedProperty, value); }
	public bool IsCustomErrorVisible { get => (bool)GetValue(IsCustomErrorVisibleProperty); set => SetValue(IsCustomErrorVisibleProperty, value); }
	public string CustomErrorMessage { get => (string)GetValue(CustomErrorMessageProperty); set => SetValue(CustomErrorMessageProperty, value); }

	public string Text_Error_Field => API.Language.Localize(I18NTokenSection.entry, I18NToken.SingleLine_Field, "This field");
	public string Text_Error_Empty => API.Language.Localize(I18NTokenSection.entry, I18NToken.SingleLine_Empty, "{0} is required");
	public string Text_Error_Minimum_Length => API.Language.Localize(I18NTokenSection.entry, I18NToken.SingleLine_Minimum_Length, "Please enter at least {0} characters");
	public string Text_Error_Maximum_Length => API.Language.Localize(I18NTokenSection.entry, I18NToken.SingleLine_Maximum_Length, "Please enter no more than {0} characters");
	public string Text_Error_Email => API.Language.Localize(I18NTokenSection.entry, I18NToken.SingleLine_Valid_Email, "Please enter a valid email");
	public string Text_Error_Numeric => API.Language.Localize(I18NTokenSection.entry, I18NToken.SingelLine_Numeric, "Please enter numbers only");
	public string Text_Error_Phone => API.Language.Localize(I18NTokenSection.entry, I18NToken.SingleLine_Invalid_Phone, "Please enter a valid phone number");

	/// <summary>
	/// Puts the caret in the field.
	/// </summary>
	public new bool Focus() => _entry.Focus();

	/// <summary>
	/// Shows the text the caller set in the field.
	/// </summary>
	void ApplyText()
	{
		if (_entry.Text != EntryText)
			_entry.Text = EntryText;
		Apply();
	}

	void Apply()
	{
		_label.Text = LabelText;
		_label.FontFamily = LabelFontFamily;
		_label.IsVisible = !string.IsNullOrEmpty(LabelText);
		_entry.Placeholder = PlaceholderText;
		_entry.IsPassword = IsPassword;
		_entry.IsTextPredictionEnabled = IsTextPredictionEnabled;
		_entry.ReturnType = ReturnType;
		_entry.ReturnCommand = ReturnCommand;
		_entry.MaxLength = MaxLength ?? int.MaxValue;
		_entry.Keyboard = IsNumeric ? Keyboard.Numeric : IsPhoneNumber ? Keyboard.Telephone : IsEmail ? Keyboard.Email : Keyboard.Default;
		var error = Validate(EntryText);
		_error.Text = IsCustomErrorVisible ? CustomErrorMessage : WasTouched ? error : null;
		_error.IsVisible = !string.IsNullOrEmpty(_error.Text);
		IsValid = error == null;
	}

	/// <summary>
	/// The message of the first rule the text breaks (null when it meets them all).
	/// </summary>
	string Validate(string text)
	{
		if (string.IsNullOrWhiteSpace(text))
			return IsRequired ? string.Format(Text_Error_Empty, string.IsNullOrEmpty(LabelText) ? Text_Error_Field : LabelText) : null;
		if (text.Length < (MinLength ?? 0))
			return string.Format(Text_Error_Minimum_Length, MinLength);
		if (text.Length > (MaxLength ?? int.MaxValue))
			return string.Format(Text_Error_Maximum_Length, MaxLength);
		if (IsEmail && !Regex.IsMatch(text.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
			return Text_Error_Email;
		if (IsNumeric && !text.All(char.IsDigit))
			return Text_Error_Numeric;
		if (IsPhoneNumber && (!Regex.IsMatch(text, @"^[\d\s\-\.\(\)]+$") || text.Count(char.IsDigit) is < 7 or > 15))
			return Text_Error_Phone;
		return null;
	}
}

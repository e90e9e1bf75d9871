using System.ComponentModel;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls;
using Obvetix.Native.Controls.Editors;
using Obvetix.Native.Tests.Jobs;

namespace Obvetix.Native.Tests.Views;

// The form field the log-in, sign-up, phone and address forms check what is typed with: their view models act on IsValid.
public class TextEditorTests
{
    class Form : INotifyPropertyChanged
    {
        bool _isValid, _wasTouched, _hasError;
        public bool IsValid { get => _isValid; set => Set(ref _isValid, value); }
        public bool WasTouched { get => _wasTouched; set => Set(ref _wasTouched, value); }
        public bool HasError { get => _hasError; set => Set(ref _hasError, value); }
        public event PropertyChangedEventHandler? PropertyChanged;
        void Set(ref bool field, bool value, [CallerMemberName] string? name = null) { field = value; PropertyChanged?.Invoke(this, new(name)); }
    }

    static (TextEditor editor, Entry entry, Form form) Field(Action<TextEditor> rules)
    {
        var form = new Form();
        var editor = new TextEditor { BindingContext = form };
        rules(editor);
        editor.SetBinding(TextEditor.IsValidProperty, nameof(Form.IsValid));
        editor.SetBinding(TextEditor.WasTouchedProperty, nameof(Form.WasTouched));
        editor.SetBinding(TextEditor.IsCustomErrorVisibleProperty, nameof(Form.HasError));
        var entry = ((Layout)editor.Content!).Children.OfType<Entry>().Single();
        return (editor, entry, form);
    }

    static bool Typed(Entry entry, Form form, string text)
    {
        entry.Focus();
        entry.Text = text;
        return form.IsValid;
    }

    [Fact]
    public void A_field_tells_its_form_whether_what_was_typed_meets_its_rules()
    {
        using var device = Host.Start(); // the field's messages come from the running app's language
        var (_, email, emailForm) = Field(e => { e.IsEmail = true; e.IsRequired = true; });
        Assert.False(emailForm.IsValid);
        Assert.False(Typed(email, emailForm, "member@example"));
        Assert.True(Typed(email, emailForm, "member@example.com"));
        Assert.True(emailForm.WasTouched);

        var (_, zip, zipForm) = Field(e => { e.IsNumeric = true; e.MinLength = 5; e.MaxLength = 5; e.IsRequired = true; });
        Assert.False(Typed(zip, zipForm, "1234"));
        Assert.False(Typed(zip, zipForm, "12a45"));
        Assert.True(Typed(zip, zipForm, "12345"));

        var (_, phone, phoneForm) = Field(e => e.IsPhoneNumber = true);
        Assert.True(phoneForm.IsValid);
        Assert.False(Typed(phone, phoneForm, "555-01"));
        Assert.True(Typed(phone, phoneForm, "(555) 010-1234"));
    }

    [Fact]
    public void The_forms_error_shows_under_the_field_until_the_member_types_again()
    {
        using var device = Host.Start();
        var (editor, password, form) = Field(e => { e.IsPassword = true; e.IsRequired = true; });
        editor.CustomErrorMessage = "Wrong password";
        form.HasError = true;
        device.WaitIdle(); // the binding hands it on on the app's main thread
        var error = ((Layout)editor.Content!).Children.OfType<Label>().Last();
        Assert.True(error.IsVisible);
        Assert.Equal("Wrong password", error.Text);

        Typed(password, form, "Secret123!");
        Assert.False(error.IsVisible);
        Assert.False(form.HasError);
        Assert.True(password.IsPassword);
    }
}

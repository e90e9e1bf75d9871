namespace Obvetix.Native.Controls.Editors;

using System.CodeDom.Compiler;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

using Button = Microsoft.Maui.Controls.Button;
using Grid = Microsoft.Maui.Controls.Grid;
using IView = Microsoft.Maui.IView;
using Rect = Microsoft.Maui.Graphics.Rect;
using Size = Microsoft.Maui.Graphics.Size;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Controls.Interfaces;
using Obvetix.Native.Core.Interfaces;

public partial class DateEditor : BaseContentView, IComposeEntries
{
    protected Dictionary<ErrorKind, string> ComputeErrors()
    {
        return this.ExecuteFunction(() =>
        {
            Dictionary<ErrorKind, string> errors = [];
            var field = !string.IsNullOrEmpty(editorLabel.Text) ? editorLabel.Text : Text_Error_Field;
            _ = int.TryParse(editorMonthEntry.Text, out int month);
            _ = int.TryParse(editorDayEntry.Text, out int day);
            _ = int.TryParse(editorYearEntry.Text, out int year);

            if (string.IsNullOrEmpty(editorMonthEntry.Text) && string.IsNullOrEmpty(editorDayEntry.Text) && string.IsNullOrEmpty(editorYearEntry.Text))
            { errors[ErrorKind.empty] = string.Format(Text_Error_Date_Empty, field); }
            if (string.IsNullOrEmpty(editorMonthEntry.Text)) { errors[ErrorKind.month_empty] = Text_Error_Month_Empty; }
            if (string.IsNullOrEmpty(editorDayEntry.Text)) { errors[ErrorKind.day_empty] = Text_Error_Day_Empty; }
            if (string.IsNullOrEmpty(editorYearEntry.Text)) { errors[ErrorKind.year_empty] = Text_Error_Year_Empty; }
            if (string.IsNullOrEmpty(editorMonthEntry.Text) || editorMonthEntry.Text.Length != 2 || month == 0) { errors[ErrorKind.month_invalid] = Text_Error_Month_Invalid; }
            if (string.IsNullOrEmpty(editorDayEntry.Text) || editorDayEntry.Text.Length != 2 || day == 0) { errors[ErrorKind.day_invalid] = Text_Error_Day_Invalid; }
            if (string.IsNullOrEmpty(editorYearEntry.Text) || editorYearEntry.Text.Length != 4 || year == 0) { errors[ErrorKind.year_invalid] = Text_Error_Year_Invalid; }
            if (MinDateAllowed is not null && InternalDate is not null && InternalDate < MinDateAllowed) { errors[ErrorKind.min] = RandomDateMinError(); }
            if (MaxDateAllowed is not null && InternalDate is not null && InternalDate > MaxDateAllowed) { errors[ErrorKind.max] = RandomDateMaxError(); }
            if (InternalDate is null && month != 0 && day != 0 && year != 0) { errors[ErrorKind.date_invalid] = Text_Error_Date_Invalid; }
            if (HasCustomError) { errors[ErrorKind.custom] = CustomErrorMessage; }

            return errors;
        });
    }
    protected string RandomDateMinError()
    {
        return this.ExecuteFunction(() =>
        {
            var errors = new[] { Text_Error_Date_Invalid_Min_1, Text_Error_Date_Invalid_Min_2, Text_Error_Date_Invalid_Min_3, Text_Error_Date_Invalid_Min_4, Text_Error_Date_Invalid_Min_5};
            return errors.NextRandom();
        });
    }
    protected string RandomDateMaxError()
    {
        return this.ExecuteFunction(() =>
        {
            var errors = new[] { Text_Error_Date_Invalid_Max_1, Text_Error_Date_Invalid_Max_2, Text_Error_Date_Invalid_Max_3, Text_Error_Date_Invalid_Max_4, Text_Error_Date_Invalid_Max_5 };
            return errors.NextRandom();
        });
    }
    protected void SetErrorText()
    {
        this.ExecuteMethod(() =>
        {
            if (Errors.Count > 0)
            {
                if (Errors.ContainsKey(ErrorKind.custom)) { errorLabel.Text = Errors[ErrorKind.custom]; }
                else if (Errors.ContainsKey(ErrorKind.empty)) { errorLabel.Text = Errors[ErrorKind.empty]; }
                else if (Errors.ContainsKey(ErrorKind.month_empty)) { errorLabel.Text = Errors[ErrorKind.month_empty]; }
                else if (Errors.ContainsKey(ErrorKind.day_empty)) { errorLabel.Text = Errors[ErrorKind.day_empty]; }
                else if (Errors.ContainsKey(ErrorKind.year_empty)) { errorLabel.Text = Errors[ErrorKind.year_empty]; }
                else if (Errors.ContainsKey(ErrorKind.month_invalid)) { errorLabel.Text = Errors[ErrorKind.month_invalid]; }
                else if (Errors.ContainsKey(ErrorKind.day_invalid)) { errorLabel.Text = Errors[ErrorKind.day_invalid]; }
                else if (Errors.ContainsKey(ErrorKind.year_invalid)) { errorLabel.Text = Errors[ErrorKind.year_invalid]; }
                else if (Errors.ContainsKey(ErrorKind.min)) { errorLabel.Text = Errors[ErrorKind.min]; }
                else if (Errors.ContainsKey(ErrorKind.max)) { errorLabel.Text = Errors[ErrorKind.max]; }
                else if (Errors.ContainsKey(ErrorKind.date_invalid)) { errorLabel.Text = Errors[ErrorKind.date_invalid]; }
            }
            else { errorLabel.Text = string.Empty; }
        });
    }
    protected void ApplyVisuals()
    {
        this.ExecuteMethod(() =>
        {
            if (HasFocusedEntry)
            {
                if ((Errors.Count > 0 && WasAllTouched && HasCompletedFirstPassOnFocusedEntry()) || (Errors.Count > 0 && HasAllAttempted)) { SetVisualState("FocusedHasError"); }
                else if (!string.IsNullOrEmpty(HintText)) { SetVisualState("FocusedHasHint"); }
                else { SetVisualState("Focused"); }
            }
            else
            {
                if (Errors.Count > 0) { SetVisualState("UnfocusedHasError"); }
                else if (!string.IsNullOrEmpty(HintText)) { SetVisualState("UnfocusedHasHint"); }
                else { SetVisualState("Unfocused"); }
            }
        });
    }
    protected void SetVisualState(string visualState)
    {
        this.ExecuteMethod(() =>
        {
            VisualStateManager.GoToState(editorLabel, visualState);
            VisualStateManager.GoToState(editorDayEntry, visualState);
            VisualStateManager.GoToState(editorMonthEntry, visualState);
            VisualStateManager.GoToState(editorYearEntry, visualState);
            VisualStateManager.GoToState(slashOne, visualState);
            VisualStateManager.GoToState(slashTwo, visualState);
            VisualStateManager.GoToState(editorBar, visualState);
            VisualStateManager.GoToState(hintLabel, visualState);
            VisualStateManager.GoToState(errorLabel, visualState);
        });
    }
    protected bool HasCompletedFirstPassOnFocusedEntry()
    {
        return this.ExecuteFunction(() =>
        {
            if (editorMonthEntry is not null && editorMonthEntry.IsFocused && !string.IsNullOrWhiteSpace(editorMonthEntry.Text) && editorMonthEntry.Text.Length == 2) { return true; }
            if (editorDayEntry is not null && editorDayEntry.IsFocused && !string.IsNullOrWhiteSpace(editorDayEntry.Text) && editorDayEntry.Text.Length == 2) { return true; }
            if (editorYearEntry is not null && editorYearEntry.IsFocused && !string.IsNullOrWhiteSpace(editorYearEntry.Text) && editorYearEntry.Text.Length == 4) { return true; }
            return false;
        });
    }

    public bool HasFocusedEntry => editorMonthEntry.IsFocused || editorDayEntry.IsFocused || editorYearEntry.IsFocused;
    public Entry Entry => null;
    public bool ShouldTouchEndEditing(VisualElement touchSourceElement)
    {
        return this.ExecuteFunction<bool>(() =>
        {
            return touchSourceElement switch
            {
                not null when touchSourceElement == editorLabel || touchSourceElement == editorBar ||
                    touchSourceElement == slashOne || touchSourceElement == slashTwo || touchSourceElement == hintLabel || touchSourceElement == errorLabel ||
                    touchSourceElement == editorMonthEntry || touchSourceElement == editorDayEntry || touchSourceElement == editorYearEntry ||
                    touchSourceElement == gdBase =>
                        false,
                _ => true,
            };
        });
    }

    private void editorMonthEntry_Focused(object sender, FocusEventArgs e)
    {
        this.ExecuteMethod(() =>
        {
            if (editorMonthEntry.IsFocused)
            {
                SubscribeToUnfocusEvents();
                ApplyErrorsAndVisuals();
                WasMonthTouched = true;
            }
        });
    }
    private void editorDayEntry_Focused(object sender, FocusEventArgs e)
    {
        this.ExecuteMethod(() =>
        {
            if (editorDayEntry.IsFocused)
            {
                SubscribeToUnfocusEvents();
                ApplyErrorsAndVisuals();
                WasDayTouched = true;
            }
        });
    }
    private void editorYearEntry_Focused(object sender, FocusEventArgs e)
    {
        this.ExecuteMethod(() =>
        {
            if (editorYearEntry.IsFocused)
            {
                SubscribeToUnfocusEvents();
                ApplyErrorsAndVisuals();
                WasYearTouched = true;
            }
        });
    }
    private void editorMonthEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        this.ExecuteMethod(() =>
        {
            if (editorMonthEntry.Text.Length == 2)
            {
                HasMonthAttempted = true;
            };
            AdjustEntryMonth();
            ApplyErrorsAndVisuals();
        });
    }
    private void editorDayEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        this.ExecuteMethod(() =>
        {
            if (editorDayEntry.Text.Length == 2)
            {
                HasDayAttempted = true;
            };
            AdjustEntryDay();
            ApplyErrorsAndVisuals();
        });
    }
    private void editorYearEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        this.ExecuteMethod(() =>
        {
            if (editorYearEntry.Text.Length == 4)
            {
                HasYearAttempted = true;
            };
            ApplyErrorsAndVisuals();
        });
    }
}

/*
 * A date input made of three entries for month, day and year that checks them together and hands a
 * date on through the bindable Date property. Focus and text-change handlers on the entries send
 * each change into ApplyErrorsAndVisuals. That method rebuilds the Errors map with ComputeErrors,
 * shows one message by a fixed priority in SetErrorText, and sets one visual state on every part
 * in ApplyVisuals. A date set from outside goes the other way, through
 * ApplyDateToMonthDayYearFields into the entries, and a shared syncing flag keeps the two
 * directions from feeding each other. Touched flags, set on focus, and attempted flags, set when a
 * field reaches full length, decide when errors start to show.
 */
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
    // Date holds the date only while it is valid (IsValid); else null.

    private bool _isSyncingDate;
    /// <summary>
    /// Backing field for IsLockVisible, which is a plain property raised through SetProperty and
    /// not a bindable property like the ones above it.
    /// </summary>
    private bool _isLockVisible;

    public DateEditor() : base(nameof(DateEditor))
    {
        // Must run before any handler or Text_ property reaches the named parts such as
        // editorMonthEntry, because InitializeComponent creates them from the markup.
        InitializeComponent();
        // Both sections are cached because most Text_ properties read from date_editor while
        // Text_Error_Field reads from entry.
        API.Language.CacheTokenValuesForSections(I18NTokenSection.date_editor, I18NTokenSection.entry);
    }

    public Color DateTextColor { get => (Color)GetValue(DateTextColorProperty); set => SetValue(DateTextColorProperty, value); }
    public Color EditorBackgroundColor { get => (Color)GetValue(EditorBackgroundColorProperty); set => SetValue(EditorBackgroundColorProperty, value); }
    public DateTime? Date { get => (DateTime?)GetValue(DateProperty); set => SetValue(DateProperty, value); }
    /// <summary>
    /// Updated only when errors are computed; the early return for an untouched, empty control
    /// leaves it at its last value.
    /// </summary>
    public bool IsValid { get => (bool)GetValue(IsValidProperty); set => SetValue(IsValidProperty, value); }
    public bool IsDateLocked { get => (bool)GetValue(IsDateLockedProperty); set => SetValue(IsDateLockedProperty, value); }
    /// <summary>
    /// InternalDate always has a midnight time, so any time part in either bound takes part in the
    /// comparison.
    /// </summary>
    public DateTime? MinDateAllowed { get => (DateTime?)GetValue(MinDateAllowedProperty); set => SetValue(MinDateAllowedProperty, value); }
    public DateTime? MaxDateAllowed { get => (DateTime?)GetValue(MaxDateAllowedProperty); set => SetValue(MaxDateAllowedProperty, value); }
    public string LabelText { get => (string)GetValue(LabelTextProperty); set => SetValue(LabelTextProperty, value); }
    public ReturnType ReturnType { get => (ReturnType)GetValue(ReturnTypeProperty); set => SetValue(ReturnTypeProperty, value); }
    public System.Windows.Input.ICommand ReturnCommand { get => (System.Windows.Input.ICommand)GetValue(ReturnCommandProperty); set => SetValue(ReturnCommandProperty, value); }
    public string HintText { get => (string)GetValue(HintTextProperty); set => SetValue(HintTextProperty, value); }
    /// <summary>
    /// Puts the custom message ahead of all others, and also makes ApplyErrorsAndVisuals compute
    /// errors before any field was touched.
    /// </summary>
    public bool HasCustomError { get => (bool)GetValue(HasCustomErrorProperty); set => SetValue(HasCustomErrorProperty, value); }
    public string CustomErrorMessage { get => (string)GetValue(CustomErrorMessageProperty); set => SetValue(CustomErrorMessageProperty, value); }

    public bool IsLockVisible { get => _isLockVisible; set => SetProperty(ref _isLockVisible, value); }

    /// <summary>
    /// Replaced with a new map on every pass rather than edited in place; SetErrorText and
    /// ApplyVisuals read it only after it is set.
    /// </summary>
    public Dictionary<ErrorKind, string> Errors { get; private set; } = [];

    /// <summary>
    /// The focus handlers set these after running their own validation pass, so on its first focus
    /// a field is still seen as untouched.
    /// </summary>
    public bool WasMonthTouched { get; set; }
    public bool WasDayTouched { get; set; }
    public bool WasYearTouched { get; set; }
    public bool WasAllTouched => WasMonthTouched && WasDayTouched && WasYearTouched;
    /// <summary>
    /// Set once a field's text reaches full length (two, two and four characters); nothing here
    /// clears them again, even if the text is later deleted.
    /// </summary>
    public bool HasMonthAttempted { get; set; }
    public bool HasDayAttempted { get; set; }
    public bool HasYearAttempted { get; set; }
    public bool HasAllAttempted => HasMonthAttempted && HasDayAttempted && HasYearAttempted;

    /// <summary>
    /// The date the three fields make (null while they make none).
    /// </summary>
    public DateTime? InternalDate
    {
        get
        {
            // A field that fails to parse ends the chain, and the range tests come before
            // DaysInMonth so it never gets a bad month or year. For 02/30/2024, DaysInMonth(2024,
            // 2) is 29, so the result is null.
            if (int.TryParse(editorMonthEntry?.Text, out int month) && int.TryParse(editorDayEntry?.Text, out int day) && int.TryParse(editorYearEntry?.Text, out int year)
                && year is >= 1 and <= 9999 && month is >= 1 and <= 12 && day >= 1 && day <= DateTime.DaysInMonth(year, month))
            { return new DateTime(year, month, day); }
            return null;
        }
    }

    /// <summary>
    /// Each Text_ property calls Localize again on every read.
    /// </summary>
    public string Text_Month_Placeholder => API.Language.Localize(I18NTokenSection.date_editor, I18NToken.DateEditor_Month_Placeholder, "MM");
    public string Text_Day_Placeholder => API.Language.Localize(I18NTokenSection.date_editor, I18NToken.DateEditor_Day_Placeholder, "DD");
    public string Text_Year_Placeholder => API.Language.Localize(I18NTokenSection.date_editor, I18NToken.DateEditor_Year_Placeholder, "YYYY");
    public string Text_Slash_Placeholder => API.Language.Localize(I18NTokenSection.date_editor, I18NToken.DateEditor_Slash_Placeholder, "/");
    public string Text_Error_Field => API.Language.Localize(I18NTokenSection.entry, I18NToken.SingleLine_Field, "This field");
    /// <summary>
    /// ComputeErrors fills {0} with the label text, or with Text_Error_Field when the label is
    /// empty; with the default wording, a label of Start gives Start is required.
    /// </summary>
    public string Text_Error_Date_Empty => API.Language.Localize(I18NTokenSection.date_editor, I18NToken.DateEditor_Empty, "{0} is required");
    public string Text_Error_Month_Empty => API.Language.Localize(I18NTokenSection.date_editor, I18NToken.DateEditor_Month_Empty, "Please enter a month");
    public string Text_Error_Day_Empty => API.Language.Localize(I18NTokenSection.date_editor, I18NToken.DateEditor_Day_Empty, "Please enter a day");
    public string Text_Error_Year_Empty => API.Language.Localize(I18NTokenSection.date_editor, I18NToken.DateEditor_Year_Empty, "Please enter a year");
    public string Text_Error_Month_Invalid => API.Language.Localize(I18NTokenSection.date_editor, I18NToken.DateEditor_Month_Invalid, "Please enter the month as MM");
    public string Text_Error_Day_Invalid => API.Language.Localize(I18NTokenSection.date_editor, I18NToken.DateEditor_Day_Invalid, "Please enter the day as DD");
    public string Text_Error_Year_Invalid => API.Language.Localize(I18NTokenSection.date_editor, I18NToken.DateEditor_Year_Invalid, "Please enter the year as YYYY");
    public string Text_Error_Date_Invalid => API.Language.Localize(I18NTokenSection.date_editor, I18NToken.DateEditor_DateInvalid_General, "Please enter a valid date");
    /// <summary>
    /// The five Min and five Max texts are alternative wordings for one error each;
    /// RandomDateMinError and RandomDateMaxError pick one of them.
    /// </summary>
    public string Text_Error_Date_Invalid_Min_1 => API.Language.Localize(I18NTokenSection.date_editor, I18NToken.DateEditor_DateInvalid_Min_1, "That date is too far in the past");
    public string Text_Error_Date_Invalid_Min_2 => API.Language.Localize(I18NTokenSection.date_editor, I18NToken.DateEditor_DateInvalid_Min_2, "Please enter a later date");
    public string Text_Error_Date_Invalid_Min_3 => API.Language.Localize(I18NTokenSection.date_editor, I18NToken.DateEditor_DateInvalid_Min_3, "That date is too early");
    public string Text_Error_Date_Invalid_Min_4 => API.Language.Localize(I18NTokenSection.date_editor, I18NToken.DateEditor_DateInvalid_Min_4, "Try a more recent date");
    public string Text_Error_Date_Invalid_Min_5 => API.Language.Localize(I18NTokenSection.date_editor, I18NToken.DateEditor_DateInvalid_Min_5, "That date is before the earliest allowed");
    public string Text_Error_Date_Invalid_Max_1 => API.Language.Localize(I18NTokenSection.date_editor, I18NToken.DateEditor_DateInvalid_Max_1, "That date is too far in the future");
    public string Text_Error_Date_Invalid_Max_2 => API.Language.Localize(I18NTokenSection.date_editor, I18NToken.DateEditor_DateInvalid_Max_2, "Please enter an earlier date");
    public string Text_Error_Date_Invalid_Max_3 => API.Language.Localize(I18NTokenSection.date_editor, I18NToken.DateEditor_DateInvalid_Max_3, "That date is too late");
    public string Text_Error_Date_Invalid_Max_4 => API.Language.Localize(I18NTokenSection.date_editor, I18NToken.DateEditor_DateInvalid_Max_4, "Try an earlier date");
    public string Text_Error_Date_Invalid_Max_5 => API.Language.Localize(I18NTokenSection.date_editor, I18NToken.DateEditor_DateInvalid_Max_5, "That date is after the latest allowed");

    /// <summary>
    /// Checks the fields, shows the first error (or the hint) and hands the date on when it meets the rules.
    /// </summary>
    protected void ApplyErrorsAndVisuals()
    {
        this.ExecuteMethod(() =>
        {
            // The control counts as untouched only if no field was ever focused, the fields form
            // no date and no custom error is set. A valid date applied from outside skips this
            // branch, so it still gets checked.
            if (!WasMonthTouched && !WasDayTouched && !WasYearTouched && InternalDate is null && !HasCustomError)
            {
                // nothing typed or given yet: nothing to point out
                Errors = [];
                // Clears the message and sets a no-error state, but leaves IsValid and Date as
                // they were.
                SetErrorText();
                ApplyVisuals();
                return;
            }
            Errors = ComputeErrors();
            IsValid = Errors.Count == 0;
            SetErrorText();
            ApplyVisuals();
            // The flag is held while ApplyDateToMonthDayYearFields writes the entries, so the
            // passes their TextChanged events cause never write Date from a half-replaced set of
            // fields.
            if (_isSyncingDate) { return; }
            // Held during the write so that any call into ApplyDateToMonthDayYearFields it leads
            // to returns at once instead of rewriting the entries.
            _isSyncingDate = true;
            // A custom error or a date outside the bounds makes IsValid false, so Date becomes
            // null even when the fields form a real date.
            try { Date = IsValid ? InternalDate : null; }
            finally { _isSyncingDate = false; }
        });
    }

    /// <summary>
    /// Shows a date given by the caller in the three fields (not the date the fields themselves handed on).
    /// </summary>
    protected void ApplyDateToMonthDayYearFields(DateTime? date)
    {
        this.ExecuteMethod(() =>
        {
            // Returns while ApplyErrorsAndVisuals is writing Date, so a date the fields just
            // produced is not written back into them.
            if (_isSyncingDate) { return; }
            _isSyncingDate = true;
            try
            {
                // Each write raises that entry's TextChanged, whose pass sees some fields already
                // replaced and others not. For 2024-03-05 the entries get 03, 05 and 2024, and
                // these full-length texts also set the attempted flags.
                editorMonthEntry.Text = date?.ToString("MM") ?? string.Empty;
                editorDayEntry.Text = date?.ToString("dd") ?? string.Empty;
                editorYearEntry.Text = date?.ToString("yyyy") ?? string.Empty;
            }
            finally { _isSyncingDate = false; }
            // Runs after the flag is cleared, so this last pass, with all three fields in place,
            // can write Date. A null date empties the fields and, if none was touched, takes the
            // untouched path.
            ApplyErrorsAndVisuals();
        });
    }

    /// <summary>
    /// A first digit no two-digit month starts with is the month itself: 4 becomes 04.
    /// </summary>
    protected void AdjustEntryMonth()
    {
        this.ExecuteMethod(() =>
        {
            // 0 and 1 are left alone because a second digit may follow. Writing 04 raises
            // TextChanged again, and that inner pass sets HasMonthAttempted because the text now
            // has two characters.
            if (editorMonthEntry.Text is { Length: 1 } text && text[0] is >= '2' and <= '9') { editorMonthEntry.Text = "0" + text; }
        });
    }

    /// <summary>
    /// A first digit no two-digit day starts with is the day itself: 7 becomes 07.
    /// </summary>
    protected void AdjustEntryDay()
    {
        this.ExecuteMethod(() =>
        {
            // 0 to 3 are left alone because a second digit may follow. The padded text re-enters
            // editorDayEntry_TextChanged in the same way as the month does.
            if (editorDayEntry.Text is { Length: 1 } text && text[0] is >= '4' and <= '9') { editorDayEntry.Text = "0" + text; }
        });
    }

    /// <summary>
    /// Once an entry was focused, leaving any of them checks the fields again.
    /// </summary>
    protected void SubscribeToUnfocusEvents()
    {
        this.ExecuteMethod(() =>
        {
            foreach (var entry in new[] { editorMonthEntry, editorDayEntry, editorYearEntry })
            {
                // Removing before adding keeps one handler per entry, even though every focus
                // event calls this method.
                entry.Unfocused -= Entry_Unfocused;
                entry.Unfocused += Entry_Unfocused;
            }
        });
    }

    /// <summary>
    /// Entries get this handler only after a first focus. Leaving a field runs a full pass with the
    /// touched flags the focus handlers already set.
    /// </summary>
    private void Entry_Unfocused(object sender, FocusEventArgs e) => ApplyErrorsAndVisuals();

    /// <summary>
    /// Collects every error that applies rather than stopping at the first; SetErrorText then
    /// chooses which one to show.
    /// </summary>
    protected Dictionary<ErrorKind, string> ComputeErrors()
    {
        return this.ExecuteFunction(() =>
        {
            Dictionary<ErrorKind, string> errors = [];
            var field = !string.IsNullOrEmpty(editorLabel.Text) ? editorLabel.Text : Text_Error_Field;
            // A failed parse leaves 0, so texts such as ab and 00 both count as 0 below.
            _ = int.TryParse(editorMonthEntry.Text, out int month);
            _ = int.TryParse(editorDayEntry.Text, out int day);
            _ = int.TryParse(editorYearEntry.Text, out int year);

            // This fires only when all three are empty, and each empty field also adds its own
            // empty and invalid entries below.
            if (string.IsNullOrEmpty(editorMonthEntry.Text) && string.IsNullOrEmpty(editorDayEntry.Text) && string.IsNullOrEmpty(editorYearEntry.Text))
            { errors[ErrorKind.empty] = string.Format(Text_Error_Date_Empty, field); }
            if (string.IsNullOrEmpty(editorMonthEntry.Text)) { errors[ErrorKind.month_empty] = Text_Error_Month_Empty; }
            if (string.IsNullOrEmpty(editorDayEntry.Text)) { errors[ErrorKind.day_empty] = Text_Error_Day_Empty; }
            if (string.IsNullOrEmpty(editorYearEntry.Text)) { errors[ErrorKind.year_empty] = Text_Error_Year_Empty; }
            // Length is checked as well as value, so 7 fails as too short, while 13 passes here
            // and is caught by the date_invalid check instead.
            if (string.IsNullOrEmpty(editorMonthEntry.Text) || editorMonthEntry.Text.Length != 2 || month == 0) { errors[ErrorKind.month_invalid] = Text_Error_Month_Invalid; }
            if (string.IsNullOrEmpty(editorDayEntry.Text) || editorDayEntry.Text.Length != 2 || day == 0) { errors[ErrorKind.day_invalid] = Text_Error_Day_Invalid; }
            // Four characters are required, so 0000 fails through its value of 0 and 202 fails
            // through its length.
            if (string.IsNullOrEmpty(editorYearEntry.Text) || editorYearEntry.Text.Length != 4 || year == 0) { errors[ErrorKind.year_invalid] = Text_Error_Year_Invalid; }
            // Bounds are checked only when the fields form a real date; InternalDate is rebuilt
            // from the entries on each read.
            if (MinDateAllowed is not null && InternalDate is not null && InternalDate < MinDateAllowed) { errors[ErrorKind.min] = RandomDateMinError(); }
            if (MaxDateAllowed is not null && InternalDate is not null && InternalDate > MaxDateAllowed) { errors[ErrorKind.max] = RandomDateMaxError(); }
            // Catches fields that each parse to non-zero but make no calendar date, such as
            // 13/01/2024 or 02/30/2023; fields that parse to 0 were flagged above.
            if (InternalDate is null && month != 0 && day != 0 && year != 0) { errors[ErrorKind.date_invalid] = Text_Error_Date_Invalid; }
            // The message is stored as given.
            if (HasCustomError) { errors[ErrorKind.custom] = CustomErrorMessage; }

            return errors;
        });
    }
    protected string RandomDateMinError()
    {
        return this.ExecuteFunction(() =>
        {
            // The array is rebuilt on each call, so every ComputeErrors pass asks NextRandom for a
            // fresh pick.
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
                // One message is shown, by priority: custom, all empty, each empty field, each
                // malformed field, min, max, and last an impossible date. The hint text is not set
                // here.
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
                // While a field has focus, errors wait until either every field was focused and
                // the focused one is full, or every field has reached full length. For example,
                // typing 1 into the month the first time leaves WasAllTouched false, so no error
                // state appears yet.
                if ((Errors.Count > 0 && WasAllTouched && HasCompletedFirstPassOnFocusedEntry()) || (Errors.Count > 0 && HasAllAttempted)) { SetVisualState("FocusedHasError"); }
                else if (!string.IsNullOrEmpty(HintText)) { SetVisualState("FocusedHasHint"); }
                else { SetVisualState("Focused"); }
            }
            else
            {
                // Without focus, any entry in Errors shows, whatever the touched or attempted
                // flags say.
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
            // All nine parts receive the same state name, so they change look together.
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
            // True only when the focused entry holds its full length of text (2, 2 or 4) that is
            // not whitespace only; with no entry focused the result is false.
            if (editorMonthEntry is not null && editorMonthEntry.IsFocused && !string.IsNullOrWhiteSpace(editorMonthEntry.Text) && editorMonthEntry.Text.Length == 2) { return true; }
            if (editorDayEntry is not null && editorDayEntry.IsFocused && !string.IsNullOrWhiteSpace(editorDayEntry.Text) && editorDayEntry.Text.Length == 2) { return true; }
            if (editorYearEntry is not null && editorYearEntry.IsFocused && !string.IsNullOrWhiteSpace(editorYearEntry.Text) && editorYearEntry.Text.Length == 4) { return true; }
            return false;
        });
    }

    public bool HasFocusedEntry => editorMonthEntry.IsFocused || editorDayEntry.IsFocused || editorYearEntry.IsFocused;
    /// <summary>
    /// Always null, so IComposeEntries callers get no single entry from this control.
    /// </summary>
    public Entry Entry => null;
    public bool ShouldTouchEndEditing(VisualElement touchSourceElement)
    {
        return this.ExecuteFunction<bool>(() =>
        {
            // Touches on the control's own parts or on gdBase give false; any other element, or
            // null, gives true.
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
            // Validation runs before the touched flag is set, so the first focus on an untouched
            // control shows no errors. The IsFocused check skips events that arrive when the entry
            // no longer has focus.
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
                // Same order as the month handler: this pass still sees the day as untouched.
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
            // Only text of exactly two characters marks the month as attempted.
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
            // The year has no padding step, so it counts as attempted only once four characters
            // are typed.
            if (editorYearEntry.Text.Length == 4)
            {
                HasYearAttempted = true;
            };
            ApplyErrorsAndVisuals();
        });
    }
}

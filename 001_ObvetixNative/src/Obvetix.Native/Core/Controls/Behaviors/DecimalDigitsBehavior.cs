/*
 * Keeps an Entry's text to a number with at most a set count of decimal digits by putting back the
 * previous text after any edit that breaks the pattern. When focus leaves, it pads the text to
 * that count of decimals. Both handlers are subscribed on attach and removed on detach, so the
 * Entry does not keep calling this behavior afterwards.
 */
namespace Obvetix.Native.Behaviors;

using System.Text.RegularExpressions;
using Obvetix.Native.Core.Utilities;

public class DecimalDigitsBehavior : Behavior<Entry>
{
    /// <summary>
    /// A value of zero or less switches the behavior to whole numbers only, and the padding on
    /// unfocus is then skipped.
    /// </summary>
    readonly int _maxDecimalDigits;

    public DecimalDigitsBehavior(int maxDecimalDigits)
    {
        _maxDecimalDigits = maxDecimalDigits;
    }

    protected override void OnAttachedTo(Entry entry)
    {
        CoreUtility.ExecuteMethod($"{nameof(DecimalDigitsBehavior)}.{nameof(OnAttachedTo)}", () =>
        {
            entry.TextChanged += OnEntryTextChanged;
            entry.Unfocused += OnEntryUnfocused;
            base.OnAttachedTo(entry);
        });
    }

    protected override void OnDetachingFrom(Entry entry)
    {
        CoreUtility.ExecuteMethod($"{nameof(DecimalDigitsBehavior)}.{nameof(OnDetachingFrom)}", () =>
        {
            entry.TextChanged -= OnEntryTextChanged;
            entry.Unfocused -= OnEntryUnfocused;
            base.OnDetachingFrom(entry);
        });
    }

    void OnEntryTextChanged(object sender, TextChangedEventArgs e)
    {
        CoreUtility.ExecuteMethod($"{nameof(DecimalDigitsBehavior)}.{nameof(OnEntryTextChanged)}", () =>
        {
            if (sender is Entry entry)
            {
                if (_maxDecimalDigits > 0)
                {
                    // The doubled braces give literal braces, so a limit of 2 yields
                    // ^-?\d*(\.\d{0,2})?$. That pattern accepts "", "-", ".", "-12.3" and "1.23",
                    // and rejects "1.234" and "1a".
                    var decimalDigitsPattern = $@"^-?\d*(\.\d{{0,{_maxDecimalDigits}}})?$";
                    //This is to temporarily ignore cursor position check since entering an invalid character already prevents the bug that ignore cursor position check is solving
                    bool ignoreCursorPositionCheck = !Regex.IsMatch(e.NewTextValue, decimalDigitsPattern);

                    if (ignoreCursorPositionCheck)
                    {
                        // Setting Text raises TextChanged again with the old value, which already
                        // matched and so passes. The cursor is then moved to the end of the
                        // restored text.
                        entry.Text = e.OldTextValue;
                        entry.CursorPosition = entry.Text.Length;
                    }
                }
                else
                {
                    //Check for integers only since no decimal digits are allowed
                    if (!string.IsNullOrEmpty(e.NewTextValue) && !Regex.IsMatch(e.NewTextValue, @"^\d*$"))
                    {
                        // This branch accepts only digits, so "-5" and "3." are reverted. Empty
                        // text is allowed so the field can be cleared.
                        entry.Text = e.OldTextValue;
                    }
                }
            }
        });
    }

    // If the max digit is 2, then we'll format 10 to 10.00, 10.2 to 10.20, 10.23 to 10.23.
    void OnEntryUnfocused(object sender, EventArgs e)
    {
        CoreUtility.ExecuteMethod($"{nameof(DecimalDigitsBehavior)}.{nameof(OnEntryUnfocused)}", () =>
        {
            // Text that double.TryParse cannot read under the current culture, including empty
            // text, is left unchanged.
            if (sender is Entry entry && double.TryParse(entry.Text, out double numericValue))
            {
                if (_maxDecimalDigits > 0)
                {
                    entry.Text = numericValue.ToString($"F{_maxDecimalDigits}");
                }
            }
        });
    }
}

/*
 * Holds the state of one option row in a multiple-choice action and turns its selection into the
 * visibility flags the row's view binds to. A tap goes through ToggleCommand to Toggle, which sets
 * Selected. Selected then refreshes the four check or radio flags and calls the OnSelected hook,
 * which subclasses override to tell their owner. The non-generic base keeps the display settings
 * shared by every option type: header, prompt and spacer markers, length limits, text, photo and
 * accent colour.
 */
using Suzy.SDK.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Core;
using Microsoft.Maui.Graphics.Text;
using Microsoft.Maui.Controls;
using Suzy.SDK;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.ViewModels.Actions;

namespace Obvetix.Native.Data.Models.UI;

/// <summary>
/// Adds the typed option and the selection logic on top of the shared display state; TOption is
/// whatever model the subclass wraps.
/// </summary>
public abstract class ActionMultipleChoiceOptionItemBase<TOption> : ActionMultipleChoiceOptionItemBase
{
    private TOption _option;
    /// <summary>
    /// Protected so subclasses can supply their own command; when left null, ToggleCommand fills it
    /// on first read.
    /// </summary>
    protected Command _toggleCommand;
    private bool _selected;
    private string _value;
    /// <summary>
    /// Set by ApplySelected to the UTC time of selection and cleared on deselection, so it records
    /// when each chosen option was picked.
    /// </summary>
    private DateTime? _selectedStamp;

    public TOption Option
    {
        get
        {
            return _option;
        }
        set
        {
            SetProperty(ref _option, value);
        }
    }

    /// <summary>
    /// No-op hook that subclasses override. It runs after every change of Selected, after every
    /// change of Value, and when a single-select option that is already selected is tapped again.
    /// </summary>
    protected virtual void OnSelected()
    {

    }

    /// <summary>
    /// Created lazily on first read and then reused, so every binding gets the same Command
    /// instance.
    /// </summary>
    public virtual Command ToggleCommand
    {
        get
        {
            return _toggleCommand ??= new Command(Toggle);
        }
    }

    public virtual void Toggle()
    {
        // nameof on a generic type gives its bare name, so the label passed here reads
        // "ActionMultipleChoiceOptionItemBase.Toggle" whatever type argument is used.
        CoreUtility.ExecuteMethod(nameof(ActionMultipleChoiceOptionItemBase<int>) + "." + nameof(Toggle), () =>
        {
            // Taps are ignored while the parent view model is submitting, so the answer cannot
            // change in the middle of a submit. With no parent set, taps always go through.
            if (ParentMultipleChoiceViewModel is not null && ParentMultipleChoiceViewModel.IsSubmitting)
            {
                return;
            }

            // Single-select taps never clear a selection. A first tap selects the option, and a
            // second tap only fires OnSelected again, so the owner can react to a re-tap.
            if (!IsMultiSelect)
            {
                if (!Selected)
                {
                    Selected = true;
                }
                else
                {
                    OnSelected();
                }
            }
            else
            {
                // Multi-select taps flip the state, so each option can be switched on and off on
                // its own.
                Selected = !Selected;
            }
        });
    }

    public bool Selected
    {
        get
        {
            return _selected;
        }
        set
        {
            // SetProperty returns true only when the value really changes. Assigning the current
            // value again therefore skips both the flag refresh and the hook.
            if (SetProperty(ref _selected, value))
            {
                ApplySelected();
                OnSelected();
            }
        }
    }

    /// <summary>
    /// The flags below are computed from IsMultiSelect as it is at call time. If IsMultiSelect
    /// changes later, they stay stale until this method runs again, so set IsMultiSelect before
    /// Selected or call this method afterwards.
    /// </summary>
    public void ApplySelected()
    {
        CoreUtility.ExecuteMethod(nameof(ActionMultipleChoiceOptionItemBase<int>) + "." + nameof(ApplySelected), () =>
        {
            if (Selected)
            {
                // The field is written directly, so no change notification is raised for
                // SelectedStamp here.
                _selectedStamp = DateTime.UtcNow;
            }
            else
            {
                _selectedStamp = null;
            }

            // Exactly one of the four flags ends up true. For example, IsMultiSelect false with
            // _selected true makes only RadioSelectedVisible true, and IsMultiSelect true with
            // _selected false makes only CheckDeselectedVisible true.
            CheckSelectedVisible = IsMultiSelect && _selected;
            CheckDeselectedVisible = IsMultiSelect && !_selected;
            RadioSelectedVisible = !IsMultiSelect && _selected;
            RadioDeselectedVisible = !IsMultiSelect && !_selected;
        });
    }

    public string Value
    {
        get
        {
            return _value;
        }
        set
        {
            if (SetProperty(ref _value, value))
            {
                // BlankValue is computed from Value, so it has to be notified by hand whenever
                // Value changes.
                OnPropertyChanged(nameof(BlankValue));
                OnSelected();
            }
        }
    }

    /// <summary>
    /// True for both null and empty text, so an option whose free-text entry was never filled in
    /// counts as blank.
    /// </summary>
    public bool BlankValue
    {
        get
        {
            return string.IsNullOrEmpty(Value);
        }
    }

    public DateTime? SelectedStamp
    {
        get
        {
            return _selectedStamp;
        }
        set
        {
            SetProperty(ref _selectedStamp, value);
        }
    }
}

/// <summary>
/// Holds the display settings for an option row. Each property only stores its value and raises a
/// change notification; none of them feeds back into selection.
/// </summary>
public abstract class ActionMultipleChoiceOptionItemBase : PropertyClass
{
    private bool _checkSelectedVisible;
    private bool _checkDeselectedVisible;
    private bool _radioSelectedVisible;
    private bool _radioDeselectedVisible;
    private bool _isHeader;
    private bool _isPrompt;
    private bool _isSpacer;
    private bool _isMultiSelect;
    private Color _actionColor;
    private string _text;
    private FormattedString _formattedText;
    private int _maxLength;
    private int _minLength;
    private string? _photoSource;
    private bool _isNone;
    private string _characterCountText;

    /// <summary>
    /// Read by Toggle to block input while submitting; it may be null.
    /// </summary>
    public ActionMultipleChoiceViewModel ParentMultipleChoiceViewModel { get; set; }

    public bool CheckSelectedVisible
    {
        get
        {
            return _checkSelectedVisible;
        }
        set
        {
            SetProperty(ref _checkSelectedVisible, value);
        }
    }

    public bool CheckDeselectedVisible
    {
        get
        {
            return _checkDeselectedVisible;
        }
        set
        {
            SetProperty(ref _checkDeselectedVisible, value);
        }
    }

    public bool RadioSelectedVisible
    {
        get
        {
            return _radioSelectedVisible;
        }
        set
        {
            SetProperty(ref _radioSelectedVisible, value);
        }
    }

    public bool RadioDeselectedVisible
    {
        get
        {
            return _radioDeselectedVisible;
        }
        set
        {
            SetProperty(ref _radioDeselectedVisible, value);
        }
    }

    public bool IsHeader
    {
        get
        {
            return _isHeader;
        }
        set
        {
            SetProperty(ref _isHeader, value);
        }
    }

    public bool IsPrompt
    {
        get
        {
            return _isPrompt;
        }
        set
        {
            SetProperty(ref _isPrompt, value);
        }
    }
    public bool IsSpacer
    {
        get
        {
            return _isSpacer;
        }
        set
        {
            SetProperty(ref _isSpacer, value);
        }
    }

    public bool IsMultiSelect
    {
        get
        {
            return _isMultiSelect;
        }
        set
        {
            SetProperty(ref _isMultiSelect, value);
        }
    }

    public Color ActionColor
    {
        get
        {
            return _actionColor;
        }
        set
        {
            SetProperty(ref _actionColor, value);
        }
    }

    public string Text
    {
        get
        {
            return _text;
        }
        set
        {
            SetProperty(ref _text, value);
        }
    }

    public FormattedString FormattedText
    {
        get
        {
            return _formattedText;
        }
        set
        {
            SetProperty(ref _formattedText, value);
        }
    }

    public int MaxLength
    {
        get
        {
            return _maxLength;
        }
        set
        {
            SetProperty(ref _maxLength, value);
        }
    }

    public int MinLength
    {
        get
        {
            return _minLength;
        }
        set
        {
            SetProperty(ref _minLength, value);
        }
    }

    public string? PhotoSource
    {
        get
        {
            return _photoSource;
        }
        set
        {
            SetProperty(ref _photoSource, value);
        }
    }

    public bool IsNone
    {
        get
        {
            return _isNone;
        }
        set
        {
            SetProperty(ref _isNone, value);
        }
    }

    public string CharacterCountText
    {
        get
        {
            return _characterCountText;
        }
        set
        {
            SetProperty(ref _characterCountText, value);
        }
    }

    public void Initialize()
    {
        CoreUtility.ExecuteMethod(nameof(ActionMultipleChoiceOptionItemBase) + "." + nameof(Initialize), () =>
        {
            // If no "ColorBlue" resource can be found, the fixed fallback colour given here is
            // used instead.
            ActionColor = ResourcesUtility.GetColorResource("ColorBlue", Color.FromArgb("#3589F9"));
        });
    }
}

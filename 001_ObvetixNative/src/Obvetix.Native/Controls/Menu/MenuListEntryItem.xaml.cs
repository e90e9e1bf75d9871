/*
 * A menu row control that shows a label, an entry value, an optional edit caret and an optional
 * verified or not-verified tag, each driven by bindable properties. Property changes reach
 * OnPropertyChanged, which routes each relevant one to one of three Apply methods. Those methods
 * set visibility, text, colour or named visual states on elements declared in the XAML part. The
 * constructor runs all three once so the first look matches the default values. Each handler wraps
 * its body in ExecuteMethod from the base view, passing its own name.
 */
using System.Runtime.CompilerServices;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Enums;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.Controls.Menu;

public partial class MenuListEntryItem : BaseContentView
{
    protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        ExecuteMethod(nameof(OnPropertyChanged), () =>
        {
            // The base call runs first, then the redraw. Only IsVerifiable, IsItemVerified,
            // HasCaret and EntryText trigger a redraw; LabelText and OnTappedCommand changes only
            // reach the base. Both verification flags share one handler because visibility depends
            // on one and text and colour on the other.
            base.OnPropertyChanged(propertyName);
            switch (propertyName)
            {
                case nameof(IsVerifiable):
                case nameof(IsItemVerified):
                    ApplyVerifiedVisualState();
                    break;
                case nameof(HasCaret):
                    ApplyEditableVisualState();
                    break;
                case nameof(EntryText):
                    ApplyDataPresentVisualState();
                    break;
            }
        });
    }

    #region Bindable Properties

    /// <summary>
    /// The string properties get no default value, so LabelText and EntryText start null. The bool
    /// properties start false, so a new item shows no caret and no verification tag.
    /// </summary>
    public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(MenuListEntryItem));
    public static readonly BindableProperty EntryTextProperty = BindableProperty.Create(nameof(EntryText), typeof(string), typeof(MenuListEntryItem));
    public static readonly BindableProperty IsItemVerifiedProperty = BindableProperty.Create(nameof(IsItemVerified), typeof(bool), typeof(MenuListEntryItem), default(bool));
    public static readonly BindableProperty IsVerifiableProperty = BindableProperty.Create(nameof(IsVerifiable), typeof(bool), typeof(MenuListEntryItem), default(bool));
    public static readonly BindableProperty HasCaretProperty = BindableProperty.Create(nameof(HasCaret), typeof(bool), typeof(MenuListEntryItem), default(bool));
    public static readonly BindableProperty OnTappedCommandProperty = BindableProperty.Create(nameof(OnTappedCommand), typeof(Command), typeof(MenuListEntryItem));

    #endregion

    public MenuListEntryItem() : base("MenuListEntryItem")
    {
        InitializeComponent();
        // Caches the menu token section, which Text_Verified and Text_NotVerified localize from,
        // before the first verified-state update reads them.
        API.Language.CacheTokenValuesForSections(I18NTokenSection.menu);
        // A bindable property raises no change when it keeps its default, so these calls are what
        // bring the initial visuals in line with the defaults.
        ApplyDataPresentVisualState();
        ApplyEditableVisualState();
        ApplyVerifiedVisualState();
    }


    #region properties

    /// <summary>
    ///     localized string "Verified"
    /// </summary>
    public string Text_Verified => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_Verified, "Verified");

    /// <summary>
    ///     Localized string "Not Verified"
    /// </summary>
    public string Text_NotVerified => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_NotVerified, "Not Verified");

    public string LabelText
    {
        get => (string)GetValue(LabelTextProperty);
        set => SetValue(LabelTextProperty, value);
    }

    public string EntryText
    {
        get => (string)GetValue(EntryTextProperty);
        set => SetValue(EntryTextProperty, value);
    }

    public bool IsItemVerified
    {
        get => (bool)GetValue(IsItemVerifiedProperty);
        set => SetValue(IsItemVerifiedProperty, value);
    }

    public bool IsVerifiable
    {
        get => (bool)GetValue(IsVerifiableProperty);
        set => SetValue(IsVerifiableProperty, value);
    }

    public bool HasCaret
    {
        get => (bool)GetValue(HasCaretProperty);
        set => SetValue(HasCaretProperty, value);
    }

    /// <summary>
    ///     Fired when the user taps the item's body.
    /// </summary>
    public Command OnTappedCommand
    {
        get => (Command)GetValue(OnTappedCommandProperty);
        set => SetValue(OnTappedCommandProperty, value);
    }

    #endregion

    /// <summary>
    ///     Visibility of the item's verified visual state
    /// </summary>
    public void ApplyVerifiedVisualState()
    {
        ExecuteMethod(nameof(ApplyVerifiedVisualState), (() =>
        {
            // Example: IsVerifiable true and IsItemVerified false shows the label with the
            // localized "Not Verified" text in black. IsVerifiable false hides the label whatever
            // IsItemVerified holds, leaving its last text and colour in place.
            if (IsVerifiable)
            {
                Verifiedlabel.IsVisible = true;
                if (IsItemVerified)
                {
                    Verifiedlabel.Text = Text_Verified;
                    Verifiedlabel.TextColor = Color.FromArgb("#FFDFD991");// "Gold"
                }
                else
                {
                    Verifiedlabel.Text = Text_NotVerified;
                    Verifiedlabel.TextColor = Colors.Black;
                }
            }
            else
            {
                Verifiedlabel.IsVisible = false;
            }
        }));
    }

    /// <summary>
    ///     Visibility of the item's editable visual state
    /// </summary>
    public void ApplyEditableVisualState()
    {
        ExecuteMethod(nameof(ApplyEditableVisualState), (() =>
        {
            // The caret's visibility mirrors HasCaret directly, with no other condition.
            EditCaret.IsVisible = HasCaret;
        }));
    }

    /// <summary>
    ///     Visibility of the item's data present visual state
    /// </summary>
    public void ApplyDataPresentVisualState()
    {
        ExecuteMethod(nameof(ApplyDataPresentVisualState), (() =>
        {
            // Both null and "" count as no data, while whitespace such as " " counts as data.
            // Label and entry always move to the same state name, so they stay in step. GoToState
            // returns false and changes nothing if an element defines no state with that name.
            if (string.IsNullOrEmpty(EntryText))
            {
                VisualStateManager.GoToState(MenuItemLabel, "HasNoData");
                VisualStateManager.GoToState(MenuItemEntry, "HasNoData");
            }
            else
            {
                VisualStateManager.GoToState(MenuItemLabel, "HasData");
                VisualStateManager.GoToState(MenuItemEntry, "HasData");
            }
        }));
    }
}

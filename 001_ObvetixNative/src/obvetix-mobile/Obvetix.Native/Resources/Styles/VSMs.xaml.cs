/*
 * Builds, in code, a resource dictionary of styles, each giving one control type a single named
 * visual state group whose states set colors, fonts or visibility. Color values are looked up
 * once, during construction: first in this dictionary, then in the application's resources.
 */
namespace Obvetix.Native.Core.Styles;

public partial class VSMs : ResourceDictionary
{
    public VSMs()
    {
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        Add("TextEditorVSMLabel", CreateStyle(typeof(Label), "TextEditorBaseLabelStyle", "TextEditorStates",
            State("Unfocused", ResourceSetter(Label.TextColorProperty, "MediumDarkGrey")),
            State("UnfocusedHasError", ResourceSetter(Label.TextColorProperty, "Red")),
            State("UnfocusedHasHint", ResourceSetter(Label.TextColorProperty, "MediumDarkGrey")),
            State("Focused", ResourceSetter(Label.TextColorProperty, "PurpleBlue")),
            State("FocusedHasError", ResourceSetter(Label.TextColorProperty, "Red")),
            State("FocusedHasHint", ResourceSetter(Label.TextColorProperty, "PurpleBlue"))));

        Add("TextEditorVSMBar", CreateStyle(typeof(BoxView), "TextEditorBaseBar", "TextEditorStates",
            State("Unfocused", ResourceSetter(BoxView.BackgroundColorProperty, "MediumDarkGrey")),
            State("UnfocusedHasError", ResourceSetter(BoxView.BackgroundColorProperty, "Red")),
            State("UnfocusedHasHint", ResourceSetter(BoxView.BackgroundColorProperty, "MediumDarkGrey")),
            State("Focused", ResourceSetter(BoxView.BackgroundColorProperty, "PurpleBlue")),
            State("FocusedHasError", ResourceSetter(BoxView.BackgroundColorProperty, "Red")),
            State("FocusedHasHint", ResourceSetter(BoxView.BackgroundColorProperty, "PurpleBlue"))));

        Add("TextEditorVSMHint", CreateStyle(typeof(Label), "TextEditorBaseHintStyle", "TextEditorStates",
            State("Unfocused", VisibilitySetter("False")),
            State("UnfocusedHasError", VisibilitySetter("False")),
            State("UnfocusedHasHint", VisibilitySetter("True")),
            State("Focused", VisibilitySetter("False")),
            State("FocusedHasError", VisibilitySetter("False")),
            State("FocusedHasHint", VisibilitySetter("True"))));

        Add("TextEditorVSMError", CreateStyle(typeof(Label), "TextEditorBaseErrorStyle", "TextEditorStates",
            State("Unfocused", VisibilitySetter("False")),
            State("UnfocusedHasError", VisibilitySetter("True")),
            State("UnfocusedHasHint", VisibilitySetter("False")),
            State("Focused", VisibilitySetter("False")),
            State("FocusedHasError", VisibilitySetter("True")),
            State("FocusedHasHint", VisibilitySetter("False"))));

        Add("TextEditorVSMEntry", CreateStyle(typeof(Entry), "TextEditorBaseEntryStyle", "TextEditorStates",
            State("Unfocused"),
            State("UnfocusedHasError"),
            State("UnfocusedHasHint"),
            State("Focused"),
            State("FocusedHasError"),
            State("FocusedHasHint")));

        Add("DefaultDropDownEditorVSMLabel", CreateStyle(typeof(Label), "DefaultDropDownEditorBaseLabelStyle", "DropStates",
            State("Unfocused", ResourceSetter(Label.TextColorProperty, "MediumDarkGrey")),
            State("UnfocusedHasError", ResourceSetter(Label.TextColorProperty, "Red")),
            State("UnfocusedHasHint", ResourceSetter(Label.TextColorProperty, "MediumDarkGrey")),
            State("Focused", ResourceSetter(Label.TextColorProperty, "PurpleBlue")),
            State("FocusedHasError", ResourceSetter(Label.TextColorProperty, "Red")),
            State("FocusedHasHint", ResourceSetter(Label.TextColorProperty, "PurpleBlue"))));

        Add("DefaultDropDownEditorVSMPicker", CreateStyle(typeof(Picker), "DefaultDropDownEditorBasePickerStyle", "DropStates",
            State("NoItemSelected", ResourceSetter(Picker.TextColorProperty, "Grey")),
            State("ItemSelected", ResourceSetter(Picker.TextColorProperty, "White"))));

        Add("DefaultDropDownEditorVSMBar", CreateStyle(typeof(BoxView), "DefaultDropDownEditorBaseBar", "DropStates",
            State("Unfocused", ResourceSetter(BoxView.BackgroundColorProperty, "DarkGrey")),
            State("UnfocusedHasError", ResourceSetter(BoxView.BackgroundColorProperty, "Red")),
            State("UnfocusedHasHint", ResourceSetter(BoxView.BackgroundColorProperty, "DarkGrey")),
            State("Focused", ResourceSetter(BoxView.BackgroundColorProperty, "PurpleBlue")),
            State("FocusedHasError", ResourceSetter(BoxView.BackgroundColorProperty, "Red")),
            State("FocusedHasHint", ResourceSetter(BoxView.BackgroundColorProperty, "PurpleBlue"))));

        Add("DefaultDropDownEditorVSMHint", CreateStyle(typeof(Label), "DefaultDropDownEditorBaseHintStyle", "DropStates",
            State("Unfocused", VisibilitySetter("False")),
            State("UnfocusedHasError", VisibilitySetter("False")),
            State("UnfocusedHasHint", VisibilitySetter("True")),
            State("Focused", VisibilitySetter("False")),
            State("FocusedHasError", VisibilitySetter("False")),
            State("FocusedHasHint", VisibilitySetter("True"))));

        Add("DefaultDropDownEditorVSMError", CreateStyle(typeof(Label), "DefaultDropDownEditorBaseErrorStyle", "DropStates",
            State("Unfocused", VisibilitySetter("False")),
            State("UnfocusedHasError", VisibilitySetter("True")),
            State("UnfocusedHasHint", VisibilitySetter("False")),
            State("Focused", VisibilitySetter("False")),
            State("FocusedHasError", VisibilitySetter("True")),
            State("FocusedHasHint", VisibilitySetter("False"))));

        Add("FormButtonListVSMMainLabelState", CreateStyle(typeof(Label), "FormButtonListMainLabel", "LabelSelectionStates",
            State("Normal", ResourceSetter(Label.TextColorProperty, "SegmentLabelTextColor")),
            State("Error", ResourceSetter(Label.TextColorProperty, "Red"))));

        Add("FormButtonListVSMLabelState", CreateStyle(typeof(Label), null, "LabelSelectionStates",
            State("Selected",
                ResourceSetter(Label.TextColorProperty, "SegmentSelectedTextColor"),
                new Setter { Property = Label.FontFamilyProperty, Value = "QuicksandBold" }),
            State("Unselected",
                ResourceSetter(Label.TextColorProperty, "SegmentUnselectedTextColor"),
                new Setter { Property = Label.FontFamilyProperty, Value = "QuicksandRegular" })));

        Add("FormButtonListVSMFrameState", CreateStyle(typeof(Frame), null, "FrameSelectionStates",
            State("Selected",
                ResourceSetter(Frame.BackgroundColorProperty, "SegmentSelectedBackgroundColor"),
                ResourceSetter(Frame.BorderColorProperty, "SegmentSelectedBorderColor")),
            State("Unselected",
                ResourceSetter(Frame.BackgroundColorProperty, "SegmentUnselectedBackgroundColor"),
                ResourceSetter(Frame.BorderColorProperty, "SegmentUnselectedBorderColor"))));

        Add("FormSegmentVSMMainLabelState", CreateStyle(typeof(Label), "FormSegmentMainLabel", "LabelSelectionStates",
            State("Normal", ResourceSetter(Label.TextColorProperty, "MediumDarkGrey")),
            State("Error", ResourceSetter(Label.TextColorProperty, "Red"))));

        Add("FormSegmentVSMLabelState", CreateStyle(typeof(Label), null, "LabelSelectionStates",
            State("Selected",
                ResourceSetter(Label.TextColorProperty, "SegmentSelectedTextColor"),
                new Setter { Property = Label.FontFamilyProperty, Value = "QuicksandBold" }),
            State("Unselected",
                ResourceSetter(Label.TextColorProperty, "SegmentUnselectedTextColor"),
                new Setter { Property = Label.FontFamilyProperty, Value = "QuicksandRegular" })));

        Add("FormSegmentVSMFrameState", CreateStyle(typeof(Frame), null, "FrameSelectionStates",
            State("Selected",
                ResourceSetter(Frame.BackgroundColorProperty, "SegmentSelectedBackgroundColor"),
                ResourceSetter(Frame.BorderColorProperty, "SegmentSelectedBorderColor")),
            State("Unselected",
                ResourceSetter(Frame.BackgroundColorProperty, "SegmentUnselectedBackgroundColor"),
                ResourceSetter(Frame.BorderColorProperty, "SegmentUnselectedBorderColor"))));
    }

    private Style CreateStyle(Type targetType, string? basedOnKey, string groupName, params VisualState[] states)
    {
        var style = new Style(targetType);
        if (basedOnKey != null)
        {
            // The base style key must resolve to a Style, or this cast throws.
            style.BasedOn = (Style)Resource(basedOnKey);
        }

        var group = new VisualStateGroup { Name = groupName };
        foreach (var state in states)
        {
            group.States.Add(state);
        }

        // Attaching the group through a setter gives the group to every control that uses this
        // style.
        style.Setters.Add(new Setter
        {
            Property = VisualStateManager.VisualStateGroupsProperty,
            Value = new VisualStateGroupList { group }
        });
        return style;
    }

    private static VisualState State(string name, params Setter[] setters)
    {
        var state = new VisualState { Name = name };
        foreach (var setter in setters)
        {
            state.Setters.Add(setter);
        }
        return state;
    }

    private Setter ResourceSetter(BindableProperty property, string key)
    {
        return new Setter { Property = property, Value = Resource(key) };
    }

    private static Setter VisibilitySetter(string value)
    {
        return new Setter { Property = Label.IsVisibleProperty, Value = new VisualElement.VisibilityConverter().ConvertFromInvariantString(value) };
    }

    private object Resource(string key)
    {
        if (TryGetValue(key, out var value))
        {
            return value;
        }
        // A key that is not in this dictionary needs Application.Current to be set.
        return Application.Current!.Resources[key];
    }
}

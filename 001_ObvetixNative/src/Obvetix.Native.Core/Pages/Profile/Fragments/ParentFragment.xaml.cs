/*
 * Builds in code the view for one child entry in the parent profile form: a header row with a
 * title and a remove icon, a gender segment, a four-digit birth-year editor and a separator. Every
 * field binds to properties of the item that becomes the template's binding context, except the
 * remove tap, which reaches RemoveChildCommand through this fragment's own BindingContext. Styles
 * and colours come from FindResource, which checks this view's resources before the application's.
 */
#nullable disable
namespace Obvetix.Native.Pages.Profile.Fragments;

//__________________________________________________________________________________________________
//__/ IMPORTS_______________________________________________________________

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Behaviors;
using Controls;
using Controls.Editors;
using Core;
using Core.Elements;
using Data.Models.UI;
using UITests.Data;
using ViewModels.Profile;

public partial class ParentFragment : BaseContentView, IProfileFragment
{
    #region - - - - - LAYOUT - - - - -

    //__________________________________________________________________________________________________
    //__/ CHILD ITEM TEMPLATE _____________________________________________________________________

    internal object LoadDataTemplate()
    {
        // The top margin of 15 separates consecutive child entries when the template is repeated.
        var container = new StackLayout
        {
            StyleId = "container",
            Margin = new Thickness(0, 15, 0, 0)
        };

        // The star column gives the title all the width left over after the fixed 40-unit column
        // reserved for the remove icon.
        var headerGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(40)))
        };

        var titleLabel = new Label();
        Grid.SetColumn(titleLabel, 0);
        titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(ParentChildItem.TitleText)));
        // If the key is found nowhere, FindResource returns null and the cast yields null, so the
        // label keeps its default style.
        titleLabel.Style = FindResource("ChildTitleLabelStyle") as Style;
        titleLabel.VerticalOptions = LayoutOptions.Center;
        titleLabel.AutomationId = Automation.ProfileShellPage_Parent_ChildTitleLabel;
        headerGrid.Children.Add(titleLabel);

        var removeIcon = new Label
        {
            FontFamily = "ObveTixIcon",
            Text = ObveTixIcons.MinusCircle
        };
        Grid.SetColumn(removeIcon, 1);
        removeIcon.TextColor = FindResource("Grey") as Color;
        removeIcon.FontSize = 28;
        removeIcon.HorizontalOptions = LayoutOptions.End;
        removeIcon.VerticalOptions = LayoutOptions.Center;

        var removeTap = new TapGestureRecognizer();
        // Setting the source to this fragment makes the path resolve against the fragment's
        // binding context rather than the child item, which does not carry the remove command.
        removeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.RemoveChildCommand", source: this));
        // The "." path passes the bound child item itself as the parameter, so the command knows
        // which entry to remove.
        removeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
        removeIcon.GestureRecognizers.Add(removeTap);
        headerGrid.Children.Add(removeIcon);
        container.Children.Add(headerGrid);

        var genderSegment = new FormSegment();
        genderSegment.SetBinding(FormSegment.ItemsSourceProperty, new Binding(nameof(ParentChildItem.GenderItemsSource)));
        genderSegment.SetBinding(FormSegment.SelectedItemProperty, new Binding(nameof(ParentChildItem.SelectedGender)));
        genderSegment.Margin = new Thickness(0, 10, 0, 0);
        genderSegment.SetBinding(FormSegment.LabelTextProperty, new Binding(nameof(ParentChildItem.GenderText)));
        genderSegment.SetBinding(FormSegment.HasErrorProperty, new Binding(nameof(ParentChildItem.HasGenderError)));
        container.Children.Add(genderSegment);

        var birthYearEditor = new TextEditor();
        birthYearEditor.SetBinding(TextEditor.LabelTextProperty, new Binding(nameof(ParentChildItem.BirthYearText)));
        // The placeholder is a fixed value, not a binding, so it is the same for every child.
        birthYearEditor.SetValue(TextEditor.PlaceholderTextProperty, "YYYY");
        birthYearEditor.HorizontalOptions = LayoutOptions.Fill;
        // TwoWay mode writes what the user types back into the item's BirthYear; the other
        // bindings here only read from the item.
        birthYearEditor.SetBinding(TextEditor.EntryTextProperty, new Binding(nameof(ParentChildItem.BirthYear), BindingMode.TwoWay));
        // Equal minimum and maximum lengths of 4 describe a four-character year such as 2015.
        birthYearEditor.SetValue(TextEditor.MinLengthProperty, (int?)4);
        birthYearEditor.SetValue(TextEditor.MaxLengthProperty, (int?)4);
        birthYearEditor.SetBinding(TextEditor.IsValidProperty, new Binding(nameof(ParentChildItem.IsBirthYearValid)));
        birthYearEditor.SetValue(TextEditor.IsNumericProperty, true);
        birthYearEditor.SetBinding(TextEditor.WasTouchedProperty, new Binding(nameof(ParentChildItem.WasBirthYearTouched)));
        birthYearEditor.SetBinding(TextEditor.CustomErrorMessageProperty, new Binding(nameof(ParentChildItem.BirthYearError)));
        birthYearEditor.SetBinding(TextEditor.IsCustomErrorVisibleProperty, new Binding(nameof(ParentChildItem.HasBirthYearError)));
        birthYearEditor.Behaviors.Add(new KeyboardAccessoryBehavior());
        container.Children.Add(birthYearEditor);

        var separator = new BoxView();
        separator.Style = FindResource("SeparatorStyle") as Style;
        container.Children.Add(separator);

        // The caller receives the whole StackLayout as a plain object, one per child entry.
        return container;
    }

    /// <summary>
    /// Looks up the key in this view's resources first, so a local entry overrides an
    /// application-wide one with the same key; it returns null when neither holds the key.
    /// </summary>
    object FindResource(string key)
    {
        object value;
        if (Resources != null && Resources.TryGetValue(key, out value))
            return value;
        // The null-conditional guards the case where no current Application exists, which falls
        // through to null.
        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        return null;
    }
    #endregion
}

/*
 * Builds in code the visual tree for one expandable row of the page's custom grid, where each row
 * is bound to a row item's properties. CreateRowTemplate stacks an Expander and a separator in a
 * two-row grid. The expander's header shows the row number, text, selected-column summary and an
 * arrow, and its body lists the row's columns. CreateErrorColorTrigger and FindStaticResource
 * supply error colouring and resource lookups for that tree.
 */
using Obvetix.Native.Pages.Actions.Visuals;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Actions;


namespace Obvetix.Native.Pages.Actions;
using Microsoft.Maui.Controls;
using Microsoft.Maui;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;


public partial class ActionCustomGridPage : BaseContentPage<ActionCustomGridViewModel>, ICustomGridVisual
{
    /// <summary>
    /// Each call builds a new element tree, so rows never share elements. The returned grid takes
    /// the row item as its binding context.
    /// </summary>
    private object CreateRowTemplate()
    {
        // The star row holds the expander and the one-unit row holds the separator. The expander
        // is added without Grid.SetRow, so it sits in row 0 by default.
        var rootGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(1))
            },
            RowSpacing = 5
        };

        var expander = new Expander();
        expander.SetBinding(Expander.IsExpandedProperty, "IsSelected");
        // The source is the page itself because the row's binding context is the row item, which
        // does not hold the view model's command.
        expander.SetBinding(Expander.CommandProperty, new Binding("ViewModel.OnRowToggledCommand", source: this));
        // The "." path passes the whole row item as the command parameter.
        expander.SetBinding(Expander.CommandParameterProperty, ".");
        expander.ExpandedChanged += Expander_OnExpandedChanged;
        expander.AutomationId = Obvetix.Native.UITests.Data.Automation.CustomGridQuestionPage_Row;

        // Fixed 24-unit side columns hold the row number and the arrow, and the star column takes
        // the remaining width. The second row is a fixed 20 units high and holds the column
        // summary under the text.
        var headerGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(new GridLength(20))
            },
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(24)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(24))
            },
            AutomationId = Obvetix.Native.UITests.Data.Automation.CustomGridQuestionPage_RowHeader
        };

        var rowNumberLabel = new Label
        {
            FontSize = 18,
            FontFamily = "BarlowMedium"
        };
        Grid.SetRow(rowNumberLabel, 0);
        Grid.SetColumn(rowNumberLabel, 0);
        rowNumberLabel.SetValue(Label.TextColorProperty, FindStaticResource("RowTextDarkGrey"));
        rowNumberLabel.SetBinding(Label.TextProperty, "RowNumberText");
        // Each label gets its own trigger instance from CreateErrorColorTrigger rather than
        // sharing one.
        rowNumberLabel.Triggers.Add(CreateErrorColorTrigger());
        headerGrid.Children.Add(rowNumberLabel);

        var rowTextLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Start,
            FontFamily = "BarlowMedium",
            FontSize = 18
        };
        Grid.SetRow(rowTextLabel, 0);
        Grid.SetColumn(rowTextLabel, 1);
        rowTextLabel.SetValue(Label.TextColorProperty, FindStaticResource("RowTextDarkGrey"));
        rowTextLabel.SetBinding(Label.TextProperty, "Text");
        rowTextLabel.Triggers.Add(CreateErrorColorTrigger());
        headerGrid.Children.Add(rowTextLabel);

        var selectedColumnsLabel = new Label
        {
            FontFamily = "BarlowMedium",
            FontSize = 12,
            MaxLines = 1,
            LineBreakMode = LineBreakMode.TailTruncation
        };
        Grid.SetRow(selectedColumnsLabel, 1);
        Grid.SetColumn(selectedColumnsLabel, 1);
        selectedColumnsLabel.SetValue(Label.TextColorProperty, FindStaticResource("MediumDarkGrey"));
        selectedColumnsLabel.SetBinding(Label.TextProperty, "SelectedColumnItemsText");
        headerGrid.Children.Add(selectedColumnsLabel);

        var arrowLabel = new Label
        {
            FontFamily = "ObveTixIcon",
            Text = Obvetix.Native.Core.ObveTixIcons.AngleUp,
            FontSize = 45,
            Padding = new Thickness(-10, 0, 0, 0),
            HeightRequest = 24,
            WidthRequest = 24,
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Start
        };
        Grid.SetRow(arrowLabel, 0);
        Grid.SetColumn(arrowLabel, 2);
        arrowLabel.SetValue(Label.TextColorProperty, FindStaticResource("AccountHeaderSubHeaderGray"));
        // The arrow turns to 180 degrees while the row is selected and back to 0 when it is
        // deselected.
        var arrowTrigger = new DataTrigger(typeof(Label))
        {
            Binding = new Binding("IsSelected"),
            Value = "True"
        };
        arrowTrigger.EnterActions.Add(new Obvetix.Native.Core.Triggers.RotationAnimationTrigger { DegreePostion = 180 });
        arrowTrigger.ExitActions.Add(new Obvetix.Native.Core.Triggers.RotationAnimationTrigger { DegreePostion = 0 });
        arrowLabel.Triggers.Add(arrowTrigger);
        headerGrid.Children.Add(arrowLabel);

        expander.Header = headerGrid;

        var columnsLayout = new StackLayout
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            Spacing = 36,
            Padding = new Thickness(24, 16, 0, 0),
            AutomationId = Obvetix.Native.UITests.Data.Automation.CustomGridQuestionPage_RowContent
        };
        // One child is generated per entry in the row item's Columns. The template selector
        // chooses each child's visual.
        columnsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Columns");
        columnsLayout.SetValue(BindableLayout.ItemTemplateSelectorProperty, FindStaticResource("optionTemplateSelector"));

        expander.Content = columnsLayout;
        rootGrid.Children.Add(expander);

        var separator = new BoxView
        {
            HeightRequest = 1
        };
        Grid.SetRow(separator, 1);
        // The separator shows only when the row item's ShowSeparator is true. While hidden it
        // takes no space, which leaves its one-unit row empty.
        separator.SetBinding(VisualElement.IsVisibleProperty, "ShowSeparator");
        separator.SetValue(VisualElement.BackgroundColorProperty, FindStaticResource("SeparatorLightGrey"));
        rootGrid.Children.Add(separator);

        return rootGrid;
    }

    /// <summary>
    /// A fresh trigger is built on each call so every label gets its own instance. It turns the
    /// label's text red while the bound HasError is true.
    /// </summary>
    private DataTrigger CreateErrorColorTrigger()
    {
        var trigger = new DataTrigger(typeof(Label))
        {
            Binding = new Binding("HasError"),
            Value = "True"
        };
        trigger.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = FindStaticResource("Red")
        });
        return trigger;
    }

    /// <summary>
    /// The page's own Resources are searched first, then the application's. Any intermediate parent
    /// dictionaries are skipped.
    /// </summary>
    private object FindStaticResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
        {
            return value;
        }

        // The ResourceDictionary indexer throws KeyNotFoundException when the key exists in
        // neither dictionary.
        return Application.Current.Resources[key];
    }
}

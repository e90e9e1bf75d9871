/*
 * Builds in code the row template for each option on a multiple-choice action page. Each row is a
 * two-column grid: a 35-unit column holding four icon labels and a star column holding the
 * option's formatted text. Tapping anywhere on the row runs the item's ToggleCommand. Colours and
 * styles are looked up by key, first in the page's resources and then in the application's.
 */
using ObveTix.Native.Core.Localization;
using Obvetix.Native.Controls.Animations;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels.Actions;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Pages.Actions;

public partial class ActionMultipleChoicePage : BaseContentPage<ActionMultipleChoiceViewModel>, IImageChoiceVisual
{
    private DataTemplate CreateOptionItemTemplate()
    {
        // The factory runs once per row, so each option gets its own grid, gesture recognizer and
        // labels.
        return new DataTemplate(() =>
        {
            var grid = new Grid
            {
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.Fill,
                Padding = new Thickness(16, 16, 16, 12),
                AutomationId = Automation.MultipleChoiceQuestionPage_MultipleChoiceOption
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(35)));
            grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
            grid.SetValue(VisualElement.BackgroundColorProperty, FindResource("White"));

            var tapGesture = new TapGestureRecognizer();
            // The path resolves against the row's binding context, which is the option item the
            // template is rendering.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ActionTurfOptionItem.ToggleCommand));
            grid.GestureRecognizers.Add(tapGesture);

            // None of the four icons is given a column, so all sit in column 0 on top of one
            // another. Their visibility bindings decide which one shows, such as the filled
            // checkbox when the item is a selected checkbox.
            grid.Children.Add(CreateIconLabel(ObveTixIcons.SquareFilledCheck, nameof(ActionTurfOptionItem.CheckSelectedVisible), "SelectionBlue"));
            grid.Children.Add(CreateIconLabel(ObveTixIcons.Square, nameof(ActionTurfOptionItem.CheckDeselectedVisible), "DarkGrey"));
            grid.Children.Add(CreateIconLabel(ObveTixIcons.CircleFilledCheck, nameof(ActionTurfOptionItem.RadioSelectedVisible), "SelectionBlue"));
            grid.Children.Add(CreateIconLabel(ObveTixIcons.Circle, nameof(ActionTurfOptionItem.RadioDeselectedVisible), "DarkGrey"));

            var textLabel = new Label
            {
                Margin = new Thickness(16, 0, 0, 0),
                FontFamily = "BarlowRegular",
                FontSize = 18,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            // The text label takes the star column, and its 16-unit left margin spaces it from the
            // icon.
            Grid.SetColumn(textLabel, 1);
            textLabel.SetBinding(Label.FormattedTextProperty, nameof(ActionTurfOptionItem.FormattedText));
            textLabel.SetValue(Label.TextColorProperty, FindResource("DarkGrey"));
            grid.Children.Add(textLabel);

            return grid;
        });
    }

    private Label CreateIconLabel(string icon, string visibilityPath, string colorKey)
    {
        var label = new Label { Text = icon };
        label.SetValue(VisualElement.StyleProperty, FindResource("FontLabelStyle"));
        label.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
        label.SetValue(Label.TextColorProperty, FindResource(colorKey));
        return label;
    }

    private object FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;
        // Returns null when neither dictionary has the key or when there is no current
        // application.
        return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
    }
}

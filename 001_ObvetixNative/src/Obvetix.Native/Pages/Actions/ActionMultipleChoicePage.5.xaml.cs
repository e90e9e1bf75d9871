namespace Obvetix.Native.Pages.Actions;
using Core;
using Core.Elements;
using Data.Models.UI;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using ViewModels.Actions;
using ViewModels.Interfaces;

/// <summary>
/// Defines the <see cref="ActionMultipleChoicePage" />.
/// </summary>
public partial class ActionMultipleChoicePage : BaseContentPage<ActionMultipleChoiceViewModel>, IImageChoiceVisual
{
    /// <summary>
    /// Creates the template for a single answer option row.
    /// </summary>
    /// <returns>The <see cref="DataTemplate"/>.</returns>
    private DataTemplate CreateOptionItemTemplate()
    {
        // The factory runs once per item, so each row gets its own grid, gesture recognizer and
        // labels bound to that row's option item.
        return new DataTemplate(() =>
        {
            var grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection(
                    new ColumnDefinition(new GridLength(32)),
                    new ColumnDefinition(GridLength.Auto)),
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Colors.White,
                Padding = new Thickness(18, 16, 16, 12),
            };

            var tapGesture = new TapGestureRecognizer();
            // The path resolves against the row's BindingContext, so a tap anywhere on the grid
            // runs that option's own ToggleCommand.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ActionMultipleChoiceOptionItem.ToggleCommand));
            grid.GestureRecognizers.Add(tapGesture);

            // All four icons sit in column 0, the default column, and overlap. Only the ones whose
            // bound flag is true are visible, so a row shows either the checkbox pair or the radio
            // pair.
            grid.Children.Add(CreateIconLabel(ObveTixIcons.SquareFilledCheck, nameof(ActionMultipleChoiceOptionItem.CheckSelectedVisible), "SelectionBlue"));
            grid.Children.Add(CreateIconLabel(ObveTixIcons.Square, nameof(ActionMultipleChoiceOptionItem.CheckDeselectedVisible), "DarkGrey"));
            grid.Children.Add(CreateIconLabel(ObveTixIcons.CircleFilledCheck, nameof(ActionMultipleChoiceOptionItem.RadioSelectedVisible), "SelectionBlue"));
            grid.Children.Add(CreateIconLabel(ObveTixIcons.Circle, nameof(ActionMultipleChoiceOptionItem.RadioDeselectedVisible), "DarkGrey"));

            var textLabel = CreateOptionTextLabel(nameof(ActionMultipleChoiceOptionItem.Text));
            // This label shows only while BlankValue is true. The Value label below has no
            // visibility binding, and both share column 1.
            textLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(ActionMultipleChoiceOptionItem.BlankValue));
            grid.Children.Add(textLabel);

            grid.Children.Add(CreateOptionTextLabel(nameof(ActionMultipleChoiceOptionItem.Value)));

            return grid;
        });
    }

    /// <summary>
    /// Creates a selection icon label shown in the first column of an option row.
    /// </summary>
    /// <param name="icon">The icon glyph.</param>
    /// <param name="visibilityPath">The binding path controlling visibility.</param>
    /// <param name="colorKey">The resource key of the icon color.</param>
    /// <returns>The <see cref="Label"/>.</returns>
    private Label CreateIconLabel(string icon, string visibilityPath, string colorKey)
    {
        var label = new Label
        {
            Style = FindResource("FontLabelStyle") as Style,
            Text = icon,
            TextColor = FindResource(colorKey) as Color,
        };
        label.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
        return label;
    }

    /// <summary>
    /// Creates a text label shown in the second column of an option row.
    /// </summary>
    /// <param name="textPath">The binding path of the text.</param>
    /// <returns>The <see cref="Label"/>.</returns>
    private Label CreateOptionTextLabel(string textPath)
    {
        var label = new Label
        {
            Margin = new Thickness(16, 0, 0, 0),
            FontFamily = "BarlowRegular",
            FontSize = 16,
            VerticalOptions = LayoutOptions.Start,
            TextColor = FindResource("DarkGrey") as Color,
        };
        // Column 1 is Auto width, and column 0 is fixed at 32 to hold the icon.
        Grid.SetColumn(label, 1);
        label.SetBinding(Label.TextProperty, textPath);
        return label;
    }

    /// <summary>
    /// Looks up a resource on the page first and then on the application.
    /// </summary>
    /// <param name="key">The resource key.</param>
    /// <returns>The resource, or null when not found.</returns>
    private object FindResource(string key)
    {
        // Page resources win over application resources that use the same key.
        if (Resources.TryGetValue(key, out var value))
        {
            return value;
        }

        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
        {
            return value;
        }

        // Callers cast with "as", so a missing key leaves the style or color null.
        return null;
    }
}

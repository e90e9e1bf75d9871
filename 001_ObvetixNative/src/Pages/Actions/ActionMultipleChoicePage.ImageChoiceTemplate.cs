/*
 * Builds, in code, the item view for image answer choices: a padded stack holding a rounded border
 * around a two-column, three-row grid. The top row overlays a placeholder image and a pinchable
 * photo, whose visibility bindings both use the IsNone path, the photo's through
 * NegateBoolConverter, and adds an enlarge button in the corner. A one-unit row draws a divider,
 * and the bottom row holds four overlapping selection marks beside a caption. Colors, styles and
 * the converter come from FindStaticResource, which checks the page's resources before the
 * application's. Bindings are plain paths, so they resolve against each item's binding context.
 */
using Obvetix.Native.Behaviors;
using Obvetix.Native.Controls;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Resources;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels.Actions;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using System.Buffers.Text;
using NameScope = Microsoft.Maui.Controls.Internals.NameScope;

namespace Obvetix.Native.Pages.Actions;

public partial class ActionMultipleChoicePage : BaseContentPage<ActionMultipleChoiceViewModel>, IImageChoiceVisual
{
    /// <summary>
    /// Every call creates a new element tree and name scope, so no control is shared between items.
    /// </summary>
    private object LoadImageChoiceItemTemplate()
    {
        var layout = new VerticalStackLayout
        {
            Padding = new Thickness(12, 0)
        };
        // The scope is attached to the root so the photo can be found by the name "itemImage"
        // within this item only, letting the same name be registered once per item without
        // clashing.
        var nameScope = new NameScope();
        NameScope.SetNameScope(layout, nameScope);

        var border = new Border
        {
            StrokeThickness = 1,
            Padding = new Thickness(0),
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(7) }
        };
        SetStaticResource(border, Border.StrokeProperty, "DarkGrey");

        // Rows are 134 for the picture, 1 for the divider and Auto for the caption; column 0 is 35
        // wide for the selection mark, and the star column gets the rest of the 167 width, 132.
        var grid = new Grid
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Start,
            Padding = new Thickness(0),
            WidthRequest = 167,
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(new GridLength(134)),
                new RowDefinition(new GridLength(1)),
                new RowDefinition(GridLength.Auto)),
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(new GridLength(35)),
                new ColumnDefinition(GridLength.Star)),
            RowSpacing = 0,
            ColumnSpacing = 0
        };

        // The tap is on the whole grid, so touching any part of the card runs the item's
        // ToggleCommand.
        var toggleTap = new TapGestureRecognizer();
        toggleTap.SetBinding(TapGestureRecognizer.CommandProperty, "ToggleCommand");
        grid.GestureRecognizers.Add(toggleTap);

        // Uses the same radius of 7 as the border's RoundRectangle so the grid's corners match the
        // outline.
        var roundedCorners = new LayoutRoundedCornersBehavior();
        roundedCorners.SetValue(LayoutRoundedCornersBehavior.LayoutCornerRadiusProperty, new CornerRadius(7));
        grid.Behaviors.Add(roundedCorners);

        // Placeholder shown for the "none of these" option.
        var noneImage = new Image
        {
            HorizontalOptions = LayoutOptions.Center,
            WidthRequest = 107,
            HeightRequest = 32,
            VerticalOptions = LayoutOptions.Center,
            Source = ImageSource.FromFile("na.png")
        };
        noneImage.SetBinding(VisualElement.IsVisibleProperty, "IsNone");
        grid.Add(noneImage, 0, 0);
        Grid.SetColumnSpan(noneImage, 2);

        var itemImage = new CachedImage
        {
            StyleId = "itemImage",
            HorizontalOptions = LayoutOptions.Center,
            Aspect = Aspect.AspectFit,
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = 162,
            HeightRequest = DeviceInfo.Platform == DevicePlatform.iOS ? 134
                : DeviceInfo.Platform == DevicePlatform.Android ? 132
                : 0
        };
        nameScope.RegisterName("itemImage", itemImage);
        // If the converter key is in neither dictionary, FindStaticResource returns null, the cast
        // passes null through, and the binding runs with no converter.
        itemImage.SetBinding(VisualElement.IsVisibleProperty,
            new Binding("IsNone", converter: (IValueConverter)FindStaticResource("NegateBoolConverter")));
        itemImage.SetBinding(Image.SourceProperty, "PhotoSource");
        var pinch = new PinchGestureRecognizer();
        // Pinch gestures on the photo are handed to OnPinchUpdated.
        pinch.PinchUpdated += OnPinchUpdated;
        itemImage.GestureRecognizers.Add(pinch);
        grid.Add(itemImage, 0, 0);
        Grid.SetColumnSpan(itemImage, 2);

        // The margin of -2 at top and right pushes the button two units past the grid's top-right
        // corner, over the border line.
        var enlargeFrame = new Frame
        {
            Padding = new Thickness(0),
            HasShadow = false,
            BorderColor = Colors.LightGray,
            HeightRequest = 30,
            WidthRequest = 30,
            Margin = new Thickness(0, -2, -2, 0),
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Start
        };
        SetStaticResource(enlargeFrame, VisualElement.BackgroundColorProperty, "White");

        var enlargeLabel = new Label
        {
            AutomationId = Automation.EnlargeImageOption_Button,
            Margin = new Thickness(0, 2, 2, 0),
            Rotation = 90,
            FontSize = 17,
            BackgroundColor = Colors.Transparent
        };
        SetStaticResource(enlargeLabel, VisualElement.StyleProperty, "FontLabelStyle");
        enlargeLabel.Text = ObveTixIcons.ArrowsMaximize;
        enlargeLabel.SetBinding(VisualElement.IsVisibleProperty,
            new Binding("IsNone", converter: (IValueConverter)FindStaticResource("NegateBoolConverter")));
        var enlargeTap = new TapGestureRecognizer();
        enlargeTap.SetBinding(TapGestureRecognizer.CommandProperty, "EnlargeCommand");
        enlargeLabel.GestureRecognizers.Add(enlargeTap);
        enlargeFrame.Content = enlargeLabel;
        // Column 1, row 0 places the button over the right part of the photo, which spans both
        // columns.
        grid.Add(enlargeFrame, 1, 0);

        var divider = new Border
        {
            HeightRequest = 1
        };
        SetStaticResource(divider, VisualElement.BackgroundColorProperty, "DarkGrey");
        grid.Add(divider, 0, 1);
        Grid.SetColumnSpan(divider, 2);

        // All four marks share column 0, row 2 and draw on top of each other; which ones show
        // depends only on the four bound visibility flags.
        grid.Add(CreateSelectionMark(ObveTixIcons.SquareFilledCheck, "CheckSelectedVisible", "SelectionBlue"), 0, 2);
        grid.Add(CreateSelectionMark(ObveTixIcons.Square, "CheckDeselectedVisible", "DarkGrey"), 0, 2);
        grid.Add(CreateSelectionMark(ObveTixIcons.CircleFilledCheck, "RadioSelectedVisible", "SelectionBlue"), 0, 2);
        grid.Add(CreateSelectionMark(ObveTixIcons.Circle, "RadioDeselectedVisible", "DarkGrey"), 0, 2);

        var captionLabel = new Label
        {
            AutomationId = Automation.MultipleChoiceQuestionPage_ImageAsAnswerOption,
            Margin = new Thickness(0, 5, 4, 5),
            FontFamily = "BarlowMedium",
            HorizontalOptions = LayoutOptions.Fill,
            HorizontalTextAlignment = TextAlignment.Start,
            VerticalOptions = LayoutOptions.Center,
            VerticalTextAlignment = TextAlignment.Center
        };
        captionLabel.SetBinding(Label.FormattedTextProperty, "FormattedText");
        SetStaticResource(captionLabel, Label.TextColorProperty, "DarkGrey");
        grid.Add(captionLabel, 1, 2);

        border.Content = grid;
        layout.Children.Add(border);
        return layout;
    }

    /// <summary>
    /// The color is set as a local value, which takes precedence over any TextColor the style
    /// supplies.
    /// </summary>
    private Label CreateSelectionMark(string icon, string visibilityPath, string colorKey)
    {
        var label = new Label();
        SetStaticResource(label, VisualElement.StyleProperty, "FontLabelStyle");
        label.Text = icon;
        label.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
        SetStaticResource(label, Label.TextColorProperty, colorKey);
        return label;
    }

    /// <summary>
    /// The resource is resolved once, when this is called, so later changes to that dictionary
    /// entry are not picked up, and a missing key sets the property to null.
    /// </summary>
    private void SetStaticResource(BindableObject target, BindableProperty property, string key)
    {
        target.SetValue(property, FindStaticResource(key));
    }

    private object FindStaticResource(string key)
    {
        // The page's own dictionary is checked first, so a page entry overrides an application
        // entry with the same key; null is returned when neither has it.
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        return null;
    }
}

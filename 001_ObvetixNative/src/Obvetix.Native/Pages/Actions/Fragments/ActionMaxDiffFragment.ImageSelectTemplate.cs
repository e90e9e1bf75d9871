/*
 * Builds in code the layout for one image-choice row of a max-difference question. The left column
 * holds a bordered card with the row's photo, an enlarge icon and the answer text. The right
 * column is a fixed 218 wide, and its horizontal cells come from the row's Columns collection. All
 * content is bound by property name, so the row's binding context must expose PhotoSource,
 * EnlargeCommand, Answer_text and Columns. Colors set with SetDynamicResource follow later theme
 * changes, while FindResource values are applied once, when the row is built.
 */
using Obvetix.Native.Controls;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Pages.Actions.Fragments;

public partial class ActionMaxDiffFragment :BaseActionContentView
{
    /// <summary>
    /// Each call creates a new, unshared view tree, so no controls are reused between rows.
    /// </summary>
    private View LoadImageSelectTemplate()
    {
        // The star column takes whatever width the fixed 218 column leaves; for example, a
        // 400-wide row gives the card column 182.
        var rowGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(218))
            },
            MinimumHeightRequest = 60
        };

        // The row grid gets its own name scope so "itemImage" is registered per row, and rows
        // built from repeated calls don't collide on the same name.
        var nameScope = new Microsoft.Maui.Controls.Internals.NameScope();
        Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(rowGrid, nameScope);

        var cardStack = new StackLayout
        {
            Padding = new Thickness(8, 0)
        };

        var cardFrame = new Frame
        {
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            CornerRadius = 7f,
            HasShadow = false,
            Padding = new Thickness(0),
            WidthRequest = 138,
            IsClippedToBounds = true
        };
        cardFrame.SetDynamicResource(Microsoft.Maui.Controls.Frame.BorderColorProperty, "ThemeAccent2");
        cardFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "ThemePrimary");

        // The rows are 134 for the image, 1 for the separator line and Auto for the answer text,
        // so the card's height varies only with the answer label.
        var cardGrid = new Grid
        {
            Padding = new Thickness(0),
            RowDefinitions =
            {
                new RowDefinition(new GridLength(134)),
                new RowDefinition(new GridLength(1)),
                new RowDefinition(GridLength.Auto)
            },
            RowSpacing = 0,
            ColumnSpacing = 0,
            VerticalOptions = LayoutOptions.FillAndExpand
        };

        // On iOS, the 134 height fills the image row exactly; on Android, 132 leaves 2 units
        // spare. The 162 width exceeds the card's 138 width request, so cardFrame's clipping trims
        // any overflow.
        var itemImage = new CachedImage
        {
            HorizontalOptions = LayoutOptions.Center,
            Aspect = Aspect.AspectFit,
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = 162,
            HeightRequest = new OnPlatform<double>
            {
                Platforms =
                {
                    new On { Platform = new[] { "iOS" }, Value = 134d },
                    new On { Platform = new[] { "Android" }, Value = 132d }
                }
            }
        };
        ((Microsoft.Maui.Controls.Internals.INameScope)nameScope).RegisterName("itemImage", itemImage);
        // StyleId is set to the registered name only when no StyleId is present.
        if (itemImage.StyleId == null)
        {
            itemImage.StyleId = "itemImage";
        }
        Grid.SetRow(itemImage, 0);
        itemImage.SetBinding(Image.SourceProperty, nameof(ActionMaxDiffRowItem.PhotoSource));
        cardGrid.Children.Add(itemImage);

        // The frame shares grid row 0 with the image, so it overlays the photo's top-right corner,
        // inset 3 from the top and right on both platforms.
        var enlargeFrame = new Frame
        {
            Padding = new Thickness(0),
            HasShadow = false,
            HeightRequest = 23,
            WidthRequest = 23,
            HorizontalOptions = LayoutOptions.End,
            IsClippedToBounds = true,
            VerticalOptions = LayoutOptions.Start,
            Margin = new OnPlatform<Thickness>
            {
                Platforms =
                {
                    new On { Platform = new[] { "iOS" }, Value = new Thickness(0, 3, 3, 0) },
                    new On { Platform = new[] { "Android" }, Value = new Thickness(0, 3, 3, 0) }
                }
            }
        };
        Grid.SetRow(enlargeFrame, 0);
        enlargeFrame.SetValue(Microsoft.Maui.Controls.Frame.BorderColorProperty, FindResource("Black"));
        enlargeFrame.SetValue(VisualElement.BackgroundColorProperty, FindResource("GreyscaleWhite"));

        var enlargeLabel = new Label
        {
            Rotation = 90,
            FontSize = 14,
            FontFamily = "ObveTixIcon",
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center,
            Text = ObveTixIcons.ArrowsMaximize
        };
        enlargeLabel.SetValue(VisualElement.BackgroundColorProperty, FindResource("ColorBGTransparent"));
        enlargeLabel.SetDynamicResource(Label.TextColorProperty, "ThemeAccent2");

        // The tap is attached to the label rather than the frame, so EnlargeCommand, bound by name
        // to the row's context, fires only for taps on the label itself.
        var enlargeTap = new TapGestureRecognizer();
        enlargeTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ActionMaxDiffRowItem.EnlargeCommand));
        enlargeLabel.GestureRecognizers.Add(enlargeTap);

        enlargeFrame.Content = enlargeLabel;
        cardGrid.Children.Add(enlargeFrame);

        var separator = new BoxView
        {
            HeightRequest = 1,
            HorizontalOptions = LayoutOptions.Fill
        };
        Grid.SetRow(separator, 1);
        separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "ThemeAccent2");
        cardGrid.Children.Add(separator);

        var answerLabel = new Label
        {
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalOptions = LayoutOptions.Center,
            Padding = new Thickness(16, 8)
        };
        Grid.SetRow(answerLabel, 2);
        answerLabel.SetValue(VisualElement.StyleProperty, FindResource("FontAttributeLabelStyle"));
        // The bound Answer_text value feeds FormattedText, not Text.
        answerLabel.SetBinding(Label.FormattedTextProperty, nameof(ActionMaxDiffRowItem.Answer_text));
        cardGrid.Children.Add(answerLabel);

        cardFrame.Content = cardGrid;
        cardStack.Children.Add(cardFrame);
        rowGrid.Children.Add(cardStack);

        // The height of 60 matches the row grid's minimum height, and the cells sit side by side
        // with no spacing or padding.
        var columnsStack = new StackLayout
        {
            HeightRequest = 60,
            Spacing = 0,
            Padding = new Thickness(0),
            Margin = new Thickness(0),
            Orientation = StackOrientation.Horizontal,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetColumn(columnsStack, 1);
        // Each item in Columns becomes one cell, and the view for each cell is chosen by the
        // maxDiffColumnTemplateSelector resource, which is fetched once here.
        columnsStack.SetBinding(BindableLayout.ItemsSourceProperty, nameof(ActionMaxDiffRowItem.Columns));
        columnsStack.SetValue(BindableLayout.ItemTemplateSelectorProperty, FindResource("maxDiffColumnTemplateSelector"));
        rowGrid.Children.Add(columnsStack);

        return rowGrid;
    }

}

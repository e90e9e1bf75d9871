/*
 * Builds in code the item template for rank value tiles and finds a boolean-negating converter for
 * its bindings. Each tile binds to an ActionGridRankValue. A tap sends the item to
 * SelectValueCommand on the view model of the element named "actionGridRank". Selected drives the
 * shadow, border color and text color, and IsBlank hides the frame. The converter is looked up in
 * page resources first, then in application resources.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Actions;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.Pages.Actions;
[XamlFilePath("Pages/Actions/ActionGridRankPage.xaml")]
public partial class ActionGridRankPage : BaseContentPage<ActionGridRankViewModel>
{
    /// <summary>
    /// The factory lambda runs once per item, so each tile gets its own recognizer, triggers and
    /// views.
    /// </summary>
    private DataTemplate CreateRankValueTemplate()
    {
        return new DataTemplate(() =>
        {
            var tapGesture = new TapGestureRecognizer();
            // The command is on the page's view model, not on the item, so the binding reaches it
            // through the named element's BindingContext, looked up each time a tile is built.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.SelectValueCommand", source: FindByName("actionGridRank")));
            // The "." path passes the whole ActionGridRankValue as the command parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            var shadowFrame = new Frame
            {
                StyleId = "shadowFrame",
                Margin = new Thickness(2, 2, 2, 2),
                InputTransparent = true,
                BackgroundColor = Colors.Transparent
            };
            // The shadow is on only while the item is not Selected.
            shadowFrame.SetBinding(Frame.HasShadowProperty,
                new Binding(nameof(ActionGridRankValue.Selected), converter: GetNegateBoolConverter()));
            shadowFrame.SetBinding(VisualElement.IsVisibleProperty,
                new Binding(nameof(ActionGridRankValue.IsBlank), converter: GetNegateBoolConverter()));

            // This trigger and the next one set the border from Selected: black when unselected,
            // transparent when selected.
            var frameUnselectedTrigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding(nameof(ActionGridRankValue.Selected)),
                Value = "False"
            };
            frameUnselectedTrigger.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = Colors.Black });
            shadowFrame.Triggers.Add(frameUnselectedTrigger);

            var frameSelectedTrigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding(nameof(ActionGridRankValue.Selected)),
                Value = "True"
            };
            frameSelectedTrigger.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = Colors.Transparent });
            shadowFrame.Triggers.Add(frameSelectedTrigger);

            // The frame, label and inner grid are all InputTransparent, so taps fall through to
            // rootGrid, which holds the recognizer.
            var valueLabel = new Label
            {
                InputTransparent = true,
                FontFamily = "QuicksandBold",
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            valueLabel.SetBinding(Label.TextProperty, new Binding(nameof(ActionGridRankValue.Text)));

            var labelUnselectedTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding(nameof(ActionGridRankValue.Selected)),
                Value = "False"
            };
            labelUnselectedTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Colors.Black });
            valueLabel.Triggers.Add(labelUnselectedTrigger);

            var labelSelectedTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding(nameof(ActionGridRankValue.Selected)),
                Value = "True"
            };
            // Selected items show their text in this color; unselected items show it in black.
            labelSelectedTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.FromArgb("#5B5576") });
            valueLabel.Triggers.Add(labelSelectedTrigger);

            var tileGrid = new Grid
            {
                InputTransparent = true,
                HeightRequest = 40
            };
            tileGrid.Children.Add(shadowFrame);
            tileGrid.Children.Add(valueLabel);

            // A horizontal margin of 1 on each side leaves a gap of 2 between neighbouring tiles.
            var rootGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(1, 0, 1, 0)
            };
            rootGrid.GestureRecognizers.Add(tapGesture);
            rootGrid.Children.Add(tileGrid);

            return rootGrid;
        });
    }

    /// <summary>
    /// A page-level entry wins over an application-level one. The result is null when neither has
    /// the key or the entry is not an IValueConverter.
    /// </summary>
    private IValueConverter GetNegateBoolConverter()
    {
        if (Resources.TryGetValue("NegateBoolConverter", out var converter))
            return converter as IValueConverter;
        // The comparison with true is needed because the null-conditional gives a bool?, and a
        // null Application.Current counts as not found.
        if (Application.Current?.Resources.TryGetValue("NegateBoolConverter", out converter) == true)
            return converter as IValueConverter;
        return null;
    }
}

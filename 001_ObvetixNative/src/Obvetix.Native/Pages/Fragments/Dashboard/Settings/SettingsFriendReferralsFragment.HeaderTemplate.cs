/*
 * Builds the header row for a three-column table as a DataTemplate. Each cell is a rounded,
 * bordered PancakeView holding a centred label whose text binds to a column title on
 * FriendReferralsViewModel. Colours come from named resources, looked up first on this fragment
 * and then on the application.
 */
using Obvetix.Native.ViewModels.Menu;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using PancakeBorder = Maui.PancakeView.Border;
using PancakeView = Maui.PancakeView.PancakeView;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings
{
    public partial class SettingsFriendReferralsFragment : SettingsDashboardFragment
    {
        /// <summary>
        /// The factory overload calls CreateHeaderGrid each time the template is inflated, so every
        /// use gets a fresh grid.
        /// </summary>
        private DataTemplate CreateHeaderTemplate() => new DataTemplate(CreateHeaderGrid);

        private Grid CreateHeaderGrid()
        {
            // The column widths add up to the width request: 158 + 87 + 98 = 343.
            var headerGrid = new Grid
            {
                StyleId = "headerGrid",
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions = new ColumnDefinitionCollection(
                    new ColumnDefinition(new GridLength(158)),
                    new ColumnDefinition(new GridLength(87)),
                    new ColumnDefinition(new GridLength(98))),
                WidthRequest = 343,
                HeightRequest = 28
            };
            headerGrid.SetBinding(BindableObject.BindingContextProperty,
                new Binding(nameof(BindableObject.BindingContext), source: RelativeBindingSource.Self));

            // Only the outer top corners get a radius of 10, so the three cells read as one bar
            // with rounded top corners.
            var firstCell = CreateHeaderCell(0, new CornerRadius(10, 0, 0, 0),
                nameof(FriendReferralsViewModel.TableColumn1), out var firstLabel);
            firstLabel.Margin = new Thickness(1);
            headerGrid.Children.Add(firstCell);

            var secondCell = CreateHeaderCell(1, new CornerRadius(0),
                nameof(FriendReferralsViewModel.TableColumn2), out var secondLabel);
            // The second label's background follows the header grid's BackgroundColor, which is
            // not set in this method.
            secondLabel.SetBinding(VisualElement.BackgroundColorProperty,
                new Binding(nameof(VisualElement.BackgroundColor), source: headerGrid));
            headerGrid.Children.Add(secondCell);

            var thirdCell = CreateHeaderCell(2, new CornerRadius(0, 10, 0, 0),
                nameof(FriendReferralsViewModel.TableColumn3), out _);
            headerGrid.Children.Add(thirdCell);

            return headerGrid;
        }

        /// <summary>
        /// The label is returned through the out parameter so the caller can adjust it after the
        /// cell is built.
        /// </summary>
        private PancakeView CreateHeaderCell(int column, CornerRadius cornerRadius, string textPath, out Label label)
        {
            var cell = new PancakeView
            {
                Padding = new Thickness(0)
            };
            Grid.SetRow(cell, 0);
            Grid.SetColumn(cell, column);
            cell.SetValue(PancakeView.CornerRadiusProperty, cornerRadius);
            SetResource(cell, VisualElement.BackgroundColorProperty, "MediumPurple");

            var border = new PancakeBorder
            {
                Thickness = 1
            };
            SetResource(border, PancakeBorder.ColorProperty, "PancakeViewBorder");
            cell.Border = border;

            label = new Label
            {
                FontSize = 12,
                FontFamily = "QuicksandSemiBold",
                HorizontalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Fill,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The path is resolved against the inherited BindingContext. OneWay means later
            // changes to the view model update the header text.
            label.SetBinding(Label.TextProperty, new Binding(textPath, BindingMode.OneWay));
            SetResource(label, Label.TextColorProperty, "White");

            cell.Content = label;
            return cell;
        }

        /// <summary>
        /// Looks up the key in this fragment's Resources first, then the application's. If neither
        /// has it, or Application.Current is null, nothing is set and the property keeps its
        /// default.
        /// </summary>
        private void SetResource(BindableObject target, BindableProperty property, string key)
        {
            if (Resources.TryGetValue(key, out var value)
                || (Application.Current?.Resources.TryGetValue(key, out value) ?? false))
            {
                target.SetValue(property, value);
            }
        }
    }
}

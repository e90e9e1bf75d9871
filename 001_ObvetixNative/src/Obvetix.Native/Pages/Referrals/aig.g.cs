namespace Obvetix.Native.Pages.Referrals {
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Controls.Internals;
    using Obvetix.Native.ViewModels.Menu;
    using PancakeBorder = global::Maui.PancakeView.Border;
    using PancakeView = global::Maui.PancakeView.PancakeView;

    public partial class FriendReferralsPage : Obvetix.Native.Core.Elements.BaseContentPage<FriendReferralsViewModel> {

        private sealed partial class TableHeaderTemplate {

            internal object LoadDataTemplate() {
                Grid headerGrid = new Grid();
                NameScope nameScope = new NameScope();
                NameScope.SetNameScope(headerGrid, nameScope);
                ((INameScope)nameScope).RegisterName("headerGrid", headerGrid);
                if (headerGrid.StyleId == null) {
                    headerGrid.StyleId = "headerGrid";
                }
                headerGrid.RowSpacing = 0D;
                headerGrid.ColumnSpacing = 0D;
                headerGrid.ColumnDefinitions = new ColumnDefinitionCollection(
                    new ColumnDefinition(new GridLength(158D)),
                    new ColumnDefinition(new GridLength(87D)),
                    new ColumnDefinition(new GridLength(98D)));
                headerGrid.WidthRequest = 343D;
                headerGrid.HeightRequest = 28D;
                headerGrid.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: RelativeBindingSource.TemplatedParent));

                Label firstLabel = CreateHeaderLabel("TableColumn1");
                firstLabel.Margin = new Thickness(1D);
                headerGrid.Children.Add(CreateHeaderCell(0, new CornerRadius(10D, 0D, 0D, 0D), firstLabel));

                Label secondLabel = CreateHeaderLabel("TableColumn2");
                secondLabel.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColor", source: headerGrid));
                headerGrid.Children.Add(CreateHeaderCell(1, new CornerRadius(0D), secondLabel));

                Label thirdLabel = CreateHeaderLabel("TableColumn3");
                headerGrid.Children.Add(CreateHeaderCell(2, new CornerRadius(0D, 10D, 0D, 0D), thirdLabel));

                return headerGrid;
            }

            private PancakeView CreateHeaderCell(int column, CornerRadius cornerRadius, Label content) {
                PancakeView cell = new PancakeView();
                Grid.SetRow(cell, 0);
                Grid.SetColumn(cell, column);
                cell.SetValue(VisualElement.BackgroundColorProperty, FindResource("MediumPurple"));
                cell.SetValue(Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, new Thickness(0D));
                cell.SetValue(PancakeView.CornerRadiusProperty, cornerRadius);

                PancakeBorder border = new PancakeBorder();
                border.SetValue(PancakeBorder.ThicknessProperty, 1);
                border.SetValue(PancakeBorder.ColorProperty, FindResource("PancakeViewBorder"));
                cell.SetValue(PancakeView.BorderProperty, border);

                cell.SetValue(ContentView.ContentProperty, content);
                return cell;
            }

            private Label CreateHeaderLabel(string path) {
                Label label = new Label();
                label.SetBinding(Label.TextProperty, new Binding(path));
                label.FontSize = 12D;
                label.FontFamily = "QuicksandSemiBold";
                label.HorizontalOptions = LayoutOptions.Fill;
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.VerticalOptions = LayoutOptions.Fill;
                label.VerticalTextAlignment = TextAlignment.Center;
                label.SetValue(Label.TextColorProperty, FindResource("White"));
                return label;
            }

            private object FindResource(string key) {
                foreach (object parent in parentValues) {
                    if (parent is IResourcesProvider provider && provider.IsResourcesCreated && provider.Resources.TryGetValue(key, out object providedValue)) {
                        return providedValue;
                    }
                    if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out object dictionaryValue)) {
                        return dictionaryValue;
                    }
                }
                return Application.Current.Resources[key];
            }
        }
    }
}

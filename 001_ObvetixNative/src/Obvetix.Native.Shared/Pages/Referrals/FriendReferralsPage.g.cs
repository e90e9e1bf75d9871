namespace Obvetix.Native.Pages.Referrals {
    using Maui.PancakeView;
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Controls.Internals;
    
    
    public partial class FriendReferralsPage {
        private partial class aii {
            internal object LoadDataTemplate() {
                global::Microsoft.Maui.Controls.Grid grid = new global::Microsoft.Maui.Controls.Grid {
                    RowSpacing = 0d,
                    ColumnSpacing = 0d,
                    WidthRequest = 343d,
                    HeightRequest = 65d,
                    ColumnDefinitions = new global::Microsoft.Maui.Controls.ColumnDefinitionCollection(
                        new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(158d)),
                        new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(87d)),
                        new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(98d)))
                };
                global::Microsoft.Maui.Controls.Internals.NameScope nameScope = new global::Microsoft.Maui.Controls.Internals.NameScope();
                global::Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(grid, nameScope);
                ((global::Microsoft.Maui.Controls.Internals.INameScope)nameScope).RegisterName("grid", grid);
                if ((grid.StyleId == null)) {
                    grid.StyleId = "grid";
                }
                grid.SetValue(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, GetResource("DarkBlue"));

                global::Maui.PancakeView.PancakeView emailCell = new global::Maui.PancakeView.PancakeView();
                global::Microsoft.Maui.Controls.Grid.SetRow(emailCell, 0);
                global::Microsoft.Maui.Controls.Grid.SetColumn(emailCell, 0);
                emailCell.SetValue(global::Maui.PancakeView.PancakeView.CornerRadiusProperty, new global::Microsoft.Maui.CornerRadius(0d, 0d, 10d, 0d));
                emailCell.SetValue(global::Maui.PancakeView.PancakeView.BorderProperty, CreateCellBorder());

                global::Microsoft.Maui.Controls.VerticalStackLayout emailStack = new global::Microsoft.Maui.Controls.VerticalStackLayout {
                    Spacing = 0d,
                    VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.CenterAndExpand
                };
                emailStack.SetBinding(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, new global::Microsoft.Maui.Controls.Binding("BackgroundColor", source: grid));

                global::Microsoft.Maui.Controls.Label emailLabel = new global::Microsoft.Maui.Controls.Label {
                    FontSize = 12d,
                    FontFamily = "QuicksandSemiBold",
                    HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Fill,
                    HorizontalTextAlignment = global::Microsoft.Maui.TextAlignment.Center,
                    VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center,
                    VerticalTextAlignment = global::Microsoft.Maui.TextAlignment.Center
                };
                emailLabel.SetValue(global::Microsoft.Maui.Controls.Label.TextColorProperty, GetResource("White"));
                emailLabel.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, "Email");
                emailStack.Children.Add(emailLabel);

                global::Microsoft.Maui.Controls.Label joinedLabel = new global::Microsoft.Maui.Controls.Label {
                    FontSize = 12d,
                    FontFamily = "QuicksandMedium",
                    HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Fill,
                    HorizontalTextAlignment = global::Microsoft.Maui.TextAlignment.Center,
                    VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Start,
                    VerticalTextAlignment = global::Microsoft.Maui.TextAlignment.Start
                };
                joinedLabel.SetValue(global::Microsoft.Maui.Controls.Label.TextColorProperty, GetResource("White"));
                joinedLabel.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, "DetailInfo.HasJoined");

                global::Microsoft.Maui.Controls.Span joinedSpan = new global::Microsoft.Maui.Controls.Span();
                joinedSpan.SetBinding(global::Microsoft.Maui.Controls.Span.TextProperty, new global::Microsoft.Maui.Controls.Binding("ViewModel.Joined", source: FindReference("referralsPage")));
                global::Microsoft.Maui.Controls.Span rewardedDateSpan = new global::Microsoft.Maui.Controls.Span();
                rewardedDateSpan.SetBinding(global::Microsoft.Maui.Controls.Span.TextProperty, new global::Microsoft.Maui.Controls.Binding("DetailInfo.FormattedRewardedDate", stringFormat: " {0}"));
                global::Microsoft.Maui.Controls.FormattedString joinedText = new global::Microsoft.Maui.Controls.FormattedString();
                joinedText.Spans.Add(joinedSpan);
                joinedText.Spans.Add(rewardedDateSpan);
                joinedLabel.FormattedText = joinedText;
                emailStack.Children.Add(joinedLabel);

                emailCell.SetValue(global::Microsoft.Maui.Controls.ContentView.ContentProperty, emailStack);
                grid.Children.Add(emailCell);

                global::Maui.PancakeView.PancakeView statusCell = new global::Maui.PancakeView.PancakeView();
                global::Microsoft.Maui.Controls.Grid.SetRow(statusCell, 0);
                global::Microsoft.Maui.Controls.Grid.SetColumn(statusCell, 1);
                statusCell.SetValue(global::Maui.PancakeView.PancakeView.BorderProperty, CreateCellBorder());
                statusCell.SetValue(global::Microsoft.Maui.Controls.ContentView.ContentProperty, CreateCellLabel("DetailInfo.ApprovalStatusText", grid));
                grid.Children.Add(statusCell);

                global::Maui.PancakeView.PancakeView pointsCell = new global::Maui.PancakeView.PancakeView();
                global::Microsoft.Maui.Controls.Grid.SetRow(pointsCell, 0);
                global::Microsoft.Maui.Controls.Grid.SetColumn(pointsCell, 2);
                pointsCell.SetValue(global::Maui.PancakeView.PancakeView.CornerRadiusProperty, new global::Microsoft.Maui.CornerRadius(0d, 0d, 0d, 10d));
                pointsCell.SetValue(global::Maui.PancakeView.PancakeView.BorderProperty, CreateCellBorder());
                pointsCell.SetValue(global::Microsoft.Maui.Controls.ContentView.ContentProperty, CreateCellLabel("DetailInfo.Points", grid));
                grid.Children.Add(pointsCell);

                return grid;
            }

            private static global::Maui.PancakeView.Border CreateCellBorder() {
                global::Maui.PancakeView.Border border = new global::Maui.PancakeView.Border();
                border.SetValue(global::Maui.PancakeView.Border.ThicknessProperty, 1);
                border.SetValue(global::Maui.PancakeView.Border.ColorProperty, GetResource("TableRowPancakeViewBorder"));
                return border;
            }

            private static global::Microsoft.Maui.Controls.Label CreateCellLabel(string path, global::Microsoft.Maui.Controls.Grid grid) {
                global::Microsoft.Maui.Controls.Label label = new global::Microsoft.Maui.Controls.Label {
                    FontSize = 12d,
                    HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Fill,
                    FontFamily = "QuicksandSemiBold",
                    HorizontalTextAlignment = global::Microsoft.Maui.TextAlignment.Center,
                    VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Fill,
                    VerticalTextAlignment = global::Microsoft.Maui.TextAlignment.Center
                };
                label.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, path);
                label.SetValue(global::Microsoft.Maui.Controls.Label.TextColorProperty, GetResource("White"));
                label.SetBinding(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, new global::Microsoft.Maui.Controls.Binding("BackgroundColor", source: grid));
                return label;
            }

            private object FindReference(string name) {
                return (_scope8 as global::Microsoft.Maui.Controls.Internals.INameScope)?.FindByName(name)
                    ?? (_scope2 as global::Microsoft.Maui.Controls.Internals.INameScope)?.FindByName(name)
                    ?? (_scope0 as global::Microsoft.Maui.Controls.Internals.INameScope)?.FindByName(name);
            }

            private static object GetResource(string key) {
                object value = null;
                global::Microsoft.Maui.Controls.Application.Current?.Resources.TryGetValue(key, out value);
                return value;
            }
        }
    }
}

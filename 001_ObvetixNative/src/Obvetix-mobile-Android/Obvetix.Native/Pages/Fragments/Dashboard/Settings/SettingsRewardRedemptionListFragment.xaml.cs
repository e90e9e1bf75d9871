/*
 * Builds, in code, the row template for a list of reward redemption requests, with each row
 * showing a name, a status and a request date beside a caret icon, above a thin divider line.
 * Tapping a row sends that row's data item to the view model's detail command. Fonts are set
 * inline, while colours and styles come from FindStaticResource, which looks in this page's
 * resources first and then the application's.
 */
using Obvetix.Native.Controls.Fabs;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

/// <summary>
/// Reward redemption list view.
/// </summary>
public partial class SettingsRewardRedemptionListFragment : SettingsDashboardFragment, IRewardRedemptionListPageVisual, ILoadingVisual
{
    private DataTemplate CreateRedeemStatusItemTemplate()
    {
        // The factory lambda runs once per rendered item, so every row gets its own controls and
        // gesture recognizer.
        DataTemplate itemTemplate = new DataTemplate(() =>
        {
            var grid = new StackLayout { Spacing = 0 };

            var tapGesture = new TapGestureRecognizer();
            // The source is set to the fragment itself, because a row's binding context is its
            // data item, which has no ViewModel property to reach the command.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ViewModel.GoToRedeemDetailCommand", source: this));
            // The path "." binds the parameter to the row's whole data item rather than to one of
            // its properties.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            grid.GestureRecognizers.Add(tapGesture);

            var rewardNameLabel = new Label
            {
                FontFamily = "QuicksandBold",
                TextColor = (Color)FindStaticResource("White"),
                FontSize = 14
            };
            // These item bindings use the row's binding context, so the paths refer to
            // RedeemStatusCard properties.
            rewardNameLabel.SetBinding(Label.TextProperty, nameof(RedeemStatusCard.Name));

            var rewardStatusLabel = new Label
            {
                FontFamily = "QuicksandBold",
                TextColor = (Color)FindStaticResource("MediumGray"),
                FontSize = 14
            };
            rewardStatusLabel.SetBinding(Label.TextProperty, nameof(RedeemStatusCard.StatusText));

            var rewardDateLabel = new Label
            {
                FontFamily = "QuicksandBold",
                TextColor = (Color)FindStaticResource("MediumGray"),
                FontSize = 12
            };
            rewardDateLabel.SetBinding(Label.TextProperty, nameof(RedeemStatusCard.RequestDate));

            var contentStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { rewardNameLabel, rewardStatusLabel, rewardDateLabel }
            };

            var caretIcon = new IconFab
            {
                Style = (Style)FindStaticResource("CaretFabStyle"),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };

            var rowStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Children = { contentStack, caretIcon }
            };

            grid.Children.Add(rowStack);
            // The 0.5-high box, 15 units below the content, draws the divider under each row.
            grid.Children.Add(
                new BoxView
                {
                    HeightRequest = 0.5,
                    VerticalOptions = LayoutOptions.End,
                    BackgroundColor = (Color)FindStaticResource("White"),
                    Margin = new Thickness(0, 15, 0, 0)
                });

            return grid;
        });

        return itemTemplate;
    }

    /// <summary>
    /// Page-level entries take precedence over application-wide ones with the same key, and a key
    /// found in neither gives null.
    /// </summary>
    private object FindStaticResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;

        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;

        return null;
    }
}

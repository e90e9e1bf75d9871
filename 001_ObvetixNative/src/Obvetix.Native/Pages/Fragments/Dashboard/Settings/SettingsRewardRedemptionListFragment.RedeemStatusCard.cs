/*
 * Builds in code the card that shows one reward redemption: a title row, a body with the reward
 * photo, three detail labels and a three-step progress bar, and a thin separator underneath. Every
 * data binding except the tap command resolves against the card's inherited BindingContext, which
 * is the redemption item the card stands for. The tap command instead binds through the fragment's
 * own ViewModel, and the item is passed along as the parameter. Colours and styles come from
 * GetStaticResource, which looks in the fragment's resources first and the application's second.
 */
using System;
using Obvetix.Native.Controls;
using Obvetix.Native.Controls.Buttons;
using Obvetix.Native.Controls.Fabs;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.ViewModels.Menu;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Controls.Animations;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings
{
    public partial class SettingsRewardRedemptionListFragment : SettingsDashboardFragment, IRewardRedemptionListPageVisual, ILoadingVisual
    {
        /// <summary>
        /// The base receives null and the class name; InitializeComponent then builds the partial
        /// class's declared content.
        /// </summary>
        public SettingsRewardRedemptionListFragment() : base(null, nameof(SettingsRewardRedemptionListFragment))
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each call builds a new, separate view tree, so every item gets its own card and no
        /// controls are shared between cards.
        /// </summary>
        private View CreateRedeemStatusCardView()
        {
            var card = new StackLayout { Spacing = 0 };

            var tapGesture = new TapGestureRecognizer();
            // Setting source to this makes the path resolve against the fragment, not the item, so
            // the command comes from the fragment's ViewModel.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ViewModel.GoToRedeemDetailCommand", source: this));
            // The path "." has no source, so it uses the inherited BindingContext and hands the
            // tapped item itself to the command.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            card.GestureRecognizers.Add(tapGesture);

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };

            var rewardTitleLabel = new Label
            {
                FontFamily = "QuicksandBold",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 20,
                AutomationId = Automation.RewardRedemptionListPage_RewardTitleLabel
            };
            rewardTitleLabel.SetBinding(Label.TextProperty, "Name");
            // The value goes through SetValue with the looked-up object; if the key is found
            // nowhere, null is set and the label keeps no explicit colour.
            rewardTitleLabel.SetValue(Label.TextColorProperty, GetStaticResource("White"));
            header.Children.Add(rewardTitleLabel);

            var caretFab = new IconFab
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            caretFab.SetValue(VisualElement.StyleProperty, GetStaticResource("CaretFabStyle"));
            header.Children.Add(caretFab);

            card.Children.Add(header);

            // The body is a fixed 436 by 320 area, and the grid and progress bar are placed within
            // it by proportional position.
            var cardBody = new AbsoluteLayout
            {
                WidthRequest = 436,
                HeightRequest = 320
            };

            // The 2:3:2 star columns split the 225 width into about 64.3, 96.4 and 64.3. The rows
            // of 131 and 22 plus 5 spacing total 158, which matches the layout height below.
            var detailGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(new GridLength(2, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(3, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(2, GridUnitType.Star))
                },
                RowDefinitions =
                {
                    new RowDefinition(new GridLength(131)),
                    new RowDefinition(new GridLength(22))
                },
                RowSpacing = 5,
                ColumnSpacing = 0,
                WidthRequest = 225
            };
            // PositionProportional makes x and y fractions while width and height stay absolute. x
            // is (436-225)*0.5 = 105.5, which centres the grid, and y is (320-158)*0.2 = 32.4.
            AbsoluteLayout.SetLayoutBounds(detailGrid, new Rect(0.5, 0.2, 225, 158));
            AbsoluteLayout.SetLayoutFlags(detailGrid, AbsoluteLayoutFlags.PositionProportional);

            var rewardImage = new RoundImage
            {
                HeightRequest = 131,
                WidthRequest = 225,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(rewardImage, 0);
            // The image spans all three columns of row 0, and its 131 height equals that row's
            // fixed height.
            Grid.SetColumnSpan(rewardImage, 3);
            rewardImage.SetBinding(RoundImage.ImageSourceProperty, "Photo");
            rewardImage.SetValue(RoundImage.CornerRadiusProperty, 5d);
            rewardImage.SetValue(RoundImage.AspectProperty, Aspect.AspectFill);
            detailGrid.Children.Add(rewardImage);

            var valueLabel = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = "QuicksandBold"
            };
            valueLabel.SetBinding(Label.TextProperty, "Value");
            valueLabel.SetValue(Label.TextColorProperty, GetStaticResource("DetailGray"));
            // Value, RequestDate and Points share row 1 and are aligned start, centre and end, so
            // they read left, middle and right under the image.
            Grid.SetRow(valueLabel, 1);
            Grid.SetColumn(valueLabel, 0);
            detailGrid.Children.Add(valueLabel);

            var requestDateLabel = new Label
            {
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Start,
                FontFamily = "QuicksandBold"
            };
            requestDateLabel.SetBinding(Label.TextProperty, "RequestDate");
            requestDateLabel.SetValue(Label.TextColorProperty, GetStaticResource("DetailGray"));
            Grid.SetRow(requestDateLabel, 1);
            Grid.SetColumn(requestDateLabel, 1);
            detailGrid.Children.Add(requestDateLabel);

            var pointsLabel = new Label
            {
                FontSize = 14,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.Start,
                FontFamily = "QuicksandBold"
            };
            pointsLabel.SetBinding(Label.TextProperty, "Points");
            pointsLabel.SetValue(Label.TextColorProperty, GetStaticResource("DetailGray"));
            Grid.SetRow(pointsLabel, 1);
            Grid.SetColumn(pointsLabel, 2);
            detailGrid.Children.Add(pointsLabel);

            cardBody.Children.Add(detailGrid);

            var stepProgress = new StepProgressBar
            {
                HorizontalOptions = LayoutOptions.Center
            };
            stepProgress.SetBinding(StepProgressBar.Step1CaptionProperty, "ProgressItem.Step1Caption");
            stepProgress.SetBinding(StepProgressBar.Step2CaptionProperty, "ProgressItem.Step2Caption");
            stepProgress.SetBinding(StepProgressBar.Step3CaptionProperty, "ProgressItem.Step3Caption");
            stepProgress.SetBinding(StepProgressBar.Step1IconProperty, "ProgressItem.Step1Icon");
            stepProgress.SetBinding(StepProgressBar.Step2IconProperty, "ProgressItem.Step2Icon");
            stepProgress.SetBinding(StepProgressBar.Step3IconProperty, "ProgressItem.Step3Icon");
            stepProgress.SetBinding(StepProgressBar.ProgressProperty, "ProgressItem.Progress");
            stepProgress.SetValue(StepProgressBar.SelectedColorProperty, GetStaticResource("ColorBlue"));
            stepProgress.SetValue(StepProgressBar.UnselectedColorProperty, GetStaticResource("UnselectedWhite"));
            // x is (436-396)*0.5 = 20, which centres the bar. y is (320-84)*0.95625 ≈ 225.7, so
            // the bar ends near 309.7, just above the body's bottom edge.
            AbsoluteLayout.SetLayoutBounds(stepProgress, new Rect(0.5, 0.95625, 396, 84));
            AbsoluteLayout.SetLayoutFlags(stepProgress, AbsoluteLayoutFlags.PositionProportional);
            cardBody.Children.Add(stepProgress);

            card.Children.Add(cardBody);

            // This half-unit white line closes each card, so stacked cards appear divided.
            var separator = new BoxView
            {
                HeightRequest = 0.5,
                VerticalOptions = LayoutOptions.End
            };
            separator.SetValue(VisualElement.BackgroundColorProperty, GetStaticResource("White"));
            card.Children.Add(separator);

            return card;
        }

        /// <summary>
        /// Only this fragment's own dictionary is checked first, then the application's; parent
        /// elements' resources in between are skipped. The method returns null when the key is
        /// found in neither.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            object appValue = null;
            // If Application.Current or its Resources is null, TryGetValue is never called and
            // appValue stays null.
            Application.Current?.Resources?.TryGetValue(key, out appValue);
            return appValue;
        }
    }
}

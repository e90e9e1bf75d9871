using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using Obvetix.Native.Controls;
using Obvetix.Native.Controls.Buttons;
using Obvetix.Native.Controls.Fabs;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels;
using Automation = Obvetix.Native.UITests.Data.Automation;

namespace Obvetix.Native.Modals.RewardGoal {
    /// <summary>
    /// Class SaveRewardGoalModal.
    /// </summary>
    public partial class SaveRewardGoalModal : BaseFullPopupPage<SaveRewardGoalViewModel> {
        /// <summary>
        /// The InitializeComponent method.
        /// </summary>
        private void InitializeComponent() {
            object FindStaticResource(string key) =>
                Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];

            var xRewardsStackLayout = new VerticalStackLayout();
            xRewardsStackLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "ThemePrimary");
            xRewardsStackLayout.Padding = new Thickness(16.0, 0.0, 16.0, 0.0);
            xRewardsStackLayout.Spacing = 0.0;
            xRewardsStackLayout.AutomationId = Automation.SaveRewardGoalModal;

            var xIconFabClosePopupRight = new IconFab();
            xIconFabClosePopupRight.VerticalOptions = LayoutOptions.Start;
            xIconFabClosePopupRight.HorizontalOptions = LayoutOptions.End;
            xIconFabClosePopupRight.HeightRequest = 24.0;
            xIconFabClosePopupRight.WidthRequest = 24.0;
            xIconFabClosePopupRight.SetValue(VisualElement.StyleProperty, FindStaticResource("CloseLightFabStyle"));
            xIconFabClosePopupRight.SetBinding(IconFab.CommandProperty, "CloseModalCommand");
            xIconFabClosePopupRight.AutomationId = Automation.SaveRewardGoalModal_CloseButton;
            xRewardsStackLayout.Children.Add(xIconFabClosePopupRight);

            var xPopupStackLayout = new VerticalStackLayout();
            xPopupStackLayout.Margin = new Thickness(0.0);
            xPopupStackLayout.Spacing = 0.0;

            var xtxtHeaderText = new Label();
            xtxtHeaderText.SetBinding(Label.TextProperty, "HeaderText");
            xtxtHeaderText.SetValue(VisualElement.StyleProperty, FindStaticResource("Header2"));
            xtxtHeaderText.LineHeight = 1.0;
            xtxtHeaderText.SetValue(Label.TextColorProperty, FindStaticResource("GreyscaleWhite"));
            xtxtHeaderText.HorizontalOptions = LayoutOptions.Center;
            xtxtHeaderText.Margin = new Thickness(0.0, 32.0, 0.0, 0.0);
            xPopupStackLayout.Children.Add(xtxtHeaderText);

            var xSubheaderText = new Label();
            xSubheaderText.SetBinding(Label.TextProperty, "SubheaderText");
            xSubheaderText.SetValue(VisualElement.StyleProperty, FindStaticResource("BodyCopy"));
            xSubheaderText.LineHeight = 1.0;
            xSubheaderText.SetValue(Label.TextColorProperty, FindStaticResource("GreyscaleWhite"));
            xSubheaderText.HorizontalOptions = LayoutOptions.Center;
            xSubheaderText.Margin = new Thickness(0.0, 16.0, 0.0, 0.0);
            xPopupStackLayout.Children.Add(xSubheaderText);

            var xFrame = new Frame();
            xFrame.Padding = new Thickness(0.0);
            xFrame.HasShadow = false;
            xFrame.CornerRadius = 5f;
            xFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "ThemeAccent");
            xFrame.HorizontalOptions = LayoutOptions.Center;
            xFrame.WidthRequest = 158.0;
            xFrame.HeightRequest = 96.0;
            xFrame.Margin = new Thickness(0.0, 16.0, 0.0, 0.0);

            var xRewardImage = new RoundImage();
            xRewardImage.WidthRequest = 156.0;
            xRewardImage.HeightRequest = 94.0;
            xRewardImage.VerticalOptions = LayoutOptions.Center;
            xRewardImage.HorizontalOptions = LayoutOptions.Center;
            xRewardImage.SetBinding(RoundImage.ImageSourceProperty, "ImageSource");
            xRewardImage.SetValue(RoundImage.AspectProperty, Aspect.AspectFill);
            xRewardImage.SetValue(RoundImage.CornerRadiusProperty, 5.0);
            xRewardImage.AutomationId = Automation.SaveRewardGoalModal_RewardImage;
            xFrame.Content = xRewardImage;
            xPopupStackLayout.Children.Add(xFrame);

            var xRewardDescription = new HorizontalStackLayout();
            xRewardDescription.HorizontalOptions = LayoutOptions.Center;
            xRewardDescription.HeightRequest = 25.0;
            xRewardDescription.Spacing = 0.0;
            xRewardDescription.Margin = new Thickness(0.0, 8.0, 0.0, 0.0);

            var xRewardDescriptionLabel = new Label();
            xRewardDescriptionLabel.SetBinding(Label.TextProperty, "RewardDescription");
            xRewardDescriptionLabel.SetValue(VisualElement.StyleProperty, FindStaticResource("Caption"));
            xRewardDescriptionLabel.LineHeight = 1.0;
            xRewardDescriptionLabel.SetValue(Label.TextColorProperty, FindStaticResource("GreyscaleWhite"));
            xRewardDescriptionLabel.HorizontalOptions = LayoutOptions.Start;
            xRewardDescriptionLabel.VerticalOptions = LayoutOptions.End;
            xRewardDescriptionLabel.Margin = new Thickness(0.0, 0.0, 0.0, 1.0);
            xRewardDescriptionLabel.AutomationId = Automation.SaveRewardGoalModal_RewardName;
            xRewardDescription.Children.Add(xRewardDescriptionLabel);

            var xtapToLabel = new Label();
            xtapToLabel.SetBinding(Label.TextProperty, "Text_Button_Edit");
            xtapToLabel.SetValue(VisualElement.StyleProperty, FindStaticResource("TooltipLinks"));
            xtapToLabel.LineHeight = 1.0;
            xtapToLabel.SetValue(Label.TextColorProperty, FindStaticResource("ColorBlue"));
            xtapToLabel.HorizontalOptions = LayoutOptions.Start;
            xtapToLabel.VerticalOptions = LayoutOptions.End;
            xtapToLabel.Margin = new Thickness(6.0, 0.0, 0.0, 0.0);
            xtapToLabel.AutomationId = Automation.SaveRewardGoalModal_EditButton;
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "NavigateBackCommand");
            xtapToLabel.GestureRecognizers.Add(tapGestureRecognizer);
            xRewardDescription.Children.Add(xtapToLabel);
            xPopupStackLayout.Children.Add(xRewardDescription);

            var xFlexLayout = new FlexLayout();
            xFlexLayout.Wrap = FlexWrap.Wrap;
            xFlexLayout.HorizontalOptions = LayoutOptions.Center;
            xFlexLayout.Margin = new Thickness(0.0, 30.0, 0.0, 0.0);
            xFlexLayout.JustifyContent = FlexJustify.Center;
            xFlexLayout.SetBinding(BindableLayout.ItemsSourceProperty, "RewardOptions");
            xFlexLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasSavedRewardGoal", converter: (IValueConverter)FindStaticResource("NegateBoolConverter")));
            BindableLayout.SetItemTemplate(xFlexLayout, CreateRewardItemTemplate());
            xPopupStackLayout.Children.Add(xFlexLayout);

            var xRedeemAmountTextLabel = new Label();
            xRedeemAmountTextLabel.SetBinding(Label.TextProperty, "RedeemAmountText");
            xRedeemAmountTextLabel.SetValue(VisualElement.StyleProperty, FindStaticResource("Caption"));
            xRedeemAmountTextLabel.SetValue(Label.TextColorProperty, FindStaticResource("GreyscaleWhite"));
            xRedeemAmountTextLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasSavedRewardGoal", converter: (IValueConverter)FindStaticResource("NegateBoolConverter")));
            xRedeemAmountTextLabel.LineHeight = 1.0;
            xRedeemAmountTextLabel.HorizontalOptions = LayoutOptions.Center;
            xRedeemAmountTextLabel.Margin = new Thickness(0.0, 10.0, 0.0, 0.0);
            xPopupStackLayout.Children.Add(xRedeemAmountTextLabel);

            var xGridRowCol0 = new Grid();
            xGridRowCol0.RowSpacing = 0.0;
            xGridRowCol0.ColumnSpacing = 0.0;
            xGridRowCol0.RowDefinitions = new RowDefinitionCollection(new RowDefinition(new GridLength(18.0)), new RowDefinition(new GridLength(18.0)));
            xGridRowCol0.ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Star), new ColumnDefinition(new GridLength(75.0)));
            xGridRowCol0.Margin = new Thickness(30.0, 12.0, 30.0, 0.0);
            xGridRowCol0.SetBinding(VisualElement.IsVisibleProperty, "HasSavedRewardGoal");

            var xRewardAnimationProgressBarView = new RewardGoalProgressBar();
            Grid.SetRow(xRewardAnimationProgressBarView, 0);
            Grid.SetColumn(xRewardAnimationProgressBarView, 0);
            xRewardAnimationProgressBarView.SetBinding(RewardGoalProgressBar.CurrentPointsProperty, "CurrentPoints");
            xRewardAnimationProgressBarView.SetBinding(RewardGoalProgressBar.GoalPointsProperty, "GoalPoints");
            xRewardAnimationProgressBarView.VerticalOptions = LayoutOptions.Start;
            xRewardAnimationProgressBarView.HorizontalOptions = LayoutOptions.Fill;
            xRewardAnimationProgressBarView.AutomationId = Automation.SaveRewardGoalModal_ProgressBar;
            xGridRowCol0.Children.Add(xRewardAnimationProgressBarView);

            var xProgressBarEarnPointsLabel = new Label();
            Grid.SetRow(xProgressBarEarnPointsLabel, 1);
            Grid.SetColumn(xProgressBarEarnPointsLabel, 0);
            xProgressBarEarnPointsLabel.SetBinding(Label.TextProperty, "GoalProgressLabel");
            xProgressBarEarnPointsLabel.SetValue(VisualElement.StyleProperty, FindStaticResource("Caption"));
            xProgressBarEarnPointsLabel.SetValue(Label.TextColorProperty, FindStaticResource("GreyscaleWhite"));
            xProgressBarEarnPointsLabel.LineHeight = 1.0;
            xProgressBarEarnPointsLabel.VerticalOptions = LayoutOptions.End;
            xProgressBarEarnPointsLabel.HorizontalOptions = LayoutOptions.Start;
            xProgressBarEarnPointsLabel.AutomationId = Automation.SaveRewardGoalModal_ProgressBarPointsLabel;
            xGridRowCol0.Children.Add(xProgressBarEarnPointsLabel);

            var xRewardProgressDollarView = new DollarAmountView();
            Grid.SetRowSpan(xRewardProgressDollarView, 2);
            Grid.SetColumn(xRewardProgressDollarView, 1);
            xRewardProgressDollarView.SetBinding(DollarAmountView.DollarAmountTextProperty, "GoalDollarValue");
            xRewardProgressDollarView.VerticalOptions = LayoutOptions.Fill;
            xRewardProgressDollarView.HorizontalOptions = LayoutOptions.End;
            xGridRowCol0.Children.Add(xRewardProgressDollarView);
            xPopupStackLayout.Children.Add(xGridRowCol0);

            var xRedeemButtonContentView = new ContentView();
            xRedeemButtonContentView.HorizontalOptions = LayoutOptions.Fill;
            xRedeemButtonContentView.VerticalOptions = LayoutOptions.Start;
            xRedeemButtonContentView.Padding = new Thickness(0.0);
            xRedeemButtonContentView.Margin = new Thickness(0.0, 24.0, 0.0, 0.0);

            var xButtonStackLayout = new HorizontalStackLayout();
            xButtonStackLayout.Spacing = 30.0;
            xButtonStackLayout.VerticalOptions = LayoutOptions.Center;
            xButtonStackLayout.HorizontalOptions = LayoutOptions.Center;

            var xMaybeLaterButton = new SecondaryButton();
            xMaybeLaterButton.SetBinding(SecondaryButton.ButtonTextProperty, "Text_Maybe_Later");
            xMaybeLaterButton.SetValue(SecondaryButton.ButtonFontProperty, ButtonFontKind.Quicksand);
            xMaybeLaterButton.SetValue(SecondaryButton.ButtonTextColorProperty, FindStaticResource("ColorBlue"));
            xMaybeLaterButton.SetValue(SecondaryButton.IsFontBoldProperty, true);
            xMaybeLaterButton.SetValue(SecondaryButton.ButtonFontSizeProperty, 14);
            xMaybeLaterButton.SetBinding(SecondaryButton.OnTappedCommandProperty, "CloseModalCommand");
            xMaybeLaterButton.VerticalOptions = LayoutOptions.Center;
            xMaybeLaterButton.HorizontalOptions = LayoutOptions.Start;
            xMaybeLaterButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasSavedRewardGoal", converter: (IValueConverter)FindStaticResource("NegateBoolConverter")));
            xMaybeLaterButton.AutomationId = Automation.SaveRewardGoalModal_MaybeLaterButton;
            xButtonStackLayout.Children.Add(xMaybeLaterButton);

            var xRedeemButton = new PrimaryButton_V1();
            xRedeemButton.SetBinding(PrimaryButton_V1.ButtonTextProperty, "ButtonText");
            xRedeemButton.SetBinding(PrimaryButton_V1.LoadingStateProperty, "ButtonLoadingState");
            xRedeemButton.SetBinding(PrimaryButton_V1.AnimationCompletionTaskProperty, "ButtonAnimationTask");
            xRedeemButton.SetValue(PrimaryButton_V1.ButtonSizeProperty, ButtonSize.Small);
            xRedeemButton.WidthRequest = 150.0;
            xRedeemButton.SetBinding(PrimaryButton_V1.ButtonCommandProperty, "ButtonCommand");
            xRedeemButton.VerticalOptions = LayoutOptions.Center;
            xRedeemButton.HorizontalOptions = LayoutOptions.Start;
            xRedeemButton.AutomationId = Automation.SaveRewardGoalModal_SaveGoalButton;
            xButtonStackLayout.Children.Add(xRedeemButton);

            xRedeemButtonContentView.Content = xButtonStackLayout;
            xPopupStackLayout.Children.Add(xRedeemButtonContentView);
            xRewardsStackLayout.Children.Add(xPopupStackLayout);

            Content = xRewardsStackLayout;
        }
    }
}

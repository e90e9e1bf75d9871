/*
 * Builds the popup's layout in code, showing one of three panels (single challenge, challenge list
 * or instant redemption) picked by the HasMultipleChallenges and IsInstantRedemption flags,
 * between a close icon and a continue button.
 */
using Obvetix.Native.Controls;
using Obvetix.Native.Controls.Buttons;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Mopups.Animations;
using Mopups.Enums;
using UiTest = Obvetix.Native.UITests.Data;
namespace Obvetix.Native.Modals.Challenges;

public partial class ChallengesIntroPopup : BasePopupPage<ChallengesIntroPopupViewModel>
{
    /// <summary>
    /// Resource keys are looked up in the page's own resources first, then in the application's.
    /// </summary>
    private void InitializeComponent()
    {
        object Resource(string key) =>
            Resources.TryGetValue(key, out var value) ? value : Application.Current!.Resources[key];

        MultiBinding AllTrue(Binding first, Binding second) => new MultiBinding
        {
            Converter = (IMultiValueConverter)Resource("AllTrueConverter"),
            Bindings = { first, second }
        };

        Binding Negated(string path) => new Binding(path, converter: (IValueConverter)Resource("NegateBoolConverter"));

        Animation = new ScaleAnimation
        {
            PositionIn = MoveAnimationOptions.Center,
            PositionOut = MoveAnimationOptions.Center,
            ScaleIn = 1.2,
            ScaleOut = 0.8,
            DurationIn = 300,
            DurationOut = 300,
            EasingIn = Easing.SinOut,
            EasingOut = Easing.SinIn,
            HasBackgroundAnimation = true
        };

        var container = new StackLayout();

        // Close icon
        var closeLabel = new Label
        {
            Text = ObveTixIcons.Multiply,
            TextColor = (Color)Resource("GreyscaleWhite"),
            FontFamily = "ObveTixIcon",
            FontSize = 24,
            VerticalOptions = LayoutOptions.Start,
            HorizontalOptions = LayoutOptions.End,
            AutomationId = UiTest.Automation.ChallengesIntroPopup_CloseButtonX
        };
        var closeTap = new TapGestureRecognizer();
        closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "CloseCommand");
        closeLabel.GestureRecognizers.Add(closeTap);
        container.Children.Add(closeLabel);

        // Single challenge
        var singleChallengeLayout = new StackLayout
        {
            AutomationId = UiTest.Automation.ChallengesIntroPopup_SingleChallengeLayout
        };
        singleChallengeLayout.SetBinding(VisualElement.IsVisibleProperty,
            AllTrue(Negated("HasMultipleChallenges"), Negated("IsInstantRedemption")));

        var singleImage = new CachedImage
        {
            Aspect = Aspect.AspectFit,
            HeightRequest = 100,
            WidthRequest = 100,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        singleImage.SetBinding(Image.SourceProperty, "ImageSource");
        singleChallengeLayout.Children.Add(singleImage);

        var singleTitle = new Label
        {
            Style = (Style)Resource("Header3"),
            TextColor = (Color)Resource("GreyscaleWhite"),
            Margin = new Thickness(25, 0, 25, 0),
            HorizontalTextAlignment = TextAlignment.Center,
            HorizontalOptions = LayoutOptions.Center
        };
        singleTitle.SetBinding(Label.TextProperty, "Title");
        singleChallengeLayout.Children.Add(singleTitle);

        var singleSubtitle = new Label
        {
            Style = (Style)Resource("BodyCopy"),
            TextColor = (Color)Resource("GreyscaleWhite"),
            HorizontalTextAlignment = TextAlignment.Center,
            HorizontalOptions = LayoutOptions.Center
        };
        singleSubtitle.SetBinding(Label.TextProperty, "Subtitle");
        singleChallengeLayout.Children.Add(singleSubtitle);

        container.Children.Add(singleChallengeLayout);

        // Multiple challenges
        var multipleChallengeLayout = new StackLayout
        {
            AutomationId = UiTest.Automation.ChallengesIntroPopup_MultipleChallengeLayout
        };
        multipleChallengeLayout.SetBinding(VisualElement.IsVisibleProperty,
            AllTrue(new Binding("HasMultipleChallenges"), Negated("IsInstantRedemption")));

        var multipleTitle = new Label
        {
            Style = (Style)Resource("Header3"),
            TextColor = (Color)Resource("GreyscaleWhite"),
            Margin = new Thickness(25, 0, 25, 0),
            HorizontalTextAlignment = TextAlignment.Center,
            HorizontalOptions = LayoutOptions.Center
        };
        multipleTitle.SetBinding(Label.TextProperty, "Title");
        multipleChallengeLayout.Children.Add(multipleTitle);

        var challengesScroll = new ScrollView
        {
            Margin = new Thickness(0, 15, 0, 0),
            VerticalScrollBarVisibility = ScrollBarVisibility.Always,
            MaximumHeightRequest = 220
        };
        var challengesList = new StackLayout
        {
            BackgroundColor = Colors.Transparent
        };
        challengesList.SetBinding(BindableLayout.ItemsSourceProperty, "Challenges");
        BindableLayout.SetItemTemplate(challengesList, new DataTemplate(LoadDataTemplate));
        challengesScroll.Content = challengesList;
        multipleChallengeLayout.Children.Add(challengesScroll);

        container.Children.Add(multipleChallengeLayout);

        // Instant redemption
        var instantRedemptionLayout = new StackLayout
        {
            AutomationId = UiTest.Automation.ChallengesIntroPopup_MultipleChallengeLayout
        };
        instantRedemptionLayout.SetBinding(VisualElement.IsVisibleProperty,
            AllTrue(Negated("HasMultipleChallenges"), new Binding("IsInstantRedemption")));

        var instantImage = new CachedImage
        {
            Aspect = Aspect.AspectFit,
            HeightRequest = 100,
            WidthRequest = 100,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        instantImage.SetBinding(Image.SourceProperty, "ImageSource");
        instantRedemptionLayout.Children.Add(instantImage);

        var introducingLabel = new Label
        {
            Style = (Style)Resource("Caption"),
            Margin = new Thickness(25, 15, 25, 0),
            HorizontalTextAlignment = TextAlignment.Center,
            HorizontalOptions = LayoutOptions.Center
        };
        introducingLabel.SetBinding(Label.TextProperty, "Text_InstantRedemption_Introducing");
        introducingLabel.SetDynamicResource(Label.TextColorProperty, "ThemeText");
        instantRedemptionLayout.Children.Add(introducingLabel);

        var instantTitle = new Label
        {
            Style = (Style)Resource("Header2"),
            HorizontalTextAlignment = TextAlignment.Center,
            HorizontalOptions = LayoutOptions.Center
        };
        instantTitle.SetBinding(Label.TextProperty, "Title");
        instantTitle.SetDynamicResource(Label.TextColorProperty, "ThemeText");
        instantRedemptionLayout.Children.Add(instantTitle);

        var patienceLabel = new Label
        {
            Style = (Style)Resource("BodyCopy"),
            HorizontalTextAlignment = TextAlignment.Center,
            HorizontalOptions = LayoutOptions.Center
        };
        patienceLabel.SetBinding(Label.TextProperty, "Text_InstantRedemption_PatienceOverrated");
        patienceLabel.SetDynamicResource(Label.TextColorProperty, "ThemeText");
        instantRedemptionLayout.Children.Add(patienceLabel);

        var progressLayout = new HorizontalStackLayout
        {
            HorizontalOptions = LayoutOptions.Center,
            Margin = new Thickness(0, 20, 0, 0)
        };

        var progressBar = new RewardGoalProgressBar
        {
            HeightRequest = 10,
            WidthRequest = 210,
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center
        };
        progressBar.SetValue(RewardGoalProgressBar.BackgroundProgressColorProperty, Resource("ThemeAccent2"));
        progressBar.SetBinding(RewardGoalProgressBar.CurrentPointsProperty, "Challenge.CurrentProgress");
        progressBar.SetBinding(RewardGoalProgressBar.GoalPointsProperty, "Challenge.ChallengeTotal");
        progressLayout.Children.Add(progressBar);

        var progressLabel = new Label
        {
            Margin = new Thickness(8, 0, 0, 0),
            VerticalOptions = LayoutOptions.Center,
            LineHeight = 1,
            Style = (Style)Resource("CaptionSmall"),
            AutomationId = UiTest.Automation.ChallengesMilestonePopup_ProgressLabel
        };
        progressLabel.SetBinding(Label.TextProperty, "ProgressText");
        progressLabel.SetDynamicResource(Label.TextColorProperty, "ThemeText");
        progressLayout.Children.Add(progressLabel);

        instantRedemptionLayout.Children.Add(progressLayout);

        var instantSubtitle = new Label
        {
            Margin = new Thickness(0, 5, 0, 0),
            Style = (Style)Resource("Caption"),
            HorizontalTextAlignment = TextAlignment.Center,
            HorizontalOptions = LayoutOptions.Center
        };
        instantSubtitle.SetBinding(Label.TextProperty, "Subtitle");
        instantSubtitle.SetDynamicResource(Label.TextColorProperty, "ThemeText");
        instantRedemptionLayout.Children.Add(instantSubtitle);

        var permanentUnlockLabel = new Label
        {
            Margin = new Thickness(0, 5, 0, 0),
            Style = (Style)Resource("CaptionSmall"),
            TextColor = (Color)Resource("GreyscaleGrey"),
            HorizontalTextAlignment = TextAlignment.Center,
            HorizontalOptions = LayoutOptions.Center
        };
        permanentUnlockLabel.SetBinding(Label.TextProperty, "Text_InstantRedemption_PermanentUnlock");
        instantRedemptionLayout.Children.Add(permanentUnlockLabel);

        container.Children.Add(instantRedemptionLayout);

        // Continue button
        var continueButton = new PrimaryButton_V1
        {
            Margin = new Thickness(0, 20, 0, 10),
            WidthRequest = 150,
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center,
            AutomationId = UiTest.Automation.ChallengesIntroPopup_ContinueButton
        };
        continueButton.SetBinding(PrimaryButton_V1.ButtonTextProperty, "Text_ButtonText");
        continueButton.SetBinding(PrimaryButton_V1.LoadingStateProperty, "ButtonLoadingState");
        continueButton.SetBinding(PrimaryButton_V1.AnimationCompletionTaskProperty, "ButtonAnimationCompletionTask");
        continueButton.SetValue(PrimaryButton_V1.ButtonSizeProperty, ButtonSize.Large);
        continueButton.SetBinding(PrimaryButton_V1.ButtonCommandProperty, "ContinueCommand");
        container.Children.Add(continueButton);

        var frame = new Frame
        {
            HorizontalOptions = LayoutOptions.Center,
            Margin = new Thickness(20, 0),
            VerticalOptions = LayoutOptions.Center,
            CornerRadius = 8,
            AutomationId = UiTest.Automation.ChallengesIntroPopup,
            Content = container
        };
        frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "ThemePrimary");

        Content = frame;
    }

    // The row of the multiple-challenges list: a challenge as the intro shows it.
    private object LoadDataTemplate()
    {
        var challengeView = new ChallengeView { IsIntro = true };
        // The "." path binds each list item itself as the view's challenge.
        challengeView.SetBinding(ChallengeView.ChallengeProperty, ".");
        return challengeView;
    }
}

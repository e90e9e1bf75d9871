/*
 * Shows one challenge as a card whose badges, visible grids, background colors and countdown label
 * depend on the challenge's type. Setting the Challenge bindable property raises
 * OnPropertyChanged, which calls ApplyUI on the main thread to configure the elements declared in
 * the XAML. IsInMilestoneModal is read only inside ApplyUI, so it has to be set before Challenge;
 * changing it later does not reconfigure the card. IsIntro is stored here but not read by this
 * code.
 */
using Obvetix.Native.Behaviors;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Data.Models.UI.Interfaces;
using CommunityToolkit.Maui.Behaviors;
using Obvetix.Native.UITests.Data;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Layouts;
using Mopups.Services;
using Color = Microsoft.Maui.Graphics.Color;

namespace Obvetix.Native.Controls;

public partial class ChallengeView : BaseContentView
{
    /// <summary>
    /// Image file names, one per challenge type handled in ApplyUI; each case assigns the same file
    /// to both the main badge and the intro badge.
    /// </summary>
    const string SURVEY_BADGE = "survey_challenge_badge.png";
    const string STREAK_BADGE = "streak_challenge_badge.png";
    const string INSTANT_REDEMPTION_BADGE = "instant_redemption_badge.png";

    /// <summary>
    /// Only a change to this property triggers ApplyUI; changes to IsIntro or IsInMilestoneModal do
    /// not.
    /// </summary>
    public static readonly BindableProperty ChallengeProperty =
        BindableProperty.Create(nameof(Challenge), typeof(IChallenge), typeof(ChallengeView), null, BindingMode.OneWay);
    
    public static readonly BindableProperty IsIntroProperty =
        BindableProperty.Create(nameof(IsIntro), typeof(bool), typeof(ChallengeView), null, BindingMode.OneWay);

    public static readonly BindableProperty IsInMilestoneModalProperty =
        BindableProperty.Create(nameof(IsInMilestoneModal), typeof(bool), typeof(ChallengeView), null, BindingMode.OneWay);
    
    public IChallenge Challenge
    {
        get => (IChallenge)GetValue(ChallengeProperty);
        set => SetValue(ChallengeProperty, value);
    }
    
    /// <summary>
    /// Use when previewing challenge in IntroModal
    /// </summary>
    public bool IsIntro
    {
        get => (bool)GetValue(IsIntroProperty);
        set => SetValue(IsIntroProperty, value);
    }

    /// <summary>
    /// Use when previewing completed challenge in MilestoneCompletedModal
    /// </summary>
    public bool IsInMilestoneModal
    { 
        get => (bool)GetValue(IsInMilestoneModalProperty);
        set => SetValue(IsInMilestoneModalProperty, value);
    }
    
    /// <summary>
    /// The two flags are set to false after InitializeComponent; these assignments pass through
    /// OnPropertyChanged but do not run ApplyUI, because neither is the Challenge property.
    /// </summary>
    public ChallengeView() : base(nameof(ChallengeView))
    {
        InitializeComponent();

        this.IsIntro = false;
        this.IsInMilestoneModal = false;
    }

    protected void ApplyUI()
    {
        // The whole configuration runs inside ExecuteMethodOnMainThread because it changes
        // elements declared in the XAML; the method name is passed along with the action.
        ExecuteMethodOnMainThread(nameof(ApplyUI), () =>
        {
            if (this.IsInMilestoneModal)
            {
                this.pillModalBackgroundGrid.BackgroundColor =
                        ResourcesUtility.GetColorResource(
                            "ThemeSecondary",
                            Color.FromArgb(
                                "#141414"
                            )
                        );
            }

            // Each case makes its own group of grids visible and picks the badge file; Survey and
            // any type not listed here share the default branch.
            switch (this.Challenge.Type)
            {
                case ChallengeType.Streak:
                    this.streakChallengeProgressGrid.IsVisible = true;
                    this.streakChallengeInfoGrid.IsVisible = true;
                    this.coinAndPointsGrid.IsVisible = true;
                    
                    this.challengeBadge.Source = STREAK_BADGE;
                    this.challengeIntroBadge.Source = STREAK_BADGE;

                    // Only a challenge that also implements IChallengeTimeConstrained gets a
                    // countdown; the label's BindingContext is the challenge itself, so its text
                    // is bound to CountdownSummaryText.
                    if (this.Challenge is IChallengeTimeConstrained challengeTimeConstrained)
                    {
                        this.streakTimeLeftLabel.BindingContext = challengeTimeConstrained;
                        this.streakTimeLeftLabel.SetBinding(Label.TextProperty, nameof(IChallengeTimeConstrained.CountdownSummaryText));
                    }
                    break;
                
                case ChallengeType.InstantRedemption:
                    
                    this.bonusPointsLabel.IsVisible = true;
                    this.unlockIconGrid.IsVisible = true;
                    this.surveyChallengeProgressGrid.IsVisible = true;
                    this.surveyChallengeInfoGrid.IsVisible = true;
                    
                    this.challengeBadge.Source = INSTANT_REDEMPTION_BADGE;
                    this.challengeIntroBadge.Source = INSTANT_REDEMPTION_BADGE;
                    
                    // This runs after the milestone check above, so for an instant-redemption
                    // challenge shown in a milestone modal, this color replaces the one just set
                    // on pillModalBackgroundGrid. This case shows bonusPointsLabel and
                    // unlockIconGrid, and does not show coinAndPointsGrid.
                    var themeInstantRedemptionBackgroundColor = ResourcesUtility.GetColorResource("GreyscaleBlack", Color.FromArgb("#1A152E"));
                    this.pillModalBackgroundGrid.BackgroundColor = themeInstantRedemptionBackgroundColor;
                    this.introModalBackgroundGrid.BackgroundColor = themeInstantRedemptionBackgroundColor;
                    
                    break;
                
                case ChallengeType.Survey:
                default:
                    this.surveyChallengeProgressGrid.IsVisible = true;
                    this.surveyChallengeInfoGrid.IsVisible = true;
                    this.coinAndPointsGrid.IsVisible = true;
                    
                    this.challengeBadge.Source = SURVEY_BADGE;
                    this.challengeIntroBadge.Source = SURVEY_BADGE;
                    
                    // Unlike the streak case, the survey countdown label is made visible here
                    // before it is bound.
                    if (this.Challenge is IChallengeTimeConstrained challengeTimeConstrained2)
                    {
                        this.surveyTimeLeftLabel.IsVisible = true;
                        this.surveyTimeLeftLabel.BindingContext = challengeTimeConstrained2;
                        this.surveyTimeLeftLabel.SetBinding(Label.TextProperty, nameof(IChallengeTimeConstrained.CountdownSummaryText));
                    }
                    break;
            }
        });
    }
    
    protected override void OnPropertyChanged(string? propertyName = null)
    {
        ExecuteMethodOnMainThread(nameof(OnPropertyChanged), () =>
        {
            // The base handling runs first, inside the same main-thread callback, so the
            // bindable-property notification is raised before ApplyUI configures the card for a
            // new Challenge.
            base.OnPropertyChanged(propertyName);
            if (propertyName == ChallengeProperty.PropertyName)
            {
                this.ApplyUI();
            }
        });
    }
}

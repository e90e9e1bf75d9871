/*
 * Builds the friend-referral settings screen in code by binding each control to
 * `FriendReferralsViewModel` members. The referral content and the unavailable message are bound
 * to `IsReferralEnabled` and its inverse, so only one of them shows.
 */
using CommunityToolkit.Maui.Converters;
using Obvetix.Native.ViewModels.Menu;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings
{
    public partial class SettingsFriendReferralsFragment : SettingsDashboardFragment
    {
        /// <summary>
        /// Both the underlined rules span and the learn-more label run `ReferralsLearnMoreCommand`.
        /// The spinner is added last to the same grid cell, so it draws over the scroll view.
        /// </summary>
        private void InitializeComponent()
        {
            var backButton = new Button { Text = "Back" };
            backButton.SetBinding(Button.CommandProperty, nameof(FriendReferralsViewModel.BackCommand));

            var titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, nameof(FriendReferralsViewModel.PageTitle));

            var unavailableLabel = new Label();
            unavailableLabel.SetBinding(IsVisibleProperty, new Binding(nameof(FriendReferralsViewModel.IsReferralEnabled), converter: new InvertedBoolConverter()));
            unavailableLabel.SetBinding(Label.TextProperty, nameof(FriendReferralsViewModel.ReferralUnavailableMessage));

            var frameP1Label = new Label();
            frameP1Label.SetBinding(Label.TextProperty, nameof(FriendReferralsViewModel.Text_FrameP1));

            var frameP2Label = new Label();
            frameP2Label.SetBinding(Label.TextProperty, nameof(FriendReferralsViewModel.Text_FrameP2));

            var inviteButton = new Button();
            inviteButton.SetBinding(Button.TextProperty, nameof(FriendReferralsViewModel.Text_InviteFriends));
            inviteButton.SetBinding(Button.CommandProperty, nameof(FriendReferralsViewModel.InviteFriendsCommand));

            var frameRulesSpan = new Span();
            frameRulesSpan.SetBinding(Span.TextProperty, nameof(FriendReferralsViewModel.Text_FrameRules));

            var rulesTap = new TapGestureRecognizer();
            rulesTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(FriendReferralsViewModel.ReferralsLearnMoreCommand));
            var rulesSpan = new Span { TextDecorations = TextDecorations.Underline };
            rulesSpan.SetBinding(Span.TextProperty, nameof(FriendReferralsViewModel.Text_Rules));
            rulesSpan.GestureRecognizers.Add(rulesTap);

            var periodSpan = new Span();
            periodSpan.SetBinding(Span.TextProperty, nameof(FriendReferralsViewModel.Text_PeriodSymbol));

            var rulesLabel = new Label
            {
                FormattedText = new FormattedString { Spans = { frameRulesSpan, rulesSpan, periodSpan } }
            };

            var trackTitleLabel = new Label();
            trackTitleLabel.SetBinding(Label.TextProperty, nameof(FriendReferralsViewModel.Text_Referrals_Track_Title));

            var trackBodyLabel = new Label();
            trackBodyLabel.SetBinding(Label.TextProperty, nameof(FriendReferralsViewModel.Text_Referrals_Track_Body1));

            var learnMoreTap = new TapGestureRecognizer();
            learnMoreTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(FriendReferralsViewModel.ReferralsLearnMoreCommand));
            var learnMoreLabel = new Label { TextDecorations = TextDecorations.Underline };
            learnMoreLabel.SetBinding(Label.TextProperty, nameof(FriendReferralsViewModel.Text_Referrals_Track_LearnMore));
            learnMoreLabel.GestureRecognizers.Add(learnMoreTap);

            var totalPointsLabel = new Label();
            totalPointsLabel.SetBinding(Label.TextProperty, nameof(FriendReferralsViewModel.TotalPoints));

            var totalPointsBodyLabel = new Label();
            totalPointsBodyLabel.SetBinding(Label.TextProperty, nameof(FriendReferralsViewModel.Text_Referrals_Track_TotalPoints_Body2));

            var tableHeader = new BoxView { HeightRequest = 1 };
            tableHeader.SetBinding(IsVisibleProperty, nameof(FriendReferralsViewModel.IsTableVisible));

            var referralList = new CollectionView();
            referralList.SetBinding(ItemsView.ItemsSourceProperty, nameof(FriendReferralsViewModel.ReferralInfoList));
            referralList.SetBinding(IsVisibleProperty, nameof(FriendReferralsViewModel.IsTableVisible));

            var emptyStateLabel = new Label();
            emptyStateLabel.SetBinding(IsVisibleProperty, nameof(FriendReferralsViewModel.IsEmptyStateVisible));
            emptyStateLabel.SetBinding(Label.TextProperty, nameof(FriendReferralsViewModel.Text_NoReferrals));

            var referralContent = new VerticalStackLayout
            {
                Children =
                {
                    frameP1Label,
                    frameP2Label,
                    inviteButton,
                    rulesLabel,
                    trackTitleLabel,
                    trackBodyLabel,
                    learnMoreLabel,
                    totalPointsLabel,
                    totalPointsBodyLabel,
                    tableHeader,
                    referralList,
                    emptyStateLabel
                }
            };
            referralContent.SetBinding(IsVisibleProperty, nameof(FriendReferralsViewModel.IsReferralEnabled));

            var loadingIndicator = new ActivityIndicator();
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(FriendReferralsViewModel.IsLoading));
            loadingIndicator.SetBinding(IsVisibleProperty, nameof(FriendReferralsViewModel.IsLoading));

            var scroll = new ScrollView
            {
                Content = new VerticalStackLayout
                {
                    Children =
                    {
                        new HorizontalStackLayout { Children = { backButton, titleLabel } },
                        unavailableLabel,
                        referralContent
                    }
                }
            };

            Content = new Grid { Children = { scroll, loadingIndicator } };
        }
    }
}

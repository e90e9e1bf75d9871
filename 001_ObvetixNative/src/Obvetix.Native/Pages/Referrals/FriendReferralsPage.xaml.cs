/*
 * Connects the referral screen's controls to its view model each time the page appears. Every
 * binding pairs a getter that reads a view model value with a setter that writes it onto a named
 * control, so header, texts, commands, visibility and list contents all come from the view model.
 * The referral switch is bound both ways, and the loading flag swaps a loading indicator for the
 * main layout.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Menu;

namespace Obvetix.Native.Pages.Referrals;

public partial class FriendReferralsPage : BaseContentPage<FriendReferralsViewModel>
{
    protected override void OnAppearing()
    {
        // The base call comes first, so the base page's appearing logic runs before any of these
        // bindings are registered.
        base.OnAppearing();

        // When BindData invokes the nullValue callback, the header's back command is set to null
        // instead of keeping its previous value; the title binding below does the same.
        this.BindData(
            get: viewModel => viewModel?.BackCommand,
            set: (viewModel, value) => headerPage.BackCommand = value,
            nullValue: () =>
            {
                headerPage.BackCommand = null;
            },
            prepare: true
        );

        this.BindData(
            get: viewModel => viewModel?.PageTitle,
            set: (viewModel, value) => headerPage.Title = value,
            nullValue: () =>
            {
                headerPage.Title = null;
            },
            prepare: true
        );

        // IsReferralEnabled is nullable: value == true turns the switch off for both false and
        // null. The next binding reads the switch back into the view model, so the two together
        // form a two-way link.
        this.BindData(
            get: viewModel => viewModel?.IsReferralEnabled,
            set: (viewModel, value) => switchReferralLearnMore.IsToggled = value == true,
            prepare: true
        );
        
        this.BindData(
            get: viewModel => switchReferralLearnMore.IsToggled,
            set: (viewModel, value) =>
            {
                // The setter receives the view model, which may be null; the write is skipped
                // then, so toggling with no view model changes nothing.
                if (viewModel != null)
                    viewModel.IsReferralEnabled = value;
            },
            prepare: true
        );

        this.BindData(
            get: viewModel => viewModel?.Text_FrameP1,
            set: (viewModel, value) => Text_FrameP1.Text = value,
            prepare: true
        );

        this.BindData(
            get: viewModel => viewModel?.Text_FrameP2,
            set: (viewModel, value) => Text_FrameP2.Text = value,
            prepare: true
        );

        this.BindData(
            get: viewModel => viewModel?.Text_InviteFriends,
            set: (viewModel, value) => Text_InviteFriends.Text = value,
            prepare: true
        );

        this.BindData(
            get: viewModel => viewModel?.InviteFriendsCommand,
            set: (viewModel, value) => TextFrame_InviteFriends.Command = value,
            prepare: true
        );

        // The same IsReferralEnabled flag that drives the switch also decides whether the invite
        // frame shows, so switching off, or a null flag, hides it.
        this.BindData(
            get: viewModel => viewModel?.IsReferralEnabled,
            set: (viewModel, value) => TextFrame_InviteFriends.IsVisible = value == true,
            prepare: true
        );

        this.BindData(
            get: viewModel => viewModel?.ReferralUnavailableMessage,
            set: (viewModel, value) => Text_RemainingReferrals.Text = value,
            prepare: true
        );

        this.BindData(
            get: viewModel => viewModel?.Text_FrameRules,
            set: (viewModel, value) => Text_FrameRules.Text = value,
            prepare: true
        );

        this.BindData(
            get: viewModel => viewModel?.Text_Rules,
            set: (viewModel, value) => StackLayout_Rules.Text = value,
            prepare: true
        );

        // ReferralsLearnMoreCommand is given both to the rules frame here and to the posts
        // learn-more frame further down, so both trigger the same command.
        this.BindData(
            get: viewModel => viewModel?.ReferralsLearnMoreCommand,
            set: (viewModel, value) => TextFrame_Rules.Command = value,
            prepare: true
        );

        this.BindData(
            get: viewModel => viewModel?.Text_PeriodSymbol,
            set: (viewModel, value) => StackLayout_Posts.Text = value,
            prepare: true
        );

        this.BindData(
            get: viewModel => viewModel?.Text_Referrals_Track_Title,
            set: (viewModel, value) => Text_Referrals_Posts.Text = value,
            prepare: true
        );

        this.BindData(
            get: viewModel => viewModel?.Text_Referrals_Track_Body1,
            set: (viewModel, value) => Text_Referrals_Posts_Points.Text = value,
            prepare: true
        );

        this.BindData(
            get: viewModel => viewModel?.Text_Referrals_Track_LearnMore,
            set: (viewModel, value) => StackLayout_Posts_LearnMore.Text = value,
            prepare: true
        );

        this.BindData(
            get: viewModel => viewModel?.ReferralsLearnMoreCommand,
            set: (viewModel, value) => TextFrame_Posts_LearnMore.Command = value,
            prepare: true
        );

        // The total points label has its own nullValue callback that blanks its text.
        this.BindData(
            get: viewModel => viewModel?.TotalPoints,
            set: (viewModel, value) => StackLayout_FrameP_TotalPoints.Text = value,
            nullValue: () =>
            {
                this.StackLayout_FrameP_TotalPoints.Text = null;
            },
            prepare: true
        );

        this.BindData(
            get: viewModel => viewModel?.Text_Referrals_Track_TotalPoints_Body2,
            set: (viewModel, value) => StackLayout_FrameP_TotalPoints_Body2.Text = value,
            prepare: true
        );

        this.BindData(
            get: viewModel => viewModel?.IsTableVisible,
            set: (viewModel, value) => IsTableVisible.IsVisible = value == true,
            prepare: true
        );

        // The control named IsTableVisible is the list itself: its visibility follows the
        // IsTableVisible flag, and here its ItemsSource takes ReferralInfoList, set to null by the
        // callback.
        this.BindData(
            get: viewModel => viewModel?.ReferralInfoList,
            set: (viewModel, value) => IsTableVisible.ItemsSource = value,
            nullValue: () =>
            {
                this.IsTableVisible.ItemsSource = null;
            },
            prepare: true
        );

        this.BindData(
            get: viewModel => viewModel?.IsTableVisible,
            set: (viewModel, value) => IsTableVisible.IsVisible = value == true,
            prepare: true
        );

        this.BindData(
            get: viewModel => viewModel?.IsEmptyStateVisible,
            set: (viewModel, value) => TextFrameNoReferral.IsVisible = value == true,
            prepare: true
        );

        this.BindData(
            get: viewModel => viewModel?.Text_NoReferrals,
            set: (viewModel, value) => Text_NoReferrals.Text = value,
            prepare: true
        );

        // IsLoading drives two opposite bindings: true shows the indicator and hides MainLayout,
        // while false or null hides the indicator and shows MainLayout, because the second binding
        // tests != true.
        this.BindData(
            get: viewModel => viewModel?.IsLoading,
            set: (viewModel, value) => LoadingIndicator.IsVisible = value == true,
            prepare: true
        );

        this.BindData(
            get: viewModel => viewModel?.IsLoading,
            set: (viewModel, value) => MainLayout.IsVisible = value != true,
            prepare: true
        );
    }
}

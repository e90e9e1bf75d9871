/*
 * Builds a page, driven by a FriendReferralsViewModel through its base class, that lists a
 * member's referrals; the list view's item template is made in code rather than markup. Each row
 * binds to a MemberReferralInfo, showing its email and, beneath it, referral details read through
 * its DetailInfo property.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Menu;

namespace Obvetix.Native.Pages.Referrals;

public partial class FriendReferralsPage : BaseContentPage<FriendReferralsViewModel>
{
    BoxView _progressToMilestone0000, _progressToMilestone0001, _progressToMilestone0002, _progressToMilestone0003, _progressToMilestone0004;
    BoxView _progressToMilestone0100, _progressToMilestone0200, _progressToMilestone0300, _progressToMilestone0400, _progressToMilestone0500;
    BoxView _progressToMilestone0700, _progressToMilestone0900, _progressToMilestone1200, _progressToMilestone1500, _progressToMilestone1800;
    BoxView _progressToMilestone2100, _progressToMilestone2500, _progressToMilestone2900, _progressToMilestone3300, _progressToMilestone3800;
    BoxView _progressToMilestone4300, _progressToMilestone4800, _progressToMilestone5300, _progressToMilestone5800, _progressToMilestone6300;
    BoxView _progressToMilestone7000, _progressToMilestone7900;
    Picker? _nameFilterPicker;
    Grid? _frame10, _frame20, _frame30, _frame40, _frame50;
    Grid? _frame70, _frame90, _frame120, _frame150, _frame180;
    Grid? _frame210, _frame250, _frame290, _frame330, _frame380;
    Grid? _frame430, _frame480, _frame530, _frame580, _frame630;
    Grid? _frame700, _frame790;
    ListView? _referralsListView;

    public FriendReferralsPage(FriendReferralsViewModel vm) : base(vm)
    {
        InitializeComponent();
        // The template is set only if _referralsListView holds a value once InitializeComponent
        // has run; otherwise the page keeps whatever template the list already has.
        if (_referralsListView != null)
            _referralsListView.ItemTemplate = CreateReferralItemTemplate();
    }

    /// <summary>
    /// The factory runs for each cell the list creates, so every row gets its own labels and
    /// layouts; being static, it captures no page state.
    /// </summary>
    static DataTemplate CreateReferralItemTemplate() => new(() =>
    {
        // Paths are built with nameof, so renaming a model property breaks the build instead of
        // silently breaking a binding at run time; nested paths read like DetailInfo.Points.
        const string detail = nameof(MemberReferralInfo.DetailInfo);

        var emailLabel = new Label();
        emailLabel.SetBinding(Label.TextProperty, nameof(MemberReferralInfo.Email));

        var rewardedDateLabel = new Label();
        rewardedDateLabel.SetBinding(Label.TextProperty, $"{detail}.{nameof(MemberReferralPointInfo.FormattedRewardedDate)}");

        var approvalStatusLabel = new Label();
        approvalStatusLabel.SetBinding(Label.TextProperty, $"{detail}.{nameof(MemberReferralPointInfo.ApprovalStatusText)}");

        var pointsLabel = new Label();
        pointsLabel.SetBinding(Label.TextProperty, $"{detail}.{nameof(MemberReferralPointInfo.Points)}");

        var joinedDetails = new VerticalStackLayout
        {
            Children = { rewardedDateLabel, approvalStatusLabel, pointsLabel }
        };
        // The whole detail block is hidden unless DetailInfo.HasJoined is true, so a referral that
        // has not joined shows only its email.
        joinedDetails.SetBinding(VisualElement.IsVisibleProperty, $"{detail}.{nameof(MemberReferralPointInfo.HasJoined)}");

        return new ViewCell
        {
            View = new VerticalStackLayout
            {
                Children = { emailLabel, joinedDetails }
            }
        };
    });
}

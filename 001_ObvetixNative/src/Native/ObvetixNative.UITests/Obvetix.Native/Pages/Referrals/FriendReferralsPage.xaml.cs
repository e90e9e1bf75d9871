/*
 * Sizes the referrals grid to fit its content each time a referral-data message arrives. The
 * constructor registers the handler, and leaving the page unregisters it. The handler picks one of
 * two heights based on the view model's empty-state flag.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.ViewModels.Menu;

namespace Obvetix.Native.Pages.Referrals;

public partial class FriendReferralsPage : BaseContentPage<FriendReferralsViewModel>
{
    public FriendReferralsPage(FriendReferralsViewModel viewModel)
        : base(viewModel)
    {
        InitializeComponent();
        InitializeLayoutEventListeners();
    }

    protected override void OnDisappearing()
    {
        ExecuteMethod(nameof(OnDisappearing), () =>
        {
            base.OnDisappearing();
            // Drops this page's subscription so the handler stops resizing the grid while the page
            // is off screen.
            Messaging.Unregister<ReferralDataRetrievedMessage>(this);
        });
    }

    private void InitializeLayoutEventListeners()
    {
        ExecuteMethod(nameof(InitializeLayoutEventListeners), () =>
        {
            Messaging.Register<ReferralDataRetrievedMessage>(this, OnFriendReferralDataRetrieved);
        });
    }

    private void OnFriendReferralDataRetrieved(ReferralDataRetrievedMessage message)
    {
        ExecuteMethod(nameof(OnFriendReferralDataRetrieved), () =>
        {
            if (ViewModel.IsEmptyStateVisible)
            {
                // Empty state: the empty view's height plus its own and the grid's vertical
                // margins.
                grid.HeightRequest =
                    emptyView.HeightRequest
                    + emptyView.Margin.Top
                    + emptyView.Margin.Bottom
                    + grid.Margin.Top
                    + grid.Margin.Bottom;
            }
            else
            {
                // Header of 28 plus 67 per row, with a null list counting as zero rows; e.g. three
                // referrals with zero margins give 28 + 3 × 67 = 229.
                grid.HeightRequest =
                    28 + tableHeader.Margin.Top
                    + tableHeader.Margin.Bottom
                    + (ViewModel.ReferralInfoList?.Count ?? 0) * 67
                    + collectionView.Margin.Top
                    + collectionView.Margin.Bottom
                    + grid.Margin.Top
                    + grid.Margin.Bottom;
            }
        });
    }
}

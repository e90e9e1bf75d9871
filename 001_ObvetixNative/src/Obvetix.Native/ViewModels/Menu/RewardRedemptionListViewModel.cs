/*
 * Loads and shows the reward redemption status cards in the settings dashboard. On first
 * appearance it fetches card statuses from the reward API, caches them locally, and falls back to
 * that local cache when the call fails. The cards are exposed as an observable collection, with a
 * flag for the empty state. Tapping a card opens a detail fragment through the shared settings
 * dashboard view model, and the empty-state button switches the dashboard to the rewards tab.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages.Fragments.Dashboard.Settings;
using Obvetix.Native.ViewModels.Fragments;
using Obvetix.Native.ViewModels.Interfaces;
using Suzy.SDK;
using Suzy.SDK.Models;
#nullable enable
namespace Obvetix.Native.ViewModels.Menu;

public class RewardRedemptionListViewModel : BaseRedeemStatusCardViewModel
{
    #region Fields
    /// <summary>
    /// Set only after a load run in OnAppearing finishes; once true, later appearances keep the
    /// current list instead of calling the API again.
    /// </summary>
    private bool _isDataLoaded;
    private bool _isListEmpty;
    private ObservableCollection<RedeemStatusCard> _notGroupedRedeemCardItems;
    private bool _isListUpdating;

    private IAsyncRelayCommand<RedeemStatusCard> _goToRedeemDetailCommand;
    private ICommand _goToRewardsCommand;
    #endregion

    #region Views Texts
    public string Text_Reward_Status_Title => Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_Reward_Status_Title, "Reward status");
    public string Text_NoItems_Summary => Language.Localize(I18NTokenSection.rewardstatus, I18NToken.RedeemHistory_Body_No_Items_Summary, "You haven’t earned any rewards.");
    public string Text_NoItems_Detail => Language.Localize(I18NTokenSection.rewardstatus, I18NToken.RedeemHistory_Body_No_Items_Detail, "Once you’ve redeemed points, you can track your gift card status here.");
    public string NoItems_ButtonText => Language.Localize(I18NTokenSection.rewardstatus, I18NToken.RedeemHistory_RedeemPoints_Button_Text, "Redeem Points");
    public string Text_ListUpdating => Language.Localize(I18NTokenSection.rewardstatus, I18NToken.Redeem_Status_ListUpdatingText, "Loading...");

    #endregion

    #region Constructor & Init
    public RewardRedemptionListViewModel(INavigation navigation, SettingsDashboardViewModel settingsDashboardViewModel, IRewardRedemptionListPageVisual visual)
        : base(nameof(RewardRedemptionListViewModel), navigation, settingsDashboardViewModel)
    {
        Visual = visual;
        InitializeValues();
    }
    #endregion

    #region Public Properties
    public IRewardRedemptionListPageVisual Visual { get; }
    protected override string AnalyticsPageName => "Redeem: Status Summary List";
    public bool IsListEmpty
    {
        get => _isListEmpty;
        set => SetProperty(ref _isListEmpty, value);
    }
    public ObservableCollection<RedeemStatusCard>? NotGroupedRedeemCardItems
    {
        get => _notGroupedRedeemCardItems;
        set => SetProperty(ref _notGroupedRedeemCardItems, value);
    }
    public bool IsListUpdating
    {
        get => _isListUpdating;
        set => SetProperty(ref _isListUpdating, value);
    }
    /// <summary>
    /// Created on first access and cached in the backing field, so bindings always get the same
    /// command instance.
    /// </summary>
    public IAsyncRelayCommand<RedeemStatusCard> GoToRedeemDetailCommand
                => _goToRedeemDetailCommand ?? (_goToRedeemDetailCommand = new AsyncRelayCommand<RedeemStatusCard>(GoToRedeemStatusDetailAsync));
    #endregion

    #region Private Methods
    private async Task GoToRedeemStatusDetailAsync(RedeemStatusCard redeemStatusCard)
        => await ExecuteMethodAsync(async () =>
            {
                // Taps are ignored while IsListUpdating is true, so no detail fragment opens
                // during an update.
                if (!IsListUpdating)
                {
                    var detailFragment = new SettingsRewardRedeemStatusFragment(redeemStatusCard, SettingsDashboardViewModel);
                    await SettingsDashboardViewModel.SetFragmentAsync(detailFragment);
                }
            });
    #endregion

    #region Commands
    public ICommand GoToRewardsCommand
        => _goToRewardsCommand ?? (_goToRewardsCommand = new Command(GoToRewards));

    public void GoToRewards() => ExecuteMethod(() =>
    {
        SettingsDashboardViewModel.DashboardViewModel.SwitchTab(DashboardItemKind.Rewards);
    });
    #endregion

    #region Overrides
    

	/// <summary>
	/// The task from ExecuteMethodAsync is discarded, so callers of OnAppearing do not wait for the
	/// load; base.OnAppearing still runs on every appearance, before the loaded check.
	/// </summary>
	public override void OnAppearing() => ExecuteMethodAsync(async () =>
    {
        base.OnAppearing();

        if (_isDataLoaded)
            return;

        try
        {
            // Starting from an empty collection means that if LoadDataAsync leaves it untouched
            // (for example, a failed call and a null cache), Count is 0 and IsListEmpty becomes
            // true.
            NotGroupedRedeemCardItems = [];
            await LoadDataAsync();

            IsListEmpty = NotGroupedRedeemCardItems.Count == 0;
            _isDataLoaded = true;
        }
        finally
        {
            // Runs even when loading throws, so the visual always leaves its loading state.
            await Visual.AnimateLoadingCompleteAsync();
        }
    });

    /// <summary>
    /// Requests only the rewardstatus section, which is the section every Text_ property on this
    /// view model localizes from.
    /// </summary>
    protected override List<I18NTokenSection> GetLanguageSections()
    {
        return ExecuteFunction<List<I18NTokenSection>>(() =>
        {
            var sections = new List<I18NTokenSection>
            {
                I18NTokenSection.rewardstatus,
            };
            return sections;
        });
    }

    #endregion

    #region Init
    private void InitializeValues()
    {
        ExecuteMethod(() =>
        {
            MenuHead = new MenuHead
            {
                CloseColor = CloseIconColor.white,
                CloseIcon = CloseIconKind.arrow,
            };
        });
    }
    #endregion

    #region Load data
    public Task LoadDataAsync() => ExecuteMethodAsync(async () =>
    {
        var redeemCards = new List<RedeemStatusCard>();
        var result = await API.Application.RewardProtocol.GetRedeemCardStatusesAsync();

        if (result.IsSuccessResult())
        {
            // OrderBy on a bool key puts false first, so Pending and Refunded items come before
            // every other status, and ThenByDescending puts the newest stamp_utc first within each
            // group; for example, Refunded yesterday, Pending last week and another status today
            // end up in that order.
            foreach (var item in result.items
                .OrderBy(x => !(x.reward_status == RewardStatus.Pending || x.reward_status == RewardStatus.Refunded))
                .ThenByDescending(item => item.stamp_utc)
                .ToList())
            {
                var redeemStatusCard = GenerateRedeemStatusCard(item);
                redeemCards.Add(redeemStatusCard);
            }

            // A successful fetch overwrites the local cache, which the failure branch below reads
            // from.
            API.Application.RewardProtocol.ReplaceRedeemStatusCardsLocally(redeemCards);
        }
        else
        {
            // Cached cards have their ProgressItem rebuilt from Status before display; a null
            // cache skips this step and the assignment below.
            redeemCards = API.Application.RewardProtocol.GetRedeemStatusCardsLocally();
            if (redeemCards != null)
            {
                foreach (var item in redeemCards)
                    item.ProgressItem = GenerateStepProgressItem(item.Status);
            }
        }

        if (redeemCards != null)
            NotGroupedRedeemCardItems = new ObservableCollection<RedeemStatusCard>(redeemCards);
    });
    #endregion
}

/*
 * Runs a screen where the user picks a reward goal from the reward groups and then moves on to a
 * save step. On appearing, it shows a loading popup and loads every reward group through an empty
 * search into AllItems, wrapping each group as a RewardGoalItem. Typed searches fill SearchItems
 * from the same search call. The chosen item is kept in _selectedRewardGoalItem. Next opens the
 * save modal with that item, or, if none is chosen, sets HasValidationError, which shrinks the
 * grid row span from 2 to 1.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Data.Models.UI.Rewards;
using Obvetix.Native.Modals;
using Obvetix.Native.Modals.RewardGoal;
using Suzy.SDK.Models;

namespace Obvetix.Native.ViewModels;

public class ChooseRewardGoalViewModel : BaseSearchViewModel<RedeemCardItem>
{
    #region Text

    public string Text_Header => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_ChooseGoal_Header, "Choose your reward goal");

    public string Text_Subheader => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_ChooseGoal_Subheader, "Stay motivated by setting a reward goal. Update it anytime.");

    public string Text_Search_Placeholder => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_ChooseGoal_Search, "Search");

    public string Text_Reward_Category_GiftCard => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_ChooseGoal_RewardCategory_GiftCards, "Gift cards");

    public string Text_Reward_Category_Subscription => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_ChooseGoal_RewardCategory_Subscriptions, "Subscriptions");

    public string Text_Reward_Category_Charity => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_ChooseGoal_RewardCategory_Charity, "Charity");

    public string Text_Button_Maybe_Later => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_ChooseGoal_Dismiss, "Maybe later");

    public string Text_Button_Next => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_ChooseGoal_Next, "Next");

    public string Text_Error_No_Goal_Selected => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_RewardGoal_ChooseGoal_Error_NoRewardSelected, "Please select a reward to set up your goal.");

    /// <summary>
    /// {0} is the group's minimum points and {1} its maximum; FormatPointsRange picks between this
    /// and the single-value format.
    /// </summary>
    public string Text_Reward_Group_Points_Range_Format => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Reward_Group_Points_Range_Format, "{0}-{1}pts");

    public string Text_Reward_Group_Points_Format => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Reward_Group_Points_Format, "{0}pts");

    #endregion

    #region Declarations

    /// <summary>
    /// Stays null until OnRewardSelected stores a choice, despite the null-forgiving initializer;
    /// NavigateNextAsync tests it for null.
    /// </summary>
    private RewardGoalItem _selectedRewardGoalItem = null!;

    private IAsyncRelayCommand? _closeModalCommand;

    private IAsyncRelayCommand? _navigateNextCommand;

    private bool _hasValidationError;
    public bool HasValidationError
    {
        get => _hasValidationError;
        set => SetProperty(ref _hasValidationError, value);
    }

    /// <summary>
    /// 2 in the normal layout and 1 while the validation error is shown; OnPropertyChanged keeps
    /// this in step with HasValidationError.
    /// </summary>
    private int _collectionViewGridRowSpan;
    public int CollectionViewGridRowSpan
    {
        get => _collectionViewGridRowSpan;
        set => SetProperty(ref _collectionViewGridRowSpan, value);
    }

    private ObservableCollection<RedeemCardItem> _allItems = [];
    public ObservableCollection<RedeemCardItem> AllItems
    {
        get => _allItems;
        set => SetProperty(ref _allItems, value);
    }

    #endregion

    #region Methods

    public override void OnInit()
    {
        ExecuteMethod(() =>
        {
            base.OnInit();
            // Sets the default span here because OnPropertyChanged only updates it when
            // HasValidationError changes.
            CollectionViewGridRowSpan = 2;

            // Clear search
            SearchText = string.Empty;
        });
    }

    public override void OnAppearing()
    {
        ExecuteMethodAsync(async () =>
        {
            base.OnAppearing();
            try
            {
                // The popup goes up before loading starts, and the finally block pops the top
                // popup whether loading succeeds or throws.
                var loadingPopup = new LoadingPopup("");
                await Navigation.ShowModalAsync(loadingPopup);

                await GetAllRewardsAsync();

                // Runs only if loading did not throw; the event records the user's current total
                // points.
                var currentPoints = Obvetix.Native.Core.API.Application.UserProtocol.CurrentUser.total_points;
                Obvetix.Native.Core.API.SegmentAnalytics.TrackRewardGoalNamesViewed(currentPoints);
            }
            catch (Exception ex)
            {
                Obvetix.Native.Core.API.Logger.LogError($"{TrackPrefix}.{nameof(OnAppearing)}", ex);
            }
            finally
            {
                await API.PopupNavigation.PopAsync(true);
            }
        });
    }

    public Task GetAllRewardsAsync()
    {
        return ExecuteMethodAsync(async () =>
        {
            // When offline, it shows a snackbar and returns, leaving AllItems as it was.
            if (!API.Application.NetworkProtocol.IsConnectedToInternet())
            {
                await DisplaySnackbarAsync(Text_Connection_Error_Snackbar);
                return;
            }

            var allItems = new List<RedeemCardItem>();
            // The same search call that SearchAsync uses, here with an empty query.
            var rewardGroups = await API.Application.RewardProtocol.SearchRewardGoalRewardsAsync(string.Empty);
            // Groups by category so each item's Category can be taken from the group key.
            var groupedRewards = rewardGroups.GroupBy(t => t.RewardCategory);

            foreach (var itemGroup in groupedRewards)
            {
                foreach (var rewardGroup in itemGroup.ToList())
                {
                    var rewardGroupItem = new RewardGoalItem
                    {
                        RewardGroupId = rewardGroup.RewardGroupID,
                        RewardName = rewardGroup.RewardGroupName,
                        PointsRangeText = FormatPointsRange(rewardGroup),
                        Rewards = rewardGroup.TrackRewards,
                        Photo = rewardGroup.Photo,
                        Category = itemGroup.Key,
                        Kind = RewardItemKind.search_item,
                        OnSelected = OnRewardSelected,
                        RewardGroup = rewardGroup
                    };

                    allItems.Add(rewardGroupItem);
                }

                // This runs once per category, so the list is re-sorted after each category is
                // added. The last pass orders everything by Priority. OrderBy is stable, so items
                // with equal Priority keep their category order.
                allItems = allItems.OrderBy(t => t.Priority).ToList();
            }

            // Assigning a new collection, rather than changing the old one, lets SetProperty raise
            // the change notice.
            AllItems = new ObservableCollection<RedeemCardItem>(allItems);
        });
    }

    public override Task<bool> SearchAsync(CancellationToken token)
    {
        return ExecuteFunctionAsync<bool>(async () =>
        {
            var rewardGroups = await API.Application.RewardProtocol.SearchRewardGoalRewardsAsync(SearchText);

            // No results
            if (rewardGroups == null || rewardGroups.Count == 0 || token.IsCancellationRequested)
            {
                SetSearchResultsDisplay(0);
                SearchItems = [];
                return token.IsCancellationRequested;
            }

            var sort = 0;
            var allItems = new List<RedeemCardItem>();

            foreach (var rewardGroup in rewardGroups)
            {
                // Counts the built items; this count is passed to SetSearchResultsDisplay as the
                // number of results.
                sort += 1;

                var rewardGroupItem = new RewardGoalItem
                {
                    RewardGroupId = rewardGroup.RewardGroupID,
                    RewardName = rewardGroup.RewardGroupName,
                    Brand = rewardGroup.RewardGroupName,
                    PointsRangeText = FormatPointsRange(rewardGroup),
                    Rewards = rewardGroup.TrackRewards,
                    Photo = rewardGroup.Photo,
                    Kind = RewardItemKind.search_item,
                    OnSelected = OnRewardSelected,
                    RewardGroup = rewardGroup
                };

                allItems.Add(rewardGroupItem);
            }

            SetSearchResultsDisplay(sort);
            SearchItems = new ObservableCollection<RedeemCardItem>(allItems);

            return false;
        });
    }

    protected override void OnPropertyChanged([CallerMemberName] string propertyName = "")
    {
        ExecuteMethod(() =>
        {
            base.OnPropertyChanged(propertyName);
            // Setting CollectionViewGridRowSpan below re-enters this method under a different
            // property name, so the branch does not loop.
            if (propertyName == nameof(HasValidationError))
            {
                if (HasValidationError)
                {
                    CollectionViewGridRowSpan = 1;
                }
                else
                {
                    CollectionViewGridRowSpan = 2;
                }
            }
        });
    }

    public string FormatPointsRange(RewardGroupInfo rewardGroup)
    {
        return ExecuteFunction<string>(() =>
        {
            // With the default formats, min 500 and max 500 give "500pts", and min 500 and max
            // 2500 give "500-2500pts".
            return rewardGroup.MinPoints == rewardGroup.MaxPoints ? string.Format(Text_Reward_Group_Points_Format, rewardGroup.MaxPoints) : string.Format(Text_Reward_Group_Points_Range_Format, rewardGroup.MinPoints, rewardGroup.MaxPoints);
        });
    }

    #endregion

    #region Navigation

    protected void OnRewardSelected(RewardGoalItem rewardGoalItem)
    {
        ExecuteMethod(() =>
        {
            // Tapping the item that is already selected does nothing, so a selection can't be
            // turned off by tapping it again.
            if (rewardGoalItem.IsSelected)
            {
                return;
            }

            // Both lists are cleared because the full list and the search results hold separate
            // item objects, and only one may show as selected.
            foreach (var item in AllItems)
            {
                if (item is RewardGoalItem goalItem)
                {
                    goalItem.IsSelected = false;
                }
            }

            foreach (var item in SearchItems)
            {
                if (item is RewardGoalItem goalItem)
                {
                    goalItem.IsSelected = false;
                }
            }

            rewardGoalItem.IsSelected = true;
            // A valid choice clears the error, which also brings the row span back to 2.
            HasValidationError = false;

            _selectedRewardGoalItem = rewardGoalItem;
        });
    }

    protected override List<I18NTokenSection> GetLanguageSections()
    {
        // Only the redeem section is requested, and every text on this screen is localized from
        // it.
        return ExecuteFunction(() => new List<I18NTokenSection> { I18NTokenSection.redeem });
    }
    #endregion

    #region Commands

    /// <summary>
    /// Created on first access and cached, so the view binds to one command instance.
    /// </summary>
    public IAsyncRelayCommand CloseModalCommand => _closeModalCommand ??= new AsyncRelayCommand(CloseModalAsync);

    public Task CloseModalAsync()
    {
        return ExecuteMethodAsync(() =>
        {
            // Pops the top popup, which closes this modal when it is the top one.
            return API.PopupNavigation.PopAsync(true);
        });
    }

    public IAsyncRelayCommand NavigateNextCommand => _navigateNextCommand ??= new AsyncRelayCommand(NavigateNextAsync);

    public Task NavigateNextAsync()
    {
        return ExecuteMethodAsync(async () =>
        {
            // Null means nothing has been chosen since the view model was created.
            if (_selectedRewardGoalItem != null)
            {
                var saveRewardGoalParameters = new SaveRewardGoalParameters
                {
                    RewardGoalItem = _selectedRewardGoalItem,
                    HasSavedRewardGoal = false
                };

                await Navigation.ShowModalAsync<SaveRewardGoalModal, SaveRewardGoalParameters>(saveRewardGoalParameters);
            }
            else
            {
                // Shows the error text and, through OnPropertyChanged, sets the grid row span to
                // 1.
                HasValidationError = true;
            }
        });
    }

    #endregion
}

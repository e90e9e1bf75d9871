/*
 * Backs the "see all" screen for one reward category. OnInit reads the category from the
 * navigation parameter, builds the title and copies the user's photo and points. OnAppearing then
 * runs a search limited to that category, and its result becomes the baseline list AllItems.
 * SearchAsync turns each returned reward group into a RedeemCardItem wired to OnRewardTappedAsync.
 * That handler opens the redeem detail modal and hands it this view model as the verifier, so the
 * modal can route back into VerifyAccountAsync or ReverifyAccountAsync. PerformSearchClear
 * restores the baseline, and the formatting helpers turn points and values into display strings.
 */
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages;
using Obvetix.Native.Pages.Verify;
using Obvetix.Native.ViewModels.Interfaces;
using Suzy.SDK.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Obvetix.Native.Modals;
using Application = Microsoft.Maui.Controls.Application;

namespace Obvetix.Native.ViewModels
{
    /// <summary>
    /// Search items are RedeemCardItem values built from reward groups, and implementing
    /// IVerifyViewModel lets the detail modal start account verification through this instance.
    /// </summary>
    public class RedeemSeeAllViewModel : BaseSearchViewModel<RedeemSeeAllParameters, RedeemCardItem>, IVerifyViewModel
    {
        #region Parameters
        
        /// <summary>
        /// Set from Parameter in OnInit; it scopes the search and picks the branch used for the
        /// title, the header and the cost text.
        /// </summary>
        public RewardCategory RewardCategory { get; set; }

        public List<RedeemCardItem> RedeemCardItems { get; set; }
        #endregion
        #region Properties

        #region Protected
        /// <summary>
        /// Any category other than charity or subscription, gift_card included, reports the gift
        /// card page name.
        /// </summary>
        protected override string AnalyticsPageName
        {
            get
            {
                switch (Parameter.RewardCategory)
                {
                    case RewardCategory.charity: return "Redeem: Charity";
                    case RewardCategory.subscription: return "Redeem: Subscription";
                    default:
                    case RewardCategory.gift_card: return "Redeem: Gift Card";
                }
            }
        }
        
        #region Text

        /// <summary>
        /// Each text property looks up its token on every read and falls back to the English
        /// default shown; here {0} receives the lowercase category word chosen in OnInit.
        /// </summary>
        public string Text_Redeem_Title_Format => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Title_Format, "Select a {0} card");
        public string Text_Redeem_Details => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Details, "Your redeemable points allow you to choose from the following rewards:");
        public string Text_GiftCard_H1 => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Giftcard_H1, "Gift Cards");
        public string Text_Subscription_H1 => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Subscription_H1, "Subscriptions");
        public string Text_Charity_H1 => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Charity_H1, "Charities");
        public string Text_Redeem_Gift => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Gift, "gift");
        public string Text_Redeem_Subscription => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Subscription, "subscription");
        public string Text_Redeem_Charity => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Charity, "charity");
        public string Text_Redeem_Title_Error_Not_Available => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Title_Error_Not_Available, "This redemption option isn't available to you yet.");
        public string Text_Redeem_Body_Error_Not_Available => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Body_Error_Not_Available, "Please keep answering questions to earn more points");
        public string Text_Redeem_Title_Error_Waiting_On_Verify => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Title_Error_Waiting_On_Verify, "Your account needs to be verified first.");
        public string Text_Redeem_Body_Error_Waiting_On_Verify => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Body_Error_Waiting_On_Verify, "Please wait for the verification process to conclude. After your account is verified, you can redeem eligible rewards.");
        public string Text_Redeem_Title_Error_Get_Verified => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Title_Error_Get_Verified, "You need to verify your account first.");
        public string Text_Redeem_Body_Error_Get_Verified => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Body_Error_Get_Verified, "Follow the prompt at the top of the Redeem page to verify your account. After your account is verified, you can redeem eligible rewards.");
        public string Text_Redeem_Title_Error_Denied => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Title_Error_Denied, "You are not able to redeem this reward.");
        public string Text_Redeem_Body_Error_Denied => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Body_Error_Denied, "Please contact support@rewards.example for further assistance with your account.");
        public string Text_Subscriptions => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Subscriptions, "Subscriptions");
        public string Text_Gift_Card_Header_Format => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Gift_Card_Header_Format, "{0} Gift Cards");
        public string Text_Charity_Header_Format => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Charity_Header_Format, "Donate {0}");
        /// <summary>
        /// In these cost formats {0} is the required points and {1} is the reward value after
        /// rounding in FormatRewardCost.
        /// </summary>
        public string Text_Gift_Card_Reward_Cost_Format => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Gift_Card_Reward_Cost_Format, "{0} pts for ${1}");
        public string Text_Subscription_Reward_Cost_Format => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Subscription_Reward_Cost_Format, "{0} pts for ${1}");
        public string Text_Charity_Reward_Cost_Format => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Charity_Reward_Cost_Format, "Donate {0} pts for ${1}");
        public string Text_Points_Reward_Cost_Format => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Points_Reward_Cost_Format, "Redeem for {0} pts");
        public string Text_One_Hundred_Percent_Earned => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_One_Hundred_Percent_Earned, "100 % earned");
        public string Text_Percent_Earned_Format => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_Percent_Earned_Format, "{0} earned");
        public string Text_Reward_Group_Points_Range_Format => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Redeem_Reward_Group_Points_Range_Format, "{0}-{1} points");
        public string Text_Reward_Group_Points_Format => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Redeem_Reward_Group_Points_Format, "{0} points");
        public string Text_View_All_Format => API.Language.Localize(I18NTokenSection.rewards, I18NToken.Redeem_View_All_Format, "VIEW ALL ({0})");
        public string Text_No_Rewards_Found_For_Brand => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_No_Rewards_Found_For_Brand, "No rewards were found for this brand. Please choose another brand or contact support.");
        public string Text_All_Rewards => API.Language.Localize(I18NTokenSection.redeem, I18NToken.Redeem_All_Rewards, "All Rewards");
        #endregion
        #endregion
        #region Local

        /// <summary>
        /// Baseline result list captured after the first search in OnAppearing, which
        /// PerformSearchClear copies back into SearchItems.
        /// </summary>
        private ObservableCollection<RedeemCardItem> _allItems;
        public ObservableCollection<RedeemCardItem> AllItems
        {
            get => _allItems;
            set => SetProperty(ref _allItems, value);
        }

        private string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        private string _profilePictureSource;
        public string ProfilePictureSource
        {
            get => _profilePictureSource;
            set => SetProperty(ref _profilePictureSource, value);
        }

        private int _userPoints;
        public int UserPoints
        {
            get => _userPoints;
            set => SetProperty(ref _userPoints, value);
        }

        private List<RedeemCardItemGroup> _seeAllFragments;
        public List<RedeemCardItemGroup> SeeAllFragments
        {
            get => _seeAllFragments;
            set => SetProperty(ref _seeAllFragments, value);
        }

        #region Commands

        private IAsyncRelayCommand _navigateBackCommand;
        /// <summary>
        /// Created on first read and cached, so every binding gets the same command instance.
        /// </summary>
        public IAsyncRelayCommand NavigateBackCommand => _navigateBackCommand ?? (_navigateBackCommand = new AsyncRelayCommand(NavigateBackAsync));

        #endregion

        #endregion
        #endregion
        #region Methods

        #region Public

        #region Overrides

        public override void OnInit()
        {
            ExecuteMethod(nameof(OnInit), () =>
            {
                base.OnInit();

                // Starts empty so PerformSearchClear has a non-null source before the first search
                // finishes, since copying a null collection throws ArgumentNullException.
                AllItems = new ObservableCollection<RedeemCardItem>();
                // Falls back to the app default image when there is no profile photo, no thumbnail
                // data or no URL.
                ProfilePictureSource = CurrentUser.profile_photo?.GetThumbData()?.url ?? AppAssumptions.PROFILE_DEFAULT_SOURCE;
                UserPoints = CurrentUser.total_points;
                RewardCategory = Parameter.RewardCategory;
                // Stays empty for a category without a case, which leaves a blank in the title,
                // e.g. "Select a  card".
                var category = string.Empty;
                switch (RewardCategory)
                {
                    case RewardCategory.gift_card: category = Text_Redeem_Gift; break;
                    case RewardCategory.subscription: category = Text_Redeem_Subscription; break;
                    case RewardCategory.charity: category = Text_Redeem_Charity; break;
                }

                Title = string.Format(Text_Redeem_Title_Format, category);
            });
        }

        public override void OnAppearing()
        {
            ExecuteMethodAsync(nameof(OnAppearing), async () =>
            {
                base.OnAppearing();

                // The first search result is taken as the unfiltered list; later searches and
                // clears assign new collections to SearchItems and leave AllItems on this one.
                await SearchAsync(CancellationToken.None);

                AllItems = SearchItems;
            });
        }

        protected override List<I18NTokenSection> GetLanguageSections()
        {
            return ExecuteFunction(nameof(GetLanguageSections), () =>
            {
                // Only the redeem section is requested for this page.
                return new List<I18NTokenSection>() {I18NTokenSection.redeem};
            });
        }

        /// <inheritdoc/>
        public override void PerformSearchClear()
        {
            ExecuteMethod(nameof(PerformSearchClear), () =>
            {
                base.PerformSearchClear();
                // A copy rather than the baseline itself, so adding or removing items in
                // SearchItems leaves the membership of AllItems unchanged.
                SearchItems =
                    new ObservableCollection<RedeemCardItem>(_allItems);
            });
        }

        /// <inheritdoc/>
        public override Task<bool> SearchAsync(CancellationToken token)
        {
            return ExecuteFunctionAsync(nameof(SearchAsync), async () =>
            {
                // The search uses the current SearchText and is limited to the page's category.
                var result = await API.Application.RewardProtocol.SearchRewardsAsync(SearchText, token, RewardCategory);

                // Null, empty and cancelled results all clear the list and show zero results; the
                // return value is true only when cancellation was requested, and false when the
                // search simply found nothing.
                if (result == null || result.Count == 0 || token.IsCancellationRequested)
                {
                    SetSearchResultsDisplay(0);
                    SearchItems = new ObservableCollection<RedeemCardItem>();
                    return token.IsCancellationRequested;
                }

                // Convert item to be an RedeemCardItem
                var items = new List<RedeemCardItem>();

                // Grouping by category supplies each item's Category from the group key.
                var grouped = result.GroupBy(t => t.RewardCategory);
                
                var resultCount = 0;
                foreach (var group in grouped)
                {
                    foreach (var rewardGroup in group.ToList())
                    {
                        // Counts every converted reward group, and this total feeds
                        // SetSearchResultsDisplay.
                        resultCount++;
                        items.Add(new RedeemCardItem
                        {
                            RewardGroupId = rewardGroup.RewardGroupID,
                            Brand = rewardGroup.RewardGroupName,
                            PointsRangeText = FormatPointsRange(rewardGroup),
                            Rewards = rewardGroup.TrackRewards,
                            Photo = rewardGroup.Photo,
                            Category = group.Key,
                            Kind = RewardItemKind.search_item,
                            OnRewardTapped = OnRewardTappedAsync,
                            RewardGroup = rewardGroup
                        });
                    }

                    // Sorting runs after each group over everything collected so far; the last
                    // pass orders all items by Priority, and since OrderBy is stable, items with
                    // equal Priority keep their group and result order.
                    items = items.OrderBy(t => t.Priority).ToList();
                }
                
                SetSearchResultsDisplay(resultCount);
                SearchItems =
                    new ObservableCollection<RedeemCardItem>(items);
                // False reports a completed search that was not cancelled.
                return false;
            });
        }
        
        #endregion
        #region IVerifyViewModel

         /// <summary>
         /// Opens the reCAPTCHA verification page to verify the user's account
         /// </summary>
         public Task VerifyAccountAsync()
         {
             return ExecuteMethodAsync(nameof(VerifyAccountAsync), async () =>
             {
                 // Application.Current must be a MainApp; otherwise the as-cast yields null and
                 // the call throws NullReferenceException inside ExecuteMethodAsync.
                 var dashboard = (Application.Current as MainApp).GetDashboardViewModel();
                 // Marks Redeem as the origin of the verification request passed to the ReCaptcha
                 // page.
                 var request = new ReCaptchaParameters{DashboardViewModel = dashboard, Origination = VerificationOrigination.Redeem};
                 await Navigation.GoToAsync<ReCaptchaPage, ReCaptchaParameters>(request);
             });
         }

         /// <summary>
         /// Verifies the user by opening the mobile login URL
         /// </summary>
         public Task ReverifyAccountAsync()
         {
             return ExecuteMethodAsync(nameof(ReverifyAccountAsync), async () =>
             {
                 // The login URL comes from the base-class helper and is then opened in the in-app
                 // web view page.
                 var url = await GenerateMobileLoginUrlAsync(string.Empty);

                 var request = new WebPageParameters { URL = url };
                 await Navigation.GoToAsync<WebViewPage, WebPageParameters>(request);
             });
         }
        
        #endregion
        #region Rewards

        /// <summary>
        /// The c0 currency format uses the current culture with no decimals, e.g. 25m gives "$25
        /// Gift Cards" under en-US; subscriptions ignore the value, and any other category yields
        /// the enum name, a space and the unformatted value.
        /// </summary>
        public string FormatHeader(decimal rewardValue)
        {
            return ExecuteFunction(nameof(FormatHeader), () =>
            {
                switch (RewardCategory)
                {
                    case RewardCategory.gift_card:
                        return string.Format(Text_Gift_Card_Header_Format, rewardValue.ToString("c0"));
                    case RewardCategory.subscription:
                        return Text_Subscriptions;
                    case RewardCategory.charity:
                        return string.Format(Text_Charity_Header_Format, rewardValue.ToString("c0"));
                    default:
                        return RewardCategory + " " + rewardValue;
                }
            });
        }

        protected Task OnRewardTappedAsync(RedeemCardItem redeemCardItem)
        {
            return ExecuteMethodAsync(nameof(OnRewardTappedAsync), async () =>
            {
                // A brand with a null or empty reward list gets an alert and no modal.
                if (redeemCardItem.Rewards == null || redeemCardItem.Rewards.Count == 0)
                {
                    API.Dialogs.Alert(Text_No_Rewards_Found_For_Brand);
                    return;
                }

                // Passing this as VerifyViewModel lets the modal call back into VerifyAccountAsync
                // or ReverifyAccountAsync, and IsFromSeeAllRewards marks this page as the caller.
                var redeemRewardParams = new RedeemRewardParameters
                {
                    CardItem = redeemCardItem,
                    VerifyViewModel = this,
                    DashboardViewModel =
                        (Application.Current as MainApp).GetDashboardViewModel(),
                    IsFromSeeAllRewards = true
                };
                await Navigation.ShowModalAsync<RedeemDetailModal, RedeemRewardParameters>(redeemRewardParams);
            });
        }

        protected string FormatRewardCost(RewardCategory category, int points_required, decimal reward_value)
        {
            return ExecuteFunction(nameof(FormatRewardCost), () =>
            {
                // decimal.Round with zero digits uses banker's rounding, so 12.5 becomes 12 and
                // 13.5 becomes 14; e.g. a gift card needing 1500 points and worth 12.75 gives
                // "1500 pts for $13".
                var result = string.Empty;
                // Round to the nearest whole dollar.
                var rewardValue = decimal.Round(reward_value, 0);

                switch (category)
                {
                    case RewardCategory.gift_card:
                        result = string.Format(Text_Gift_Card_Reward_Cost_Format, points_required.ToString(), rewardValue);
                        break;
                    case RewardCategory.subscription:
                        result = string.Format(Text_Subscription_Reward_Cost_Format, points_required.ToString(), rewardValue);
                        break;
                    case RewardCategory.charity:
                        result = string.Format(Text_Charity_Reward_Cost_Format, points_required.ToString(), rewardValue);
                        break;
                    // The fallback format has only {0}, so the reward value is passed but not
                    // shown.
                    default:
                        result = string.Format(Text_Points_Reward_Cost_Format, points_required.ToString(), rewardValue);
                        break;
                }

                return result;
            });
        }

        protected string CalculateFormattedPercentageEarned(int pointsRequired)
        {
            return ExecuteFunction(nameof(CalculateFormattedPercentageEarned), () =>
            {
                // Decimal division, e.g. 250 of 1000 points gives 0.25, which P0 renders as "25%"
                // under en-US for "25% earned"; at 1 or more the fixed 100% text is used instead,
                // and a pointsRequired of 0 throws DivideByZeroException.
                decimal percentage = UserPoints / (decimal)pointsRequired;
                var result = Text_One_Hundred_Percent_Earned;
                if (percentage < 1)
                {
                    result = string.Format(Text_Percent_Earned_Format, percentage.ToString("P0"));
                }

                return result;
            });
        }

        protected double CalculatePercentageEarned(int pointsRequired)
        {
            return ExecuteFunction(nameof(CalculatePercentageEarned), () =>
            {
                // Double division gives a progress fraction, e.g. 250 of 1000 is 0.25, capped at
                // 1; a pointsRequired of 0 gives infinity, which the cap turns into 1, or NaN when
                // UserPoints is also 0, which is returned unchanged.
                var percentage = (double)UserPoints / (double)pointsRequired;
                if (percentage >= 1)
                {
                    return 1;
                }

                return percentage;
            });
        }

        public string FormatPointsRange(Data.Models.UI.Rewards.RewardGroupInfo rewardGroup)
        {
            return ExecuteFunction(nameof(FormatPointsRange), () =>
            {
                // Shows a range only when the bounds differ, e.g. 500 and 2500 give "500-2500
                // points", while 2500 and 2500 give "2500 points".
                return (rewardGroup.MinPoints != rewardGroup.MaxPoints) ?
                    string.Format(Text_Reward_Group_Points_Range_Format, rewardGroup.MinPoints, rewardGroup.MaxPoints) :
                    string.Format(Text_Reward_Group_Points_Format, rewardGroup.MaxPoints);
            });
        }

        #endregion
        #region Commands

        #region Command Functions

        public Task NavigateBackAsync()
        {
            return ExecuteMethodAsync(nameof(NavigateBackAsync), async () =>
            {
                // Pops this page off the navigation stack.
                await Navigation.PopAsync();
            });
        }
        #endregion
        #endregion
        #endregion
        #endregion
    }
} 

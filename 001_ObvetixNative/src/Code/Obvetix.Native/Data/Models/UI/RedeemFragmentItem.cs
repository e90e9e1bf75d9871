/*
 * Extends RewardItem with the data for one section of the redeem screen: category, card list,
 * see-all text, merchant disclaimers, the owning RedeemViewModel and an empty flag. Stored values
 * go through SetProperty. The two tap callbacks are plain properties that the owner sets.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Suzy.SDK.Models;
using Obvetix.Native.Data.Models.UI.Rewards;
using Obvetix.Native.ViewModels.Fragments;

namespace Obvetix.Native.Data.Models.UI
{
    public class RedeemFragmentItem : RewardItem
    {
        #region - Private Properties and Fields -
        RewardCategory? _category;
        ObservableCollection<RedeemCardItem> _redeemCardItems;
        string _seeAll;
        string _merchantDisclaimerH1;
        string _merchantDisclaimerP1;
        List<string> _disclaimers;
        RedeemViewModel _redeemViewModel;
        bool _isEmpty;
        #endregion

        public RewardCategory? Category
        {
            get => _category;
            set => SetProperty(ref _category, value);
        }

        /// <summary>
        /// Only replacing the whole collection goes through SetProperty. Adding to the existing
        /// collection raises that collection's own change events instead.
        /// </summary>
        public ObservableCollection<RedeemCardItem> RedeemCardItems
        {
            get => _redeemCardItems;
            set => SetProperty(ref _redeemCardItems, value);
        }

        public string SeeAll
        {
            get => _seeAll;
            set => SetProperty(ref _seeAll, value);
        }

        /// <summary>
        /// Receives a category, not the item, so the handler must resolve which section was tapped.
        /// </summary>
        public Func<RewardCategory, Task> OnSeeAllTapped { get; set; }

        public Func<RedeemFragmentItem, Task> OnRewardStatusTapped { get; set; }

        public string MerchantDisclaimerH1
        {
            get => _merchantDisclaimerH1;
            set => SetProperty(ref _merchantDisclaimerH1, value);
        }

        public string MerchantDisclaimerP1
        {
            get => _merchantDisclaimerP1;
            set => SetProperty(ref _merchantDisclaimerP1, value);
        }

        /// <summary>
        /// Replacing the list goes through SetProperty, but editing the same List instance does
        /// not.
        /// </summary>
        public List<string> Disclaimers
        {
            get => _disclaimers;
            set => SetProperty(ref _disclaimers, value);
        }

        public RedeemViewModel RedeemViewModel
        {
            get => _redeemViewModel;
            set => SetProperty(ref _redeemViewModel, value);
        }

        /// <summary>
        /// Set on its own, and nothing here derives it from RedeemCardItems, so the owner keeps the
        /// two in step.
        /// </summary>
        public bool IsEmpty
        {
            get => _isEmpty;
            set => SetProperty(ref _isEmpty, value);
        }
    }
}

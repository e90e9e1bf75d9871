/*
 * Shows the status of one redeemed reward held in a RedeemStatusCard. The card's UserTrackRewardId
 * is added to page-view analytics under the page name "Redeem: Status Detail", and InitializeUI
 * runs each time the page appears.
 */
using System.Collections.Generic;
using Obvetix.Native.Core;
using Obvetix.Native.ViewModels.Fragments;
using Obvetix.Native.Data.Models.UI;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.ViewModels.Menu
{
    public class RewardRedeemStatusViewModel : BaseRedeemStatusViewModel
    {
        /// <summary>
        /// Chains to the full constructor without a settings dashboard view model.
        /// </summary>
        public RewardRedeemStatusViewModel(
            INavigation? navigation,
            RedeemStatusCard redeemStatusCard) : this(navigation,redeemStatusCard,null)
        {
            
        }

        public RewardRedeemStatusViewModel(
            INavigation? navigation,
            RedeemStatusCard redeemStatusCard,
            SettingsDashboardViewModel? settingsDashboardViewModel) : base(nameof(RewardRedeemStatusViewModel), navigation, settingsDashboardViewModel)
        {
            Card = redeemStatusCard;
        }
        
        #region Lifecycle
        public override void OnAppearing()
        {
            ExecuteMethod(nameof(OnAppearing), () =>
            {
                base.OnAppearing();
                // Runs after base.OnAppearing on every appearance, not only the first.
                InitializeUI();
            });
        }
        #endregion
        
        #region RedeemStatusCard Usage

        /// <summary>
        /// A new dictionary is built on each read, so it always carries the current Card's reward
        /// id.
        /// </summary>
        protected override Dictionary<string, object> AnalyticsPageViewProperties => new()
        {
            {"user_track_reward_id", Card.UserTrackRewardId}
        };
        
        protected override string AnalyticsPageName => "Redeem: Status Detail";
        #endregion
        
        /// <summary>
        /// Back navigation goes through BackAsync inside ExecuteMethodAsync.
        /// </summary>
        public override System.Threading.Tasks.Task NavigateBackAsync()
        {
            return ExecuteMethodAsync(nameof(NavigateBackAsync), async () =>
            {
                await BackAsync();
            });
        }
    }
}

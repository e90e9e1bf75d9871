using Obvetix.Native.ViewModels.Fragments;

namespace Obvetix.Native.Data.Models.UI.Rewards
{
    /// <summary>
    /// The search entry row of the rewards list.
    /// </summary>
    public class SearchRewardItem : RewardItem
    {
        public RedeemViewModel RedeemViewModel { get; set; }
    }
}

using Obvetix.Native.ViewModels.Fragments;

namespace Obvetix.Native.Data.Models.UI.Rewards
{
    /// <summary>
    /// The search entry row of the rewards list; its template binds to the rewards view model's search (written from RedeemViewModel, its caller).
    /// </summary>
    public class SearchRewardItem : RewardItem
    {
        public RedeemViewModel RedeemViewModel { get; set; }
    }
}

namespace Obvetix.Native.Data.Models.UI.Rewards
{
    /// <summary>
    /// The learn card at the top of the rewards list (written from RedeemViewModel, its caller).
    /// </summary>
    public class RewardLearnCardItem : RewardItem
    {
        public LearnCardItem LearnCardItem { get; set; }
    }
}

namespace Obvetix.Native.Data.Models.UI.Rewards
{
    /// <summary>
    /// The learn card at the top of the rewards list.
    /// </summary>
    public class RewardLearnCardItem : RewardItem
    {
        public LearnCardItem LearnCardItem { get; set; }
    }
}

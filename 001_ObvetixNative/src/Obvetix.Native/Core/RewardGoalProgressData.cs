using Obvetix.Native.Data.Models.UI.Rewards;

namespace Obvetix.Native.Core
{
    /// <summary>
    /// What the points pill shows of the member's progress towards the reward goal.
    /// </summary>
    public class RewardGoalProgressData
    {
        public UserTrackRewardGoalEx UserTrackRewardGoal { get; set; }
        public int GoalPoints { get; set; }
        public string DollarAmountText { get; set; }
        public string GoalReachedText { get; set; }
        public string ProgressPointsText { get; set; }
        public FormattedString FormattedBottomText { get; set; }
        public bool CanSetOrEditReward { get; set; }
    }
}

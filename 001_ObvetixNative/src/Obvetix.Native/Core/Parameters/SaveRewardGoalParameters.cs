/*
 * Parameters carrying a reward goal item and a flag showing whether a goal was already saved.
 */
using Obvetix.Native.Data.Models.UI.Rewards;

namespace Obvetix.Native.Core.Parameters
{
    public class SaveRewardGoalParameters
    {
        public RewardGoalItem RewardGoalItem { get; set; }
        public bool HasSavedRewardGoal { get; set; }
    }
}

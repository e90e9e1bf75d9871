/*
 * Carries the reward goal that a milestone popup shows.
 */
using Obvetix.Native.Data.Models.UI.Rewards;

namespace Obvetix.Native.Core.Parameters;

public class RewardGoalMilestonePopupParameters
{
    public UserTrackRewardGoalEx RewardGoal { get; set; }
}

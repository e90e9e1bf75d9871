/*
 * Carries the reward goal that a delete prompt acts on.
 */
using Obvetix.Native.Data.Models.UI.Rewards;

namespace Obvetix.Native.Core.Parameters;

public class DeleteRewardGoalParameters
{
    public UserTrackRewardGoalEx RewardGoal { get; set; }
}

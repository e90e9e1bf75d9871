/*
 * Identifies which user track challenge the milestone-complete prompt refers to.
 */
namespace Obvetix.Native.Data.Models;

public class MissionChallengeMilestoneCompletePromptData
{
    public Guid UserTrackChallengeID { get; set; }
}

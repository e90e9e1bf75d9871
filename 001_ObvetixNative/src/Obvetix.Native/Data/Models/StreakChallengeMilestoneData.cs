namespace Obvetix.Native.Data.Models
{
    /// <summary>
    /// Whether the member was shown the milestone of a streak challenge.
    /// </summary>
    public class StreakChallengeMilestoneData
    {
        public Guid UserTrackChallengeID { get; set; }

        public bool HasShownMilestone { get; set; }
    }
}

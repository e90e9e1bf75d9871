namespace Obvetix.Native.Data.Models
{
    /// <summary>
    /// The last milestone percent of a mission challenge that the member was shown.
    /// </summary>
    public class MissionChallengeMilestoneData
    {
        public Guid UserTrackChallengeID { get; set; }

        public int LastPercentCrossed { get; set; }
    }
}

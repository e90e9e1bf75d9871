/*
 * Tracks how many times a track challenge intro was prompted, and when to prompt next.
 */
namespace Obvetix.Native.Data.Models;

public class MissionChallengeIntroPromptData
{
    public DateTime? NextPromptDate { get; set; }
    public Guid TrackChallengeID { get; set; }
    public int PromptedCount { get; set; }
}

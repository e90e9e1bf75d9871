/*
 * Keeps a streak count and whether its completion milestone has shown.
 */
namespace Obvetix.Native.Shared
{
    public class StreakInfiniteMilestoneData
    {
        public int StreakCount { get; set; }

        public bool HasShownCompletionMilestone { get; set; }
    }
}

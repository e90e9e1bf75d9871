/*
 * Keeps a holiday streak count and whether its intro and completion milestones have shown.
 */
namespace Obvetix.Native.Shared
{
    public class StreakInfiniteHolidayMilestoneData
    {
        public int StreakCount { get; set; }

        public bool HasShownIntroMilestone { get; set; }

        public bool HasShownCompletionMilestone { get; set; }
    }
}

using Obvetix.Native.Shared;
using Suzy.SDK.Models;

namespace Obvetix.Native.Data.Models.UI
{
    /// <summary>
    /// An endless streak's milestone, a holiday one or not.
    /// </summary>
    public class StreakInfiniteChallenge : Challenge
    {
        public StreakInfiniteMileStone StreakInfiniteMilestone { get; set; }

        public HolidayStreakMilestone HolidayStreakMilestone { get; set; }

        public bool IsThanksgivingChallenge => HolidayStreakMilestone?.HolidayType == HolidayType.Thanksgiving;

        public bool IsChristmasChallenge => HolidayStreakMilestone?.HolidayType == HolidayType.Christmas;
    }
}

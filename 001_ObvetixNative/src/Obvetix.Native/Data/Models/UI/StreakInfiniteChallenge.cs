// Written from its callers (ChallengeProtocol, ChallengeMilestonePopupViewModel): an endless streak's milestone, a holiday one or not.
using Obvetix.Native.Shared;
using Suzy.SDK.Models;

namespace Obvetix.Native.Data.Models.UI
{
    public class StreakInfiniteChallenge : Challenge
    {
        public StreakInfiniteMileStone StreakInfiniteMilestone { get; set; }

        public HolidayStreakMilestone HolidayStreakMilestone { get; set; }

        public bool IsThanksgivingChallenge => HolidayStreakMilestone?.HolidayType == HolidayType.Thanksgiving;

        public bool IsChristmasChallenge => HolidayStreakMilestone?.HolidayType == HolidayType.Christmas;
    }
}

/*
 * Describes a holiday streak milestone; HolidayType numbering starts at 1, so its default value 0
 * names no holiday.
 */
namespace Obvetix.Native.Shared;

public class HolidayStreakMilestone
{
    public HolidayType HolidayType { get; set; }

    public bool Enabled { get; set; }

    public int RequiredStreakCount { get; set; }
}

public enum HolidayType
{
    Thanksgiving = 1,
    Christmas = 2,
    NewYears2025 = 3,
    ValentinesDay2025 = 4,
}

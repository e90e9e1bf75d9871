namespace Obvetix.Native.Core
{
    /// <summary>
    /// Challenge periods run on US Eastern time, weeks from Sunday.
    /// </summary>
    public static class DateTimeExtensions
    {
        static readonly TimeZoneInfo EasternTimeZone = TimeZoneInfo.FindSystemTimeZoneById("America/New_York");

        public static DateTime ToEasternTime(this DateTime dateTime)
        {
            var utc = dateTime.Kind == DateTimeKind.Local ? dateTime.ToUniversalTime() : DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
            return TimeZoneInfo.ConvertTimeFromUtc(utc, EasternTimeZone);
        }

        public static DateTime GetStartOfWeek(this DateTime dateTime)
        {
            return dateTime.Date.AddDays(-(int)dateTime.DayOfWeek);
        }
    }
}

/*
 * Error kinds: custom first as the zero value, then email, min, max, numeric and empty, separate
 * month, day and year cases, and phone.
 */
namespace Obvetix.Native.Core.Enums
{
    public enum ErrorKind
    {
        custom,
        email,
        min,
        max,
        numeric,
        empty,
        month_empty,
        day_empty,
        year_empty,
        date_invalid,
        month_invalid,
        day_invalid,
        year_invalid,
        phone
    }
}

using System;
using System.Globalization;

namespace GarnoVio.Package
{
    /// <summary>
    /// Units of THelperDateTime.TDateDiff (the names the callers use for the same unit share its value).
    /// </summary>
    public enum TDateInterval
    {
        Minute = 1,
        Hour = 2,
        HOUR = Hour,
        Day = 3,
        tdiDay = Day
    }

    /// <summary>
    /// Date helpers: the difference between two dates in a unit, the first and last day of a
    /// month, the current time and the Spanish culture used to write dates into SQL text.
    /// </summary>
    public static class THelperDateTime
    {
        public static readonly CultureInfo spanish = new CultureInfo("es-ES");

        public static DateTime TNow
        {
            get { return DateTime.Now; }
        }

        /// <summary>
        /// dtEnd - dtStart in whole units: days count calendar days, hours and minutes count
        /// complete hours and minutes (negative when dtEnd is earlier).
        /// </summary>
        public static int TDateDiff(this DateTime dtStart, DateTime dtEnd, TDateInterval eInterval)
        {
            switch (eInterval)
            {
                case TDateInterval.Day:
                    return (int)(dtEnd.Date - dtStart.Date).TotalDays;
                case TDateInterval.Hour:
                    return (int)(dtEnd - dtStart).TotalHours;
                default:
                    return (int)(dtEnd - dtStart).TotalMinutes;
            }
        }

        public static int TDateDiff(TDateInterval eInterval, DateTime dtStart, DateTime dtEnd)
        {
            return TDateDiff(dtStart, dtEnd, eInterval);
        }

        public static DateTime TFirstDayOfMonthFromDateTime(DateTime dtDate)
        {
            return new DateTime(dtDate.Year, dtDate.Month, 1);
        }

        public static DateTime TLastDayOfMonthFromDateTime(DateTime dtDate)
        {
            return new DateTime(dtDate.Year, dtDate.Month, DateTime.DaysInMonth(dtDate.Year, dtDate.Month));
        }
    }
}

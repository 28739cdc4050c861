using System;

namespace VELDATIX.Shared.Utils
{
    public static class DateTimeUtils
    {
        /// <summary>
        /// Returns the first of the 42 days a month view shows for the month of
        /// <paramref name="date"/>: the Monday on or before the 1st of that month.
        /// </summary>
        public static DateTime GetFirstDayInMonthView(DateTime date)
        {
            DateTime firstDay = new DateTime(date.Year, date.Month, 1);
            // DayOfWeek counts from Sunday (0); the view's week starts on Monday.
            Int32 daysBefore = ((Int32)firstDay.DayOfWeek + 6) % 7;
            return firstDay.AddDays(-daysBefore);
        }
    }
}

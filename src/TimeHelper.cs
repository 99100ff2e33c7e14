using System;

/// <summary>
/// The clock behind the daily and weekly resets: the device's local time, compared by calendar
/// day.
/// </summary>
public static class TimeHelper
{
    public static DateTime Now => DateTime.Now;

    public static DateTime GetDateTimeInstance()
    {
        return Now;
    }

    /// <summary>
    /// True once current falls on a later calendar day than last, however few hours apart they
    /// are: 23:59 and 00:01 of the next day count as a passed day.
    /// </summary>
    public static bool IsPassedDay(DateTime last, DateTime current)
    {
        return current.Date > last.Date;
    }

    /// <summary>
    /// Midnight at the start of the moment's day.
    /// </summary>
    public static DateTime StartDayOfMoment(DateTime moment)
    {
        return moment.Date;
    }

    /// <summary>
    /// Weeks start on Monday: this is the midnight of the next Monday, a full week ahead when the
    /// moment is itself on a Monday.
    /// </summary>
    public static DateTime StartOfNextWeek(DateTime moment)
    {
        int daysToMonday = ((int)DayOfWeek.Monday - (int)moment.DayOfWeek + 7) % 7;
        if (daysToMonday == 0)
        {
            daysToMonday = 7;
        }

        return moment.Date.AddDays(daysToMonday);
    }
}

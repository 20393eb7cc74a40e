/*
 * Formats and parses date-times with a fixed invariant pattern, and splits a count of seconds into
 * days, hours, minutes and seconds or text built from them. Both text formatters call the four-out
 * overload for the split and then choose which parts to show.
 */
using System;
using System.Collections.Generic;
using System.Globalization;


public static class TimeHelper
{
    #region Fields
    public const string m_DHMask = "{0:0д} {1:00ч}";
    public const string m_HMMask = "{0:00ч} {1:00м}";
    public const string m_MSMask = "{0:00}:{1:00}";
    private const string DateTimeMask = "yyyy.MM.dd HH:mm:ss";
    #endregion


    #region Methods
    public static string DateToString(this DateTime dt)
    {
        return dt.ToString(DateTimeMask);
    }

    public static DateTime StringToDate(this string txt)
    {
        // Throws FormatException when txt does not match the mask exactly.
        return DateTime.ParseExact(txt, DateTimeMask, CultureInfo.InvariantCulture);
    }

    public static bool StringToDate(this string txt, out DateTime date_time)
    {
        // Returns false, with a default date_time, when the text does not match the mask.
        return DateTime.TryParseExact(txt, DateTimeMask, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out date_time);
    }

    public static string ConvertToDate(this int seconds)
    {
        int s, m, h, d;
        ConvertToDate(seconds, out s, out m, out h, out d);
        // Leading parts are dropped when they are zero: 90061 gives 1:01:01:01, 3661 gives
        // 01:01:01 and 61 gives 01:01.
        return string.Format((d > 0 ? "{0:0}:" : string.Empty) + (h > 0 || d > 0 ? "{1:00}:" : string.Empty) + "{2:00}:{3:00}", d, h, m, s);
    }
    public static string ConvertToDateLocalize(this int seconds)
    {
        int s, m, h, d;
        ConvertToDate(seconds, out s, out m, out h, out d);
        List<string> text = new List<string>();
        // At most two parts are shown: days and hours when days are present, hours and minutes
        // when only hours are, otherwise minutes and seconds.
        if (d > 0)
        {
            text.Add(string.Format("{0:0д}", d));
        }
        if (h > 0 || d > 0)
        {
            text.Add(string.Format("{0:0ч}", h));
        }
        if (d == 0)
        {
            text.Add(string.Format("{0:00м}", m));
        }
        if (h == 0 && d == 0)
        {
            text.Add(string.Format("{0:00с}", s));
        }
        return string.Join(" ", text.ToArray());
    }

    public static void ConvertToDate(this int full_time_in_seconds, out int seconds, out int minutes, out int hours, out int days)
    {
        days = full_time_in_seconds / ToSeconds.Day;
        hours = (full_time_in_seconds - days * ToSeconds.Day) / ToSeconds.Hour;
        minutes = (full_time_in_seconds - days * ToSeconds.Day - hours * ToSeconds.Hour) / ToSeconds.Minute;
        // Taking the remainder of 60 gives the same result as subtracting the larger parts.
        // Example: 3725 gives 0 days, 1 hour, 2 minutes and 5 seconds.
        seconds = (full_time_in_seconds % ToSeconds.Minute);
    }

    /// <summary>
    /// Получить день, часы, минуты, секунды текущего времени в секундах
    /// </summary>
    public static int GetNowTime()
    {
        DateTime now = DateTime.Now;
        // Uses local time counted from the start of the year. At midnight on the year's first day
        // it returns 86400, because DayOfYear starts at 1.
        return now.Second + now.Minute * ToSeconds.Minute + now.Hour * ToSeconds.Hour + now.DayOfYear * ToSeconds.Day;
    }

    public static class ToSeconds
    {
        public const int Minute = 60; //min
        public const int Hour = Minute * 60;
        public const int Day = Hour * 24;
        public const int Week = Day * 7;

        /// <summary>
        /// Example: ConvertToSeconds(5, 2, 1) = 5 + 120 + 3600 = 3725.
        /// </summary>
        public static int ConvertToSeconds(int seconds, int minutes, int hours = 0, int days = 0)
        {
            return seconds + minutes * Minute + hours * Hour + days * Day;
        }
    }
    #endregion
}

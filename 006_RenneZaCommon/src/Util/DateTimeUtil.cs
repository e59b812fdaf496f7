/*
 * Provides static helpers that snap dates to the start or end of a day or month, reshape DateTime
 * values through format strings, convert to and from Unix-epoch millisecond timestamps, and write
 * fixed date and time patterns into the Windows system locale. Most helpers take an optional
 * DateTime and use DateTime.Now when it is null. Truncation works by formatting with a pattern
 * whose time part is literal text, such as 00:00:00, and then parsing that text back with
 * DateTime.Parse. The shared pattern fields set in the static constructor must therefore stay
 * parseable under the current culture.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace RenneZa.Common.Util;

public class DateTimeUtil
{
    /// <summary>
    /// Windows locale item ids for SetLocaleInfo's LCType argument; SetWindowsSysDateTimeFormat
    /// passes the same values as literals.
    /// </summary>
    public const int LOCALE_SLONGDATE = 32;

    public const int LOCALE_SSHORTDATE = 31;

    public const int LOCALE_STIME = 4099;

    /// <summary>
    /// Patterns shared by every helper below; they are public and mutable, so reassigning one
    /// changes the output of every method that reads it. DateFormatEnd and DateFormatStart embed a
    /// literal time, so formatting with them discards the real time of day.
    /// </summary>
    public static string DateFormatEnd;

    public static string DateFormatStart;

    public static string DateFormatShort;

    public static string DateFormatLong;

    public static string TimeFormat;

    [MethodImpl(MethodImplOptions.NoInlining)]
	static DateTimeUtil()
	{
		DateFormatEnd = "yyyy-MM-dd 23:59:59";
		DateFormatStart = "yyyy-MM-dd 00:00:00";
		DateFormatShort = "yyyy-MM-dd";
		DateFormatLong = "yyyy-MM-dd HH:mm:ss";
		TimeFormat = "HH:mm:ss";
	}

    [DllImport("kernel32.dll", EntryPoint = "GetSystemDefaultLCID")]
    public static extern int GetSystemDefaultLCID();

    [DllImport("kernel32.dll", EntryPoint = "SetLocaleInfoA")]
    public static extern int SetLocaleInfo(int Locale, int LCType, string lpLCData);

    /// <summary>
    /// Writes TimeFormat and DateFormatShort into the time, short-date and long-date settings of
    /// the system default locale through kernel32; SetLocaleInfo's return codes are not checked,
    /// and the catch only rethrows what the interop calls raise.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void SetWindowsSysDateTimeFormat()
    {
        try
        {
            int systemDefaultLCID = GetSystemDefaultLCID();
            SetLocaleInfo(systemDefaultLCID, 4099, TimeFormat);
            SetLocaleInfo(systemDefaultLCID, 31, DateFormatShort);
            // The long-date item also receives DateFormatShort, so both date settings become
            // yyyy-MM-dd.
            SetLocaleInfo(systemDefaultLCID, 32, DateFormatShort);
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Returns the given day, or today, at 23:59:59.000: a value at 14:20:11.5 formats to that
    /// day's date followed by 23:59:59, and parsing that text gives the same day at 23:59:59.
    /// DayToEnd returns the same result.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static DateTime DateTimeToEnd(DateTime? dateTime = null)
    {
        // GetValueOrDefault followed by the HasValue check swaps a null argument for DateTime.Now;
        // the text round trip also makes the Kind Unspecified, because the pattern carries no
        // zone.
        DateTime dateTime2 = dateTime.GetValueOrDefault();
        if (!dateTime.HasValue)
        {
            dateTime2 = DateTime.Now;
            dateTime = dateTime2;
        }
        return DateTime.Parse(dateTime2.ToString(DateFormatEnd));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static DateTime DayToEnd(DateTime? dateTime = null)
    {
        DateTime dateTime2 = dateTime.GetValueOrDefault();
        if (!dateTime.HasValue)
        {
            dateTime2 = DateTime.Now;
            dateTime = dateTime2;
        }
        return DateTime.Parse(dateTime2.ToString(DateFormatEnd));
    }

    /// <summary>
    /// Returns midnight at the start of the given day, or of today, through the DateFormatStart
    /// round trip; DateTimeToStart returns the same value.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static DateTime DayToSrart(DateTime? dateTime = null)
    {
        DateTime dateTime2 = dateTime.GetValueOrDefault();
        if (!dateTime.HasValue)
        {
            dateTime2 = DateTime.Now;
            dateTime = dateTime2;
        }
        return DateTime.Parse(dateTime2.ToString(DateFormatStart));
    }

    /// <summary>
    /// Returns only the text form of the day's end, without parsing it back into a DateTime.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string DayEndDateTime(DateTime? dateTime = null)
    {
        DateTime dateTime2 = dateTime.GetValueOrDefault();
        if (!dateTime.HasValue)
        {
            dateTime2 = DateTime.Now;
            dateTime = dateTime2;
        }
        return dateTime2.ToString(DateFormatEnd);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static DateTime DateTimeToStart(DateTime? dateTime = null)
    {
        DateTime dateTime2 = dateTime.GetValueOrDefault();
        if (!dateTime.HasValue)
        {
            dateTime2 = DateTime.Now;
            dateTime = dateTime2;
        }
        return DateTime.Parse(dateTime2.ToString(DateFormatStart));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string DayStartDateTime(DateTime? dateTime = null)
    {
        DateTime dateTime2 = dateTime.GetValueOrDefault();
        if (!dateTime.HasValue)
        {
            dateTime2 = DateTime.Now;
            dateTime = dateTime2;
        }
        return dateTime2.ToString(DateFormatStart);
    }

    /// <summary>
    /// Formats with the given pattern and parses the text back, so every field the pattern omits is
    /// lost: with yyyy-MM-dd the time becomes midnight, and with HH:mm:ss Parse fills in today's
    /// date. If the formatted text is not parseable under the current culture, a FormatException
    /// escapes.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static DateTime DateTimeConvertFormat(string format, DateTime? dateTime = null)
    {
        DateTime dateTime2 = dateTime.GetValueOrDefault();
        if (!dateTime.HasValue)
        {
            dateTime2 = DateTime.Now;
            dateTime = dateTime2;
        }
        return DateTime.Parse(dateTime2.ToString(format));
    }

    /// <summary>
    /// Passes the current local time through DateTimeConvertFormat; the default pattern removes
    /// milliseconds and smaller ticks.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static DateTime GetNowDate(string format = "yyyy-MM-dd HH:mm:ss")
    {
        return DateTimeConvertFormat(format, DateTime.Now);
    }

    /// <summary>
    /// Parses obj.ToString() with DateTime.TryParse under the current culture; null or unparseable
    /// input yields the current time cut to whole seconds instead of an error.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static DateTime GetDateTime(object obj)
    {
        if (obj == null)
        {
            return GetNowDate("yyyy-MM-dd HH:mm:ss");
        }
        bool flag = DateTime.TryParse(obj.ToString(), out var value);
        if (!flag)
        {
            return GetNowDate("yyyy-MM-dd HH:mm:ss");
        }
        return value;
    }

    /// <summary>
    /// Uses the same fallback as the one-argument overload, then re-truncates the chosen value with
    /// format; the fallback value is formatted twice, first to whole seconds and then to format.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static DateTime GetDateTime(object obj, string format)
    {
        if (obj == null)
        {
            return DateTimeConvertFormat(format, GetNowDate("yyyy-MM-dd HH:mm:ss"));
        }
        bool flag = DateTime.TryParse(obj.ToString(), out var value);
        if (!flag)
        {
            return DateTimeConvertFormat(format, GetNowDate("yyyy-MM-dd HH:mm:ss"));
        }
        return DateTimeConvertFormat(format, value);
    }

    /// <summary>
    /// A null value formats the current time.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string DateFormatString(DateTime? dateTime, string format)
    {
        DateTime dateTime2 = DateTime.Now;
        if (dateTime.HasValue)
        {
            dateTime2 = dateTime.Value;
        }
        return dateTime2.ToString(format);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string DateFormatString(DateTime dateTime, string format)
    {
        return dateTime.ToString(format);
    }

    /// <summary>
    /// On a parse failure this returns now reshaped by format; otherwise it returns the parsed
    /// value reshaped by format.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static DateTime StringToFormatDate(string dateTime, string format)
    {
        bool flag = DateTime.TryParse(dateTime, out var value);
        if (!flag)
        {
            return GetNowDate(format);
        }
        return DateTimeConvertFormat(format, value);
    }

    /// <summary>
    /// A null value becomes now at whole seconds. Subtracting the epoch converted to local time
    /// turns a local input into milliseconds since the Unix epoch, and the long cast drops any
    /// fraction.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static long DateTimeToLongTimeStamp(DateTime? dateTime = null)
    {
        DateTime dateTime2 = GetNowDate("yyyy-MM-dd HH:mm:ss");
        if (dateTime.HasValue)
        {
            dateTime2 = dateTime.Value;
        }
        DateTime dateTime3 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        return (long)(dateTime2 - dateTime3).TotalMilliseconds;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static DateTime ConvertLongToDateTime(long d)
    {
        DateTime dateTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appending "0000" to the decimal text multiplies by 10,000, which turns milliseconds into
        // 100-ns ticks: 1500 becomes 15,000,000 ticks, or 1.5 seconds. An input larger than
        // long.MaxValue / 10,000 makes long.Parse throw OverflowException.
        long value = long.Parse(d.ToString() + "0000");
        TimeSpan value2 = new TimeSpan(value);
        return dateTime.Add(value2);
    }

    /// <summary>
    /// AddDays(1 - Day) moves back to day 1, so day 17 moves back 16 days, and .Date then clears
    /// the time to midnight.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static DateTime GetMonthsFirstDay(DateTime? dateTime = null)
    {
        DateTime dateTime2 = GetNowDate();
        if (dateTime.HasValue)
        {
            dateTime2 = dateTime.Value;
        }
        return dateTime2.AddDays(1 - dateTime2.Day).Date;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static DateTime GetMonthsLastDay(DateTime? dateTime = null)
    {
        DateTime dateTime2 = GetNowDate();
        if (dateTime.HasValue)
        {
            dateTime2 = dateTime.Value;
        }
        // Steps to midnight on day 1, adds one month and subtracts one second, which lands on
        // 23:59:59 of the month's last day whether the month has 28, 30 or 31 days.
        DateTime dateTime3 = dateTime2.AddDays(1 - dateTime2.Day);
        dateTime3 = dateTime3.Date;
        dateTime3 = dateTime3.AddMonths(1);
        return dateTime3.AddSeconds(-1.0);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int GetMonthDays(DateTime dt)
    {
        int year = dt.Year;
        int month = dt.Month;
        // Counts the days with the calendar of the current UI culture.
        return Thread.CurrentThread.CurrentUICulture.Calendar.GetDaysInMonth(year, month);
    }

    /// <summary>
    /// Returns true or throws. It throws an Exception when begdt is later than enddt, and another
    /// when enddt lies beyond begdt plus month months; an end exactly month months after the start
    /// passes.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool CheckDateSpanLimit(DateTime begdt, DateTime enddt, int month)
    {
        if (begdt.CompareTo(enddt) > 0)
        {
            throw new Exception("当前日期不小于开始日期");
        }
        if (enddt.CompareTo(begdt.AddMonths(month)) > 0)
        {
            throw new Exception("日期跨度不能大于" + month + "个月");
        }
        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static DateTime ConvertToDateTime(string dateTime, string format)
    {
        // Parses strictly against format using the current culture and throws FormatException when
        // the text does not match.
        return DateTime.ParseExact(dateTime, format, CultureInfo.CurrentCulture);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string DateWeekOfDay(DateTime dt)
    {
        // Index 0 is Sunday, matching DayOfWeek.Sunday = 0; Enum.Parse of the name returns the
        // same DayOfWeek, whose integer value indexes this array directly.
        string[] array = new string[7] { "星期天", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六" };
        object value = Enum.Parse(typeof(DayOfWeek), dt.DayOfWeek.ToString());
        return array[Convert.ToInt32(value)].ToString();
    }

    /// <summary>
    /// A date-time value (text, DateTime or null) as "yyyy-MM-dd HH:mm:ss"; null when empty or not a date.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string ParseDateTimeStr(object value)
    {
        if (value == null || !DateTime.TryParse(value.ToString(), out var dateTime))
        {
            return null;
        }
        return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
    }
}

/*
 * Counts inpatient days between two dates and builds a DateTime from integer date and time values.
 */
using System;

namespace RenneZa.His.Common
{
    /// <summary>
    /// 取天数的工具
    /// </summary>
    public class DaySpanUtils
    {
        /// <summary>
        /// 日期格式
        /// </summary>
        public static readonly string DateFormat = "yyyy-MM-dd";
        /// <summary>
        /// 生成住院天数,开始结束时间一致为一天
        /// </summary>
        public static int BuildRuYuanDays(DateTime begin, DateTime end)
        {
            // Formatting to "yyyy-MM-dd" and parsing back drops the time of day, so 2024-03-05
            // 23:00 to 2024-03-06 01:00 counts one day.
            var start = DateTime.Parse(begin.ToString(DateFormat));
            var last = DateTime.Parse(end.ToString(DateFormat));
            if (!start.Equals(last))
            {
                return (int)(last - start).TotalDays;
            }
            // A stay within one calendar day counts as one day, not zero.
            return 1;
        }

        /// <summary>
        /// 生成住院天数,开始结束时间一致为一天
        /// </summary>
        public static int BuildRuYuanDays(string start, string end)
        {
            return BuildRuYuanDays(DateTime.Parse(start), DateTime.Parse(end));
        }

        /// <summary>
        /// 数字日期(yyyyMMdd)与时间(HHmmss)合成时间, e.g. 20240305, 93015 -> 2024-03-05 09:30:15
        /// </summary>
        public static DateTime IntToDateTime(long date, long time)
        {
            // Each field is split off by dividing by 10000 or 100 and taking the remainder mod
            // 100.
            return new DateTime((int)(date / 10000), (int)(date / 100 % 100), (int)(date % 100),
                (int)(time / 10000), (int)(time / 100 % 100), (int)(time % 100));
        }
    }
}

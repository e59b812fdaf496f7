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
            // Formatting to yyyy-MM-dd and parsing back drops the time of day, so only calendar
            // dates are compared.
            var start = DateTime.Parse(begin.ToString(DateFormat));
            var last = DateTime.Parse(end.ToString(DateFormat));
            if (!start.Equals(last))
            {
                // Example: admitted on the 1st and discharged on the 3rd gives 2 days.
                return (int)(last - start).TotalDays;
            }
            // Admission and discharge on the same day count as one day, not zero.
            return 1;
        }

        /// <summary>
        /// 生成住院天数,开始结束时间一致为一天
        /// </summary>
        public static int BuildRuYuanDays(string start, string end)
        {
            return BuildRuYuanDays(DateTime.Parse(start), DateTime.Parse(end));
        }
    }
}

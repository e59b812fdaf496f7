/*
 * Shared helpers for EMR code: a day count between two times, a check on whether a system
 * parameter turns quality control on, and a calendar test for an age under one year.
 */
using System;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2;
using RenneZa.Api.V2.Emr;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Emr.Main.Fragments;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Commons
{
    public class EmrCommon
    {
        public static readonly string DateFormat = "yyyy-MM-dd HH:mm:ss";

        public static int BuildRuYuanDays(DateTime begin, DateTime end)
        {
            // Formatting with DateFormat and parsing back drops any fraction of a second, so two
            // times within the same second compare equal.
            DateTime dt = DateTime.Parse(begin.ToString(DateFormat));
            DateTime dt2 = DateTime.Parse(end.ToString(DateFormat));
            var totalDays = 1;
            if (!dt.Equals(dt2))
            {
                // Whole days, truncated: 08:00 on day one to 20:00 on day three is 2.5 days,
                // giving 2; times less than a day apart but not equal give 0.
                totalDays = (int)(dt2 - dt).TotalDays;
            }

            return totalDays;
        }

        public static int BuildRuYuanDays(string start, string end)
        {
            return BuildRuYuanDays(DateTime.Parse(start), DateTime.Parse(end));
        }

        public static bool IsQualityControlEnable
        {
            get
            {
                // True only when the parameter equals the literal "是"; any other value gives
                // false.
                return "是".Equals(HisModule.HisParam(Constant.EmrSystem.EmrSystemID, HisSysParam.SYS_PA_100149));
            }
        }

        public static bool IsLessThanOneYear(DateTime start, DateTime end)
        {
            return !IsOneYearOld(start, end);
        }

        private static bool IsOneYearOld(DateTime start, DateTime end)
        {
            // Uses calendar fields only, ignoring time of day: month 3 day 15 of one year to month
            // 3 day 14 of the next is not yet a year, but day 15 is.
            var yearDiff = end.Year - start.Year;
            if (yearDiff < 1) return false;
            if (yearDiff == 1)
            {
                if (end.Month < start.Month || (end.Month == start.Month && end.Day < start.Day)) return false;
            }

            return true;
        }
    }
}

/*
 * Predicates that decide whether a dynamic record falls on a given day by parsing its STARTTIME or
 * ENDTIME text and comparing the yyyy-MM-dd result with a stored date string.
 */
using System;
using RenneZa.His.YiBao.Interface;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        private sealed partial class DailyCostFilter
        {
            internal bool IsCurrentDate(dynamic d)
            {
                return string.Equals(DateTime.Parse(d.STARTTIME.ToString()).ToString("yyyy-MM-dd"), strCurrDate);
            }
        }

        private sealed class DailyReport
        {
            /// <summary>
            /// Must use the zero-padded yyyy-MM-dd form, since each comparison below is exact
            /// ordinal string equality.
            /// </summary>
            public string currDate;

            internal bool MatchesCurrentDate(dynamic d)
            {
                return string.Equals(DateTime.Parse(d.ENDTIME.ToString()).ToString("yyyy-MM-dd"), currDate);
            }

            internal bool MatchesDateFormat(dynamic d)
            {
                return string.Equals(DateTime.Parse(d.STARTTIME.ToString()).ToString("yyyy-MM-dd"), currDate);
            }
        }
    }
}

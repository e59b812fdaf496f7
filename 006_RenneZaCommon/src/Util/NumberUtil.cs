using System;
using System.Text.RegularExpressions;


namespace RenneZa.Common.Util
{
    /// <summary>
    /// Util: 数字
    /// </summary>
    public class NumberUtil
    {
        /// <summary>
        /// 学式验证
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool StrIsInt(string value)
        {
            // The pattern accepts digits with at most one dot, so "12.5", "." and "" all match,
            // while a sign never matches. A null value throws.
            Regex rx = new Regex(@"^\d*\.?\d*$");
            return rx.IsMatch(value);
        }

        /// <summary>
        /// 小数验证
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static bool StrIsDecimal(string val)
        {
            decimal d = new decimal();
            // Parsing uses the current culture's decimal separator.
            return decimal.TryParse(val, out d);
        }

        /// <summary>
        /// 转Decimal类型
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static decimal ToDecimal(object obj)
        {
            decimal result = decimal.Parse("0.00");
            if (obj == null)
                return result;
            // TryParse sets result to 0 on failure, so unparsable text gives 0.
            decimal.TryParse(obj.ToString(), out result);
            return result;
        }

        /// <summary>
        /// 转Decimal类型 带默认值
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="defVal"></param>
        /// <returns></returns>
        public static decimal ToDecimal(object obj, decimal defVal)
        {
            decimal result = defVal;
            if (obj == null || string.IsNullOrWhiteSpace(obj.ToString()))
                return result;
            // TryParse overwrites result on failure, so defVal is restored for unparsable text,
            // as for null, "" or whitespace.
            if (!decimal.TryParse(obj.ToString(), out result))
                result = defVal;
            return result;
        }

        /// <summary>
        /// 取字符串中的数字
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetNumStr(string str)
        {
            // Text that passes StrIsInt is returned unchanged, keeping any dot. Otherwise every
            // non-digit is removed, so "-1.5" becomes "15".
            return StrIsInt(str) ?
                  str : new Regex(@"[^0-9]+").Replace(str, "");
        }

        /// <summary>
        /// 转int类型
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static int ToInt(object obj, int defVal = 0)
        {
            int result = defVal;
            if (obj == null)
                return result;
            // defVal is returned for null. Unparsable or out-of-range text, such as
            // "3000000000", also gives defVal.
            if (!int.TryParse(obj.ToString(), out result))
                result = defVal;
            return result;
        }
        /// <summary>
        /// 转int类型，小于0（以及null、空白、非整数文本）取0
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static int LessThanZero(object obj)
        {
            int result = ToInt(obj);
            return result < 0 ? 0 : result;
        }
        /// <summary>
        /// 转int?类型：null、DBNull 或非整数文本为 null
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static int? GetAsInteger(object obj)
        {
            if (obj == null || obj is DBNull)
                return null;
            return int.TryParse(obj.ToString(), out int result) ? result : null;
        }
        /// <summary>
        /// 转long类型
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static long ToLong(object obj, long defVal = 0L)
        {
            long result = defVal;
            if (obj == null)
                return result;
            // As with ToInt, a failed parse gives defVal.
            if (!long.TryParse(obj.ToString(), out result))
                result = defVal;
            return result;
        }
        /// <summary>
        /// 加法
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>

        /// <returns></returns>
        public static decimal DecimalAdd(object val1, object val2)
        {
            // A null or unparsable operand makes the whole sum zero, not the other operand.
            if (val1 == null || val2 == null)
                return Decimal.Zero;
            decimal d;
            if (!decimal.TryParse(val1.ToString(), out d))
                return Decimal.Zero;
            decimal d2;
            if (!decimal.TryParse(val2.ToString(), out d2))
                return Decimal.Zero;
            return d + d2;
        }

        /// <summary>
        /// 转double类型
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static double ToDouble(object obj, double defVal = 0.00)
        {
            double result = defVal;
            if (obj == null)
                return result;
            // As with ToInt, a failed parse gives defVal.
            if (!double.TryParse(obj.ToString(), out result))
                result = defVal;
            return result;
        }

        /// <summary>
        /// Int相加
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        public static int IntAdd(object val1, object val2)
        {
            if (val1 == null || val2 == null)
            {
                return 0;
            }
            int v1 = 0;
            bool b = int.TryParse(val1.ToString(), out v1);
            if (!b) return 0;

            int v2 = 0;
            b = int.TryParse(val2.ToString(), out v2);
            if (!b) return 0;
            // In an unchecked context, a sum past int.MaxValue wraps to a negative number.
            return v1 + v2;
        }

        /// <summary>
        /// 总费用
        /// </summary>
        /// <param name="price"></param>
        /// <param name="number"></param>
        /// <param name="decimals"></param>
        /// <returns></returns>
        public static decimal GetTotalAmount(decimal price, decimal number, int decimals = 2)
        {
            //Math.Round : 四舍五入。保留2位小数。
            //MidpointRounding 枚举 指定 System.Math.Round(System.Double,System.Int32,System.MidpointRounding) 方法如何舍入中点值。
            //AwayFromZero: 如果小数部分大于或等于 .5，则数字舍入为离零更远的最近数目。 如果小数部分小于 .5，则数字向下舍入（使用模 1）。 如果小数部分等于 .5，则数字会向上舍入（使用模 1）。
            return Math.Round(price * number, decimals, MidpointRounding.AwayFromZero);
        }

        public static decimal GetTotalAmount(object price, object number, int decimals = 2)
        {
            // An unparsable price or number counts as zero, so the total is zero.
            return GetTotalAmount(ToDecimal(price), ToDecimal(number), decimals);
        }

        public static decimal GetAmount(object price, int decimals = 2)
        {
            // Multiplying by 1 just rounds a single price to the given number of decimals.
            return GetTotalAmount(ToDecimal(price), 1, decimals);
        }

        /// <summary>
        /// 单次剂量文本中的数量："3"、"0.5"、"3片" 取其中的数，"1/2片" 取分数值；没有数时为 1
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static decimal GetDoseQuantityStringToDecimal(string str)
        {
            Match m = Regex.Match(str ?? "", @"(\d+(?:\.\d+)?)(?:\s*/\s*(\d+(?:\.\d+)?))?");
            if (!m.Success)
                return 1;
            decimal value = decimal.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
            if (m.Groups[2].Success)
            {
                decimal divisor = decimal.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture);
                if (divisor != 0)
                    value /= divisor;
            }
            return value;
        }
    }
}

using System.Globalization;

namespace RenneZa.Common.Util
{
    /// <summary>
    /// Util: 数值文本格式
    /// </summary>
    public static class DecimalFormatUtils
    {
        /// <summary>
        /// 数值按输入框的写法：去掉多余的0（"2.000" -> "2"，"1.50" -> "1.5"）；不是数值时原样返回，null 为 ""
        /// </summary>
        public static string ToInputString(string value)
        {
            if (!decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal number))
            {
                return value ?? "";
            }
            return number.ToString("0.############################", CultureInfo.InvariantCulture);
        }
    }
}

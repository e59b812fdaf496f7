using System;

namespace RenneZa.His.Common
{
    /// <summary>
    /// Reads of values that may be null or DBNull (cached rows, dynamic fields).
    /// </summary>
    public static class NullableUtil
    {
        /// <summary>
        /// The value's text; null and DBNull give "".
        /// </summary>
        public static string ToString(object value)
        {
            return value == null || value is DBNull ? "" : value.ToString();
        }

        /// <summary>
        /// The value as a whole number; null, DBNull or text that is not a number gives defaultValue.
        /// </summary>
        public static int ToInt(object value, int defaultValue = 0)
        {
            if (value == null || value is DBNull) return defaultValue;
            if (value is IConvertible && !(value is string))
            {
                try { return Convert.ToInt32(value); } catch { return defaultValue; }
            }
            return int.TryParse(value.ToString().Trim(), out int ret) ? ret : defaultValue;
        }
    }
}

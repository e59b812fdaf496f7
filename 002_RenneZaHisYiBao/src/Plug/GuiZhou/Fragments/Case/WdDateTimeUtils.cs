using System;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
    /// <summary>
    /// Date reading for the case-upload rows, whose times come as text or as dates.
    /// </summary>
    internal static class WdDateTimeUtils
    {
        /// <summary>
        /// The value as a date; null, empty or unparsable text gives defaultValue (by default
        /// DateTime.MinValue, year 1).
        /// </summary>
        public static DateTime TryParseDate(object value, DateTime defaultValue = default(DateTime))
        {
            if (value is DateTime date) return date;
            if (value == null) return defaultValue;
            return DateTime.TryParse(value.ToString(), out var parsed) ? parsed : defaultValue;
        }
    }
}

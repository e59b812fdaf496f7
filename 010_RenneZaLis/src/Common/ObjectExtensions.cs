using Newtonsoft.Json.Linq;

namespace RenneZa.Lis
{
    /// <summary>Conversions of the untyped rows the caches and replies hand back.</summary>
    internal static class ObjectExtensions
    {
        /// <summary>The object (an ExpandoObject row, a model, a JSON node) as a JSON object.</summary>
        internal static JObject ToJObject(this object value)
        {
            if (value == null)
            {
                return new JObject();
            }
            if (value is JObject obj)
            {
                return obj;
            }
            if (value is string text)
            {
                return JObject.Parse(text);
            }
            return JObject.FromObject(value);
        }
    }
}

namespace RenneZa.Lis
{
    using System;
    using System.Data;
    using System.Globalization;

    /// <summary>Reads of row cells and date texts.</summary>
    internal static class ValueExtensions
    {
        /// <summary>The cell's text; "" when the row has no such column or the cell is empty.</summary>
        internal static string StringValue(this DataRow row, string column)
        {
            if (row == null || string.IsNullOrEmpty(column) || !row.Table.Columns.Contains(column) || row.IsNull(column))
            {
                return "";
            }
            return Convert.ToString(row[column], CultureInfo.InvariantCulture);
        }

        /// <summary>The date a text holds ("1985/3/7", "1985-03-07 08:00" ...); DateTime.MinValue when it holds none.</summary>
        internal static DateTime DateTimeValue(this string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return DateTime.MinValue;
            }
            var formats = new[] { "yyyyMMdd", "yyyyMMddHHmmss", "yyyy.M.d", "yyyy.M.d H:m:s" };
            if (DateTime.TryParseExact(text.Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var exact))
            {
                return exact;
            }
            return DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out var value) ? value : DateTime.MinValue;
        }

        /// <summary>The date itself.</summary>
        internal static DateTime DateTimeValue(this DateTime value) => value;
    }
}

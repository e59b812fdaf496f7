using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// Conversions the trace-code dialog applies to its values: JSON, numbers, the HIS's yyyyMMdd
    /// dates and dictionary-style rows.
    /// </summary>
    internal static class TracingExtensions
    {
        public static string ToJson(this object value) => JsonConvert.SerializeObject(value);

        public static T FromJson<T>(this string json) => JsonConvert.DeserializeObject<T>(json);

        /// <summary>
        /// Blank or non-numeric text counts as 0.
        /// </summary>
        public static decimal ToDecimal(this string value)
        {
            return decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal d) ? d : 0m;
        }

        public static decimal ToDecimal(this int? value) => value ?? 0;

        /// <summary>
        /// A HIS date number: yyyyMMdd (20261231) or yyyyMMddHHmmss (20261231235959).
        /// </summary>
        public static DateTime ToDateTime(this long value)
        {
            string text = value.ToString(CultureInfo.InvariantCulture);
            return DateTime.ParseExact(text, text.Length > 8 ? "yyyyMMddHHmmss" : "yyyyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The day of a HIS date number, without its time.
        /// </summary>
        public static DateTime ToDateTime2(this long value) => value.ToDateTime().Date;

        /// <summary>
        /// A day as the HIS's yyyyMMdd date number.
        /// </summary>
        public static int ToInt(this DateTime value) => int.Parse(value.ToString("yyyyMMdd", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);

        public static DateTime ToDateTime(this string value) => Convert.ToDateTime(value);

        public static DateTime ToDateTime(this object value) => Convert.ToDateTime(value);

        /// <summary>
        /// Splits a scan that holds several codes run together: a "|" goes after each whole code of the
        /// first allowed length (the numbers in the "长度=..." parameter text) that fits the scan.
        /// A code of an allowed length, or text naming no length, comes back unchanged.
        /// </summary>
        public static string InsertSplit(this string code, string lengthText)
        {
            if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(lengthText)) return code;
            var lengths = Regex.Matches(lengthText, @"\d+").Cast<Match>().Select(m => int.Parse(m.Value)).Where(l => l > 0).ToList();
            if (lengths.Count == 0 || lengths.Contains(code.Length)) return code;
            int size = lengths.FirstOrDefault(l => code.Length % l == 0);
            if (size == 0) return code;
            var parts = new List<string>();
            for (int i = 0; i < code.Length; i += size) parts.Add(code.Substring(i, size));
            return string.Join("|", parts);
        }

        /// <summary>
        /// A JSON array of rows as a table; blank text gives an empty table.
        /// </summary>
        public static DataTable ToDataTable(this string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return new DataTable();
            return JsonConvert.DeserializeObject<DataTable>(json) ?? new DataTable();
        }

        /// <summary>
        /// The public properties of an object as an ExpandoObject row.
        /// </summary>
        public static ExpandoObject ToExpando(this object value)
        {
            var row = new ExpandoObject();
            var fields = (IDictionary<string, object>)row;
            foreach (var p in value.GetType().GetProperties())
            {
                fields[p.Name] = p.GetValue(value);
            }
            return row;
        }

        /// <summary>
        /// A field of a cached row (a dictionary row or an object's property); null when missing.
        /// </summary>
        public static object GetConvert(this object row, string name)
        {
            if (row is IDictionary<string, object> fields)
            {
                return fields.TryGetValue(name, out object v) ? v : null;
            }
            return row?.GetType().GetProperty(name)?.GetValue(row);
        }

        /// <summary>
        /// A copy of the row's fields; later writes to either row leave the other alone.
        /// </summary>
        public static ExpandoObject Clone(this ExpandoObject row)
        {
            var copy = new ExpandoObject();
            var fields = (IDictionary<string, object>)copy;
            foreach (var kv in row) fields[kv.Key] = kv.Value;
            return copy;
        }
    }
}

using System.Collections.Generic;
using System.Dynamic;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// Dictionary-style writes on an ExpandoObject, as the trace-code upload builds its request rows.
    /// </summary>
    internal static class ExpandoObjectExtensions
    {
        /// <summary>
        /// Adds the field when the row does not have it yet; an existing field keeps its value.
        /// </summary>
        public static bool TryAdd(this ExpandoObject row, string key, object value)
        {
            var fields = (IDictionary<string, object>)row;
            if (fields.ContainsKey(key)) return false;
            fields.Add(key, value);
            return true;
        }

        /// <summary>
        /// Adds the field; a field already there throws, as a dictionary's Add does.
        /// </summary>
        public static void Add(this ExpandoObject row, string key, object value)
        {
            ((IDictionary<string, object>)row).Add(key, value);
        }

        /// <summary>
        /// A field of a cached row (an ExpandoObject or any string-keyed dictionary), as the inpatient dispensing page reads
        /// its lookups; a row without the field gives null.
        /// </summary>
        public static dynamic GetValue(this object row, string key)
        {
            return row is IDictionary<string, object> fields && fields.TryGetValue(key, out var value) ? value : null;
        }
    }
}

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// Reads values out of the rows and answers the DRG and list services send (dictionaries, JSON
    /// objects, dynamic rows).
    /// </summary>
    internal static class DicKit
    {
        /// <summary>Key of the rows in a query answer.</summary>
        public const string RowsKey = "rows";

        /// <summary>Key of the rows in a paged answer (as the program's paged lists name it).</summary>
        public const string PageDataKey = "list";

        /// <summary>
        /// The value under the key as text, or null when the source is null or has no such key.
        /// </summary>
        public static string GetString(object source, string key)
        {
            object value = null;
            if (source is JObject jo)
            {
                value = jo[key];
            }
            else if (source is IDictionary<string, object> map)
            {
                map.TryGetValue(key, out value);
            }
            else if (source is IDictionary dict)
            {
                value = dict.Contains(key) ? dict[key] : null;
            }
            if (value is JValue jv)
            {
                value = jv.Value;
            }
            return value?.ToString();
        }

        /// <summary>
        /// The rows of a query answer; none when the answer has no rows.
        /// </summary>
        public static List<object> GetRows(IDictionary<string, object> data)
        {
            return GetList(data, RowsKey);
        }

        /// <summary>
        /// The rows of one page of a paged answer; none when the answer has no rows.
        /// </summary>
        public static List<object> GetPageData(IDictionary<string, object> data)
        {
            return GetList(data, PageDataKey);
        }

        private static List<object> GetList(IDictionary<string, object> data, string key)
        {
            if (data == null || !data.TryGetValue(key, out object rows) || rows == null)
            {
                return new List<object>();
            }
            if (rows is JArray array)
            {
                return array.ToObject<List<System.Dynamic.ExpandoObject>>().Cast<object>().ToList();
            }
            return ((IEnumerable)rows).Cast<object>().ToList();
        }
    }
}

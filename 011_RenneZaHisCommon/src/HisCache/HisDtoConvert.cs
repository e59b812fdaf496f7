using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RenneZa.His.Common.HisCache
{
    /// <summary>
    /// Turns service rows into the dynamic rows the local cache stores.
    /// </summary>
    public static class HisDtoConvert
    {
        /// <summary>
        /// Each row becomes an ExpandoObject (JSON objects, dictionaries and plain objects alike);
        /// null gives an empty list.
        /// </summary>
        public static List<object> convertDatas(IEnumerable rows)
        {
            var ret = new List<object>();
            if (rows == null) return ret;
            foreach (var row in rows)
            {
                if (row == null || row is ExpandoObject)
                {
                    ret.Add(row);
                    continue;
                }
                var json = row is JToken token ? token.ToString() : JsonConvert.SerializeObject(row);
                ret.Add(JsonConvert.DeserializeObject<ExpandoObject>(json));
            }
            return ret;
        }
    }
}

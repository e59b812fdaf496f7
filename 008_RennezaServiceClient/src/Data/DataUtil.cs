using System;
using System.Collections.Generic;
using System.Dynamic;
using Newtonsoft.Json;

namespace Renneza.Service.Client.Data
{
    public class DataUtil
    {

        /// <summary>
        /// Also counts empty or whitespace-only ToString results as null. The number 0 is not null
        /// because "0" has length 1.
        /// </summary>
        public static Boolean IsNull(Object obj)
        {
            return obj == null || obj.ToString().Trim().Length == 0;
        }

        /// <summary>
        /// The data as an ExpandoObject with the same fields (nested objects as ExpandoObject, arrays as
        /// List&lt;object&gt;, as Dynamics() builds rows): an ExpandoObject is given back as is, a string is
        /// read as JSON, anything else (JToken, dictionary, object) goes through its JSON form.
        /// </summary>
        public static dynamic ConvertToDynamic(Object data)
        {
            if (data == null || data is ExpandoObject)
            {
                return data;
            }
            string json = data as string ?? JsonConvert.SerializeObject(data);
            return JsonConvert.DeserializeObject<ExpandoObject>(json);
        }

        /// <summary>
        /// One-level copy: the entries are new, but reference-type values are shared with the
        /// source. Throws if from is not an IDictionary&lt;String, Object&gt;.
        /// </summary>
        public static Object DynamicClone(Object from)
        {
            IDictionary<String, Object> to = new ExpandoObject();
            foreach (var item in (IDictionary<String, Object>)from)
            {
                to.Add(item.Key, item.Value);
            }
            return to;
        }

        public static String ListToString<T>(List<T> list, string title, String keyField, String valueField)
        {
            // Note there is no space before NIL, unlike the separator used below.
            if (list == null || list.Count == 0)
                return title + "NIL";

            String result = title + " ";
            foreach (T value in list)
            {
                // Each item must be a string-keyed dictionary. A missing keyField or valueField
                // throws.
                var dyValue = (IDictionary<string, object>)(object)value;
                result += String.Format("{0}_`{1}`  ", dyValue[keyField], dyValue[valueField]);
            }

            return result;
        }



        /// <summary>
        /// The field's value of a row (a dictionary such as the rows of Dynamics(), or an object's public
        /// property) as text; a null item, a missing field or a null value give "".
        /// </summary>
        public static string GetItemValue(object item, string key)
        {
            object value = null;
            if (item is IDictionary<string, object> dict)
            {
                dict.TryGetValue(key, out value);
            }
            else if (item != null)
            {
                value = item.GetType().GetProperty(key)?.GetValue(item);
            }
            return value?.ToString() ?? "";
        }

        /// <summary>
        /// Returns "" when the key is missing or data is not a dictionary, and null when the stored
        /// value is null.
        /// </summary>
        public static string DynamicValueByKey(object data, string key)
        {
            string value = "";
            try
            {
                value = ((IDictionary<string, object>)data)[key]?.ToString();
            }
            catch (Exception)
            {
            }
            return value;
        }

    }
}

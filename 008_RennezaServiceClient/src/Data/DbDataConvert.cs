/*
 * Turns dictionary keys split by a separator (underscore by default) into PascalCase keys, keeping
 * their values. It can then map the result onto typed objects by serializing to JSON and
 * deserializing with Newtonsoft.Json. The list overloads convert each row the same way and
 * deserialize the whole list in one pass, so T's property names must match the converted keys.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renneza.Service.Client.Data
{
    public class DbDataConvert
    {

        /// <summary>
        /// 格式化数据库字段科学计算属性 user_code -->UserCode
        /// </summary>
        public static Dictionary<string, object> ParseCamelCase(IDictionary<string, object> data, char splitChar = '_')
        {

            Dictionary<string, object> result = new Dictionary<string, object>();
            var keys = data.Keys.ToArray();

            var key = "";
            // For example, "user_code" splits into "user" and "code" and becomes "UserCode",
            // "USER_ID" becomes "UserId", and "name" becomes "Name".
            foreach (string k in keys)
            {
                if (k.Contains(splitChar))
                {
                    foreach (var subK in k.Split(splitChar))
                    {
                        // A one-character part is uppercased, so "a_b" gives "AB". Empty parts, as
                        // from "__" or a leading separator, add nothing.
                        if (subK.Length > 1)
                        {
                            key = key + (subK[0].ToString() ?? "").ToUpper() + subK.Substring(1, subK.Length - 1).ToLower();
                        }
                        else
                        {
                            key = key + subK.ToUpper();
                        }
                    }

                }
                else
                {
                    if (k.Length > 1)
                    {
                        key = key + (k[0].ToString() ?? "").ToUpper() + k.Substring(1, k.Length - 1).ToLower();
                    }
                    else
                    {
                        key = k.ToUpper();
                    }
                }
                // A key made only of separators, such as "_", converts to "" and is dropped.
                // Source keys that convert to the same name, such as "user_code" and "USER_CODE",
                // overwrite one another, and the later one wins.
                if (!String.IsNullOrEmpty(key))
                {
                    result[key] = data[k];
                }
                // The key must be reset here, because the concatenations above build on whatever
                // key already holds.
                key = "";
            }
            return result;
        }


        public static T ParseCamelCase<T>(IDictionary<string, object> data, char splitChar = '_')
        {
            // A null dictionary gives default(T) rather than a serialized empty object.
            if (data == null)
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(ParseCamelCase(data, splitChar)));
        }

        /// <summary>
        /// The rows are copied into a List&lt;IDictionary&lt;string, object&gt;&gt; because
        /// List&lt;T&gt; is invariant and cannot be passed as that type directly.
        /// </summary>
        public static List<T> ParseCameCaseList<T>(List<Dictionary<string, object>> list, char splitChar = '_')
        {
            List<IDictionary<string, object>> sourceList = new List<IDictionary<string, object>>();
            foreach (Dictionary<string, object> item in list)
            {
                sourceList.Add(item);
            }
            return ParseCameCaseList<T>(sourceList, splitChar);
        }

        public static List<T> ParseCameCaseList<T>(List<IDictionary<string, object>> list, char splitChar = '_')
        {
            List<IDictionary<string, object>> convertList = new List<IDictionary<string, object>>();
            list.ForEach(p =>
            {
                convertList.Add(ParseCamelCase(p, splitChar));
            });
            // A null list throws at ForEach.
            return JsonConvert.DeserializeObject<List<T>>(JsonConvert.SerializeObject(convertList));
        }

    }
}

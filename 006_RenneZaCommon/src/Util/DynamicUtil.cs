/*
 * Helpers for inspecting and converting dynamic values. They check whether a named member exists,
 * read a member with a default, copy an object's public properties into a dictionary, and turn a
 * JSON array of objects into a list of ExpandoObjects whose values are strings. ExpandoObject
 * instances are handled through their IDictionary<string, object> view, and other objects are
 * handled through reflection.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Reflection;

namespace RenneZa.Common.Util
{
    public class DynamicUtil
    {
        /// <summary>
        /// 检测属性名是否存在指定的属性
        /// </summary>
        /// <param name="data"></param>
        /// <param name="propertyname"></param>
        /// <returns></returns>
        public static bool IsPropertyExist(dynamic data, string propertyname)
        {
            // ExpandoObject members are dictionary entries rather than CLR properties, so
            // reflection would not find them and the dictionary view is checked instead.
            if (data is ExpandoObject)
            {
                return ((IDictionary<string, object>)data).ContainsKey(propertyname);
            }

            // Other objects are checked by reflection for a public property with this exact,
            // case-sensitive name, so fields and the keys of a regular Dictionary are not found.
            return data.GetType().GetProperty(propertyname) != null;
        }

        /// <summary>
        /// 尝试获取动态类型中的某个指定key
        /// </summary>
        /// <param name="data"></param>
        /// <param name="key"></param>
        /// <param name="defVal"></param>
        /// <returns></returns>
        public static dynamic TryGetDynamicData(dynamic data, string key, dynamic defVal)
        {
            // A missing member returns the default for any kind of object, without throwing.
            if (!IsPropertyExist(data, key))
            {
                return defVal;
            }
            if (data is ExpandoObject)
            {
                IDictionary<string, object> dataDic = data;
                return dataDic[key];
            }
            else
            {
                // A member that exists on an object other than an ExpandoObject is not read, and
                // this path throws instead.
                throw new Exception("data类型不能转换到指定类型");
            }
        }

        /// <summary>
        /// 动态类型转换为字典
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static Dictionary<string, dynamic> DynamicToDictConverter(dynamic item)
        {
            // A Dictionary<,> is returned as the same instance, not a copy, and the dynamic
            // conversion to the return type is checked at run time.
            if (IsDictionary(item))
            {
                return item;
            }

            Dictionary<string, dynamic> dict = new Dictionary<string, dynamic>();

            //获取到对象的类型
            PropertyInfo[] infoArr = item.GetType().GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo info in infoArr)
            {
                //将值动态的赋值给字典
                dict.Add(info.Name, info.GetValue(item, null));
            }

            return dict;
        }

        /// <summary>
        /// 判断对象是否为Dictionary
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static bool IsDictionary(object o)
        {
            if (o == null)
            {
                return false;
            }
            // The generic-definition check narrows the match to Dictionary<,> itself, so for
            // example a SortedDictionary<,> returns false.
            return (o is IDictionary &&
                    o.GetType().IsGenericType &&
                    o.GetType().GetGenericTypeDefinition().IsAssignableFrom(typeof(Dictionary<,>)));
        }

        /// <summary>
        /// 解析Json对象数组到List
        /// </summary>
        /// <param name="arrObject"></param>
        /// <returns></returns>
        public static List<dynamic> ParseJsonArray(dynamic arrObject)
        {
            // Anything other than a JArray, including null, returns null rather than an empty
            // list.
            JArray jArray = arrObject as JArray;
            if (null == jArray)
            {
                return null;
            }
            List<dynamic> dataList = new List<dynamic>();
            IDictionary<string, dynamic> dict = null;
            JObject jObject = null;

            foreach (var item in jArray)
            {
                // Elements that are not objects, such as numbers or nested arrays, are skipped, so
                // the list can be shorter than the array.
                jObject = item as JObject;
                if (null != jObject)
                {
                    dict = new ExpandoObject();
                    foreach (var prop in jObject)
                    {
                        // Scalars become strings, for example 5 becomes "5", while nested objects
                        // and arrays are kept as compact JSON text such as {"a":1}.
                        dict.Add(prop.Key, prop.Value is JValue ? prop.Value.Value<string>() : prop.Value.ToString(Formatting.None));
                    }
                    dataList.Add(dict);
                }
            }
            return dataList;
        }
    }

}

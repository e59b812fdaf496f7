/*
 * Carries the state of one validation step: the current row, its index in the full list, the field
 * rule being applied and a link to the enclosing context. TryGetValue reads a field of the current
 * row through GetFieldValue and coerces it to the type named by a string, first accepting a value
 * already of that runtime type and then parsing its text; an unknown type name or a failed
 * conversion returns false with result left null.
 */
namespace BribeFen.TValidate
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using BribeFen.Utils;

    /// <summary>
    /// 执行校验规则时的上下文。
    /// </summary>
    /// <typeparam name="T">数据行的类型。</typeparam>
    public class TRuleContext<T> where T : IDictionary<string, object>
    {
        /// <summary>
        /// 构造函数。
        /// </summary>
        public TRuleContext()
        {
        }

        /// <summary>
        /// 当前数据在列表中的序号。
        /// </summary>
        public int DataIndex { get; set; }

        /// <summary>
        /// 当前校验的数据。
        /// </summary>
        public T Data { get; set; }

        /// <summary>
        /// 全部待校验的数据。
        /// </summary>
        public List<T> DataList { get; set; }

        /// <summary>
        /// 当前执行的字段规则。
        /// </summary>
        public TFieldRule FieldRule { get; set; }

        /// <summary>
        /// 上一级的上下文。
        /// </summary>
        public TRuleContext<T> PreContext { get; set; }

        /// <summary>
        /// 取当前数据中指定字段的值，字段不存在时返回 null。
        /// </summary>
        /// <param name="fieldPath"></param>
        /// <returns></returns>
        public object GetFieldValue(string fieldPath)
        {
            object value = null;
            // Data must be set before calling; a missing key yields null, so callers cannot tell
            // an absent field from one stored as null.
            if (this.Data.ContainsKey(fieldPath))
            {
                value = this.Data[fieldPath];
            }

            return value;
        }

        /// <summary>
        /// 按指定的字段类型取当前数据中字段的值，无法转换时返回 false。
        /// </summary>
        /// <param name="fieldPath"></param>
        /// <param name="fieldType"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool TryGetValue(string fieldPath, string fieldType, out object result)
        {
            result = null;
            object value = this.GetFieldValue(fieldPath);

            switch (fieldType)
            {
                case "string":
                    // The string case always succeeds, even for a missing field, which gives null;
                    // any other value becomes its ToString() text, e.g. the int 12 becomes "12".
                    result = value?.ToString();
                    return true;

                case "date":
                case "datetime":
                    if (value is DateTime)
                    {
                        result = value;
                        return true;
                    }

                    DateTime dateTime;
                    // A missing field hands TryParse a null string, which fails, so it falls
                    // through to false. Parsing uses the current culture.
                    if (DateTime.TryParse(value?.ToString(), out dateTime))
                    {
                        result = dateTime;
                        return true;
                    }

                    // Reached only when the text did not parse as a date; a long value is then
                    // passed to TDateTimeUtil.ParseJavaTimeMillis.
                    if (value is long)
                    {
                        result = TDateTimeUtil.ParseJavaTimeMillis((long)value);
                        return true;
                    }

                    return false;

                case "int":
                    // An int is kept as is; other values go through their text, so the long 5 or
                    // the string "5" give 5, while the decimal 5.0 or a long above int range give
                    // false.
                    if (value is int)
                    {
                        result = value;
                        return true;
                    }

                    int intValue;
                    if (int.TryParse(value?.ToString(), out intValue))
                    {
                        result = intValue;
                        return true;
                    }

                    return false;

                case "long":
                    if (value is long)
                    {
                        result = value;
                        return true;
                    }

                    long longValue;
                    if (long.TryParse(value?.ToString(), out longValue))
                    {
                        result = longValue;
                        return true;
                    }

                    return false;

                case "decimal":
                    if (value is decimal)
                    {
                        result = value;
                        return true;
                    }

                    decimal decimalValue;
                    if (decimal.TryParse(value?.ToString(), out decimalValue))
                    {
                        result = decimalValue;
                        return true;
                    }

                    return false;

                case "bool":
                    // bool.TryParse accepts "True" or "false" in any letter case, but not "1" or
                    // "yes".
                    if (value is bool)
                    {
                        result = value;
                        return true;
                    }

                    bool boolValue;
                    if (bool.TryParse(value?.ToString(), out boolValue))
                    {
                        result = boolValue;
                        return true;
                    }

                    return false;

                case "array":
                    // A JArray, as Json.NET produces for an array inside a dictionary with object
                    // values, is converted directly into a list of dictionaries.
                    JArray array = value as JArray;
                    if (array != null)
                    {
                        result = array.ToObject<List<IDictionary<string, object>>>();
                        return true;
                    }

                    if (value == null)
                    {
                        return false;
                    }

                    // A string is taken as JSON text and anything else is serialized first, so the
                    // string "[{\"a\":1}]" and an in-memory list both reach the same parse.
                    string json = value as string ?? JsonConvert.SerializeObject(value);
                    JToken token;
                    try
                    {
                        token = JsonConvert.DeserializeObject<JToken>(json);
                    }
                    catch (JsonReaderException)
                    {
                        return false;
                    }

                    // Only an array token is accepted; an object or a number gives false. The text
                    // is then deserialized a second time into the target list type.
                    if (token != null && token.Type == JTokenType.Array)
                    {
                        result = JsonConvert.DeserializeObject<List<IDictionary<string, object>>>(json);
                        return true;
                    }

                    return false;

                default:
                    return false;
            }
        }
    }
}

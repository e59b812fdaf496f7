/*
 * Describes one field of a relational data table part: its code, display name, type tag, length,
 * precision, nullability, formatting and mapping settings. The type tag is one of the string
 * constants declared here. IsTypeOf compares that tag with a given one. FValueOf uses the tag to
 * turn a raw stored value into the form the field uses. Only map_object values are converted;
 * every other type passes through as is.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BribeFen.TDataDriver
{
    /// 关系数据表部件字段定义
    public class DataNodeField : DriverObject
    {
        /// 字符串
        public const string DATA_FIELD_TYPE_STRING = "string";
        /// 浮点数
        public const string DATA_FIELD_TYPE_DOUBLE = "double";
        /// 整数
        public const string DATA_FIELD_TYPE_INT = "int";
        /// 长整数
        public const string DATA_FIELD_TYPE_LONG = "long";
        /// 日期
        public const string DATA_FIELD_TYPE_DATE = "date";
        /// 日期时间
        public const string DATA_FIELD_TYPE_DATETIME = "datetime";
        /// 对象
        public const string DATA_FIELD_TYPE_OBJECT = "object";
        /// 键值对对象
        public const string DATA_FIELD_TYPE_MAP_OBJECT = "map_object";
        /// 布尔值
        public const string DATA_FIELD_TYPE_BOOL = "bool";
        /// 数组
        public const string DATA_FIELD_TYPE_ARRAY = "array";

        /// 顺序
        public string Index { get; set; }
        /// 编码
        public string Code { get; set; }
        /// 名称
        public string Name { get; set; }
        /// 类型
        public string Type { get; set; }
        /// 字段长度
        public int Length { get; set; }
        /// 是否可以为空
        public bool IsNullable { get; set; }
        /// 是否只读
        public bool IsReadonly { get; set; }
        /// 备注
        public string Remark { get; set; }
        /// 数据映射
        public string Mapping { get; set; }
        /// 默认值
        public object DefaultValue { get; set; }
        /// 格式样式
        public string Format { get; set; }
        /// 宽度
        public double Width { get; set; }

        public string DictId { get; set; }
        /// 小数点后的位数
        public int Precision { get; set; }
        /// 国标代码编码
        public string GbCode { get; set; }
        /// 国标格式编码 用来标记日期时间值显示格式
        public string GbFormat { get; set; }

        public void Init()
        {
            
        }

        public bool IsTypeOf(string type)
        {
            // The static string.Equals is case-sensitive and ordinal, so "Int" does not match
            // "int", while two null tags count as equal.
            return string.Equals(type, this.Type);
        }

        public object FValueOf(object value)
        {
            // The literal "map_object" below holds the same text as DATA_FIELD_TYPE_MAP_OBJECT, so
            // the two must be kept alike.
            switch (this.Type)
            {
                case "map_object":
                    try
                    {
                        if (value == null)
                        {
                            return new Dictionary<string, string>();
                        }
                        else
                        {
                            // The value's text is parsed as a JSON object with string values, e.g.
                            // {"a":"1"} gives a map with key a and value "1".
                            return JsonConvert.DeserializeObject<Dictionary<string, string>>(value.ToString());
                        }
                    }
                    catch (Exception exception)
                    {
                        // Parse errors are not thrown to the caller: the message goes to the
                        // console and an empty map comes back, the same result as for a null
                        // value.
                        Console.WriteLine(exception.Message);
                        return new Dictionary<string, string>();
                    }
                default:
                    return value;
            }
        }
    }
}

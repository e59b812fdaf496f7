/*
 * Holds one code dictionary entry on top of DictionaryModel. A type code and type name group the
 * entries, and each entry pairs a code value with its description plus two lookup codes. Every
 * property reads and writes through the base class under its own nameof key, and is serialized by
 * Json.NET under that same name.
 */
using System;

using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class YbDict:DictionaryModel
    {
        /// <summary>
        /// Id
        /// </summary>
        [JsonProperty]
        public string Id
        {
            get { return GetString(nameof(Id)); }
            set { SetValue(value, nameof(Id)); }
        }
        /// <summary>
        /// 字典类型编码
        /// </summary>
        [JsonProperty]
        public string TypeCode
        {
            get { return GetString(nameof(TypeCode)); }
            set { SetValue(value, nameof(TypeCode)); }
        }
        /// <summary>
        /// 类型的字典说明
        /// </summary>
        [JsonProperty]
        public string TypeName
        {
            get { return GetString(nameof(TypeName)); }
            set { SetValue(value, nameof(TypeName)); }
        }
        /// <summary>
        /// 对应Value或者Code-如值1 .代码1
        /// </summary>
        [JsonProperty]
        public string CodeValue
        {
            get { return GetString(nameof(CodeValue)); }
            set { SetValue(value, nameof(CodeValue)); }
        }
        /// <summary>
        /// 值的字典说明 .代码1说明
        /// </summary>
        [JsonProperty]
        public string CodeName
        {
            get { return GetString(nameof(CodeName)); }
            set { SetValue(value, nameof(CodeName)); }
        }
        /// <summary>
        /// 五笔码
        /// </summary>
        [JsonProperty]
        public string WbCode
        {
            get { return GetString(nameof(WbCode)); }
            set { SetValue(value, nameof(WbCode)); }
        }
        /// <summary>
        /// 拼音码
        /// </summary>
        [JsonProperty]
        public string PyCode
        {
            get { return GetString(nameof(PyCode)); }
            set { SetValue(value, nameof(PyCode)); }
        }
        /// <summary>
        /// 记录时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RecDate
        {
            // GetValue returns an object that is cast to DateTime?. A stored null gives null and a
            // boxed DateTime unboxes, but any other stored type throws InvalidCastException when
            // the property is read.
            get { return (DateTime?)GetValue(nameof(RecDate)); }
            // This is the only property with a converter attribute. Its JSON reading and writing
            // go through JavaDateTimeConvert instead of Json.NET's built-in date handling.
            set { SetValue(value, nameof(RecDate)); }
        }
        /// <summary>
        /// 医疗类别
        /// </summary>
        [JsonProperty]
        public string YlType {
            get { return GetString(nameof(YlType)); }
            set { SetValue(value, nameof(YlType)); }
        }
    }
}

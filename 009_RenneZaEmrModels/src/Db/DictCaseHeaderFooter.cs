/*
 * Holds one page header or footer record, with every property reading and writing its value in the
 * inherited DictionaryModel store under the property's own name through GetString, GetLong,
 * GetBool, GetDateTime, GetValue and SetValue. Each property is marked for Newtonsoft.Json
 * serialization. The three flags and UpdateTime go through the JavaBoolConvert and
 * JavaDateTimeConvert converter types. Content keeps the body as Base64 text, and GetContent turns
 * it back into readable text. The nullable casts on Content and UserId assume the stored object is
 * already a string or a long.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// 病历页眉页脚
    /// </summary>
    public class DictCaseHeaderFooter : DictionaryModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty]
        public long Id { get => GetLong("Id"); set => SetValue(value, "Id"); }

        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty]
        public string Name { get => GetString("Name"); set => SetValue(value, "Name"); }
        /// <summary>
        /// 内容资源
        /// </summary>
        [JsonProperty]
        public string Content { get => (string)GetValue("Content"); set => SetValue(value,"Content"); }
        /// <summary>
        /// 输入码
        /// </summary>
        [JsonProperty]
        public string PyCode { get => GetString("PyCode"); set => SetValue(value, "PyCode"); }
        /// <summary>
        /// 五笔码
        /// </summary>
        [JsonProperty]
        public string WbCode { get => GetString("WbCode"); set => SetValue(value, "WbCode"); }

        /// <summary>
        /// 是否页眉
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool IsHeader { get => GetBool("IsHeader"); set => SetValue(value, "IsHeader"); }
        /// <summary>
        /// 是否页脚
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsFooter { get => GetBool("IsFooter"); set => SetValue(value, "IsFooter"); }
        /// <summary>
        /// 是否可用
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsEnable { get => GetBool("IsEnable"); set => SetValue(value, "IsEnable"); }
        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty]
        public string Remark { get => GetString("Remark"); set => SetValue(value, "Remark"); }
        /// <summary>
        /// 用户
        /// </summary>
        [JsonProperty]
        public long? UserId { get => (long?)GetValue("UserId"); set => SetValue(value, "UserId"); }
        /// <summary>
        /// 更新时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public System.DateTime UpdateTime { get => GetDateTime("UpdateTime"); set => SetValue(value, "UpdateTime"); }

        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospCode { get => GetString("HospCode"); set => SetValue(value, "HospCode"); }
        /// <summary>
        /// 页面展现格式
        /// </summary>
        [JsonProperty]
        public string PageFormat { get => GetString("PageFormat"); set => SetValue(value, "PageFormat"); }

        /// <summary>
        /// 获取解码后的内容
        /// </summary>
        /// <returns></returns>
        public string GetContent()
        {
            // A null or empty Content yields "" without decoding, so a record with no body gives
            // an empty string rather than an exception. Otherwise the Base64 text is decoded to
            // bytes, which are read as UTF-8. For example, "aGk=" becomes the bytes 0x68 0x69 and
            // then "hi". Content that is not valid Base64 makes Convert.FromBase64String throw a
            // FormatException, which this method lets pass to the caller.
            if (string.IsNullOrEmpty(Content)) return "";
            else return System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(Content));
        }
    }
}

/*
 * Holds one document template's content and page setup for JSON exchange. Each property reads and
 * writes through the DictionaryModel getters and SetValue, keyed by the property's own name, and
 * the flag properties pass through JavaBoolConvert when serialized. GetContent is the one computed
 * step: it turns the stored Base64 Content back into text.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.DocView.Models
{
    /// <summary>
    /// HeaderId, FooterId and IsZip cast GetValue straight to a nullable type, so a stored null
    /// stays null instead of turning into 0 or false as the non-nullable getters might.
    /// </summary>
    public  class DictDocTmplContent : DictionaryModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty]
        public long Id { get => GetLong(nameof(Id)); set => SetValue(value, nameof(Id)); }
        /// <summary>
        /// DOCX文档Base64
        /// </summary>
        [JsonProperty]
        public string Content { get => GetString(nameof(Content)); set => SetValue(value, nameof(Content)); }
        /// <summary>
        /// 是否系统初始纸张
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsDefaultPaper { get => GetBool(nameof(IsDefaultPaper)); set => SetValue(value, nameof(IsDefaultPaper)); }
        /// <summary>
        /// 纸张代码
        /// </summary>
        [JsonProperty]
        public string PaperCode { get => GetString(nameof(PaperCode)); set => SetValue(value, nameof(PaperCode)); }
        /// <summary>
        /// 纸张方向
        ///1-纵向
        ///2-横向
        /// </summary>
        [JsonProperty]
        public int Orientation { get => GetInt(nameof(Orientation)); set => SetValue(value, nameof(Orientation)); }
        /// <summary>
        /// 左边距
        /// </summary>
        [JsonProperty]
        public int Left { get => GetInt(nameof(Left)); set => SetValue(value, nameof(Left)); }
        /// <summary>
        /// 下边距
        /// </summary>
        [JsonProperty]
        public int Bottom { get => GetInt(nameof(Bottom)); set => SetValue(value, nameof(Bottom)); }
        /// <summary>
        /// 上边距
        /// </summary>
        [JsonProperty]
        public int Top { get => GetInt(nameof(Top)); set => SetValue(value, nameof(Top)); }
        /// <summary>
        /// 右边距
        /// </summary>
        [JsonProperty]
        public int Right { get => GetInt(nameof(Right)); set => SetValue(value, nameof(Right)); }
        /// <summary>
        /// 页眉对齐边缘
        /// </summary>
        [JsonProperty]
        public int MarginHeader { get => GetInt(nameof(MarginHeader)); set => SetValue(value, nameof(MarginHeader)); }
        /// <summary>
        /// 页脚对齐边缘
        /// </summary>
        [JsonProperty]
        public int MarginFooter { get => GetInt(nameof(MarginFooter)); set => SetValue(value, nameof(MarginFooter)); }
        /// <summary>
        /// 页眉模板ID
        /// </summary>
        [JsonProperty]
        public long? HeaderId { get => (long?)GetValue(nameof(HeaderId)); set => SetValue(value, nameof(HeaderId)); }
        /// <summary>
        /// 页脚模板ID
        /// </summary>
        [JsonProperty]
        public long? FooterId { get => (long?)GetValue(nameof(FooterId)); set => SetValue(value, nameof(FooterId)); }
        /// <summary>
        /// 院区代码
        /// </summary>
        [JsonProperty]
        public string HospCode { get => GetString(nameof(HospCode)); set => SetValue(value, nameof(HospCode)); }
        /// <summary>
        /// 是否压缩数据
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsZip { get => (bool?)GetValue(nameof(IsZip)); set => SetValue(value, nameof(IsZip)); }
        /// <summary>
        /// 在线文档ID
        /// </summary>
        [JsonProperty]
        public string FileId { get => GetString(nameof(FileId)); set => SetValue(value, nameof(FileId)); }
        /// <summary>
        /// Decodes Content in two steps, Base64 to bytes and then bytes to a UTF-8 string, giving
        /// text that callers can use directly.
        /// </summary>
        public string GetContent()
        {
            // Covers both null and empty input, so neither reaches FromBase64String and the caller
            // gets an empty string instead of an exception.
            if (string.IsNullOrEmpty(Content))
            {
                return "";
            }
            // Convert.FromBase64String throws FormatException when Content is not valid Base64.
            // For example, "aGk=" decodes to the bytes 0x68 0x69, which read as UTF-8 give "hi".
            return Encoding.UTF8.GetString(Convert.FromBase64String(Content));
        }
    }
}

/*
 * Holds one stored template body together with its page layout: paper code, orientation, the four
 * margins, header and footer offsets, and optional header and footer document ids. Every property
 * reads and writes through the DictionaryModel base, keyed by its own property name.
 * Newtonsoft.Json serializes the properties marked JsonProperty, and the boolean flags pass
 * through JavaBoolConvert. Content carries the body as Base64 text, and GetContent turns it back
 * into a readable string.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Db
{
    /// <summary>
    /// HeaderId, FooterId and IsZip are nullable and are read by casting GetValue, so an unset
    /// value comes back as null. The other value-typed properties go through the typed getters.
    /// </summary>
    public class DictCaseTmplContent : DictionaryModel
    {
        /// <summary>
        /// 自增ID
        /// </summary>
        [JsonProperty]
        public long Id { get => GetLong(nameof(Id)); set => SetValue(value, nameof(Id)); }

        /// <summary>
        /// 文档模板内容（压缩编码）
        /// </summary>
        [JsonProperty]
        public string Content { get => GetString(nameof(Content)); set => SetValue(value, nameof(Content)); }

        /// <summary>
        /// 是否默认
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool IsDefaultPaper { get => GetBool(nameof(IsDefaultPaper)); set => SetValue(value, nameof(IsDefaultPaper)); }

        /// <summary>
        /// 文档纸张代码
        /// </summary>
        [JsonProperty]
        public string PaperCode { get => GetString(nameof(PaperCode)); set => SetValue(value, nameof(PaperCode)); }

        /// <summary>
        /// 页面方向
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
        /// 页眉边距
        /// </summary>
        [JsonProperty]
        public int MarginHeader { get => GetInt(nameof(MarginHeader)); set => SetValue(value, nameof(MarginHeader)); }

        /// <summary>
        /// 页脚边距
        /// </summary>
        [JsonProperty]
        public int MarginFooter { get => GetInt(nameof(MarginFooter)); set => SetValue(value, nameof(MarginFooter)); }

        /// <summary>
        /// 页眉文档ID
        /// </summary>
        [JsonProperty]
        public long? HeaderId { get => (long?)GetValue(nameof(HeaderId)); set => SetValue(value, nameof(HeaderId)); }

        /// <summary>
        /// 页脚文档ID
        /// </summary>
        [JsonProperty]
        public long? FooterId { get => (long?)GetValue(nameof(FooterId)); set => SetValue(value, nameof(FooterId)); }

        /// <summary>
        /// 医院代码
        /// </summary>
        [JsonProperty]
        public string HospCode { get => GetString(nameof(HospCode)); set => SetValue(value, nameof(HospCode)); }

        /// <summary>
        /// 是否压缩
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsZip { get => (bool?)GetValue(nameof(IsZip)); set => SetValue(value, nameof(IsZip)); }

        /// <summary>
        /// his系统文件ID
        /// </summary>
        [JsonProperty]
        public string FileId { get => GetString(nameof(FileId)); set => SetValue(value, nameof(FileId)); }

        /// <summary>
        /// 获取Base64解码后的模板内容
        /// </summary>
        /// <returns></returns>
        public string GetContent()
        {
            // A null or empty Content returns an empty string here. This keeps null away from
            // Convert.FromBase64String, which would throw on it.
            if (string.IsNullOrEmpty(Content))
            {
                return "";
            }
            // Base64 is decoded to bytes and the bytes are read as UTF-8; for example "5L2g" gives
            // bytes E4 BD A0, which is "你". Content that is not valid Base64 throws a
            // FormatException here.
            return Encoding.UTF8.GetString(Convert.FromBase64String(Content));
        }
    }
}

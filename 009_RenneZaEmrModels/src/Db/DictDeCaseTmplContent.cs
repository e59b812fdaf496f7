/*
 * Holds a template content row on the DictionaryModel key store and adds one helper that turns the
 * stored Content into readable text. Content is held as base64, and GetContent decodes it to bytes
 * and then reads those bytes as UTF-8.
 */
using Newtonsoft.Json;
using System;

using System.Text;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Models.Db
{
    public partial class DictDeCaseTmplContent : DictionaryModel
    {
        [JsonProperty]
        public long Id
        {
            get { return base.GetLong(DictionaryModel.ID); }
            set
            {
                SetValue(value, DictionaryModel.ID);
            }
        }
        [JsonProperty]
        public string PyCode
        {
            get { return base.GetString(DictionaryModel.PYCODE); }
            set
            {
                SetValue(value, DictionaryModel.PYCODE);
            }
        }
        [JsonProperty]
        public string WbCode
        {
            get { return base.GetString(DictionaryModel.WBCODE); }
            set
            {
                SetValue(value, DictionaryModel.WBCODE);
            }
        }
        [JsonProperty]
        public string Name
        {
            get { return base.GetString(DictionaryModel.NAME); }
            set
            {
                SetValue(value, DictionaryModel.NAME);
            }
        }
        [JsonProperty]
        public string Content
        {
            get { return base.GetString(DictDeCaseTmplContent.CONTENT); }
            set
            {
                SetValue(value, DictDeCaseTmplContent.CONTENT);
            }
        }

        /// <summary>
        /// 获取内容
        /// </summary>
        /// <returns></returns>
        public string GetContent()
        {
            // Null or empty Content returns an empty string, so callers never get null and
            // Convert.FromBase64String is never called with null.
            if (string.IsNullOrEmpty(Content))
            {
                return string.Empty;
            }
            // Base64 is decoded first, then UTF-8. For example, Content "YWJj" decodes to bytes
            // 0x61 0x62 0x63 and returns "abc". Text that is not valid base64 makes
            // FromBase64String throw FormatException.
            return Encoding.UTF8.GetString(Convert.FromBase64String(Content));
        }
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsZip
        {
            // The nullable cast of the raw value lets a null stored flag read back as null instead
            // of false.
            get { return (bool?)GetValue(DictDeCaseTmplContent.IS_ZIP); }
            set
            {
                SetValue(value, DictDeCaseTmplContent.IS_ZIP);
            }
        }
        [JsonProperty]
        public string FileId
        {
            get { return base.GetString(DictDeCaseTmplContent.FILE_ID); }
            set
            {
                SetValue(value, DictDeCaseTmplContent.FILE_ID);
            }
        }
    }
}

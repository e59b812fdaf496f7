/*
 * Carries the body of one document history entry with its status, compression flag and file ID,
 * using the same key-per-property storage in the inherited DictionaryModel as the other document
 * models. Content holds Base64 text, and GetContent turns it back into a readable string.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.DocView.Models
{
    public class DocHistoryContent : DictionaryModel
    {

        [JsonProperty]
        public long PatientId
        {
            get { return GetLong("patientId"); }
            set { SetValue(value, "patientId"); }
        }

        [JsonProperty]
        public int DocId
        {
            get { return GetInt("docId"); }
            set { SetValue(value, "docId"); }
        }

        [JsonProperty]
        public int HistoryId
        {
            get { return GetInt("historyId"); }
            set { SetValue(value, "historyId"); }
        }

        [JsonProperty]
        public string Content
        {
            get { return GetString("content"); }
            set { SetValue(value, "content"); }
        }

        [JsonProperty]
        public string HospCode
        {
            get { return GetString("hospCode"); }
            set { SetValue(value, "hospCode"); }
        }


        /// <summary>
        /// 0代表文档已作废删除，1代表文档有效
        /// </summary>
        [JsonProperty]
        public int? Status
        {
            get { return (int?)GetValue("status"); }
            set { SetValue(value, "status"); }
        }

        /// <summary>
        /// 是否压缩
        /// </summary>
        [JsonConverter(typeof(JavaBoolConvert))]
        [JsonProperty]
        public bool? IsZip
        {
            get { return (bool?)GetValue("isZip"); }
            set { SetValue(value, "isZip"); }
        }

        /// <summary>
        /// 文件ID
        /// </summary>
        [JsonProperty]
        public string FileId
        {
            get { return GetString("fileid"); }
            set { SetValue(value, "fileid"); }
        }


        /// <summary>
        /// 获取历史病历内容
        /// </summary>
        /// <returns></returns>
        public string GetContent()
        {
            // Null or empty Content returns an empty string here instead of reaching the decoder.
            if (string.IsNullOrEmpty(Content))
                return "";
            // Decodes Base64 to bytes and those bytes as UTF-8; for example "aGk=" gives bytes
            // 0x68 0x69 and returns "hi". Text that is not valid Base64 makes
            // Convert.FromBase64String throw FormatException.
            return Encoding.UTF8.GetString(Convert.FromBase64String(Content));
        }
    }
}

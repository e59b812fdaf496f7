/*
 * Describes one saved history entry of a document, identified by patient, document and history
 * number, together with who saved it, when, and how. Each property reads and writes a fixed key in
 * the dictionary held by the inherited DictionaryModel, and JSON handling of OpDate goes through
 * JavaDateTimeConvert instead of the default DateTime format.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.DocView.Models
{
    public class DocHistory : DictionaryModel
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

        /// <summary>
        /// 0手动保存生成，1自动保存
        /// </summary>
        [JsonProperty]
        public int Type
        {
            get { return GetInt("type"); }
            set { SetValue(value, "type"); }
        }

        [JsonConverter(typeof(JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime OpDate
        {
            get { return GetDateTime("opDate"); }
            set { SetValue(value, "opDate"); }
        }

        [JsonProperty]
        public long UserId
        {
            get { return GetLong("userId"); }
            set { SetValue(value, "userId"); }
        }

        [JsonProperty]
        public string UserName
        {
            get { return GetString("userName"); }
            set { SetValue(value, "userName"); }
        }

        [JsonProperty]
        public string HospCode
        {
            get { return GetString("hospCode"); }
            set { SetValue(value, "hospCode"); }
        }

        [JsonProperty]
        public int? Status
        {
            // The (int?) unboxing works only for a stored boxed int or null; a value boxed as
            // another numeric type, such as long, throws InvalidCastException.
            get { return (int?)GetValue("status"); }
            set { SetValue(value, "status"); }
        }
    }
}

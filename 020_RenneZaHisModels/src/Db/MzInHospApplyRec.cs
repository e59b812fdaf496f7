/*
 * Holds one application record as key-value pairs: each property reads and writes its value under
 * an upper-case column key, and Newtonsoft.Json serializes the marked properties.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    public class MzInHospApplyRec : DictionaryModel
    {

        [JsonProperty]
        public long FlowNo { get { return GetLong("FLOW_NO"); } set { SetValue(value, "FLOW_NO"); } }

        [JsonProperty]
        public string HospitalCode { get { return GetString("HOSPITAL_CODE"); } set { SetValue(value, "HOSPITAL_CODE"); } }

        [JsonProperty]
        public string InHospWay { get { return GetString("IN_HOSP_WAY"); } set { SetValue(value, "IN_HOSP_WAY"); } }

        [JsonProperty]
        public string Enjoin { get { return GetString("ENJOIN"); } set { SetValue(value, "ENJOIN"); } }

        /// <summary>
        /// The unboxing cast needs the stored DEPOSIT value to be a boxed decimal or null; any
        /// other boxed type, such as a double, throws InvalidCastException.
        /// </summary>
        [JsonProperty]
        public decimal? Deposit { get { return (decimal?)GetValue("DEPOSIT"); } set { SetValue(value, "DEPOSIT"); } }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? RecDate { get { return (DateTime?)GetValue("REC_DATE"); } set { SetValue(value, "REC_DATE"); } }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? ApplyTime { get { return (DateTime?)GetValue("APPLY_TIME"); } set { SetValue(value, "APPLY_TIME"); } }

    }
}

/*
 * Records one upload event for a hospital's flow number, with its date and upload type kept under
 * named keys in the DictionaryModel base.
 */
using Newtonsoft.Json;
using System;

namespace RenneZa.His.Models.Db
{
    public class ThirdMzCaseUploadRec : RenneZa.Common.Model.DictionaryModel
    {
        [JsonProperty]
        public string HospitalCode { get=>GetString("HospitalCode"); set=>SetValue(value, "HospitalCode"); }
        [JsonProperty]
        public long FlowNo { get=>GetLong("FlowNo"); set=>SetValue(value, "FlowNo"); }
        [JsonConverter(typeof(RenneZa.Common.Converter.JavaDateTimeConvert))]
        [JsonProperty]
        public DateTime? RecDate { get=>(DateTime?)GetValue("RecDate"); set=>SetValue(value, "RecDate"); }
        /// <summary>
        /// The getter unboxes directly, so the stored value must be a boxed int or null.
        /// </summary>
        [JsonProperty]
        public int? UploadType { get=>(int?)GetValue("UploadType"); set=>SetValue(value, "UploadType"); }
    }
}

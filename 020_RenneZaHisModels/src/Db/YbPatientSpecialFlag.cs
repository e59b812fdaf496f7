using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 住院病人医保特殊标识: one special flag of an inpatient reported to the insurer, with its detail id once uploaded. Each value is kept under the property's own name.
    /// </summary>
    public class YbPatientSpecialFlag : DictionaryModel
    {
        [JsonProperty]
        public string Id { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string HospCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string PatientCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string MdtrtId { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string IptPsnSpFlagType { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string IptPsnSpFlag { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string IptPsnSpFlagDetlId { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? UploadDate { get => GetValue<DateTime?>(); set => SetValue(value); }

        [JsonProperty]
        public string UserId { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string UserName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Remark { get => GetString(); set => SetValue(value); }
    }
}

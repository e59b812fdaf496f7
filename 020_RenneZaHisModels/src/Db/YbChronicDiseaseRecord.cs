using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 医保门诊慢特病备案记录: one registration of a patient's chronic or special outpatient disease with the insurer. Each value is kept under the property's own name.
    /// </summary>
    public class YbChronicDiseaseRecord : DictionaryModel
    {
        [JsonProperty]
        public string Addr { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? BegnDate { get => GetValue<DateTime?>(); set => SetValue(value); }

        [JsonProperty]
        public string DiagnosisDrCodg { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string DiagnosisDrName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? EndDate { get => GetValue<DateTime?>(); set => SetValue(value); }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? HospIdeDate { get => GetValue<DateTime?>(); set => SetValue(value); }

        [JsonProperty]
        public string HospitalCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string IdeFixmedinsName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string IdeFixmedinsNo { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string InsuOptins { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string InsuType { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Name { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string OpspDiseCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string OpspDiseName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string PsnNo { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string ResultCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Tel { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string YlType { get => GetString(); set => SetValue(value); }
    }
}

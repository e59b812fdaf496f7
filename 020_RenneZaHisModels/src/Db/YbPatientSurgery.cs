using System;
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 医保结算清单手术信息: one surgery of an inpatient for the insurance settlement list (type 1 main, 2 other; operator, anaesthesia and times). Each value is kept under the property's own name.
    /// </summary>
    public class YbPatientSurgery : DictionaryModel
    {
        [JsonProperty]
        public long Id { get => GetLong(); set => SetValue(value); }

        [JsonProperty]
        public string RegisterId { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string OprnOprtType { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string OprnOprtCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string OprnOprtName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Incl_healing_type { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Risk_level { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OprnOprtBegntime { get => GetValue<DateTime?>(); set => SetValue(value); }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? OprnOprtEndtime { get => GetValue<DateTime?>(); set => SetValue(value); }

        [JsonProperty]
        public long OperDrCode { get => GetLong(); set => SetValue(value); }

        [JsonProperty]
        public string OperDrName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string AnstWay { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public long? AnstDrCode { get => GetValue<long?>(); set => SetValue(value); }

        [JsonProperty]
        public string AnstDrName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? AnstBegntime { get => GetValue<DateTime?>(); set => SetValue(value); }

        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime? AnstEndtime { get => GetValue<DateTime?>(); set => SetValue(value); }
    }
}

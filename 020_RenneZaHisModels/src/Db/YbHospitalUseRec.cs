using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 医院启用的医保: one insurance type a hospital uses, with its parameter slots YbParams1..9. Each value is kept under the property's own name.
    /// </summary>
    public class YbHospitalUseRec : DictionaryModel
    {
        [JsonProperty]
        public long? OrderId { get => GetValue<long?>(); set => SetValue(value); }

        [JsonProperty]
        public string YlType { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public bool? IsRequestYb { get => GetValue<bool?>(); set => SetValue(value); }

        [JsonProperty]
        public string YbParams1 { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string YbParams2 { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string YbParams3 { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string YbParams4 { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string YbParams5 { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string YbParams6 { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string YbParams7 { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string YbParams8 { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string YbParams9 { get => GetString(); set => SetValue(value); }
    }
}

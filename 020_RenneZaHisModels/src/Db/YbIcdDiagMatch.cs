using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// ICD 与医保诊断对照: one match between an ICD code and the insurer's diagnosis code and name. Each value is kept under the property's own name.
    /// </summary>
    public class YbIcdDiagMatch : DictionaryModel
    {
        [JsonProperty]
        public string DiagnosisCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string DiagnosisName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string IcdCode { get => GetString(); set => SetValue(value); }
    }
}

using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 住院病人意外伤害备案: one accident-injury filing of an inpatient. Each value is kept under the property's own name.
    /// </summary>
    public class ZyPatientYwshba : DictionaryModel
    {
        [JsonProperty]
        public string DEINID { get => GetString(); set => SetValue(value); }
    }
}

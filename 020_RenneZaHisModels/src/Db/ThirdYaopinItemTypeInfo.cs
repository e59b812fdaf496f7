/*
 * A five-field record whose properties store strings in the dictionary inherited from
 * DictionaryModel. Each getter calls GetString and each setter calls SetValue with the same
 * upper-case key, such as DRUG_CODE, and JsonProperty exposes every property to Newtonsoft.Json.
 */
namespace RenneZa.His.Models.Db
{
    public class ThirdYaopinItemTypeInfo : Common.Model.DictionaryModel
    {
        [Newtonsoft.Json.JsonProperty]
        public string DrugCode { get => GetString("DRUG_CODE"); set => SetValue(value, "DRUG_CODE"); }
        [Newtonsoft.Json.JsonProperty]
        public string TypeCode { get => GetString("TYPE_CODE"); set => SetValue(value, "TYPE_CODE"); }
        [Newtonsoft.Json.JsonProperty]
        public string TypeName { get => GetString("TYPE_NAME"); set => SetValue(value, "TYPE_NAME"); }
        [Newtonsoft.Json.JsonProperty]
        public string Code { get => GetString("CODE"); set => SetValue(value, "CODE"); }
        [Newtonsoft.Json.JsonProperty]
        public string Name { get => GetString("NAME"); set => SetValue(value, "NAME"); }

    }
}

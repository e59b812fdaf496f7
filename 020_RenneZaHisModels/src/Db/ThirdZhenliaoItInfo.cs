/*
 * A five-field record stored in the dictionary inherited from DictionaryModel. It has the same
 * shape as ThirdYaopinItemTypeInfo, except that its first property, SCode, uses the key S_CODE.
 * Every property is a string accessor marked with JsonProperty.
 */
namespace RenneZa.His.Models.Db
{
    public class ThirdZhenliaoItInfo : Common.Model.DictionaryModel
    {
        [Newtonsoft.Json.JsonProperty]
        public string SCode { get => GetString("S_CODE"); set => SetValue(value, "S_CODE"); }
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

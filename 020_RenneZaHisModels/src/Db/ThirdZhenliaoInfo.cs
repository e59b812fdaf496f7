/*
 * A flat record of string values kept in the dictionary inherited from DictionaryModel. Each
 * property reads with GetString and writes with SetValue under one fixed upper-case key.
 * Newtonsoft.Json serializes the properties marked with JsonProperty, and UpdateDate also passes
 * through a custom converter. Because JsonProperty is given no name here, the JSON names are the
 * C# property names, while the dictionary keys come from the string literals. Changing either one
 * does not change the other.
 */
namespace RenneZa.His.Models.Db
{
    public class ThirdZhenliaoInfo : Common.Model.DictionaryModel
    {
        [Newtonsoft.Json.JsonProperty]
        public string Code { get => GetString("CODE"); set => SetValue(value, "CODE"); }
        [Newtonsoft.Json.JsonProperty]
        public string Name { get => GetString("NAME"); set => SetValue(value, "NAME"); }
        [Newtonsoft.Json.JsonProperty]
        public string Help { get => GetString("HELP"); set => SetValue(value, "HELP"); }
        [Newtonsoft.Json.JsonProperty]
        public string Unit { get => GetString("UNIT"); set => SetValue(value, "UNIT"); }
        /// <summary>
        /// The price properties are typed as strings. Nothing in this class parses them, so callers
        /// must convert them before doing arithmetic and must decide how to treat an empty or
        /// missing value.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string PriceWsy { get => GetString("PRICE_WSY"); set => SetValue(value, "PRICE_WSY"); }
        [Newtonsoft.Json.JsonProperty]
        public string PriceWss { get => GetString("PRICE_WSS"); set => SetValue(value, "PRICE_WSS"); }
        [Newtonsoft.Json.JsonProperty]
        public string PriceUncertain { get => GetString("PRICE_UNCERTAIN"); set => SetValue(value, "PRICE_UNCERTAIN"); }
        [Newtonsoft.Json.JsonProperty]
        public string PriceLevel1 { get => GetString("PRICE_LEVEL1"); set => SetValue(value, "PRICE_LEVEL1"); }
        [Newtonsoft.Json.JsonProperty]
        public string PriceLevel2 { get => GetString("PRICE_LEVEL2"); set => SetValue(value, "PRICE_LEVEL2"); }
        [Newtonsoft.Json.JsonProperty]
        public string PriceLevel3 { get => GetString("PRICE_LEVEL3"); set => SetValue(value, "PRICE_LEVEL3"); }
        /// <summary>
        /// Memo1 to Memo5 differ only in the number at the end of the key, MEMO1 to MEMO5. A
        /// mismatched literal would make a property read or overwrite another memo's entry.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string Memo1 { get => GetString("MEMO1"); set => SetValue(value, "MEMO1"); }
        [Newtonsoft.Json.JsonProperty]
        public string Memo2 { get => GetString("MEMO2"); set => SetValue(value, "MEMO2"); }
        [Newtonsoft.Json.JsonProperty]
        public string Memo3 { get => GetString("MEMO3"); set => SetValue(value, "MEMO3"); }
        [Newtonsoft.Json.JsonProperty]
        public string Memo4 { get => GetString("MEMO4"); set => SetValue(value, "MEMO4"); }
        [Newtonsoft.Json.JsonProperty]
        public string Memo5 { get => GetString("MEMO5"); set => SetValue(value, "MEMO5"); }
        [Newtonsoft.Json.JsonProperty]
        public string UseFlag { get => GetString("USE_FLAG"); set => SetValue(value, "USE_FLAG"); }
        /// <summary>
        /// JsonConverter sends this property through JavaDateTimeConvert on both serialization and
        /// deserialization. The value itself is still stored as a string under UPDATE_DATE.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(Common.Converter.JavaDateTimeConvert))]
        [Newtonsoft.Json.JsonProperty]
        public string UpdateDate { get => GetString("UPDATE_DATE"); set => SetValue(value, "UPDATE_DATE"); }
        /// <summary>
        /// The TYPE_CODE and TYPE_NAME keys are the same literals used in ThirdYaopinItemTypeInfo
        /// and ThirdZhenliaoItInfo, so all three records store these values under matching
        /// dictionary entries.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string TypeCode { get => GetString("TYPE_CODE"); set => SetValue(value, "TYPE_CODE"); }
        [Newtonsoft.Json.JsonProperty]
        public string TypeName { get => GetString("TYPE_NAME"); set => SetValue(value, "TYPE_NAME"); }
        [Newtonsoft.Json.JsonProperty]
        public string SreceiptCode { get => GetString("SRECEIPT_CODE"); set => SetValue(value, "SRECEIPT_CODE"); }
        [Newtonsoft.Json.JsonProperty]
        public string SreceiptName { get => GetString("SRECEIPT_NAME"); set => SetValue(value, "SRECEIPT_NAME"); }
        [Newtonsoft.Json.JsonProperty]
        public string UserDefined { get => GetString("USER_DEFINED"); set => SetValue(value, "USER_DEFINED"); }
        /// <summary>
        /// The remaining pairs follow a code-then-name pattern, each pair with its own pair of
        /// keys.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string CenterProjectCode { get => GetString("CENTER_PROJECT_CODE"); set => SetValue(value, "CENTER_PROJECT_CODE"); }
        [Newtonsoft.Json.JsonProperty]
        public string CenterProjectName { get => GetString("CENTER_PROJECT_NAME"); set => SetValue(value, "CENTER_PROJECT_NAME"); }
        [Newtonsoft.Json.JsonProperty]
        public string HospitalLevelCode { get => GetString("HOSPITAL_LEVEL_CODE"); set => SetValue(value, "HOSPITAL_LEVEL_CODE"); }
        [Newtonsoft.Json.JsonProperty]
        public string HospitalLevelName { get => GetString("HOSPITAL_LEVEL_NAME"); set => SetValue(value, "HOSPITAL_LEVEL_NAME"); }
    }
}

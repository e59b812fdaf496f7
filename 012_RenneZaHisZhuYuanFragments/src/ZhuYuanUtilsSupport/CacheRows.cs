using Newtonsoft.Json;

namespace RenneZa.His.Common.Md
{
    /// <summary>
    /// Dictionary groups of the local cache (cGroupId of HisLocalCacheUtil.LoadGroupData).
    /// </summary>
    public static class SysXmlConstant
    {
        public static readonly string Xml_Patient_Sex = "SEX";
        public static readonly string Xml_doseUnit = "yaopin_jixing";
        public static readonly string Xml_Patient_BingQing = "BINGQING";
        public static readonly string Xml_Patient_BrType = "BRTYPE";
    }

    /// <summary>
    /// A dictionary group row: its value (id) and shown name.
    /// </summary>
    public class GroupComboBox
    {
        [JsonProperty("id")]
        public string ColValue { get; set; }
        [JsonProperty("name")]
        public string ColName { get; set; }

        /// <summary>Reads a cached row (an ExpandoObject) by its column names.</summary>
        public static GroupComboBox Of(object row) => JsonConvert.DeserializeObject<GroupComboBox>(JsonConvert.SerializeObject(row));
    }

    /// <summary>
    /// A give-rate row (HisLocalCacheUtil.LoadGiveRateData): code and name.
    /// </summary>
    public class CodeValuePair
    {
        [JsonProperty("cGiveCode")]
        public string Code { get; set; }
        [JsonProperty("cGiveName")]
        public string Value { get; set; }

        public static CodeValuePair Of(object row) => JsonConvert.DeserializeObject<CodeValuePair>(JsonConvert.SerializeObject(row));
    }
}

namespace RenneZa.His.Models.Result
{
    /// <summary>
    /// A cached doctor row (HisLocalCacheUtil.Doctor_Info).
    /// </summary>
    public class StDoctorRec
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("member_name")]
        public string Name { get; set; }

        public static StDoctorRec Of(object row) => JsonConvert.DeserializeObject<StDoctorRec>(JsonConvert.SerializeObject(row));
    }

    /// <summary>
    /// A cached department row (HisLocalCacheUtil.Department).
    /// </summary>
    public class StDepartmentRec
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("item_name")]
        public string DepartName { get; set; }

        public static StDepartmentRec Of(object row) => JsonConvert.DeserializeObject<StDepartmentRec>(JsonConvert.SerializeObject(row));
    }
}

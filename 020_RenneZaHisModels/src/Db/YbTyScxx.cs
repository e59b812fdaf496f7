/*
 * Holds one entry of a general dictionary as a DictionaryModel whose properties are all backed by
 * the inherited keyed store, each under its own property name. Most members are strings read with
 * GetString. YbjkType is read with GetInt. Mzorzy, YbProperty and IsShow are nullable values
 * obtained by casting GetValue, so an absent value can come back as null. Newtonsoft.Json maps
 * every property through JsonProperty, and IsShow also goes through a custom boolean converter.
 * Nothing in the class links or validates one field against another; it only stores and exposes
 * values.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 大区通用字典
    /// </summary>
    public class YbTyScxx : DictionaryModel
    {
        [JsonProperty]
        public string Hislsh
        {
            // As with every property here, nameof ties both the storage key and the JSON name to
            // the property name. A rename changes both.
            get { return GetString(nameof(Hislsh)); }
            set { SetValue(value, nameof(Hislsh)); }
        }
        [JsonProperty]
        public string HospitalCode
        {
            get { return GetString(nameof(HospitalCode)); }
            set { SetValue(value, nameof(HospitalCode)); }
        }
        [JsonProperty]
        public string Grbm
        {
            get { return GetString(nameof(Grbm)); }
            set { SetValue(value, nameof(Grbm)); }
        }
        [JsonProperty]
        public string YlType
        {
            get { return GetString(nameof(YlType)); }
            set { SetValue(value, nameof(YlType)); }
        }
        [JsonProperty]
        public string Code
        {
            get { return GetString(nameof(Code)); }
            set { SetValue(value, nameof(Code)); }
        }
        [JsonProperty]
        public string Name
        {
            get { return GetString(nameof(Name)); }
            set { SetValue(value, nameof(Name)); }
        }
        [JsonProperty]
        public string Value
        {
            get { return GetString(nameof(Value)); }
            set { SetValue(value, nameof(Value)); }
        }
        [JsonProperty]
        public string YbDjlsh
        {
            get { return GetString(nameof(YbDjlsh)); }
            set { SetValue(value, nameof(YbDjlsh)); }
        }
        [JsonProperty]
        public string GroupId
        {
            get { return GetString(nameof(GroupId)); }
            set { SetValue(value, nameof(GroupId)); }
        }
        [JsonProperty]
        public string GroupName
        {
            get { return GetString(nameof(GroupName)); }
            set { SetValue(value, nameof(GroupName)); }
        }
        [JsonProperty]
        public int YbjkType
        {
            // YbjkType is the only non-nullable int and is read through GetInt, unlike Mzorzy and
            // YbProperty, which cast GetValue and can yield null.
            get { return GetInt(nameof(YbjkType)); }
            set { SetValue(value, nameof(YbjkType)); }
        }
        [JsonProperty]
        public int? Mzorzy
        {
            // The (int?) unboxing cast succeeds only for null or a boxed int. Any other stored
            // type, including long, throws InvalidCastException.
            get { return (int?)GetValue(nameof(Mzorzy)); }
            set { SetValue(value, nameof(Mzorzy)); }
        }
        /// <summary>
        /// 值编码
        /// </summary>
        [JsonProperty]
        public string ValueCode {
            get { return GetString(nameof(ValueCode)); }
            set { SetValue(value, nameof(ValueCode)); }
        }
        /// <summary>
        /// 值
        /// </summary>
        [JsonProperty]
        public string ShowName {
            get { return GetString(nameof(ShowName)); }
            set { SetValue(value, nameof(ShowName)); }
        }
        [JsonProperty]
        [JsonConverter(typeof(JavaBoolConvert))]
        public bool? IsShow
        {
            // IsShow is serialized and deserialized through JavaBoolConvert rather than
            // Newtonsoft's default boolean handling. The getter's cast accepts only null or a
            // boxed bool.
            get { return (bool?)GetValue(nameof(IsShow)); }
            set { SetValue(value, nameof(IsShow)); }
        }
        /// <summary>
        /// HIS 项目/诊断编码（诊断为 "编码1-编码2"）
        /// </summary>
        [JsonProperty]
        public string HisProperty
        {
            // The class stores HisProperty as one string and does not split it. Any code needing
            // the separate codes of a diagnosis must parse it itself.
            get { return GetString(nameof(HisProperty)); }
            set { SetValue(value, nameof(HisProperty)); }
        }
        /// <summary>
        /// 项目类型标志
        /// </summary>
        [JsonProperty]
        public string XmType
        {
            get { return GetString(nameof(XmType)); }
            set { SetValue(value, nameof(XmType)); }
        }
        /// <summary>
        /// 属性类别
        /// </summary>
        [JsonProperty]
        public int? YbProperty
        {
            // The cast follows the same int? unboxing rule as Mzorzy.
            get { return (int?)GetValue(nameof(YbProperty)); }
            set { SetValue(value, nameof(YbProperty)); }
        }
        [JsonProperty]
        public string OtherPayMoney
        {
            // OtherPayMoney is held as text, not as a number, so no rounding, arithmetic or format
            // check happens in this class.
            get { return GetString(nameof(OtherPayMoney)); }
            set { SetValue(value, nameof(OtherPayMoney)); }
        }
        [JsonProperty]
        public string Uploader
        {
            get { return GetString(nameof(Uploader)); }
            set { SetValue(value, nameof(Uploader)); }
        }
        /// <summary>
        /// 住院人员特殊标志类型、再入院标志（文字）及其编码
        /// </summary>
        [JsonProperty]
        public string IPT_PSN_SP_FLAG_TYPE
        {
            // These four flag properties are independent keys in the store. Nothing here keeps the
            // two _MAP properties consistent with the two unsuffixed ones.
            get { return GetString(nameof(IPT_PSN_SP_FLAG_TYPE)); }
            set { SetValue(value, nameof(IPT_PSN_SP_FLAG_TYPE)); }
        }
        [JsonProperty]
        public string RIPT_PSN_SP_FLAG
        {
            get { return GetString(nameof(RIPT_PSN_SP_FLAG)); }
            set { SetValue(value, nameof(RIPT_PSN_SP_FLAG)); }
        }
        [JsonProperty]
        public string IPT_PSN_SP_FLAG_TYPE_MAP
        {
            get { return GetString(nameof(IPT_PSN_SP_FLAG_TYPE_MAP)); }
            set { SetValue(value, nameof(IPT_PSN_SP_FLAG_TYPE_MAP)); }
        }
        [JsonProperty]
        public string RIPT_PSN_SP_FLAG_MAP
        {
            get { return GetString(nameof(RIPT_PSN_SP_FLAG_MAP)); }
            set { SetValue(value, nameof(RIPT_PSN_SP_FLAG_MAP)); }
        }
    }
}

/*
 * Describes one hospital record as typed properties. Each property reads and writes its value
 * through the AttributeBaseModel accessors under a string key equal to the property name. Getters
 * use the accessor that matches the exposed type (GetString, GetInt or GetDateTime), and every
 * setter goes through SetValue, so the base model holds the state. Newtonsoft.Json serializes each
 * tagged property, and TryGetDynamicData reads any stored key untyped, with a default supplied by
 * the caller.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// No values are kept in fields here. Two properties given the same key string would share one
    /// stored value, so each key must stay unique and match its property.
    /// </summary>
    public class GyDictHospitalInfo : AttributeBaseModel
    {
        /// <summary>
        /// A JsonProperty without a name argument serializes under the C# property name. Renaming a
        /// property therefore changes its JSON name, but the storage key stays the same unless its
        /// string is edited too.
        /// </summary>
        [JsonProperty]
        public string HospitalName { get { return GetString("HospitalName"); } set { SetValue(value, "HospitalName"); } }

        [JsonProperty]
        public string HospitalCode { get { return GetString("HospitalCode"); } set { SetValue(value, "HospitalCode"); } }

        [JsonProperty]
        public string HospitalAddress { get { return GetString("HospitalAddress"); } set { SetValue(value, "HospitalAddress"); } }

        [JsonProperty]
        public string PyCode { get { return GetString("PyCode"); } set { SetValue(value, "PyCode"); } }

        [JsonProperty]
        public string TelPhone { get { return GetString("TelPhone"); } set { SetValue(value, "TelPhone"); } }

        [JsonProperty]
        public DateTime RegistDate { get { return GetDateTime("RegistDate"); } set { SetValue(value, "RegistDate"); } }

        /// <summary>
        /// IsUse is an int read through GetInt, while flag-like fields further down, such as Flag,
        /// are strings. Keep each getter's accessor in line with the declared type when editing.
        /// </summary>
        [JsonProperty]
        public int IsUse { get { return GetInt("IsUse"); } set { SetValue(value, "IsUse"); } }

        [JsonProperty]
        public string ParentCode { get { return GetString("ParentCode"); } set { SetValue(value, "ParentCode"); } }

        [JsonProperty]
        public string IsWsj { get { return GetString("IsWsj"); } set { SetValue(value, "IsWsj"); } }

        [JsonProperty]
        public int HospitalType { get { return GetInt("HospitalType"); } set { SetValue(value, "HospitalType"); } }

        [JsonProperty]
        public string AreaCode { get { return GetString("AreaCode"); } set { SetValue(value, "AreaCode"); } }

        [JsonProperty]
        public string CorpAccount { get { return GetString("CorpAccount"); } set { SetValue(value, "CorpAccount"); } }

        [JsonProperty]
        public string AttributeValue { get { return GetString("AttributeValue"); } set { SetValue(value, "AttributeValue"); } }

        [JsonProperty]
        public string JgKind { get { return GetString("JgKind"); } set { SetValue(value, "JgKind"); } }

        [JsonProperty]
        public int YbJb { get { return GetInt("YbJb"); } set { SetValue(value, "YbJb"); } }

        /// <summary>
        /// Flag is a string yet tagged IntTypeValue, as are Split, ZyFareJb, MzFareJb, HzKind,
        /// UseUsbShield and MenuType. All seven still use the string getter and setter, and the tag
        /// is the only mark here that their values are integer-typed.
        /// </summary>
        [JsonProperty]
        [IntTypeValue]
        public string Flag { get { return GetString("Flag"); } set { SetValue(value, "Flag"); } }

        [JsonProperty]
        public string ShortName { get { return GetString("ShortName"); } set { SetValue(value, "ShortName"); } }

        [JsonProperty]
        [IntTypeValue]
        public string Split { get { return GetString("Split"); } set { SetValue(value, "Split"); } }

        /// <summary>
        /// UseDate is nullable, and its setter passes a null straight to SetValue. Its getter uses
        /// the same GetDateTime call as the non-nullable RegistDate.
        /// </summary>
        [JsonProperty]
        public DateTime? UseDate { get { return GetDateTime("UseDate"); } set { SetValue(value, "UseDate"); } }

        [JsonProperty]
        [IntTypeValue]
        public string ZyFareJb { get { return GetString("ZyFareJb"); } set { SetValue(value, "ZyFareJb"); } }

        [JsonProperty]
        [IntTypeValue]
        public string MzFareJb { get { return GetString("MzFareJb"); } set { SetValue(value, "MzFareJb"); } }

        [JsonProperty]
        public string PtCode { get { return GetString("PtCode"); } set { SetValue(value, "PtCode"); } }

        [JsonProperty]
        public string BingAnCode { get { return GetString("BingAnCode"); } set { SetValue(value, "BingAnCode"); } }

        [JsonProperty]
        public string YjHospitalCode { get { return GetString("YjHospitalCode"); } set { SetValue(value, "YjHospitalCode"); } }

        [JsonProperty]
        [IntTypeValue]
        public string HzKind { get { return GetString("HzKind"); } set { SetValue(value, "HzKind"); } }

        [JsonProperty]
        public string YdBaseCode { get { return GetString("YdBaseCode"); } set { SetValue(value, "YdBaseCode"); } }

        [JsonProperty]
        public string YqzfCode { get { return GetString("YqzfCode"); } set { SetValue(value, "YqzfCode"); } }

        [JsonProperty]
        public string SysLogo { get { return GetString("SysLogo"); } set { SetValue(value, "SysLogo"); } }

        [JsonProperty]
        public string HealthType { get { return GetString("HealthType"); } set { SetValue(value, "HealthType"); } }

        [JsonProperty]
        public string HisCoreType { get { return GetString("HisCoreType"); } set { SetValue(value, "HisCoreType"); } }

        [JsonProperty]
        public string AddrCode { get { return GetString("AddrCode"); } set { SetValue(value, "AddrCode"); } }

        [JsonProperty]
        public string AddrFullName { get { return GetString("AddrFullName"); } set { SetValue(value, "AddrFullName"); } }

        [JsonProperty]
        [IntTypeValue]
        public string UseUsbShield { get { return GetString("UseUsbShield"); } set { SetValue(value, "UseUsbShield"); } }

        [JsonProperty]
        public string CountryOrgCode { get { return GetString("CountryOrgCode"); } set { SetValue(value, "CountryOrgCode"); } }

        [JsonProperty]
        public string CountryOrgName { get { return GetString("CountryOrgName"); } set { SetValue(value, "CountryOrgName"); } }

        [JsonProperty]
        public string PointOrgCode { get { return GetString("PointOrgCode"); } set { SetValue(value, "PointOrgCode"); } }

        [JsonProperty]
        public string PointOrgName { get { return GetString("PointOrgName"); } set { SetValue(value, "PointOrgName"); } }

        [JsonProperty]
        public string YbName { get { return GetString("YbName"); } set { SetValue(value, "YbName"); } }

        [JsonProperty]
        public string YbOperator { get { return GetString("YbOperator"); } set { SetValue(value, "YbOperator"); } }

        [JsonProperty]
        [IntTypeValue]
        public string MenuType { get { return GetString("MenuType"); } set { SetValue(value, "MenuType"); } }

        [JsonProperty]
        public string Uuid { get { return GetString("Uuid"); } set { SetValue(value, "Uuid"); } }

        [JsonProperty]
        public string CreditCode { get { return GetString("CreditCode"); } set { SetValue(value, "CreditCode"); } }

        [JsonProperty]
        public string CommonPassword { get { return GetString("CommonPassword"); } set { SetValue(value, "CommonPassword"); } }

        [JsonProperty]
        public string ChangeCode { get { return GetString("ChangeCode"); } set { SetValue(value, "ChangeCode"); } }

        /// <summary>
        /// MedinsType is the only property that calls the GetString and SetValue overloads without
        /// a key argument. The key it uses is therefore decided by those overloads, not by a string
        /// written here.
        /// </summary>
        [JsonProperty]
        public string MedinsType { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// The stored value of a field by its name, or defaultValue when the record holds none.
        /// </summary>
        public object TryGetDynamicData(string name, object defaultValue)
        {
            // The lookup is by string, so it also reaches keys that have no typed property. The
            // value is returned as stored, with no conversion, and only a null result is replaced.
            // For example, TryGetDynamicData("X", 0) returns 0 when GetValue gives null for X.
            return GetValue(name) ?? defaultValue;
        }
    }
}

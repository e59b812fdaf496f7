/*
 * Holds one row of the medical institution mapping table as a flat set of string properties on top
 * of DictionaryModel. The class declares no fields. Each getter and setter passes the property's
 * own name, via nameof, to the base class's GetString and SetValue, so the values live behind
 * those base calls and are addressed by that name. Every property carries [JsonProperty] with no
 * explicit name, so Json.NET serializes each one under its C# property name.
 */
using Newtonsoft.Json;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 医疗机构对照表
    /// </summary>
    public class YbCountryHospital : DictionaryModel
    {
        /// <summary>
        /// id
        /// </summary>
        [JsonProperty]
        public string Id
        {
            // Reads by the key "Id". Because nameof follows the property, renaming the property
            // also renames the key it reads and writes and its JSON name, so stored data or JSON
            // that uses the old name would no longer match.
            get { return GetString(nameof(Id)); }
            // SetValue takes the value first and the key second, the reverse of how the key alone
            // is passed to GetString. Both arguments are strings here, so swapping them would
            // still compile; keep this order.
            set { SetValue(value, nameof(Id)); }
        }
        /// <summary>
        /// 定点机构编码
        /// </summary>
        [JsonProperty]
        public string DesignatedAgencyCode
        {
            // Same pattern as Id with the key "DesignatedAgencyCode". No format check is made
            // here, so any string, null included, goes straight to SetValue.
            get { return GetString(nameof(DesignatedAgencyCode)); }
            set { SetValue(value, nameof(DesignatedAgencyCode)); }
        }
        /// <summary>
        /// 法人单位
        /// </summary>
        [JsonProperty]
        public string LegalPersonCompany
        {
            get { return GetString(nameof(LegalPersonCompany)); }
            set { SetValue(value, nameof(LegalPersonCompany)); }
        }
        /// <summary>
        /// 定点机构名称
        /// </summary>
        [JsonProperty]
        public string DesignatedAgencyName
        {
            get { return GetString(nameof(DesignatedAgencyName)); }
            set { SetValue(value, nameof(DesignatedAgencyName)); }
        }
        /// <summary>
        /// 统一社会信用代码
        /// </summary>
        [JsonProperty]
        public string CreditCode
        {
            // The credit code is stored as plain text, with no length or checksum check in this
            // class.
            get { return GetString(nameof(CreditCode)); }
            set { SetValue(value, nameof(CreditCode)); }
        }
        /// <summary>
        /// 法人代表(单位负责人)
        /// </summary>
        [JsonProperty]
        public string LegalPerson
        {
            get { return GetString(nameof(LegalPerson)); }
            set { SetValue(value, nameof(LegalPerson)); }
        }
        /// <summary>
        /// 登记注册号
        /// </summary>
        [JsonProperty]
        public string RegisterNumber
        {
            get { return GetString(nameof(RegisterNumber)); }
            set { SetValue(value, nameof(RegisterNumber)); }
        }
        /// <summary>
        /// 机构性质
        /// </summary>
        [JsonProperty]
        public string BusinessNature
        {
            get { return GetString(nameof(BusinessNature)); }
            set { SetValue(value, nameof(BusinessNature)); }
        }
        /// <summary>
        /// 经济成分
        /// </summary>
        [JsonProperty]
        public string BusinessType
        {
            get { return GetString(nameof(BusinessType)); }
            set { SetValue(value, nameof(BusinessType)); }
        }
        /// <summary>
        /// 医院级别类别
        /// </summary>
        [JsonProperty]
        public string HospitalCategory
        {
            get { return GetString(nameof(HospitalCategory)); }
            set { SetValue(value, nameof(HospitalCategory)); }
        }
        /// <summary>
        /// 隶属关系
        /// </summary>
        [JsonProperty]
        public string SubordiNation
        {
            // The key and the JSON name are spelled exactly SubordiNation, capital N included,
            // because both come from the property name.
            get { return GetString(nameof(SubordiNation)); }
            set { SetValue(value, nameof(SubordiNation)); }
        }
        /// <summary>
        /// 医疗机构等级
        /// </summary>
        [JsonProperty]
        public string HospitalLevel
        {
            get { return GetString(nameof(HospitalLevel)); }
            set { SetValue(value, nameof(HospitalLevel)); }
        }
        /// <summary>
        /// 医院等级
        /// </summary>
        [JsonProperty]
        public string HospitalGrade
        {
            get { return GetString(nameof(HospitalGrade)); }
            set { SetValue(value, nameof(HospitalGrade)); }
        }
        /// <summary>
        /// 负责人
        /// </summary>
        [JsonProperty]
        public string Principal
        {
            get { return GetString(nameof(Principal)); }
            set { SetValue(value, nameof(Principal)); }
        }
        /// <summary>
        /// 诊疗科目
        /// </summary>
        [JsonProperty]
        public string ZhenLiaoKeMu
        {
            get { return GetString(nameof(ZhenLiaoKeMu)); }
            set { SetValue(value, nameof(ZhenLiaoKeMu)); }
        }
        /// <summary>
        /// 床位数
        /// </summary>
        [JsonProperty]
        public string BedNumber
        {
            // The bed count is a string rather than a number, so no range check or arithmetic
            // happens here. A value such as "120" must be parsed by whatever code needs it as a
            // number.
            get { return GetString(nameof(BedNumber)); }
            set { SetValue(value, nameof(BedNumber)); }
        }
        /// <summary>
        /// 有效期
        /// </summary>
        [JsonProperty]
        public string ValidPeriod
        {
            // The validity period is free text, and this class does not interpret it as a date or
            // a span.
            get { return GetString(nameof(ValidPeriod)); }
            set { SetValue(value, nameof(ValidPeriod)); }
        }
        /// <summary>
        /// 地址
        /// </summary>
        [JsonProperty]
        public string Address
        {
            get { return GetString(nameof(Address)); }
            set { SetValue(value, nameof(Address)); }
        }
        /// <summary>
        /// 结算账户名称
        /// </summary>
        [JsonProperty]
        public string BankAccountName
        {
            get { return GetString(nameof(BankAccountName)); }
            set { SetValue(value, nameof(BankAccountName)); }
        }
        /// <summary>
        /// 结算账号
        /// </summary>
        [JsonProperty]
        public string BankAccount
        {
            // The account number is kept as a string, which keeps leading zeros and long digit
            // runs that a numeric type would drop or overflow.
            get { return GetString(nameof(BankAccount)); }
            set { SetValue(value, nameof(BankAccount)); }
        }
        /// <summary>
        /// 开户银行
        /// </summary>
        [JsonProperty]
        public string BankName
        {
            get { return GetString(nameof(BankName)); }
            set { SetValue(value, nameof(BankName)); }
        }
        /// <summary>
        /// 医保直接负责人
        /// </summary>
        [JsonProperty]
        public string MagInsuranceLeader
        {
            get { return GetString(nameof(MagInsuranceLeader)); }
            set { SetValue(value, nameof(MagInsuranceLeader)); }
        }
        /// <summary>
        /// 医保负责人联系电话
        /// </summary>
        [JsonProperty]
        public string MagInsuranceLeaderTel
        {
            // The phone number is a string, so leading zeros and characters such as + or - are
            // kept as given.
            get { return GetString(nameof(MagInsuranceLeaderTel)); }
            set { SetValue(value, nameof(MagInsuranceLeaderTel)); }
        }
        /// <summary>
        /// 医保联系人
        /// </summary>
        [JsonProperty]
        public string InsurancePrincipal
        {
            get { return GetString(nameof(InsurancePrincipal)); }
            set { SetValue(value, nameof(InsurancePrincipal)); }
        }
        /// <summary>
        /// 医保联系人电话
        /// </summary>
        [JsonProperty]
        public string InsurancePrincipalTel
        {
            get { return GetString(nameof(InsurancePrincipalTel)); }
            set { SetValue(value, nameof(InsurancePrincipalTel)); }
        }
        /// <summary>
        /// 联系电话
        /// </summary>
        [JsonProperty]
        public string InsuranceTel
        {
            get { return GetString(nameof(InsuranceTel)); }
            set { SetValue(value, nameof(InsuranceTel)); }
        }
        /// <summary>
        /// 邮箱地址
        /// </summary>
        [JsonProperty]
        public string InsuranceEmail
        {
            // The email address is stored as given, with no format check in this class.
            get { return GetString(nameof(InsuranceEmail)); }
            set { SetValue(value, nameof(InsuranceEmail)); }
        }
        /// <summary>
        /// 费用等级
        /// </summary>
        [JsonProperty]
        public string InsuranceCostLevel
        {
            get { return GetString(nameof(InsuranceCostLevel)); }
            set { SetValue(value, nameof(InsuranceCostLevel)); }
        }
        /// <summary>
        /// 协议生效时间
        /// </summary>
        [JsonProperty]
        public string EffectiveTime
        {
            // Agreement start and end times are strings, not DateTime like RecDate on YbDict. No
            // date converter is applied here, and nothing checks that EffectiveTime comes before
            // ExpirationTime.
            get { return GetString(nameof(EffectiveTime)); }
            set { SetValue(value, nameof(EffectiveTime)); }
        }
        /// <summary>
        /// 协议终止时间
        /// </summary>
        [JsonProperty]
        public string ExpirationTime
        {
            get { return GetString(nameof(ExpirationTime)); }
            set { SetValue(value, nameof(ExpirationTime)); }
        }
        /// <summary>
        /// 状态
        /// </summary>
        [JsonProperty]
        public string Status
        {
            // The status is a free string, and this class defines no set of allowed values.
            get { return GetString(nameof(Status)); }
            set { SetValue(value, nameof(Status)); }
        }
        /// <summary>
        /// 服务对象
        /// </summary>
        [JsonProperty]
        public string ServiceObject
        {
            get { return GetString(nameof(ServiceObject)); }
            set { SetValue(value, nameof(ServiceObject)); }
        }
        /// <summary>
        /// 服务区域
        /// </summary>
        [JsonProperty]
        public string ServiceArea
        {
            get { return GetString(nameof(ServiceArea)); }
            set { SetValue(value, nameof(ServiceArea)); }
        }
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
        {
            // HospitalCode and DesignatedAgencyCode are separate keys, and nothing in this class
            // keeps them consistent with each other.
            get { return GetString(nameof(HospitalCode)); }
            set { SetValue(value, nameof(HospitalCode)); }
        }
        /// <summary>
        /// 医疗类别
        /// </summary>
        [JsonProperty]
        public string YlType
        {
            // YlType also appears on YbDict under the same property name, so both types use the
            // same key and JSON name for it.
            get { return GetString(nameof(YlType)); }
            set { SetValue(value, nameof(YlType)); }
        }
    }
}

/*
 * Describes a staff operator as an XML User element and checks that its required fields are
 * present. Coded fields (gender, card type, professional title) are each a code/text pair held in
 * private properties. Callers fill a pair through a write-only enum setter, which derives both
 * strings from one enum value, and the XML serializer reaches the pair through public ...Value
 * wrappers. The constructor presets TypeCode. Validate reads the private pairs directly, so call
 * it only after the enum setters or wrappers have been used.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

using RenneZa.ThirdParty.Api.Busi.TCMZL.Enum;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Domain
{
    [Serializable]
    [XmlRoot(ElementName = "User")]
    public class UserInfo : IValidate
    {
        [XmlElement(ElementName = "id")]
        public string Id { get; set; }

        [XmlElement(ElementName = "typeCode")]
        public String TypeCode { get; set; }

        /// <summary>
        /// 工号
        /// </summary>
        [XmlElement(ElementName = "jobNo")]
        public String JobNo { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        [XmlElement(ElementName = "name")]
        public String Name { get; set; }

        [XmlElement(ElementName = "genderCode")]
        private String GenderCode { get; set; }

        /// <summary>
        /// Setting this wrapper directly skips the enum, so the code and the gender text can
        /// disagree unless GenderValue is set to match.
        /// </summary>
        [XmlElement(ElementName = "genderCode")]
        public String GenderCodeValue { get { return GenderCode; } set { GenderCode = value; } }

        [XmlElement(ElementName = "gender")]
        private String Gender { get; set; }

        [XmlElement(ElementName = "gender")]
        public String GenderValue { get { return Gender; } set { Gender = value; } }

        /// <summary>
        /// Write-only; assigning it fills both GenderCode and Gender from the same enum value, so
        /// the code and its text always come from one source. The public ...Value wrappers exist only
        /// so the XML serializer can read and write these two private properties.
        /// </summary>
        [XmlIgnore]
        public TCMGenderEnum GenderEnum { set {
                GenderCode = StringEnum.GetStringValue(value);
                Gender = StringEnum.GetDescriptionValue(value);
            } }

        [XmlElement(ElementName = "cardTypeCode")]
        private String CardTypeCode { get; set; }

        [XmlElement(ElementName = "cardTypeCode")]
        public String CardTypeCodeValue { get { return CardTypeCode; } set { CardTypeCode = value; } }

        [XmlElement(ElementName = "cardType")]
        private String CardType { get; set; }

        [XmlElement(ElementName = "cardType")]
        public String CardTypeValue { get { return CardType; } set { CardType = value; } }

        /// <summary>
        /// Works like GenderEnum: one enum value gives cardTypeCode from its string value and
        /// cardType from its description, so the pair stays consistent.
        /// </summary>
        [XmlIgnore]
        public TCMCardTypeEnum CardTypeEnum
        {
            set
            {
                CardTypeCode = StringEnum.GetStringValue(value);
                CardType = StringEnum.GetDescriptionValue(value);
            }
        }

        /// <summary>
        /// 证件号码
        /// </summary>
        [XmlElement(ElementName = "cardNo")]
        public String CardNo { get; set; }

        /// <summary>
        /// Kept as a raw string; no date format is checked or converted here.
        /// </summary>
        [XmlElement(ElementName = "birthday")]
        public String Birthday { get; set; }

        /// <summary>
        /// 联系电话
        /// </summary>
        [XmlElement(ElementName = "telephone")]
        public String Telephone { get; set; }

        /// <summary>
        /// email
        /// </summary>
        [XmlElement(ElementName = "email")]
        public String Email { get; set; }

        [XmlElement(ElementName = "introduce")]
        public String Introduce { get; set; }

        [XmlElement(ElementName = "proTitleCode")]
        private String ProTitleCode { get; set; }

        [XmlElement(ElementName = "proTitleCode")]
        public String ProTitleCodeValue { get { return ProTitleCode; } set { ProTitleCode = value; } }

        [XmlElement(ElementName = "proTitle")]
        private String ProTitle { get; set; }

        [XmlElement(ElementName = "proTitle")]
        public String ProTitleValue { get { return ProTitle; } set { ProTitle = value; } }

        /// <summary>
        /// Same pattern for the professional title pair, which Validate does not require, so it may
        /// stay unset.
        /// </summary>
        [XmlIgnore]
        public TCMPhysicianTitleEnum ProTitleEnum
        {
            set
            {
                ProTitleCode = StringEnum.GetStringValue(value);
                ProTitle = StringEnum.GetDescriptionValue(value);
            }
        }

        /// <summary>
        /// 医院编码
        /// </summary>
        [XmlElement(ElementName = "orgCode")]
        public String OrgCode { get; set; }

        /// <summary>
        /// 科室编码
        /// </summary>
        [XmlElement(ElementName = "deptCode")]
        public String DeptCode { get; set; }

        /// <summary>
        /// 角色类型
        /// </summary>
        [XmlElement(ElementName = "roleCode")]
        public String RoleCode { get; set; }

        /// <summary>
        /// 唯一标识，操作员院内Oid
        /// </summary>
        [XmlElement(ElementName = "oid")]
        public string Oid { get; set; }

        /// <summary>
        /// Checks eleven fields in the order listed, passing each name and value to
        /// RequestValidator.ValidateRequired, which decides what a missing value does. TypeCode,
        /// JobNo, Birthday, Telephone, Email, Introduce and the professional title pair are not
        /// checked.
        /// </summary>
        public void Validate()
        {
            RequestValidator.ValidateRequired(nameof(Id), Id);
            RequestValidator.ValidateRequired(nameof(Name), Name);
            // nameof on the private properties means a failure reports GenderCode or Gender, not
            // the XML element name or the ...Value wrapper. These checks pass only after
            // GenderEnum or both gender wrappers were set.
            RequestValidator.ValidateRequired(nameof(GenderCode), GenderCode);
            RequestValidator.ValidateRequired(nameof(Gender), Gender);
            // The card type pair follows the same rule, so it is filled only by CardTypeEnum or by
            // both card type wrappers.
            RequestValidator.ValidateRequired(nameof(CardTypeCode), CardTypeCode);
            RequestValidator.ValidateRequired(nameof(CardType), CardType);
            RequestValidator.ValidateRequired(nameof(CardNo), CardNo);
            RequestValidator.ValidateRequired(nameof(OrgCode), OrgCode);
            RequestValidator.ValidateRequired(nameof(DeptCode), DeptCode);
            RequestValidator.ValidateRequired(nameof(RoleCode), RoleCode);
            RequestValidator.ValidateRequired(nameof(Oid), Oid);
        }

        public UserInfo()
        {
            // XmlSerializer uses this parameterless constructor when reading XML, so TypeCode
            // starts as TCM.TYPECODE and is replaced only when the input contains a typeCode
            // element.
            TypeCode = TCM.TYPECODE;
        }
    }
}

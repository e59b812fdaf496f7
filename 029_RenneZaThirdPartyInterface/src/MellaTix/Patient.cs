/*
 * Carries one patient's demographic, contact and outpatient-visit data for XML exchange. It is
 * serialized as a Patient element whose children use the lower-camel names given in each
 * XmlElement attribute. Every value, including dates and codes, is kept as a plain string, so the
 * class parses and checks nothing. Coded items come in pairs of a code and its display text, which
 * are filled and read independently. The constructor puts an empty string in every property, and
 * that decides how absent and blank data look on both sides of the serializer.
 */
using System.Xml.Serialization;
using RenneZa.ThirdParty.Interface.MellaTix;

namespace RenneZa.ThirdParty.Interface.MellaTix
{
    /// <summary>
    /// 用户基本信息
    /// </summary>
    [XmlRoot("Patient")]
    public class Patient
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor and calls it before reading
        /// the child elements. Any element missing from the input therefore leaves its property as
        /// the empty string set here, not null. On output, a null string property is left out
        /// entirely, while an empty string is written as an empty element such as &lt;name /&gt;. A
        /// fresh instance therefore emits all 44 elements. Setting a property to null after
        /// construction drops that element again.
        /// </summary>
        public Patient()
        {
            //初始用户基本信息数据
            this.Id = string.Empty;
            // Name and Ename are independent; nothing here derives one from the other.
            this.Name = string.Empty;
            this.Ename = string.Empty;
            this.SocialNo = string.Empty;
            this.MedicalInsuranceNo = string.Empty;
            // GenderCode and Gender are set separately and the class does not keep them
            // consistent, so a caller that changes one has to change the other.
            this.GenderCode = string.Empty;
            this.Gender = string.Empty;
            // Birthday is text, not a date: whatever format the caller writes is serialized
            // unchanged, and deserialization accepts any text.
            this.Birthday = string.Empty;
            // CardTypeCode and CardType name the kind of document whose number goes in CardNo; all
            // three stay empty until a caller fills them.
            this.CardTypeCode = string.Empty;
            this.CardType = string.Empty;
            this.CardNo = string.Empty;
            this.MedicalTypeCode = string.Empty;
            this.MedicalType = string.Empty;
            // The code/text pairs from here on follow the same pattern as gender: two separate
            // strings with no lookup or validation between them.
            this.EmploymentCode = string.Empty;
            this.Employment = string.Empty;
            this.OccupationCode = string.Empty;
            this.Occupation = string.Empty;
            this.MarriedCode = string.Empty;
            this.Married = string.Empty;
            this.NationalityCode = string.Empty;
            this.Nationality = string.Empty;
            this.NationCode = string.Empty;
            this.Nation = string.Empty;
            // The three address codes come before their three names. Without an explicit Order on
            // the attributes, XmlSerializer writes elements in property declaration order, so
            // reordering these properties changes the element order in the output.
            this.ProvinceCode = string.Empty;
            this.CityCode = string.Empty;
            this.AreaCode = string.Empty;
            this.Province = string.Empty;
            this.City = string.Empty;
            this.Area = string.Empty;
            // StreetInfo holds only the street part; this class never combines province, city and
            // area into it.
            this.StreetInfo = string.Empty;
            this.PostCode = string.Empty;
            // The Ct-prefixed properties describe a contact person and are separate from the
            // patient's own Telephone further down.
            this.CtName = string.Empty;
            this.CtRoleIdCode = string.Empty;
            this.CtRoleId = string.Empty;
            this.CtAddr = string.Empty;
            this.CtTelephone = string.Empty;
            // PatiTypeCode and PatiType form another code/text pair, this one for the main
            // population category.
            this.PatiTypeCode = string.Empty;
            this.PatiType = string.Empty;
            this.Telephone = string.Empty;
            this.Note = string.Empty;
            // OutpatientNo, OrgCode and ClinicTime describe one outpatient or emergency visit; a
            // Patient holds a single visit, not a list of them.
            this.OutpatientNo = string.Empty;
            this.OrgCode = string.Empty;
            // ClinicTime, like Birthday, is free text; no format or time zone is enforced here.
            this.ClinicTime = string.Empty;
            // UpdateTime is not refreshed when other properties change; it stays empty until a
            // caller assigns it.
            this.UpdateTime = string.Empty;
        }

        /// <summary>
        /// 患者主索引ID
        /// </summary>
        [XmlElement("id")]
        public string Id { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        [XmlElement("name")]
        public string Name { get; set; }


        /// <summary>
        /// 英文名
        /// </summary>
        [XmlElement("ename")]
        public string Ename { get; set; }

        /// <summary>
        /// 社保卡号
        /// </summary>
        [XmlElement("socialNo")]
        public string SocialNo { get; set; }

        /// <summary>
        /// 医保卡号
        /// </summary>
        [XmlElement("medicalInsuranceNo")]
        public string MedicalInsuranceNo { get; set; }

        /// <summary>
        /// 性别编码
        /// </summary>
        [XmlElement("genderCode")]
        public string GenderCode { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        [XmlElement("gender")]
        public string Gender { get; set; }

        /// <summary>
        /// 生日
        /// </summary>
        [XmlElement("birthday")]
        public string Birthday { get; set; }

        /// <summary>
        /// 证件种类编码
        /// </summary>
        [XmlElement("cardTypeCode")]
        public string CardTypeCode { get; set; }

        /// <summary>
        /// 证件类型
        /// </summary>
        [XmlElement("cardType")]
        public string CardType { get; set; }

        /// <summary>
        /// 证件号码
        /// </summary>
        [XmlElement("cardNo")]
        public string CardNo { get; set; }

        /// <summary>
        /// 医疗费用类型编码
        /// </summary>
        [XmlElement("medicalTypeCode")]
        public string MedicalTypeCode { get; set; }

        /// <summary>
        /// 医疗费用类型
        /// </summary>
        [XmlElement("medicalType")]
        public string MedicalType { get; set; }

        /// <summary>
        /// 职业状况编码
        /// </summary>
        [XmlElement("employmentCode")]
        public string EmploymentCode { get; set; }

        /// <summary>
        /// 职业状况
        /// </summary>
        [XmlElement("employment")]
        public string Employment { get; set; }

        /// <summary>
        /// 职业编码
        /// </summary>
        [XmlElement("occupationCode")]
        public string OccupationCode { get; set; }

        /// <summary>
        /// 职业
        /// </summary>
        [XmlElement("occupation")]
        public string Occupation { get; set; }

        /// <summary>
        /// 婚姻状况编码
        /// </summary>
        [XmlElement("marriedCode")]
        public string MarriedCode { get; set; }

        /// <summary>
        /// 婚姻状况
        /// </summary>
        [XmlElement("married")]
        public string Married { get; set; }

        /// <summary>
        /// 国籍编码
        /// </summary>
        [XmlElement("nationalityCode")]
        public string NationalityCode { get; set; }

        /// <summary>
        /// 国籍
        /// </summary>
        [XmlElement("nationality")]
        public string Nationality { get; set; }

        /// <summary>
        /// 民族编码
        /// </summary>
        [XmlElement("nationCode")]
        public string NationCode { get; set; }

        /// <summary>
        /// 民族
        /// </summary>
        [XmlElement("nation")]
        public string Nation { get; set; }

        /// <summary>
        /// 省份编码
        /// </summary>
        [XmlElement("provinceCode")]
        public string ProvinceCode { get; set; }

        /// <summary>
        /// 城市编码
        /// </summary>
        [XmlElement("cityCode")]
        public string CityCode { get; set; }

        /// <summary>
        /// 县区编码
        /// </summary>
        [XmlElement("areaCode")]
        public string AreaCode { get; set; }

        /// <summary>
        /// 省份
        /// </summary>
        [XmlElement("province")]
        public string Province { get; set; }

        /// <summary>
        /// 城市
        /// </summary>
        [XmlElement("city")]
        public string City { get; set; }

        /// <summary>
        /// 县区
        /// </summary>
        [XmlElement("area")]
        public string Area { get; set; }

        /// <summary>
        /// 街道
        /// </summary>
        [XmlElement("streetInfo")]
        public string StreetInfo { get; set; }

        /// <summary>
        /// 邮编
        /// </summary>
        [XmlElement("postCode")]
        public string PostCode { get; set; }

        /// <summary>
        /// 联系人-姓名
        /// </summary>
        [XmlElement("ctName")]
        public string CtName { get; set; }

        /// <summary>
        /// 联系人-证件编码
        /// </summary>
        [XmlElement("ctRoleIdCode")]
        public string CtRoleIdCode { get; set; }

        /// <summary>
        /// 联系人-证件号码
        /// </summary>
        [XmlElement("ctRoleId")]
        public string CtRoleId { get; set; }

        /// <summary>
        /// 联系人-地址
        /// </summary>
        [XmlElement("ctAddr")]
        public string CtAddr { get; set; }

        /// <summary>
        /// 联系人-电话
        /// </summary>
        [XmlElement("ctTelephone")]
        public string CtTelephone { get; set; }

        /// <summary>
        /// 主要人群分类编码
        /// </summary>
        [XmlElement("patiTypeCode")]
        public string PatiTypeCode { get; set; }

        /// <summary>
        /// 主要人群分类
        /// </summary>
        [XmlElement("patiType")]
        public string PatiType { get; set; }

        /// <summary>
        /// 本人电话
        /// </summary>
        [XmlElement("telephone")]
        public string Telephone { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [XmlElement("note")]
        public string Note { get; set; }

        /// <summary>
        /// 门（急）诊就诊号
        /// </summary>
        [XmlElement("outpatientNo")]
        public string OutpatientNo { get; set; }

        /// <summary>
        /// 门（急）诊就诊科室
        /// </summary>
        [XmlElement("orgCode")]
        public string OrgCode { get; set; }

        /// <summary>
        /// 门（急）诊就诊时间
        /// </summary>
        [XmlElement("clinicTime")]
        public string ClinicTime { get; set; }

        /// <summary>
        /// 数据更新时间
        /// </summary>
        [XmlElement("updateTime")]
        public string UpdateTime { get; set; }
    }
}

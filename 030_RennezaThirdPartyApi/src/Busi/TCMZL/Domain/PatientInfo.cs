/*
 * Models a patient record that the XmlSerializer reads or writes as a Patient element, with each
 * property mapped to a lower-camel child element. Coded fields come as code/text pairs. For
 * gender, card type and marital status, a set-only enum property fills both halves of its pair at
 * once and stays out of the XML. Validate, from IValidate, requires a fixed set of fields,
 * including the pairs these enum setters fill.
 */
using RenneZa.ThirdParty.Api.Busi.TCMZL.Enum;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;
using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Domain
{
    [System.Serializable]
    [XmlRoot(ElementName = "Patient")]
    public class PatientInfo:IValidate
    {
        [XmlElement(ElementName = "id")]
        public string Id { get; set; }

        [XmlElement(ElementName = "name")]
        public string Name { get; set; }

        [XmlElement(ElementName = "genderCode")]
        public string GenderCode { get; set; }
        [XmlElement(ElementName = "gender")]
        public string Gender { get; set; }
        /// <summary>
        /// Set-only and marked XmlIgnore, so the serializer skips it and only GenderCode and Gender
        /// reach the XML.
        /// </summary>
        [XmlIgnore]
        public TCMGenderEnum GenderEnum { set
        {
            // One enum value supplies both the code and the text, keeping them paired unless
            // either string is assigned directly afterwards.
            GenderCode = value.GetStringValue();
            Gender = value.GetDescriptionValue();
        } }

        [XmlElement(ElementName = "birthday")]
        public string Birthday { get; set; }

        [XmlElement(ElementName = "cardTypeCode")]
        public string CardTypeCode { get; set; }
        [XmlElement(ElementName = "cardType")]
        public string CardType { get; set; }
        /// <summary>
        /// Like GenderEnum, this is kept out of the XML and exists only to fill CardTypeCode and
        /// CardType together.
        /// </summary>
        [XmlIgnore]
        public TCMCardTypeEnum CardTypeEnum
        {
            set
            {
                CardTypeCode = value.GetStringValue();
                CardType = value.GetDescriptionValue();
            }
        }
        [XmlElement(ElementName = "cardNo")]
        public string CardNo { get; set; }

        /// <summary>
        /// Occupation has no enum setter, so its code and text are assigned separately.
        /// </summary>
        [XmlElement(ElementName = "occupationCode")]
        public string OccupationCode { get; set; }
        [XmlElement(ElementName = "occupation")]
        public string Occupation { get; set; }

        [XmlElement(ElementName = "marriedCode")]
        public string MarriedCode { get; set; }
        [XmlElement(ElementName = "married")]
        public string Married { get; set; }

        /// <summary>
        /// MarriedCode and Married, filled here, are not required by Validate, so a patient with no
        /// marital status still passes.
        /// </summary>
        [XmlIgnore]
        public TCMMarriageEnum MarriageEnum
        {
            set
            {
                MarriedCode = value.GetStringValue();
                Married = value.GetDescriptionValue();
            }
        }

        [XmlElement(ElementName = "countryCode")]
        public string CountryCode { get; set; }
        [XmlElement(ElementName = "country")]
        public string Country { get; set; }

        [XmlElement(ElementName = "nationalityCode")]
        public string NationalityCode { get; set; }
        [XmlElement(ElementName = "nationality")]
        public string Nationality { get; set; }

        [XmlElement(ElementName = "provinceCode")]
        public string ProvinceCode { get; set; }

        [XmlElement(ElementName = "cityCode")]
        public string CityCode { get; set; }

        [XmlElement(ElementName = "areaCode")]
        public string AreaCode { get; set; }

        [XmlElement(ElementName = "province")]
        public string Province { get; set; }

        [XmlElement(ElementName = "city")]
        public string City { get; set; }

        [XmlElement(ElementName = "area")]
        public string Area { get; set; }

        [XmlElement(ElementName = "streetInfo")]
        public string StreetInfo { get; set; }

        [XmlElement(ElementName = "postcode")]
        public string Postcode { get; set; }

        [XmlElement(ElementName = "ctName")]
        public string CtName { get; set; }

        [XmlElement(ElementName = "ctRoleId")]
        public string CtRoleId { get; set; }

        [XmlElement(ElementName = "ctAddr")]
        public string CtAddr { get; set; }

        [XmlElement(ElementName = "ctTelephone")]
        public string CtTelephone { get; set; }

        #region 家医扩展

        [XmlElement(ElementName = "patiTypeCode")]
        public string PatiTypeCode { get; set; }

        [XmlElement(ElementName = "patiType")]
        public string PatiType { get; set; }

        [XmlElement(ElementName = "telephone")]
        public string Telephone { get; set; }

        #endregion

        /// <summary>
        /// OutpatientNo and OrgCode are required by Validate, unlike the extension fields above.
        /// </summary>
        [XmlElement(ElementName = "outpatientNo")]
        public string OutpatientNo { get; set; }

        [XmlElement(ElementName = "orgCode")]
        public string OrgCode { get; set; }



        /// <summary>
        /// GenderCode, Gender, CardTypeCode and CardType are public only for the XML serializer and
        /// are filled by the enum setters, so GenderEnum and CardTypeEnum must be set before calling this.
        /// Occupation, country, nationality, address text, contact and the extension fields are not
        /// checked.
        /// </summary>
        public void Validate()
        {
            // Each call passes the field's XML element name together with its value, so the name
            // used here matches the wire name.
            RequestValidator.ValidateRequired("id",Id);
            RequestValidator.ValidateRequired("name",Name);
            // Besides the enum setters, these four strings are also filled when the object comes
            // from deserialized XML that carries them.
            RequestValidator.ValidateRequired("genderCode",GenderCode);
            RequestValidator.ValidateRequired("gender",Gender);
            RequestValidator.ValidateRequired("birthday",Birthday);
            RequestValidator.ValidateRequired("cardTypeCode",CardTypeCode);
            RequestValidator.ValidateRequired("cardType",CardType);
            RequestValidator.ValidateRequired("cardNo",CardNo);
            // Only the three region codes are required; the Province, City and Area names may be
            // empty.
            RequestValidator.ValidateRequired("provinceCode",ProvinceCode);
            RequestValidator.ValidateRequired("cityCode",CityCode);
            RequestValidator.ValidateRequired("areaCode",AreaCode);
            RequestValidator.ValidateRequired("outpatientNo",OutpatientNo);
            RequestValidator.ValidateRequired("orgCode",OrgCode);
        }



    }
}

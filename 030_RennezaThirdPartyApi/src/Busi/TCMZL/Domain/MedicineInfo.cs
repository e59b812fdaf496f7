/*
 * Maps a medicine record to the <Medicine> XML element and checks its identifying fields. Seven
 * string properties are backed by private fields, and two differ in naming: Name and Code are
 * stored in medicineName and medicineCode and appear in XML as <name> and <code>. Validate
 * requires only Id, Name and Code, so the other four fields may be absent.
 */
using System;
using System.Xml.Serialization;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Domain
{
    /// <summary>
    /// <para>药品信息</para>
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "Medicine")]
    public class MedicineInfo : IValidate
    {
        private string id;
        private string medicineName;
        private string medicineCode;
        private string specification;
        private string manufacturer;
        /// <summary>
        /// Availability is kept as free text, and no allowed values are defined or checked in this
        /// class.
        /// </summary>
        private string activeFlg;
        /// <summary>
        /// The organisation code is optional here, unlike AccountInfo, where OrgCode is required.
        /// </summary>
        private string orgCode;

        /// <summary>
        /// <para>药品ID</para>
        /// </summary>
        [XmlElement(ElementName = "id")]
        public string Id
        {
            get { return this.id; }
            set { this.id = value; }
        }


        /// <summary>
        /// <para>药品名称</para>
        /// </summary>
        [XmlElement(ElementName = "name")]
        public string Name
        {
            get { return this.medicineName; }
            set { this.medicineName = value; }
        }


        /// <summary>
        /// <para>药品编码</para>
        /// </summary>
        [XmlElement(ElementName = "code")]
        public string Code
        {
            // Incoming XML must use the element name code, not medicineCode, to fill this
            // property.
            get { return this.medicineCode; }
            set { this.medicineCode = value; }
        }


        /// <summary>
        /// <para>规格</para>
        /// </summary>
        [XmlElement(ElementName = "specification")]
        public string Specification
        {
            get { return this.specification; }
            set { this.specification = value; }
        }


        /// <summary>
        /// <para>生产厂家</para>
        /// </summary>
        [XmlElement(ElementName = "manufacturer")]
        public string Manufacturer
        {
            get { return this.manufacturer; }
            set { this.manufacturer = value; }
        }


        /// <summary>
        /// <para>是否可用</para>
        /// </summary>
        [XmlElement(ElementName = "activeFlg")]
        public string ActiveFlg
        {
            get { return this.activeFlg; }
            set { this.activeFlg = value; }
        }


        /// <summary>
        /// <para>医疗机构代码</para>
        /// </summary>
        [XmlElement(ElementName = "orgCode")]
        public string OrgCode
        {
            get { return this.orgCode; }
            set { this.orgCode = value; }
        }


        /// <summary>
        /// Checks only the identifying fields. Specification, Manufacturer, ActiveFlg and OrgCode
        /// can be null or empty and this method still passes them.
        /// </summary>
        public void Validate()
        {
            RequestValidator.ValidateRequired("Id", this.Id);
            RequestValidator.ValidateRequired("Name", this.Name);
            RequestValidator.ValidateRequired("Code", this.Code);
        }
    }
}

/*
 * Holds one person's details and their list of care activities as a serializable message. Each
 * string property reads and writes through Base64Model's GetValue and SetValue under a key equal
 * to its XmlElement name, so the XML name and the stored key must be changed together. BusiList is
 * an ordinary auto-property that is not kept in that store. It holds nested Business entries, and
 * each of them is its own Base64Model with its own keys.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Api.Busi.WeldaNex.GlobalHealth.Domain
{
    /// <summary>
    /// 定义用户产生的各种诊疗行为报文表（MESSAGE_SERVICE_ADD）
    /// </summary>
    [Serializable]
    public class DiagServiceItem : Base64Model
    {
        /// <summary>
        /// 姓名
        /// </summary>
        [XmlElement("NAME")]
        public string Name
        {
            // The getter casts whatever GetValue returns for "NAME" to string. A null passes the
            // cast, but a stored value of another type would throw InvalidCastException.
            get { return (string)GetValue("NAME"); }
            // SetValue takes the value first and the key second. Swapping them would store the key
            // text under the value as key.
            set { SetValue(value, "NAME"); }
        }

        /// <summary>
        /// 性别名称
        /// </summary>
        [XmlElement("SEX_NAME")]
        public string SexName
        {
            get { return (string)GetValue("SEX_NAME"); }
            set { SetValue(value, "SEX_NAME"); }
        }
        /// <summary>
        /// 出生日期
        /// </summary>
        [XmlElement("BIRTHDAY")]
        public string Birthday
        {
            // Birthday is plain text, so this property does no date parsing or format check.
            get { return (string)GetValue("BIRTHDAY"); }
            set { SetValue(value, "BIRTHDAY"); }
        }

        /// <summary>
        /// 证件号码
        /// </summary>
        [XmlElement("CERT_NUMBER")]
        public string CertNumber
        {
            // CertNumber is not checked for length or format in this property.
            get { return (string)GetValue("CERT_NUMBER"); }
            set { SetValue(value, "CERT_NUMBER"); }
        }

        /// <summary>
        /// 住址
        /// </summary>
        [XmlElement("ADDRESS")]
        public string Address
        {
            get { return (string)GetValue("ADDRESS"); }
            set { SetValue(value, "ADDRESS"); }
        }

        /// <summary>
        /// 联系人
        /// </summary>
        [XmlElement("CONTACT")]
        public string Contact
        {
            get { return (string)GetValue("CONTACT"); }
            set { SetValue(value, "CONTACT"); }
        }
        /// <summary>
        /// 职业
        /// </summary>
        [XmlElement("OCCUPATION")]
        public string Occupation
        {
            get { return (string)GetValue("OCCUPATION"); }
            set { SetValue(value, "OCCUPATION"); }
        }
        /// <summary>
        /// Email
        /// </summary>
        [XmlElement("EMAIL")]
        public string Email
        {
            // Email is not validated here; any string passes through to SetValue.
            get { return (string)GetValue("EMAIL"); }
            set { SetValue(value, "EMAIL"); }
        }
        /// <summary>
        /// 国家地区代码
        /// </summary>
        [XmlElement("NATIONALITY")]
        public string Nationality
        {
            // Nationality holds a code as text, and no code list is checked in this property.
            get { return (string)GetValue("NATIONALITY"); }
            set { SetValue(value, "NATIONALITY"); }
        }
        /// <summary>
        /// 民族
        /// </summary>
        [XmlElement("NATION")]
        public string Nation
        {
            get { return (string)GetValue("NATION"); }
            set { SetValue(value, "NATION"); }
        }
        /// <summary>
        /// 教育程度
        /// </summary>
        [XmlElement("EDUCATION")]
        public string Education
        {
            get { return (string)GetValue("EDUCATION"); }
            set { SetValue(value, "EDUCATION"); }
        }
        /// <summary>
        /// 婚育状况
        /// </summary>
        [XmlElement("MARITAL_STATUS")]
        public string MaritalStatus
        {
            get { return (string)GetValue("MARITAL_STATUS"); }
            set { SetValue(value, "MARITAL_STATUS"); }
        }
        /// <summary>
        /// 存档状态
        /// </summary>
        [XmlElement("ARCHIVING_STATUS")]
        public string ArchivingStatus
        {
            get { return (string)GetValue("ARCHIVING_STATUS"); }
            set { SetValue(value, "ARCHIVING_STATUS"); }
        }

        /// <summary>
        /// 药物食物过敏史
        /// </summary>
        [XmlElement("MEDICINE_ALLERGY_HISTORY")]
        public string MedicineAllergyHistory
        {
            get { return (string)GetValue("MEDICINE_ALLERGY_HISTORY"); }
            set { SetValue(value, "MEDICINE_ALLERGY_HISTORY"); }
        }

        /// <summary>
        /// 过往史
        /// </summary>
        [XmlElement("PAST_HISTORY_ICD")]
        public string PastHistoryICD
        {
            // The store key is "PAST_HISTORY_ICD" and not the property name, so lookups must use
            // that exact key text.
            get { return (string)GetValue("PAST_HISTORY_ICD"); }
            set { SetValue(value, "PAST_HISTORY_ICD"); }
        }

        /// <summary>
        /// 业务历史
        /// </summary>
        [XmlElement("BUSINESS")]
        public List<Business> BusiList { get; set; }

        /// <summary>
        /// 诊疗活动
        /// </summary>
        public class Business : Base64Model
        {
            /// <summary>
            /// 业务名称
            /// </summary>
            [XmlElement("NAME")]
            public string Name
            {
                // Business keeps its own store, so its "NAME" key never collides with the outer
                // item's "NAME".
                get { return (string)GetValue("NAME"); }
                set { SetValue(value, "NAME"); }
            }
            /// <summary>
            /// 业务主键
            /// </summary>
            [XmlElement("BUSINESS_ID")]
            public string BusinessID
            {
                // BusinessID is text and is not checked for uniqueness within BusiList.
                get { return (string)GetValue("BUSINESS_ID"); }
                set { SetValue(value, "BUSINESS_ID"); }
            }
            /// <summary>
            /// 业务类型
            /// </summary>
            [XmlElement("BUSINESS_TYPE")]
            public string BusinessType
            {
                get { return (string)GetValue("BUSINESS_TYPE"); }
                set { SetValue(value, "BUSINESS_TYPE"); }
            }
            /// <summary>
            /// 异常标注
            /// </summary>
            [XmlElement("ABNORMAL_REMARK")]
            public string AbnormalRemark
            {
                get { return (string)GetValue("ABNORMAL_REMARK"); }
                set { SetValue(value, "ABNORMAL_REMARK"); }
            }
            /// <summary>
            /// 业务日期
            /// </summary>
            [XmlElement("BUSINESS_DATE")]
            public string BusinessDate
            {
                // BusinessDate is plain text, and no date parsing happens here.
                get { return (string)GetValue("BUSINESS_DATE"); }
                set { SetValue(value, "BUSINESS_DATE"); }
            }
            /// <summary>
            /// 诊断编码
            /// </summary>
            [XmlElement("ICD")]
            public string ICD
            {
                // The ICD code is stored as given, with no lookup against a code list.
                get { return (string)GetValue("ICD"); }
                set { SetValue(value, "ICD"); }
            }
            

            /// <summary>
            /// 机构名称（YGJ00230注册）
            /// </summary>
            [XmlElement("ORGANIZATION_NAME")]
            public string OrganizationName
            {
                get { return (string)GetValue("ORGANIZATION_NAME"); }
                set { SetValue(value, "ORGANIZATION_NAME"); }
            }

            /// <summary>
            /// 跳转URL,http HTTPS协议
            /// </summary>
            [XmlElement("URL")]
            public string URL
            {
                // The http or https scheme named in the comment is not enforced by this setter.
                get { return (string)GetValue("URL"); }
                set { SetValue(value, "URL"); }
            }

        }
    }
}

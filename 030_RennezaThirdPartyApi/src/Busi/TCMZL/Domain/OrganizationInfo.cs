/*
 * Defines the XML shape of an organization record under the root element Organization, with each
 * scalar property mapped to a lowercase child element and a nested Department list under
 * departmentList, for use with XmlSerializer. Both the organization and its nested Department type
 * implement IValidate. Their Validate methods check required fields one at a time through
 * RequestValidator.ValidateRequired, and the organization also hands its department list to
 * BelviVexUtils.BatchValidateObject. Callers fill or deserialize the object first and then call
 * Validate, since setting a property triggers no check here.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Domain
{
    /// <summary>
    /// 机构信息
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "Organization")]
    public class OrganizationInfo : IValidate
    {
        /// <summary>
        /// 机构主键Id
        /// </summary>
        [XmlElement(ElementName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// 机构内码
        /// </summary>
        [XmlElement(ElementName = "code")]
        public string Code { get; set; }

        /// <summary>
        /// 机构名称
        /// </summary>
        [XmlElement(ElementName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// 机构等级
        /// </summary>
        [XmlElement(ElementName = "level")]
        public string Level { get; set; }

        /// <summary>
        /// 机构类型
        /// </summary>
        [XmlElement(ElementName = "category")]
        public string Category { get; set; }

        /// <summary>
        /// 行政区划代码
        /// </summary>
        [XmlElement(ElementName = "areaCode")]
        public string AreaCode { get; set; }

        /// <summary>
        /// 机构地址
        /// </summary>
        [XmlElement(ElementName = "address")]
        public string Address { get; set; }

        /// <summary>
        /// 机构法人
        /// </summary>
        [XmlElement(ElementName = "legalPerson")]
        public string LegalPerson { get; set; }

        /// <summary>
        /// 机构联系电话
        /// </summary>
        [XmlElement(ElementName = "contact")]
        public string Contact { get; set; }

        /// <summary>
        /// 机构简介
        /// </summary>
        [XmlElement(ElementName = "introduce")]
        public string Introduce { get; set; }

        /// <summary>
        /// 所属机构代码
        /// </summary>
        [XmlElement(ElementName = "orgCode")]
        public string OrgCode { get; set; }

        /// <summary>
        /// 所属医疗机构科室
        /// </summary>
        [XmlElement(ElementName = "deptName")]
        public string DeptName { get; set; }

        /// <summary>
        /// 所属医疗机构科室代码
        /// </summary>
        [XmlElement(ElementName = "deptCode")]
        public string DeptCode { get; set; }

        /// <summary>
        /// 医疗机构科室列表
        /// </summary>
        [XmlArray(ElementName = "departmentList")]
        public List<Department> DepartmentList { get; set; }

        /// <summary>
        /// 科室 内部类
        /// </summary>
        [Serializable]
        [XmlRoot(ElementName = "Department")]
        public class Department : IValidate
        {
            /// <summary>
            /// 科室内码
            /// </summary>
            [XmlElement(ElementName = "code")]
            public string Code { get; set; }

            /// <summary>
            /// 科室名称
            /// </summary>
            [XmlElement(ElementName = "name")]
            public string Name { get; set; }

            /// <summary>
            /// 隶属机构代码
            /// </summary>
            [XmlElement(ElementName = "orgCode")]
            public string OrgCode { get; set; }

            /// <summary>
            /// 校验
            /// </summary>
            public void Validate()
            {
                // Each Department requires all three of its fields. The string passed as the first
                // argument is the XML element name (code, name, orgCode), not the C# property
                // name, so it matches the XmlElement attributes above.
                RequestValidator.ValidateRequired("code", Code);
                RequestValidator.ValidateRequired("name", Name);
                RequestValidator.ValidateRequired("orgCode", OrgCode);
            }
        }

        /// <summary>
        /// 校验
        /// </summary>
        public void Validate()
        {
            // Ten of the thirteen scalar fields are checked, in this order. Address, Introduce and
            // DeptName are never passed to ValidateRequired, so leaving them empty does not trip
            // these calls. DeptCode is checked even though its paired DeptName is not.
            RequestValidator.ValidateRequired("id", Id);
            RequestValidator.ValidateRequired("code", Code);
            RequestValidator.ValidateRequired("name", Name);
            RequestValidator.ValidateRequired("level", Level);
            RequestValidator.ValidateRequired("category", Category);
            RequestValidator.ValidateRequired("areaCode", AreaCode);
            RequestValidator.ValidateRequired("legalPerson", LegalPerson);
            RequestValidator.ValidateRequired("contact", Contact);
            RequestValidator.ValidateRequired("orgCode", OrgCode);
            RequestValidator.ValidateRequired("deptCode", DeptCode);
            // The department list is not checked field by field here. It goes to
            // BelviVexUtils.BatchValidateObject with the flag true, after the scalar checks above.
            BelviVexUtils.BatchValidateObject(DepartmentList, true);
        }
    }
}

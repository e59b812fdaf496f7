/*
 * Builds a patient visit record that is sent as an XML document with root element body, and links
 * it through the generic ZPHReqBase to BelviVexZPHAddReceptionRecordResponse. A caller fills the
 * string properties and the three lists, calls Validate, and the object is then written by
 * XmlSerializer using the names given in the XmlElement, XmlArray and XmlArrayItem attributes.
 * ServiceName supplies a fixed service identifier that stays out of the XML body. Validate runs
 * the base checks first and then requires 27 of the 37 string properties. The discharge date,
 * household address, blood pressure, blood sugar, PatSxss, PatWsss, PatSsss, RegCode and all three
 * lists stay optional.
 */
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Request.Base;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response;
using System.Xml.Serialization;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Request
{
    /// <summary>
    /// BelviVexZPHAddReceptionRecordRequest
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "body")]
    public class BelviVexZPHAddReceptionRecordRequest : ZPHReqBase<BelviVexZPHAddReceptionRecordResponse>
    {
        /// <summary>
        /// ServiceName is marked XmlIgnore so it is kept out of the serialized body element; it
        /// only names the service this request is for.
        /// </summary>
        [XmlIgnore]
        public override string ServiceName
        {
            // The getter has no backing field or setter, so every instance reports the same
            // identifier and callers cannot change it per request.
            get
            {
                // This constant is the service name that ZPHReqBase lets each request type
                // override. Changing it sends this same body to a different service.
                return "InTreatRegisterregistAdd";
            }
        }

        /// <summary>
        /// Every field, including dates such as InTime, ages such as PatAge and measurements such
        /// as Systolic, is a plain string. Its text goes into the XML exactly as the caller sets
        /// it, so the caller must supply any format the receiving service expects.
        /// </summary>
        [XmlElement(ElementName = "PatHealthNo")]
        public string PatHealthNo { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        [XmlElement(ElementName = "PatName")]
        public string PatName { get; set; }

        /// <summary>
        /// 就诊类型
        /// </summary>
        [XmlElement(ElementName = "PatInType")]
        public string PatInType { get; set; }

        /// <summary>
        /// 住院号/门诊号
        /// </summary>
        [XmlElement(ElementName = "PatMarkNo")]
        public string PatMarkNo { get; set; }

        /// <summary>
        /// 病历报告卡编
        /// </summary>
        public string RegCode { get; set; }

        /// <summary>
        /// 疾病名
        /// </summary>
        [XmlElement(ElementName = "PatManDisease")]
        public string PatManDisease { get; set; }

        /// <summary>
        /// 疾病编码(ICD10编码
        /// </summary>
        [XmlElement(ElementName = "PatDiseaseCode")]
        public string PatDiseaseCode { get; set; }

        /// <summary>
        /// 身份证
        /// </summary>
        [XmlElement(ElementName = "PatIDCode")]
        public string PatIDCode { get; set; }

        /// <summary>
        /// 入院日期
        /// </summary>
        [XmlElement(ElementName = "InTime")]
        public string InTime { get; set; }

        /// <summary>
        /// 住院医师或门诊医师代码
        /// </summary>
        [XmlElement(ElementName = "InDoctor")]
        public string InDoctor { get; set; }

        /// <summary>
        /// 出院日期
        /// </summary>
        [XmlElement(ElementName = "OutTime")]
        public string OutTime { get; set; }

        /// <summary>
        /// 病人疾病描述
        /// </summary>
        [XmlElement(ElementName = "ManDescribe")]
        public string ManDescribe { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        [XmlElement(ElementName = "PatSex")]
        public string PatSex { get; set; }

        /// <summary>
        /// 年龄
        /// </summary>
        [XmlElement(ElementName = "PatAge")]
        public string PatAge { get; set; }

        /// <summary>
        /// 现住址
        /// </summary>
        [XmlElement(ElementName = "XZZ")]
        public string XZZ { get; set; }

        /// <summary>
        /// 户籍地址
        /// </summary>
        [XmlElement(ElementName = "HJDZ")]
        public string HJDZ { get; set; }

        /// <summary>
        /// 职业
        /// </summary>
        [XmlElement(ElementName = "PatOccupation")]
        public string PatOccupation { get; set; }

        /// <summary>
        /// 联系电话
        /// </summary>
        [XmlElement(ElementName = "PatLXDH")]
        public string PatLXDH { get; set; }

        /// <summary>
        /// 民族
        /// </summary>
        [XmlElement(ElementName = "PatMZ")]
        public string PatMZ { get; set; }

        /// <summary>
        /// 出生日期
        /// </summary>
        [XmlElement(ElementName = "PatCSRQ")]
        public string PatCSRQ { get; set; }

        /// <summary>
        /// 户口类型
        /// </summary>
        [XmlElement(ElementName = "HKLX")]
        public string HKLX { get; set; }

        /// <summary>
        /// 医院名称
        /// </summary>
        [XmlElement(ElementName = "Hospital")]
        public string Hospital { get; set; }

        /// <summary>
        /// 医生姓名
        /// </summary>
        [XmlElement(ElementName = "EmpName")]
        public string EmpName { get; set; }

        /// <summary>
        /// 医生代码
        /// </summary>
        [XmlElement(ElementName = "EmpID")]
        public string EmpID { get; set; }

        /// <summary>
        /// 医院id
        /// </summary>
        [XmlElement(ElementName = "HealthUnitNo")]
        public string HealthUnitNo { get; set; }

        /// <summary>
        /// 处理方案
        /// </summary>
        [XmlElement(ElementName = "HandlePlan")]
        public string HandlePlan { get; set; }

        /// <summary>
        /// 医生诊断
        /// </summary>
        [XmlElement(ElementName = "Assessment")]
        public string Assessment { get; set; }

        /// <summary>
        /// 始发症状诊断
        /// </summary>
        [XmlElement(ElementName = "ManDescribe1")]
        public string ManDescribe1 { get; set; }

        /// <summary>
        /// 就诊科室
        /// </summary>
        [XmlElement(ElementName = "PatDepartment")]
        public string PatDepartment { get; set; }

        /// <summary>
        /// 是否慢性病
        /// </summary>
        [XmlElement(ElementName = "Chronic")]
        public string Chronic { get; set; }

        /// <summary>
        /// 舒张压
        /// </summary>
        [XmlElement(ElementName = "Diastolic")]
        public string Diastolic { get; set; }

        /// <summary>
        /// 收缩压
        /// </summary>
        [XmlElement(ElementName = "Systolic")]
        public string Systolic { get; set; }

        /// <summary>
        /// 空腹血糖值
        /// </summary>
        [XmlElement(ElementName = "BloodSugar")]
        public string BloodSugar { get; set; }

        /// <summary>
        /// 餐后2小时血糖
        /// </summary>
        [XmlElement(ElementName = "BloodSugar1")]
        public string BloodSugar1 { get; set; }

        /// <summary>
        /// 随便血糖的值
        /// </summary>
        [XmlElement(ElementName = "PatSxss")]
        public string PatSxss { get; set; }

        /// <summary>
        /// 体重
        /// </summary>
        [XmlElement(ElementName = "PatWsss")]
        public string PatWsss { get; set; }

        /// <summary>
        /// 身高
        /// </summary>
        [XmlElement(ElementName = "PatSsss")]
        public string PatSsss { get; set; }

        /// <summary>
        /// 医嘱集合
        /// </summary>
        [XmlArray(ElementName = "PatAdvices")]
        [XmlArrayItem(ElementName = "PatAdviceXml")]
        public List<PatientAdvicesModel> PatAdvices { get; set; }

        /// <summary>
        /// 化验结果集合
        /// </summary>
        [XmlArray(ElementName = "PatLabResults")]
        [XmlArrayItem(ElementName = "PatLabResultXml")]
        public List<PatientLisResult> PatientLisResult { get; set; }

        /// <summary>
        /// 影像检查结果集合
        /// </summary>
        [XmlArray(ElementName = "PatCheckInfos")]
        [XmlArrayItem(ElementName = "PatCheckInfoXml")]
        public List<PatientPacsResult> PatientPacsResult { get; set; }

        /// <summary>
        /// 验证
        /// </summary>
        public override void Validate()
        {
            // The base checks run before any field check here, so a problem the base class detects
            // is found ahead of a missing patient field.
            base.Validate();
            // The first argument of each check matches the element name in that property's
            // XmlElement attribute. This lets a reported name be matched directly to the XML body.
            RequestValidator.ValidateRequired("PatHealthNo", PatHealthNo);
            RequestValidator.ValidateRequired("PatName", PatName);
            RequestValidator.ValidateRequired("PatInType", PatInType);
            RequestValidator.ValidateRequired("PatMarkNo", PatMarkNo);
            // RegCode, which sits between PatMarkNo and PatManDisease, is not checked. It also has
            // no XmlElement attribute, so XmlSerializer writes it under its property name,
            // RegCode.
            RequestValidator.ValidateRequired("PatManDisease", PatManDisease);
            RequestValidator.ValidateRequired("PatDiseaseCode", PatDiseaseCode);
            RequestValidator.ValidateRequired("PatIDCode", PatIDCode);
            RequestValidator.ValidateRequired("InTime", InTime);
            // OutTime is not checked, so a record with no discharge date still passes Validate.
            RequestValidator.ValidateRequired("InDoctor", InDoctor);
            RequestValidator.ValidateRequired("ManDescribe", ManDescribe);
            RequestValidator.ValidateRequired("PatSex", PatSex);
            RequestValidator.ValidateRequired("PatAge", PatAge);
            // HJDZ is not checked, so only the current address XZZ must be present, not the
            // household address.
            RequestValidator.ValidateRequired("XZZ", XZZ);
            RequestValidator.ValidateRequired("PatOccupation", PatOccupation);
            RequestValidator.ValidateRequired("PatLXDH", PatLXDH);
            RequestValidator.ValidateRequired("PatMZ", PatMZ);
            RequestValidator.ValidateRequired("PatCSRQ", PatCSRQ);
            // HKLX is required even though OutTime and HJDZ are not. Adding or dropping a line
            // here changes which records the caller can submit.
            RequestValidator.ValidateRequired("HKLX", HKLX);
            RequestValidator.ValidateRequired("Hospital", Hospital);
            RequestValidator.ValidateRequired("EmpName", EmpName);
            RequestValidator.ValidateRequired("EmpID", EmpID);
            // HealthUnitNo is checked separately from Hospital, so a request must carry both the
            // hospital name and its id.
            RequestValidator.ValidateRequired("HealthUnitNo", HealthUnitNo);
            RequestValidator.ValidateRequired("HandlePlan", HandlePlan);
            RequestValidator.ValidateRequired("Assessment", Assessment);
            RequestValidator.ValidateRequired("ManDescribe1", ManDescribe1);
            RequestValidator.ValidateRequired("PatDepartment", PatDepartment);
            // Chronic is the last check. Diastolic, Systolic, BloodSugar, BloodSugar1, PatSxss,
            // PatWsss, PatSsss and the PatAdvices, PatientLisResult and PatientPacsResult lists
            // are never looked at. A request with no measurements and null lists therefore passes
            // Validate, and XmlSerializer leaves out the array element of any list that is null.
            RequestValidator.ValidateRequired("Chronic", Chronic);
        }
    }
}

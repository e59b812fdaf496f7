/*
 * Maps a diagnosis message to and from XML through XmlSerializer. DiagInfo carries the visit-level
 * fields and wraps any number of Diagnosis entries in a diagnosisList element, one Diagnosis
 * element per entry. Both constructors set every string to an empty string before the serializer
 * assigns values, so elements missing from the input leave empty text rather than null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Interface.MellaTix
{
    /// <summary>
    /// 诊断信息对象
    /// </summary>
    [XmlRootAttribute("DiagInfo")]
    public class DiagInfo
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public DiagInfo()
        {
            this.SerialNo = string.Empty;
            this.OrgCode = string.Empty;
            this.Id = string.Empty;
            this.PatiId = string.Empty;
            this.DoctorId = string.Empty;
            // ClinicDate is kept as text like the other fields. Its format comes straight from the
            // XML and is not checked or converted here.
            this.ClinicDate = string.Empty;
            // Starting with an empty list lets callers add Diagnosis entries directly. It also
            // lets them iterate over a DiagInfo that has no diagnoses without a null check.
            this.DiagnosisList = new List<Diagnosis>();
        }

        /// <summary>
        /// 诊断流水号
        /// </summary>
        [XmlElement("serialNo")]
        public string SerialNo { get; set; }

        /// <summary>
        /// 机构代码
        /// </summary>
        [XmlElement("orgCode")]
        public string OrgCode { get; set; }

        /// <summary>
        /// 诊断ID
        /// </summary>
        [XmlElement("id")]
        public string Id { get; set; }

        /// <summary>
        /// 患者ID
        /// </summary>
        [XmlElement("patiId")]
        public string PatiId { get; set; }

        /// <summary>
        /// 医生ID
        /// </summary>
        [XmlElement("doctorId")]
        public string DoctorId { get; set; }

        /// <summary>
        /// 就诊日期
        /// </summary>
        [XmlElement("clinicDate")]
        public string ClinicDate { get; set; }


        /// <summary>
        /// 诊断信息列表
        /// </summary>
        [XmlArray("diagnosisList"), XmlArrayItem("Diagnosis")]
        public List<Diagnosis> DiagnosisList { get; set; }


    }

    /// <summary>
    /// 诊断记录对象
    /// </summary>
    public class Diagnosis
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Diagnosis()
        {
            // Diagnosis has no XmlRoot of its own. Inside DiagInfo, each entry is written as an
            // element named Diagnosis by the XmlArrayItem on DiagnosisList. These empty-string
            // defaults mean a code, name or other field absent from the input reads as empty text.
            this.CateGory = string.Empty;
            this.Code = string.Empty;
            this.Name = string.Empty;
            this.Type = string.Empty;
            this.Group = string.Empty;
            this.Level = string.Empty;
            this.Description = string.Empty;
            this.DId = string.Empty;
        }

        /// <summary>
        /// 类目
        /// </summary>
        [XmlElement("cateGory")]
        public string CateGory { get; set; }

        /// <summary>
        /// 诊断编码
        /// </summary>
        [XmlElement("code")]
        public string Code { get; set; }

        /// <summary>
        /// 诊断名称
        /// </summary>
        [XmlElement("name")]
        public string Name { get; set; }

        /// <summary>
        /// 诊断类型
        /// </summary>
        [XmlElement("type")]
        public string Type { get; set; }

        /// <summary>
        /// 诊断分组
        /// </summary>
        [XmlElement("group")]
        public string Group { get; set; }

        /// <summary>
        /// 诊断等级
        /// </summary>
        [XmlElement("level")]
        public string Level { get; set; }

        /// <summary>
        /// 诊断描述
        /// </summary>
        [XmlElement("description")]
        public string Description { get; set; }

        /// <summary>
        /// 诊断详细ID
        /// </summary>
        [XmlElement("dId")]
        public string DId { get; set; }
    }
}

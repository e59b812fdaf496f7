using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response
{
    /// <summary>
    /// lis检查结果查询返回数据
    /// </summary>
    public class PatientLisResult
    {
        /// <summary>
        /// 病历号
        /// </summary>
        [XmlElement(ElementName = "PatMarkNo")]
        public string PatMarkNo { get; set; }


        /// <summary>
        /// 检查医生
        /// </summary>
        [XmlElement(ElementName = "LabDoctor")]
        public string LabDoctor { get; set; }


        /// <summary>
        /// 检查时间
        /// </summary>
        [XmlElement(ElementName = "LabTime")]
        public string LabTime { get; set; }


        /// <summary>
        /// 项目名称
        /// </summary>
        [XmlElement(ElementName = "LabItem")]
        public string LabItem { get; set; }


        /// <summary>
        /// 样本信息
        /// </summary>
        [XmlElement(ElementName = "ItemDetial")]
        public string ItemDetial { get; set; }


        /// <summary>
        /// 检查结果
        /// </summary>
        [XmlElement(ElementName = "Result")]
        public string Result { get; set; }


        /// <summary>
        /// 结果量纲
        /// </summary>
        [XmlElement(ElementName = "ResultFlag")]
        public string ResultFlag { get; set; }


        /// <summary>
        /// 参考值
        /// </summary>
        [XmlElement(ElementName = "NormalRange")]
        public string NormalRange { get; set; }


        /// <summary>
        /// 单位
        /// </summary>
        [XmlElement(ElementName = "Unit")]
        public string Unit { get; set; }


        /// <summary>
        /// 项目编码
        /// </summary>
        [XmlElement(ElementName = "ItemCode")]
        public string ItemCode { get; set; }
    }
}

using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response
{
    /// <summary>
    /// pacs检查结果查询返回数据
    /// </summary>
    public class PatientPacsResult
    {
        /// <summary>
        /// 病历号
        /// </summary>
        [XmlElement(ElementName = "PatMarkNo")]
        public string PatMarkNo { get; set; }


        /// <summary>
        /// 检查医生
        /// </summary>
        [XmlElement(ElementName = "CheckDoctor")]
        public string CheckDoctor { get; set; }


        /// <summary>
        /// 检查时间
        /// </summary>
        [XmlElement(ElementName = "CheckTime")]
        public string CheckTime { get; set; }


        /// <summary>
        /// 项目名称
        /// </summary>
        [XmlElement(ElementName = "CheckItem")]
        public string CheckItem { get; set; }


        /// <summary>
        /// 检查结果
        /// </summary>
        [XmlElement(ElementName = "CheckText")]
        public string CheckText { get; set; }
    }
}

using System;
using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response
{
    /// <summary>
    /// 家族史
    /// </summary>
    [Serializable]
    public class FamilyHistory
    {
        /// <summary>
        /// 疾病名称
        /// </summary>
        [XmlElement(ElementName = "jbmc")]
        public string Name { get; set; }
        /// <summary>
        /// 起病时间
        /// </summary>        
        [XmlElement(ElementName = "qzrq")]
        public string Date { get; set; }
    }

    /// <summary>
    /// 既往史
    /// </summary>
    public class PreviousHistory
    {
        /// <summary>
        /// 疾病名称
        /// </summary>
        [XmlElement(ElementName = "jbmc")]
        public string Name { get; set; }
        /// <summary>
        /// 起病时间
        /// </summary>        
        [XmlElement(ElementName = "qzrq")]
        public string Date { get; set; }
    }

}

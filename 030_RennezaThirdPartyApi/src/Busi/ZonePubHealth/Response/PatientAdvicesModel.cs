/*
 * Describes one prescription order as flat string fields, each bound by XmlElement to an element
 * with the same name as its property. Nothing is parsed or checked on read, so times, codes and
 * usage text arrive exactly as sent, and callers must convert them.
 */
using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response
{
    /// <summary>
    /// 医嘱
    /// </summary>
    public class PatientAdvicesModel
    {
        /// <summary>
        ///患者就诊唯一标识
        /// </summary>
		[XmlElement(ElementName = "PatMarkNo")]
        public string PatMarkNo
        {
            // The property can be renamed without changing the XML, as long as ElementName stays
            // the same; changing ElementName changes which element is read.
            get;
            set;
        }

        /// <summary>
        /// 处方序号
        /// </summary>
		[XmlElement(ElementName = "PrescriptionNo")]
        public string PrescriptionNo
        {
            get;
            set;
        }
        /// <summary>
        /// 开单时间
        /// </summary>
		[XmlElement(ElementName = "CreateTime")]
        public string CreateTime
        {
            // Kept as text, so a malformed time does not fail deserialization; parse it where it
            // is used.
            get;
            set;
        }

        /// <summary>
        /// 停止时间
        /// </summary>
		[XmlElement(ElementName = "StopTime")]
        public string StopTime
        {
            // If the element is absent, XmlSerializer leaves this null, so check it before
            // parsing.
            get;
            set;
        }
        /// <summary>
        /// 医嘱类型
        /// </summary>
		[XmlElement(ElementName = "OrdersType")]
        public string OrdersType
        {
            get;
            set;
        }
        /// <summary>
        /// 开单医生工号
        /// </summary>
		[XmlElement(ElementName = "CreateDoctor")]
        public string CreateDoctor
        {
            get;
            set;
        }
        /// <summary>
        /// 药品名称
        /// </summary>
		[XmlElement(ElementName = "DrugName")]
        public string DrugName
        {
            get;
            set;
        }
        /// <summary>
        /// 药品规格
        /// </summary>
		[XmlElement(ElementName = "DrugSpec")]
        public string DrugSpec
        {
            get;
            set;
        }
        /// <summary>
        /// 单位
        /// </summary>
		[XmlElement(ElementName = "DrugUnit")]
        public string DrugUnit
        {
            get;
            set;
        }
        /// <summary>
        /// 用药信息_ARS123 （药品）用药数量\n用法\n频次组合
        /// </summary>
		[XmlElement(ElementName = "DrugMethods")]
        public string DrugMethods
        {
            // One value carries three parts, so changing any one part means rebuilding the whole
            // string.
            get;
            set;
        }
    }
}

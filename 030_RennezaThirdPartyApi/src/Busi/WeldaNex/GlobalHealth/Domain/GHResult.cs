/*
 * Result of an operation. It keeps Flag, Message, Count and TotalCount in the Base64Model store
 * under keys equal to their XML element names.
 */
using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Api.Busi.WeldaNex.GlobalHealth.Domain
{
    /// <summary>
    /// 操作成功返回
    /// </summary>
    public class GHResult : Base64Model
    {
        /// <summary>
        ///  返回情况
        /// </summary>
        [XmlElement(ElementName = "Flag")]
        public string Flag
        {
            get { return (string)GetValue("Flag"); }
            set { SetValue(value, "Flag"); }
        }
        /// <summary>
        /// 返回描述
        /// </summary>
        [XmlElement(ElementName = "Message")]
        public string Message
        {
            get { return (string)GetValue("Message"); }
            set { SetValue(value, "Message"); }
        }
        /// <summary>
        /// 返回记录数（查询操作）
        /// </summary>
        [XmlElement(ElementName = "Count")]
        public string Count
        {
            // Count and TotalCount are strings, so callers must parse them. A non-numeric value
            // fails only where it is parsed, not here.
            get { return (string)GetValue("Count"); }
            set { SetValue(value, "Count"); }
        }
        /// <summary>
        /// 总记录数（查询操作）
        /// </summary>
        [XmlElement(ElementName = "TotalCount")]
        public string TotalCount
        {
            get { return (string)GetValue("TotalCount"); }
            set { SetValue(value, "TotalCount"); }
        }
    }
}

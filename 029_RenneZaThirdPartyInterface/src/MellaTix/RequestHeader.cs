/*
 * Holds the header of an outgoing request as seven string fields, which XmlSerializer writes as
 * the lowercase child elements named in the attributes, such as sendTime and msgID. Request<T>
 * creates one in its own constructor, so Header is not null on a freshly built request.
 */
using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Interface.MellaTix
{
    /// <summary>
    /// 请求头
    /// </summary>
    public class RequestHeader
    {
        /// <summary>
        /// 无参构造函数
        /// </summary>
        public RequestHeader()
        {
            // Every field starts as an empty string rather than null, so XmlSerializer writes an
            // empty element for any field the caller leaves unset instead of dropping it.
            Sender = string.Empty;
            Receiver = string.Empty;
            SendTime = string.Empty;
            MsgType = string.Empty;
            MsgID = string.Empty;
            User = string.Empty;
            Password = string.Empty;
        }
        /// <summary>
        /// 发送者
        /// </summary>
        [XmlElement("sender")]
        public string Sender { get; set; }
        /// <summary>
        /// 接收者
        /// </summary>
        [XmlElement("receiver")]
        public string Receiver { get; set; }
        /// <summary>
        /// 发送时间
        /// </summary>
        [XmlElement("sendTime")]
        public string SendTime { get; set; }
        /// <summary>
        /// 消息头类型
        /// </summary>
        [XmlElement("msgType")]
        public string MsgType { get; set; }
        /// <summary>
        /// 外部传入的唯一标识号
        /// </summary>
        [XmlElement("msgID")]
        public string MsgID { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        [XmlElement("user")]
        public string User { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        [XmlElement("password")]
        public string Password { get; set; }
    }
}

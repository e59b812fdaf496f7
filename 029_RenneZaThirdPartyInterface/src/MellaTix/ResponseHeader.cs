/*
 * Holds the header of a reply with the same seven string fields and element names as the request
 * header, filled when XmlSerializer reads a Response or Response<T>.
 */
using System.Xml.Serialization;

namespace RenneZa.ThirdParty.Interface.MellaTix
{
    /// <summary>
    /// 响应头
    /// </summary>
    public class ResponseHeader
    {
        /// <summary>
        /// 无参构造函数
        /// </summary>
        public ResponseHeader()
        {
            // XmlSerializer calls this constructor before assigning the elements it finds, so any
            // header element absent from the reply keeps its empty string instead of being null;
            // for example, a reply without password leaves Password empty.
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

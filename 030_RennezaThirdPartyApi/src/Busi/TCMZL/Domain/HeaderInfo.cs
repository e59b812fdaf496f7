/*
 * Carries the message header as the <Header> XML element: sender, receiver, send time, message
 * type and message ID. All five are plain strings set through unchecked setters, and Validate
 * requires every one of them by name.
 */
using System;
using System.Xml.Serialization;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Domain
{
    /// <summary>
    /// <para>Header节点</para>
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "Header")]
    public class HeaderInfo : IValidate
    {
        private string sender;
        private string receiver;
        /// <summary>
        /// The send time is stored as text. Validate only requires it to be present, and nothing
        /// here parses it or checks the fourteen-digit yyyyMMddHHmmss pattern.
        /// </summary>
        private string sendTime;
        private string msgType;
        private string msgId;

        /// <summary>
        /// <para>发送者。配置系统名称</para>
        /// </summary>
        [XmlElement(ElementName = "sender")]
        public string Sender
        {
            get { return this.sender; }
            set { this.sender = value; }
        }


        /// <summary>
        /// <para>接收者。配置系统名称</para>
        /// </summary>
        [XmlElement(ElementName = "receiver")]
        public string Receiver
        {
            get { return this.receiver; }
            set { this.receiver = value; }
        }


        /// <summary>
        /// <para>发送时间。格式为”yyyyMMddHHmmss”</para>
        /// </summary>
        [XmlElement(ElementName = "sendTime")]
        public string SendTime
        {
            get { return this.sendTime; }
            set { this.sendTime = value; }
        }


        /// <summary>
        /// <para>消息类型</para>
        /// </summary>
        [XmlElement(ElementName = "msgType")]
        public string MsgType
        {
            get { return this.msgType; }
            set { this.msgType = value; }
        }


        /// <summary>
        /// <para>消息的唯一ID</para>
        /// </summary>
        [XmlElement(ElementName = "msgID")]
        public string MsgId
        {
            // The XML element is msgID with a capital ID, while the property is MsgId.
            // XmlSerializer matches element names case-sensitively, so an incoming <msgId> would
            // not fill this property.
            get { return this.msgId; }
            set { this.msgId = value; }
        }

        /// <summary>
        /// 校验入参
        /// </summary>
        public void Validate()
        {
            // Checks run in declaration order from Sender to MsgId.
            RequestValidator.ValidateRequired("Sender", this.Sender);
            RequestValidator.ValidateRequired("Receiver", this.Receiver);
            RequestValidator.ValidateRequired("SendTime", this.SendTime);
            RequestValidator.ValidateRequired("MsgType", this.MsgType);
            RequestValidator.ValidateRequired("MsgId", this.MsgId);
        }
    }
}

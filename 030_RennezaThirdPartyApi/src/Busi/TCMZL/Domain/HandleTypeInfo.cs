/*
 * Wraps one handleType text value as the <HandleType> XML element and checks that it is filled in.
 */
using System;
using System.Xml.Serialization;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Domain
{
    /// <summary>
    /// <para>处理类型信息</para>
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "HandleType")]
    public class HandleTypeInfo : IValidate
    {
        private String handleType;

        /// <summary>
        /// <para>处理类型</para>
        /// </summary>
        [XmlElement(ElementName = "handleType")]
        public String HandleType
        {
            get { return this.handleType; }
            set { this.handleType = value; }
        }

        /// <summary>
        /// 校验入参
        /// </summary>
        public void Validate()
        {
            // The single field is the only check, so Validate comes down to one ValidateRequired
            // call, and any text value is kept unchanged.
            RequestValidator.ValidateRequired("HandleType", this.HandleType);
        }
    }
}

/*
 * Maps the head XML element to five string values (operCode, account, password, xjbm, rsa) through
 * XmlSerializer attributes and checks that each is supplied. XmlRoot and XmlElement fix the
 * element names, so renaming a property leaves the XML unchanged, while changing an ElementName
 * changes it.
 */
using System;
using System.Xml.Serialization;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Domain
{
    /// <summary>
    /// 健康小屋接口输入
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "head")]
    public class HeaderInfo : IValidate
    {
        /// <summary>
        /// Plain backing fields with no defaults; a value absent from the XML stays null.
        /// </summary>
        private string _operCode;
        private string _account;
        private string _password;
        private string _xjbm;
        private string _rsa;

        /// <summary>
        /// 操作代码
        /// </summary>
        [XmlElement(ElementName = "operCode")]
        public string OperCode
        {
            get { return _operCode; }
            set { _operCode = value; }
        }

        /// <summary>
        /// 账号
        /// </summary>
        [XmlElement(ElementName = "account")]
        public string Account
        {
            get { return _account; }
            set { _account = value; }
        }

        /// <summary>
        /// 密码
        /// </summary>
        [XmlElement(ElementName = "password")]
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// 系统缩写
        /// </summary>
        [XmlElement(ElementName = "xjbm")]
        public string Xjbm
        {
            get { return _xjbm; }
            set { _xjbm = value; }
        }

        /// <summary>
        /// 签名
        /// </summary>
        [XmlElement(ElementName = "rsa")]
        public string Rsa
        {
            get { return _rsa; }
            set { _rsa = value; }
        }

        /// <summary>
        /// 验证
        /// </summary>
        public void Validate()
        {
            // The names passed to RequestValidator are the XML element names rather than the
            // property names, so any report of a missing value names the element; the checks run
            // in the order the elements are declared.
            RequestValidator.ValidateRequired("operCode", OperCode);
            RequestValidator.ValidateRequired("account", Account);
            RequestValidator.ValidateRequired("password", Password);
            RequestValidator.ValidateRequired("xjbm", Xjbm);
            RequestValidator.ValidateRequired("rsa", Rsa);
        }
    }
}

/*
 * Carries a password-change request as XML under the root element Password, with the login
 * account, old password, new password and organization code as child elements. Its Validate method
 * requires all four.
 */
using System;
using System.Xml.Serialization;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Domain
{
    /// <summary>
    /// 修改密码
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "Password")]
    public class PasswordInfo : IValidate
    {
        /// <summary>
        /// 登录账户
        /// </summary>
        [XmlElement(ElementName = "userName")]
        public string UserName { get; set; }

        /// <summary>
        /// 原始密码
        /// </summary>
        [XmlElement(ElementName = "oldPassword")]
        public string OldPassword { get; set; }

        /// <summary>
        /// 新密码
        /// </summary>
        [XmlElement(ElementName = "newPassword")]
        public string NewPassword { get; set; }

        /// <summary>
        /// 机构代码
        /// </summary>
        [XmlElement(ElementName = "orgCode")]
        public string OrgCode { get; set; }

        /// <summary>
        /// 校验
        /// </summary>
        public void Validate()
        {
            // All four fields are checked in declaration order, using their XML element names. Old
            // and new passwords are never compared here, so an identical pair passes these checks.
            RequestValidator.ValidateRequired("userName", UserName);
            RequestValidator.ValidateRequired("oldPassword", OldPassword);
            RequestValidator.ValidateRequired("newPassword", NewPassword);
            RequestValidator.ValidateRequired("orgCode", OrgCode);
        }
    }
}

/*
 * Builds the request for the organization registration and modification service. PrepareParam
 * copies each of the seven properties into the parameter dictionary under a key equal to its
 * property name, and OrgType is sent as its string value. Validate checks the same seven names
 * with RequestValidator.ValidateRequired.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.ComLib.Enum;
using RenneZa.ThirdParty.Api.Busi.DIP.Response;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.DIP.Request
{
    /// <summary>
    /// DIP-在线机构注册/修改接口
    /// </summary>
    public class BelviVexDIPOrgRegistModifyRequest : WdRequestBase<BelviVexDIPOrgRegistModifyResponse>
    {
        /// <summary>
        /// 机构注册/修改接口
        /// </summary>
        public override string ServiceName
        {
            // The service name is a fixed constant and does not depend on whether the call
            // registers or modifies.
            get { return "BelviVexDIPOrgRegistModify"; }
        }

        /// <summary>
        /// 访问权限凭证
        /// </summary>
        public string AppId { get; set; }

        /// <summary>
        /// 卫生机构编码 (生成规则：101+4位序列号)
        /// </summary>
        public string OrgCode { get; set; }

        /// <summary>
        /// 机构名称
        /// </summary>
        public string OrgName { get; set; }

        /// <summary>
        /// 级别类型
        /// </summary>
        public OrgTypeEnum OrgType { get; set; }
        /// <summary>
        /// 联系人姓名
        /// </summary>
        public string Contacts { get; set; }

        /// <summary>
        /// 医院地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 医院客服电话
        /// </summary>
        public string Phone { get; set; }


        /// <summary>
        /// Every field is added, even when it is null. IDictionary.Add rejects a key that is
        /// already present, so any other code that adds one of these names to the same dictionary
        /// would make this throw.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("AppId", AppId);
            paramters.Add("OrgCode", OrgCode);
            paramters.Add("OrgName", OrgName);
            // The enum is sent as the text from GetStringValue, not as its numeric value.
            paramters.Add("OrgType", OrgType.GetStringValue());
            paramters.Add("Contacts", Contacts);
            paramters.Add("Address", Address);
            paramters.Add("Phone", Phone);
        }

        public override void Validate()
        {
            RequestValidator.ValidateRequired("AppId", this.AppId);
            RequestValidator.ValidateRequired("OrgCode", this.OrgCode);
            RequestValidator.ValidateRequired("OrgName", this.OrgName);
            // OrgType is an enum value type, so it always holds some value. Unlike the string
            // fields, it is passed without the this. prefix.
            RequestValidator.ValidateRequired("OrgType", OrgType);
            RequestValidator.ValidateRequired("Contacts", this.Contacts);
            RequestValidator.ValidateRequired("Address", this.Address);
            RequestValidator.ValidateRequired("Phone", this.Phone);
        }

    }
}

/*
 * Request that changes a password. It sends an operation type and the password data after the
 * shared header and validates both.
 */
#region

using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Domain;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Request.Base;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Response;

#endregion

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Request
{
    public class BelviVexTCMZLUpdatePasswordRequest : TCMZLReqBase<BelviVexTCMZLNoResultResponse>
    {
        /// <summary>
        ///     服务名称
        /// </summary>
        public override string ServiceName => "BelviVexTCMZLUpdatePasswordRequest";

        /// <summary>
        ///     操作类型
        /// </summary>
        public HandleTypeInfo HandleType { get; set; }

        /// <summary>
        ///     密码信息
        /// </summary>
        public PasswordInfo Password { get; set; }

        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            base.PrepareParam(paramters);
            paramters.Add("HandleType", HandleType);
            // These keys follow the shared Header key, which gives three entries: Header,
            // HandleType and Password.
            paramters.Add("Password", Password);
        }

        public override void Validate()
        {
            base.Validate();
            HandleType?.Validate();
            // Password has no null check here while HandleType does, so Password must be set
            // before validation.
            Password.Validate();
        }
    }
}

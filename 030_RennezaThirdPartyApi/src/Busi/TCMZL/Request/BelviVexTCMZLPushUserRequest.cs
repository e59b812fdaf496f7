/*
 * Request that sends user data with an operation type. Unlike the requests that use the no-result
 * response, its response type is WdTCMZLResponse.
 */
#region

using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Domain;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Request.Base;

#endregion

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Request
{
    public class BelviVexTCMZLPushUserRequest : TCMZLReqBase<WdTCMZLResponse>
    {
        /// <summary>
        ///     服务名称
        /// </summary>
        public override string ServiceName => "BelviVexTCMZLPushUserRequest";

        /// <summary>
        ///     操作类型
        /// </summary>
        public HandleTypeInfo HandleType { get; set; }

        /// <summary>
        ///     用户信息
        /// </summary>
        public UserInfo User { get; set; }

        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            base.PrepareParam(paramters);
            paramters.Add("HandleType", HandleType);
            // A null User or HandleType is still added under its key. Validate below skips either
            // one when it is null.
            paramters.Add("User", User);
        }

        public override void Validate()
        {
            base.Validate();
            HandleType?.Validate();
            User?.Validate();
        }
    }
}

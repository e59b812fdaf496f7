/*
 * Request that sends an organization with an operation type. It extends the shared base by adding
 * both objects to the parameter map after the header, and it validates each one only when it is
 * set.
 */
#region

using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Domain;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Request.Base;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Response;

#endregion

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Request
{
    public class BelviVexTCMZLPushOrganizationRequest : TCMZLReqBase<BelviVexTCMZLNoResultResponse>
    {
        /// <summary>
        ///     服务名称
        /// </summary>
        public override string ServiceName => "BelviVexTCMZLPushOrganizationRequest";

        /// <summary>
        ///     操作类型
        /// </summary>
        public HandleTypeInfo HandleType { get; set; }
        /// <summary>
        ///     机构信息
        /// </summary>
        public OrganizationInfo Organization { get; set; }

        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // This call comes first, so the map already holds Header. The keys added here differ
            // from it, so no key is added twice.
            base.PrepareParam(paramters);
            paramters.Add("HandleType", HandleType);
            paramters.Add("Organization", Organization);
        }

        public override void Validate()
        {
            base.Validate();
            HandleType?.Validate();
            Organization?.Validate();
        }
    }
}

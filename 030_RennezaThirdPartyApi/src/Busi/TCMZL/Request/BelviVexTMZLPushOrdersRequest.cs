/*
 * Request that pushes order data. It adds Orders to the parameter map after the shared header and
 * checks it during validation.
 */
#region

using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Domain;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Request.Base;
using RenneZa.ThirdParty.Api.Busi.TCMZL.Response;

#endregion

namespace RenneZa.ThirdParty.Api.Busi.TCMZL.Request
{
    public class BelviVexTMZLPushOrdersRequest : TCMZLReqBase<BelviVexTCMZLNoResultResponse>
    {
        /// <summary>
        ///     服务名称
        /// </summary>
        public override string ServiceName => "BelviVexTMZLPushOrdersRequest";

        /// <summary>
        ///     订单信息
        /// </summary>
        public OrdersInfo Orders { get; set; }

        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            base.PrepareParam(paramters);
            paramters.Add("Orders", Orders);
        }

        public override void Validate()
        {
            base.Validate();
            // When Orders is null its check is skipped, so the request passes with only the base
            // checks run.
            Orders?.Validate();
        }
    }
}

/*
 * Defines the request for adding an MCCS delivery defect. It is typed to the delivery-record
 * response and hands its base an empty field list.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.MCCS.Request.Base;
using RenneZa.ThirdParty.Api.Busi.MCCS.Response;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Request
{
    /// <summary>
    /// 添加MCCS 分娩缺陷 request
    /// </summary>
    public class BelviVexMCCSDeliveryDefectRequest :
        MCCSReqBase<BelviVexMCCSDeliveryRecordResponse>
    {
        /// <summary>
        /// The token is passed straight to the base constructor, and nothing else is set here.
        /// </summary>
        public BelviVexMCCSDeliveryDefectRequest(string token) :
            base(token)
        {
        }
        protected override List<JObject> GetMustExistFieldList()
        {
            // The list is empty, so this request names no field entries, unlike the record
            // requests beside it.
            return new List<JObject>()
            {};
        }
    }
}

/*
 * Builds the request for para.manager.approvetcm.detail.get.halfway, which takes the same DAData
 * payload as the "before" variant. Only the service name differs: Validate checks Data and its own
 * rules, and PrepareParam places Data under "data".
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.MSISS.Domain;
using RenneZa.ThirdParty.Api.Busi.MSISS.Request.Base;
using RenneZa.ThirdParty.Api.Busi.MSISS.Response;
using RenneZa.ThirdParty.Api.Constant;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.MSISS.Request
{
    public class BelviVexMSISSDetailApproveHalfwayRequest : MSISSBaseRequest<BelviVexMSISSDetailApproveHalfwayResponse>
    {
        public override string ServiceName => "para.manager.approvetcm.detail.get.halfway";

        public DAData Data { get; set; }

        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // Serialising and then parsing turns Data into a JObject whose keys follow its JSON
            // attributes. A null Data yields "null", which JObject.Parse rejects with an
            // exception.
            paramters.Add("data", JObject.Parse(JsonConvert.SerializeObject(Data)));
        }

        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("data", Data);
            // Data's own rules run only when Data is non-null.
            Data?.Validate();
        }
    }
}

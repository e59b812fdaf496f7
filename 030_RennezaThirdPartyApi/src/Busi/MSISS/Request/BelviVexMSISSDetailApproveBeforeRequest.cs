/*
 * Builds the request for the service para.manager.approvetcm.detail.get.before and sends the
 * DAData payload under a "data" key. Validate runs the base checks, then checks that Data is
 * present, then runs Data's own rules. PrepareParam converts Data into a JSON object.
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
    public class BelviVexMSISSDetailApproveBeforeRequest : MSISSBaseRequest<BelviVexMSISSDetailApproveBeforeResponse>
    {
        public override string ServiceName => "para.manager.approvetcm.detail.get.before";

        public DAData Data { get; set; }

        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // The round trip through a JSON string lets Data's attributes set the key names, so
            // the parameter holds a JObject. A null Data becomes "null", and JObject.Parse throws
            // on that.
            paramters.Add("data", JObject.Parse(JsonConvert.SerializeObject(Data)));
        }

        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("data", Data);
            // The ?. skips Data's own checks when it is null.
            Data?.Validate();
        }
    }
}

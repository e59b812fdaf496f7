/*
 * Sends a DAFeedback payload to busi.drugcontrol.doutinggsp.feedback under the "data" key.
 * Validate runs the base checks, requires Data, and then applies DAFeedback's own rules.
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
    public class BelviVexMSISSFeedbackRequest : MSISSBaseRequest<BelviVexMSISSFeedbackResponse>
    {
        public override string ServiceName => "busi.drugcontrol.doutinggsp.feedback";

        public DAFeedback Data { get; set; }

        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // Data is turned into a JObject via a JSON string so its attribute key names apply. A
            // null Data serialises to "null", which this parse throws on.
            paramters.Add("data", JObject.Parse(JsonConvert.SerializeObject(Data)));
        }

        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("data", Data);
            // Runs DAFeedback's own checks, but only when Data exists.
            Data?.Validate();
        }
    }
}

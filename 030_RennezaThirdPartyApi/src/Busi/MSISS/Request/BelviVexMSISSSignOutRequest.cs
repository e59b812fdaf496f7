/*
 * Builds the sign-out request for busi.drugcontrol.doutinggsp.signout. It sends the operator
 * number and sign number under "data". It keeps the default login requirement. Both values are
 * required by Validate.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.MSISS.Request.Base;
using RenneZa.ThirdParty.Api.Busi.MSISS.Response;
using RenneZa.ThirdParty.Api.Constant;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.MSISS.Request
{
    public class BelviVexMSISSSignOutRequest : MSISSBaseRequest<BelviVexMSISSSignOutResponse>
    {
        public override string ServiceName => "busi.drugcontrol.doutinggsp.signout";

        /// <summary>
        /// 签到序号
        /// </summary>
        public string SignNo { get; set; }

        /// <summary>
        /// 操作员编码
        /// </summary>
        public string OpterNo { get; set; }

        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            JObject data = new JObject();
            data.Add("opter_no", OpterNo);
            // This "signno" key is the same one BelviVexMSISSSignInResponse reads SignNo from, so
            // that value can be passed straight through.
            data.Add("signno", SignNo);

            paramters.Add("data", data);
        }

        public override void Validate()
        {
            base.Validate();
            // Both checks run after base.Validate, and each names the wire key it guards.
            RequestValidator.ValidateRequired("signno", SignNo);
            RequestValidator.ValidateRequired("opter_no", OpterNo);
        }
    }
}

/*
 * Builds the sign-in request for busi.drugcontrol.doutinggsp.signin. It is the one request here
 * that does not require a login. Operator number, MAC and IP are written by hand into a "data"
 * object. All three are required by Validate.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.MSISS.Request.Base;
using RenneZa.ThirdParty.Api.Busi.MSISS.Response;
using RenneZa.ThirdParty.Api.Constant;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.MSISS.Request
{
    public class BelviVexMSISSSignInRequest : MSISSBaseRequest<BelviVexMSISSSignInResponse>
    {
        public override string ServiceName => "busi.drugcontrol.doutinggsp.signin";
        /// <summary>
        /// 操作员ID
        /// </summary>
        public string OpterNo { get; set; }

        /// <summary>
        /// 签到客户端MAC地址
        /// </summary>
        public string Mac { get; set; }
        /// <summary>
        /// 签到客户端IP地址
        /// </summary>
        public string Ip { get; set; }

        /// <summary>
        /// Returning false exempts sign-in from the base class's login requirement, which every
        /// other request shown keeps.
        /// </summary>
        public override bool MustLogin() {
            //无需校验
            return false;
        }

        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // The object is built by hand, so these literal keys, not the property names, are what
            // gets sent. A null property is added as a JSON null.
            JObject data = new JObject();
            data.Add("opter_no", OpterNo);
            data.Add("mac", Mac);
            data.Add("ip", Ip);

            paramters.Add("data", data);
        }

        public override void Validate()
        {
            base.Validate();
            // The field names passed in match the wire keys above, so any validation message
            // refers to the name actually sent.
            RequestValidator.ValidateRequired("opter_no", OpterNo);
            RequestValidator.ValidateRequired("mac", Mac);
            RequestValidator.ValidateRequired("ip", Ip);
        }

    }
}

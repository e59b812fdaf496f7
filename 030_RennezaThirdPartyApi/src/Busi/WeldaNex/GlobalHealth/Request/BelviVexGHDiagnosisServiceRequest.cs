/*
 * Request for one fixed service name that adds organisation, login name, card number and a date
 * range to the shared base-request fields, both when building parameters and when validating.
 */
using RenneZa.ThirdParty.Api.Busi.WeldaNex.GlobalHealth.Response;
using RenneZa.ThirdParty.Api.Util;
using System;
using System.Collections.Generic;

namespace RenneZa.ThirdParty.Api.Busi.WeldaNex.GlobalHealth.Request
{
    /// <summary>
    /// 门诊列表查询服务请求类
    /// </summary>
    public class BelviVexGHDiagnosisServiceRequest : GHBaseRequest<BelviVexGHDiagnosisServiceResponse>
    {
        public override string ServiceName { get { return "Wuditech_GetOPList"; } }
        public string OrgCode { set; get; }
        public string LoginName { set; get; }
        public string CardNo { set; get; }
        public string StartDate { set; get; }
        public string EndDate { set; get; }

        /// <summary>
        /// The base fields go in first; these keys must differ from the base keys, since Add throws
        /// when a dictionary already holds the key.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, Object> paramters)
        {
            base.PrepareParam(paramters);

            paramters.Add("OrgCode", OrgCode);
            paramters.Add("LoginName", LoginName);
            paramters.Add("CardNo", CardNo);
            paramters.Add("StartDate", StartDate);
            paramters.Add("EndDate", EndDate);
        }

        /// <summary>
        /// Base checks run before these five required-field checks; nothing here compares StartDate
        /// with EndDate.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("OrgCode", OrgCode);
            RequestValidator.ValidateRequired("LoginName", LoginName);
            RequestValidator.ValidateRequired("CardNo", CardNo);
            RequestValidator.ValidateRequired("StartDate", StartDate);
            RequestValidator.ValidateRequired("EndDate", EndDate);
        }
    };
}

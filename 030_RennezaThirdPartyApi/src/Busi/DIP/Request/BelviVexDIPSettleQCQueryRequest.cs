/*
 * Builds the query request for monthly quality-control report details. PrepareParam always sends
 * AppId, OrgCode, YLJGDM, StartDate and EndDate, but sends Rule only when it is set. This class
 * does not override Validate.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.DIP.Response;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.DIP.Request
{
    /// <summary>
    /// DIP-月度生成质控报告详情查询
    /// </summary>
    public class BelviVexDIPSettleQCQueryRequest : WdRequestBase<BelviVexDIPSettleQCQueryResponse>
    {
        /// <summary>
        /// 服务名
        /// </summary>
        public override string ServiceName
        {
            get { return "BelviVexDIPSettleQCQuery"; }
        }

        /// <summary>
        /// 访问权限凭证
        /// </summary>
        public string AppId { get; set; }
        /// <summary>
        /// 卫生机构编码(生成规则：101+4位序列号)
        /// </summary>
        public string OrgCode { get; set; }
        /// <summary>
        /// 医院统一编码
        /// </summary>
        public string YLJGDM { get; set; }

        /// <summary>
        /// 规则类别
        /// </summary>
        public string Rule { get; set; }
        /// <summary>
        /// 开始时间 格式：yyyy-MM-dd
        /// </summary>
        public string StartDate { get; set; }
        /// <summary>
        /// 结束时间 格式：yyyy-MM-dd
        /// </summary>
        public string EndDate { get; set; }

        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("AppId", AppId);
            paramters.Add("OrgCode", OrgCode);
            paramters.Add("YLJGDM", YLJGDM);
            // Rule is the only optional key. A null Rule leaves the key out entirely, while an
            // empty string is still sent.
            if (Rule != null) paramters.Add("Rule", Rule);
            // The dates pass through as strings and are not parsed or reformatted here. The
            // expected format is yyyy-MM-dd, for example 2024-01-31. A null date is still added as
            // a key.
            paramters.Add("StartDate", StartDate);
            paramters.Add("EndDate", EndDate);
        }
    }
}

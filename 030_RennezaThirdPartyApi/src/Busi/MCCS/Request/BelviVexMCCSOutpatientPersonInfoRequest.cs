/*
 * Defines the MCCS request that gets a person's basic information by outpatient number and is
 * typed to its own response. It adds no sending logic of its own. The base class posts Data under
 * "ask" and, in Validate, checks that each of the seventeen keys listed here is present in Data.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.MCCS.Response;
using RenneZa.ThirdParty.Api.Busi.MCCS.Domain;
using Newtonsoft.Json.Linq;
using RenneZa.ThirdParty.Api.Busi.MCCS.Request.Base;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Request
{
    /// <summary>
    /// 请求MCCS门诊号获取人员基本信息接口
    /// </summary>
    public class BelviVexMCCSOutpatientPersonInfoRequest : MCCSReqBase<BelviVexMCCSOutpatientPersonInfoResponse>
    {
        public BelviVexMCCSOutpatientPersonInfoRequest(string token)
            : base(token)
        {
        }

        /// <summary>
        /// A new list is built on every call, and its order decides which missing key is reported
        /// first.
        /// </summary>
        protected override List<JObject> GetMustExistFieldList()
        {
            var list = new List<JObject>();

            // Keys must match Data's property names exactly; the second argument appears only in
            // the error message.
            list.Add(new ValidFieldJsonObj("OPTNBR", "门诊号"));
            list.Add(new ValidFieldJsonObj("ZXYZZF", "中西药自费标志"));
            list.Add(new ValidFieldJsonObj("GHF", "挂号费"));
            list.Add(new ValidFieldJsonObj("FZF", "诊疗费"));
            list.Add(new ValidFieldJsonObj("CXFZZF", "床位费"));
            list.Add(new ValidFieldJsonObj("ZYF", "中药费"));
            list.Add(new ValidFieldJsonObj("XYF", "西药费"));
            list.Add(new ValidFieldJsonObj("LCZLF", "治疗费"));
            list.Add(new ValidFieldJsonObj("HLF", "护理费"));
            list.Add(new ValidFieldJsonObj("SSF", "手术费"));
            list.Add(new ValidFieldJsonObj("ZDF", "诊断费"));
            list.Add(new ValidFieldJsonObj("TCYLPJZF", "特材费"));
            list.Add(new ValidFieldJsonObj("MZF", "门诊费"));
            list.Add(new ValidFieldJsonObj("JCF", "检查费"));
            list.Add(new ValidFieldJsonObj("ZYCZF", "中医辩证施护费"));
            list.Add(new ValidFieldJsonObj("QTF", "其他费"));
            // For example, a Data object that has every key except ZPF passes all the earlier
            // checks and then fails, naming ZPF and its hint.
            list.Add(new ValidFieldJsonObj("ZPF", "中药饮片费"));

            return list;
        }
    }
}

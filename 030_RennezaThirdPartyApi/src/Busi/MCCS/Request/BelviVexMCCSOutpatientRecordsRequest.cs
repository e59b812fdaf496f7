/*
 * Defines the MCCS request that gets visit records by outpatient number and is typed to its own
 * response. Apart from the token constructor, it only supplies the sixteen keys that the base
 * Validate requires in Data before the data is sent under "ask".
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.MCCS.Response;
using RenneZa.ThirdParty.Api.Busi.MCCS.Request.Base;
using Newtonsoft.Json.Linq;
using RenneZa.ThirdParty.Api.Busi.MCCS.Domain;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Request
{
    /// <summary>
    /// 请求MCCS门诊号获取就诊信息接口
    /// </summary>
    public class BelviVexMCCSOutpatientRecordsRequest : MCCSReqBase<BelviVexMCCSOutpatientRecordsResponse>
    {
        public BelviVexMCCSOutpatientRecordsRequest(string token)
            : base(token)
        {
        }

        /// <summary>
        /// Entries are checked in order, so the first key in this list that is missing from Data is
        /// the one named in the thrown message.
        /// </summary>
        protected override List<JObject> GetMustExistFieldList()
        {
            var list = new List<JObject>();

            // Data must use these exact uppercase names, including BRIEF_RECORD with its
            // underscore.
            list.Add(new ValidFieldJsonObj("OPTNBR", "门诊号"));
            list.Add(new ValidFieldJsonObj("JZSJ", "就诊时间"));
            list.Add(new ValidFieldJsonObj("PROGRAMCODE", "计划生育证明编码"));
            list.Add(new ValidFieldJsonObj("DIATYPE", "诊断类型"));
            list.Add(new ValidFieldJsonObj("CHARGETYPE", "费用细分编码"));
            list.Add(new ValidFieldJsonObj("RECIPENO", "处方号"));
            list.Add(new ValidFieldJsonObj("BRIEF_RECORD", "诊疗日志"));
            list.Add(new ValidFieldJsonObj("TRANSID", "交易编码"));
            list.Add(new ValidFieldJsonObj("DICCLASSID", "疾病分类编码"));
            list.Add(new ValidFieldJsonObj("DICEASEID", "疾病编码"));
            list.Add(new ValidFieldJsonObj("DISTYPE", "疾病类别"));
            list.Add(new ValidFieldJsonObj("ORGNAME", "医疗机构名称"));
            list.Add(new ValidFieldJsonObj("CREATEORG", "创建机构编码"));
            list.Add(new ValidFieldJsonObj("CREATEORGNAME", "创建机构名称"));
            list.Add(new ValidFieldJsonObj("ORGTYPE", "医疗机构类型"));
            // The check looks only for the key, so DICNAME given as an empty string still
            // satisfies it.
            list.Add(new ValidFieldJsonObj("DICNAME", "疾病分类名称"));

            return list;
        }
    }
}

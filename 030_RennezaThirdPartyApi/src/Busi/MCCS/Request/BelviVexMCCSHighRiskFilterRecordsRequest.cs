/*
 * Declares the high-risk filter records request, bound to its response type through the generic
 * base, and lists eighteen must-exist field entries. The token goes to the base unchanged, and the
 * class adds no state of its own.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.MCCS.Domain;
using RenneZa.ThirdParty.Api.Busi.MCCS.Request.Base;
using RenneZa.ThirdParty.Api.Busi.MCCS.Response;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Request
{
    public class BelviVexMCCSHighRiskFilterRecordsRequest : MCCSReqBase<BelviVexMCCSHighRiskFilterRecordsResponse>
    {
        public BelviVexMCCSHighRiskFilterRecordsRequest(string token) : base(token)
        {
        }

        /// <summary>
        /// Builds a fresh list on each call, so a caller that alters the returned list does not
        /// change what later calls return.
        /// </summary>
        protected override List<JObject> GetMustExistFieldList()
        {
            return new List<JObject>
            {
                new ValidFieldJsonObj("localUserName", "本院操作员"),
                new ValidFieldJsonObj("hospitalPharmacy", "医院科室（药剂科）"),
                new ValidFieldJsonObj("basicSystemSource1", "基础系统来源1"),
                new ValidFieldJsonObj("templateType","模板类别"),
                new ValidFieldJsonObj("templateName","模板名称"),
                new ValidFieldJsonObj("processSource","处理来源"),
                new ValidFieldJsonObj("processSource1", "处理来源1"),
                new ValidFieldJsonObj("filterControlUnit","筛查控制单元"),
                new ValidFieldJsonObj("abnormalPrescription","异处方数"),
                new ValidFieldJsonObj("checkBeginTime","检查开始时间"),
                new ValidFieldJsonObj("checkEndTime","检查结束时间"),
                new ValidFieldJsonObj("byUserName", "被审核人名称"),
                new ValidFieldJsonObj("clinicalDiagnosis","临床诊断"),
                new ValidFieldJsonObj("stepMeasurements", "措施"),
                new ValidFieldJsonObj("pResearchAdvice","研究意见"),
                new ValidFieldJsonObj("checkURL", "查看URL"),
                new ValidFieldJsonObj("understandingPrescription","理解处方"),
                new ValidFieldJsonObj("terminologySkill","术语技能")
            };
        }
    }
}

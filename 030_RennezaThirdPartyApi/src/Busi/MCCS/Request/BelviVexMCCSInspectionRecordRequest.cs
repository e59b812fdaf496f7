/*
 * Declares the inspection record request, bound to its response type through the generic base. Its
 * only content is nineteen must-exist field entries, and the token passes to the base unchanged.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.MCCS.Domain;
using RenneZa.ThirdParty.Api.Busi.MCCS.Request.Base;
using RenneZa.ThirdParty.Api.Busi.MCCS.Response;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Request
{
    public class BelviVexMCCSInspectionRecordRequest : MCCSReqBase<BelviVexMCCSInspectionRecordResponse>
    {
        public BelviVexMCCSInspectionRecordRequest(string token) : base(token)
        {
        }

        /// <summary>
        /// Returns a new list each time, so callers cannot change the set that later calls see.
        /// </summary>
        protected override List<JObject> GetMustExistFieldList()
        {
            return new List<JObject>
            {
                new ValidFieldJsonObj("localUserName", "本院操作员"),
                new ValidFieldJsonObj("risksCode","风险编码"),
                new ValidFieldJsonObj("doseDesignSkill", "剂量设计技能"),
                new ValidFieldJsonObj("chemicalTest", "化学检验"),
                new ValidFieldJsonObj("diagnosticTherapy","诊断治疗"),
                new ValidFieldJsonObj("medicationOperation","用药操作"),
                new ValidFieldJsonObj("therapeuticReport","治疗报告"),
                new ValidFieldJsonObj("medicationDiagnosis","用药诊疗"),
                new ValidFieldJsonObj("prohibitedDrugs", "禁忌药物"),
                new ValidFieldJsonObj("abnormalPrescription","异处方数"),
                new ValidFieldJsonObj("filterControlUnit","筛查控制单元"),
                new ValidFieldJsonObj("clinicalDiagnosis","临床诊断"),
                new ValidFieldJsonObj("checkEndTime","检查结束时间"),
                new ValidFieldJsonObj("byUserName", "被审核人名称"),
                new ValidFieldJsonObj("basicSystemSource1", "基础系统来源1"),
                new ValidFieldJsonObj("templateType","模板类别"),
                new ValidFieldJsonObj("templateName","模板名称"),
                new ValidFieldJsonObj("processSource","处理来源"),
                new ValidFieldJsonObj("stepMeasurements", "措施")
            };
        }
    }
}

/*
 * Checks an outpatient charge against a smart-audit service before it is registered. Init must run
 * first, because it creates the service whose context the audit call uses. MzShouFeiRegister
 * builds the request from the cost list and sends it. If the reply lists no violations, the charge
 * passes. Otherwise the violations are converted, shown in a dialog and reported along with the
 * user's decision.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.LiaoNing;
using RenneZa.His.YiBao.Service;
using RenneZa.ThirdParty.Api.Busi.MSISS.Dto;
using RenneZa.ThirdParty.Interface.SmartAudit.Fragments;
namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.LiaoNing
{
    /// <summary>
    /// 打联智能审核
    /// </summary>
    partial class LnDlSmartAuditPlug : Interface.SmartAuditBase
    {
        YBService service;
        string sysCode;
        public override void Init()
        {
            // The audit call reads service.Context, so calling MzShouFeiRegister before Init runs
            // into a null service.
            service = YBService.New(HuaXinYbPlug.ID, true);
        }

        public override bool MzShouFeiRegister(dynamic patient, dynamic costList)
        {
            // Missing patient or cost data rejects the charge instead of skipping the audit.
            if (patient == null) return false;
            if (costList == null) return false;
            YbTyGrxx01 mz_settle_01 = costList.Mz_Settle_01;
            dynamic mz_cost_list = costList.Mz_Cost_List;
            dynamic mz_fst_chk = costList.Mz_Fst_Chk;
            List<MzDiagRecord> diags = costList.MzDiags;
            var input = GetPostData(mz_settle_01, mz_cost_list, mz_fst_chk, diags, "1", "MzDlSmartAuditCheck", 1);
            string resultJson = "";
            //发送智能审核
            YBException exception = HuaXinYbPlug.CallService(service.Context, "MzDlSmartAuditCheck", 
                "人员身份信息", input, ref resultJson);
            // A service error is rethrown with only its message, so the caller gets an exception
            // rather than false.
            if (exception != null) throw new Exception(exception.Message);
            var job = JsonConvert.DeserializeObject<JObject>(resultJson);
            var judgeResults = job.Value<JArray>("InvsList");
            // A missing or empty InvsList means no violations, so the charge is allowed without
            // showing a dialog.
            if (judgeResults == null || judgeResults.Count == 0)
                return true;
            var DLJudgeResults = JsonConvert.DeserializeObject<List<DLJudgeResult>>(judgeResults.ToString());
            if (DLJudgeResults == null || DLJudgeResults.Count == 0)
                return true;
            var daResults = ConverToDAResultResp(DLJudgeResults);
            ViolationInfoShowFrg frg = new ViolationInfoShowFrg(daResults);
            // Only an explicit true from the dialog approves the charge; false or null blocks it.
            var dr = new Common.Fragments.FragmentDialogWindow(frg, null).ShowDialog() == true;

            // Warnings are posted whatever the user decided, tagged "dl" and carrying the reason
            // entered in the dialog.
            PostWarns(daResults, dr, "dl", frg.Model.DspoWayRea);
            return dr;
        }

        /// <summary>
        /// 转换为违规结果
        /// </summary>
        /// <returns></returns>
        private List<DAResultResp> ConverToDAResultResp(List<DLJudgeResult> judgeResults)
        {
            // Maps each result one-to-one in input order; the amount becomes a string and TaskId
            // is set to empty rather than copied.
            List<DAResultResp> returns = new List<DAResultResp>();
            foreach (var item in judgeResults)
            {
                DAResultResp daResult = new DAResultResp();
                daResult.JrId = item.JudgeResultId ;
                daResult.RuleId = item.RuleId ;
                daResult.RuleName = item.RuleName;
                daResult.VolaCont = item.VolatilityContent ;
                daResult.PatnId = item.PatientId ;
                daResult.MdtrtId = item.MedicalTreatmentId ;
                daResult.VolaAmt = item.VolatilityAmount.ToString();
                daResult.VolaAmtStas = item.VolatilityAmountStatus ;
                daResult.SevDeg = item.SeverityDegree ;
                daResult.VolaEvid = item.VolatilityEvidence;
                daResult.VolaBhvrType = item.VolatilityBehaviorType;
                daResult.TaskId = "";
                returns.Add(daResult);
            }
            return returns;
        }
    }
}

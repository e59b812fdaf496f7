/*
 * Sends an outpatient charge submission to a rule-check service through RaldaVioYbPlug and shows
 * any blocking rule hits to the user. Init must run first, because it creates the YBContext that
 * the plug is initialised with and that MzShouFeiRegister later passes to CallService. The
 * blocker_result items in the reply are mapped to DAResultResp, shown in a dialog, and the user's
 * choice is reported through PostWarns and returned.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.MSISS.Dto;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Plug.HeiLongJiang;
using RenneZa.Common.Fragments;
using RenneZa.ThirdParty.Interface.SmartAudit.Fragments;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using RenneZa.ThirdParty.Interface.SmartAudit.Model;
using RenneZa.His.Models.Db;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.HeiLongJiang
{
    public partial class HljSmartAuditPlug : SmartAuditBase
    {
        private RaldaVioYbPlug raldaVioYbPlug;

        private string sysCode ;

        private YBContext context;

        /// <summary>
        /// Must run before MzShouFeiRegister, or context is still null when it reaches CallService.
        /// </summary>
        public override void Init()
        {
            raldaVioYbPlug = new RaldaVioYbPlug();
            context = new YBContext();
            raldaVioYbPlug.Init(context);
        }

        public override bool MzShouFeiRegister(dynamic patient, dynamic costList)
        {
            // Null input rejects the charge by returning false rather than throwing.
            if (patient == null || costList == null)
                return false;

            YbTyGrxx01 ybGrxx01 = (YbTyGrxx01)costList.YbGrxx01;
            dynamic ybmxcfxhjxx = costList.Ybmxcfxhjxx;
            dynamic mxxs = costList.Mxxs;
            List<MzDiagRecord> MzDiagRecords = (List<MzDiagRecord>)costList.MzDiagRecords;
            string url = "/api/v1/checkRequest/checkMedicalSubmission";

            var mxsb = 1;
            var result = this.GetPostData(ybGrxx01, ybmxcfxhjxx,  mxxs, MzDiagRecords, url, mxsb);

            string responseStr = "";
            // Call errors come back as a returned YBException, not a thrown one; they are rethrown
            // as a plain Exception carrying only the message, which aborts the registration.
            YBException yiBaoException = RaldaVioYbPlug.CallService(context, sysCode, "CostUpload", result, ref responseStr);
            if (yiBaoException != null)
                throw new Exception(yiBaoException.Message);

            JArray jArray = JsonConvert.DeserializeObject<JObject>(responseStr).Value<JArray>("blocker_result");
            // A missing or empty blocker_result array means no rule hits, so the charge goes ahead
            // without a dialog.
            if (jArray == null || jArray.Count == 0)
                return true;

            List< JudgeResult> judgeResults = JsonConvert.DeserializeObject<List<JudgeResult>>(jArray.ToString());
            if (judgeResults == null || judgeResults.Count == 0)
                return true;

            List<DAResultResp> vResults = ConverToDAResultResp(judgeResults);

            ViolationInfoShowFrg frg = new ViolationInfoShowFrg(vResults);
            FragmentDialogWindow win = new FragmentDialogWindow(frg, null);
            // GetValueOrDefault turns a dialog closed without a result into false, so only an
            // explicit true lets the charge continue.
            bool flag = win.ShowDialog().GetValueOrDefault();

            // The hits, the user's decision and the disposal reason entered in the fragment are
            // posted whether the user accepted or refused.
            PostWarns(vResults, flag, "市内大额", frg.Model.DspoWayRea);

            return flag;
        }

        /// <summary>
        ///  转换规则返回
        /// </summary>
        private List<DAResultResp> ConverToDAResultResp(List<JudgeResult> judgeResults)
        {
            // Builds one DAResultResp per JudgeResult in input order; an empty input gives an
            // empty list.
            List<DAResultResp> vResults = new List<DAResultResp>();

            foreach (JudgeResult judgeResult in judgeResults)
            {
                DAResultResp vResult  = new DAResultResp();
                vResult.JrId = judgeResult.JudgeResultId;
                vResult.RuleId = judgeResult.RuleId;
                vResult.RuleName = judgeResult.RuleName;
                vResult.VolaCont = judgeResult.VolatilityContent;
                vResult.PatnId = judgeResult.PatientId;
                vResult.MdtrtId = judgeResult.MedicalTreatmentId;
                // The amount is stored as text produced by ToString.
                vResult.VolaAmt = judgeResult.VolatilityAmount.ToString();
                vResult.VolaAmtStas = judgeResult.VolatilityAmountStatus;
                vResult.SevDeg = judgeResult.SeverityDegree;
                vResult.VolaEvid = judgeResult.VolatilityEvidence;
                vResult.VolaBhvrType = judgeResult.VolatilityBehaviorType;
                vResult.TaskId = "";

                vResults.Add(vResult);
            }
            return vResults;
        }
    }
}

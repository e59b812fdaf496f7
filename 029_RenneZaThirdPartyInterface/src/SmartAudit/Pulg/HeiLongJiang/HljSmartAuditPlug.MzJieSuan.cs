/*
 * Runs a rule check on an outpatient settlement before it goes ahead. The person, fee list, ratio
 * and diagnoses are read from the cost list and sent to the "MsissJudge" service, and its
 * "sisOutput" array is parsed into results. With no results the settlement proceeds. Otherwise a
 * modal dialog lists the violations, and the user's choice is reported through PostWarns and
 * returned.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.HeiLongJiang;
using RenneZa.ThirdParty.Api.Busi.MSISS.Dto;
using RenneZa.ThirdParty.Interface.SmartAudit.Fragments;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using RenneZa.ThirdParty.Interface.SmartAudit.Model;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.HeiLongJiang
{
    public partial class HljSmartAuditPlug : SmartAuditBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Boolean MzJieSuan(dynamic patient, dynamic costList)
        {
            // A null patient or cost list declines the settlement before any service call.
            if (patient == null) { return false; }
            if (costList == null) { return false; }

            YbTyGrxx01 person = (YbTyGrxx01)costList.XxYbTyGrxx01;
            dynamic fee = costList.FYQD;
            dynamic ratio = costList.FYZFBL;
            List<MzDiagRecord> diag = (List<MzDiagRecord>)costList.ZDXX;

            dynamic sisInput = GetPostData(person, fee, ratio, diag, "MZ", 1);

            string JudgedResult = "";
            YBException yex = RaldaVioYbPlug.CallService(context, "MsissJudge", "sisInput", sisInput, ref JudgedResult);
            // A service error is rethrown as a plain Exception that keeps only its message, so
            // callers see a failure rather than false.
            if (yex != null) { throw new Exception(yex.Message); }

            JObject jobj = JsonConvert.DeserializeObject<JObject>(JudgedResult);
            JArray _DAResult = jobj.Value<JArray>("sisOutput");
            // A missing or empty "sisOutput" array means nothing was flagged, so the method
            // returns true without showing any UI.
            if (_DAResult == null || _DAResult.Count == 0)
            {
                return true;
            }
            var DAResult = JsonConvert.DeserializeObject<List<JudgeResult>>(_DAResult.ToString());
            if (DAResult == null || DAResult.Count == 0)
            {
                return true;
            }

            List<DAResultResp> LstDAResult = ConverToDAResultResp(DAResult);

            //UI处理违规响应
            ViolationInfoShowFrg frgViols = new ViolationInfoShowFrg(LstDAResult);
            FragmentDialogWindow fdw = new FragmentDialogWindow(frgViols, null);
            // Closing the dialog without a result counts as false through GetValueOrDefault.
            Boolean DialogResult = fdw.ShowDialog().GetValueOrDefault();//ContinueWithAudit

            // This runs after the dialog closes, so the reason entered in the fragment's model is
            // available, and it posts warnings for both outcomes.
            PostWarns(LstDAResult, DialogResult, "20", frgViols.Model.DspoWayRea);

            return DialogResult;
        }
    }
}

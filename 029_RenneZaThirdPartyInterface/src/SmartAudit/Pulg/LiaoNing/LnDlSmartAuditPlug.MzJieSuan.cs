/*
 * Audits an outpatient settlement by sending the patient info, diagnoses and operator ids carried
 * on the cost list to the "yljsshjk" service and parsing the "response" array of judge results
 * from the returned JSON. With no results, settlement proceeds. Otherwise the results are shown in
 * a modal violation dialog, and the user's choice and entered reason are posted as warnings before
 * that choice is returned.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using RenneZa.ThirdParty.Interface.SmartAudit.Fragments;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Plug.LiaoNing;
using RenneZa.ThirdParty.Api.Busi.MSISS.Dto;
using RenneZa.ThirdParty.Api.Busi.MSISS;
using RenneZa.His.Models.Db;
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.LiaoNing
{
    /// <summary>
    /// 大连不对照版智能审核
    /// </summary>
    partial class LnDlSmartAuditPlug : SmartAuditBase
    {
        public override bool MzJieSuan(object patient, object costList)
        {
            // A missing patient or cost list returns false, which blocks settlement without any
            // audit.
            if (patient == null)
            {
                return false;
            }
            if (costList == null)
            {
                return false;
            }
            // Members are read through dynamic binding, so a cost list lacking them fails at
            // runtime.
            YbTyGrxx01 grxx = (YbTyGrxx01)((dynamic)costList).Grxx;
            List<MzDiagRecord> diag = ((dynamic)costList).DiagRecord;

            string userId = ((dynamic)costList).UserId;
            string usaId = ((dynamic)costList).UsaId;
            int flag = 1;
            dynamic input = GetPostData(grxx, userId, usaId, diag, "", YBConstant.Plug.xing, flag);
            string fullData = "";
            YBException ex = HuaXinYbPlug.CallService(service.Context, YBConstant.Plug.xing, "yljsshjk", input, ref fullData);
            // A service error is rethrown with only its message rather than turned into a false
            // result.
            if(ex != null)
            {
                throw new Exception(ex.Message);
            }
            JObject res = JsonConvert.DeserializeObject<JObject>(fullData);
            JArray result = res.Value<JArray>("response");
            // An absent or empty response means no violations were found.
            if(result == null || result.Count == 0)
            {
                return true;
            }
            List<DLJudgeResult> judgeResults = JsonConvert.DeserializeObject<List<DLJudgeResult>>(result.ToString());
            if(judgeResults == null || judgeResults.Count == 0)
            {
                return true;
            }
            List<DAResultResp> daResult = ConverToDAResultResp(judgeResults);            
            ViolationInfoShowFrg fg = new ViolationInfoShowFrg(daResult);
            FragmentDialogWindow dialog = new FragmentDialogWindow(fg);
            // A dialog closed without a result counts as false.
            bool res1 = dialog.ShowDialog().GetValueOrDefault();
            // Warnings are posted whichever choice was made.
            PostWarns(daResult, res1, "6xxx", fg.Model.DspoWayRea);
            return res1;
        }
    }
}

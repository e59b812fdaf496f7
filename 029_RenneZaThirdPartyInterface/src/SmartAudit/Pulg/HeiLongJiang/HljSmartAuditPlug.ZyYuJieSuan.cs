/*
 * Runs a smart audit before inpatient settlement. The cost bundle's insurance patient record,
 * visit records, fee details and diagnoses are packed into a request by GetPostData and sent
 * through RaldaVioYbPlug.CallService. Any returned messages are shown in a modal violation dialog.
 * The user's choice is reported by PostWarns and becomes the result.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using RenneZa.His.Common;
using RenneZa.Common;
using RenneZa.His.YiBao;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.ThirdParty.Api.Common;
using RenneZa.ThirdParty.Api.Busi.MSISS.Dto;
using RenneZa.ThirdParty.Api.Busi.MSISS;
using RenneZa.His.YiBao.Plug.HeiLongJiang;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using RenneZa.ThirdParty.Interface.SmartAudit.Fragments;
using RenneZa.Common.Fragments;
using RenneZa.ThirdParty.Interface.SmartAudit.Model;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.HeiLongJiang
{
    /// <summary>
    /// 黑龙江智能审核插件 
    /// </summary>
    public partial class HljSmartAuditPlug : SmartAuditBase
    {
        /// <summary>
        /// 智能审核结算
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="costList"></param>
        /// <returns></returns>
        public override bool ZyYuJieSuan(dynamic patient, dynamic costList)
        {
            // Missing input fails the audit without calling the service.
            if (patient == null || costList == null) { return false; }

            // costList is dynamic, so these members are resolved at run time and throw if absent.
            YbZyGrxx01 ybPatientInfo = (YbZyGrxx01)costList.YbZyGrxx01;
            var jiuZhenInfo = costList.YbZyjzjls;
            var dateilLst = costList.ZyFymx;
            var diagRecLst = costList.YbZyzds;
            // mzOrZy is passed as 2 rather than the default 1.
            var postData = GetPostData(ybPatientInfo, jiuZhenInfo, dateilLst, diagRecLst, "TRIG_SCEN", 2);
            string outMsg = "";
            YBException erro = RaldaVioYbPlug.CallService(context, "SMART_AUDIT_FUNC", "SMART_AUDIT_TYPE", postData, ref outMsg);
            // Only the message survives, so callers get a plain Exception, not YBException.
            if (erro != null) { throw new Exception(erro.Message); }
            var data = JsonConvert.DeserializeObject<JObject>(outMsg).Value<JArray>("msgList");
            // A missing or empty msgList means nothing was flagged, so settlement proceeds without
            // a dialog.
            if (data is null || data.Count==0) { return true; }
            var msgList= JsonConvert.DeserializeObject<List<JudgeResult>>(data.ToString());
            if (msgList is null || msgList.Count == 0) { return true; }
            var result = ConverToDAResultResp(msgList);
            ViolationInfoShowFrg frag = new ViolationInfoShowFrg(result);
            FragmentDialogWindow window = new FragmentDialogWindow(frag, null);
            // A null dialog result counts as false, so closing without confirming rejects
            // settlement.
            bool flag = window.ShowDialog().GetValueOrDefault();
            // Warnings are posted whether or not the user accepted, with the reason read from the
            // fragment after the dialog closes.
            PostWarns(result, flag, "CYYJS090", frag.Model.DspoWayRea);
            return flag;
        }
      
        /// <summary>
        /// 得到智能审核需要的数据
        /// </summary>
        /// <param name="ybPatientInfo"></param>
        /// <param name="jiuZhenInfo"></param>
        /// <param name="dateilLst"></param>
        /// <param name="diagRecLst"></param>
        /// <param name="trigScen"></param>
        /// <param name="mzOrZy"></param>
        /// <returns></returns>
        private Dictionary<string, object> GetPostData(dynamic ybPatientInfo, dynamic jiuZhenInfo, dynamic dateilLst, dynamic diagRecLst, string trigScen , int mzOrZy = 1)
        {
            var result = new Dictionary<string, object>();
            // All request fields sit under the single msgList key of the returned dictionary.
            var msg = new Dictionary<string, object>()
            {
                { "sysCode",this.sysCode},
                { "baseinfo",(GetPatientDtos(ybPatientInfo, jiuZhenInfo, dateilLst, diagRecLst,  trigScen, mzOrZy)) },
                { "feeDetail",new List<object>()},
                { "taskNo",GetTaskID()},
                {"trigScen",trigScen },
            }; ;
            result["msgList"] = msg;
            return result;
        }
    }

}

/*
 * Runs a rule audit before inpatient settlement. ZyYuJieSuan takes patient, cost and diagnosis
 * data from costList, and GetPostData wraps them in a request dictionary. HuaXinYbPlug.CallService
 * sends that request. Any rule hits in the reply's TrigInfo array are converted and shown in a
 * modal dialog. The user's choice is then posted back through PostWarns and returned as the
 * method's result.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Plug.LiaoNing;
using RenneZa.His.YiBao.Service;
using RenneZa.ThirdParty.Api.Busi.MSISS.Dto;
using RenneZa.ThirdParty.Interface.SmartAudit.Fragments;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Pulg.LiaoNing
{
    internal partial class LnDlSmartAuditPlug : SmartAuditBase
    {
        public override bool ZyYuJieSuan(dynamic patient, dynamic costList)
        {
            // A missing patient or cost list stops settlement with false, without calling the
            // service.
            if (patient == null||costList==null)
            {
                return false;
            }
            // costList must expose these members at runtime, or the dynamic access or the cast
            // throws; mzOrZy 2 is passed for the inpatient case.
            var jzinfo = (YbZyGrxx01)costList.Ybzyjsb01;
            dynamic brjbxxcx01 = costList.Brjbxxcx01;
            dynamic patientcost = costList.Ybzyfyjsmxb;
            dynamic ybzyzdb = costList.Ybzyzdb;
            //构建
            dynamic resData = GetPostData(jzinfo, brjbxxcx01, patientcost, ybzyzdb, "Rule_yiyueshu_ipt_ipt_input", "1", 2);
            //处理结果      
            string strResult="";
            // CallService fills strResult by ref; a non-null YBException aborts the whole
            // settlement with its message.
            YBException errorinfo = HuaXinYbPlug.CallService(service.Context, "1", "2", resData, ref strResult);
            if (errorinfo != null)
            {
                throw new Exception(errorinfo.Message);
            }
            //显示警告
            JArray jresInfo = JsonConvert.DeserializeObject<JObject>(strResult).Value<JArray>("TrigInfo");
            // A reply without a TrigInfo array, or with an empty one, means no rule was triggered,
            // so settlement goes ahead.
            if (jresInfo == null || jresInfo.Count == 0)
            {
                return true;
            }
            var result = JsonConvert.DeserializeObject<List<DLJudgeResult>>(jresInfo.ToString());
            if (result == null || result.Count == 0)
            {
                return true;
            }
            List<DAResultResp> dtoresp = ConverToDAResultResp(result);
            var violationInfo = new ViolationInfoShowFrg(dtoresp);
            var win = new RenneZa.Common.Fragments.FragmentDialogWindow(violationInfo, null);
            // GetValueOrDefault turns a dialog closed without a result (null) into false.
            bool daresult = win.ShowDialog().GetValueOrDefault();
            //推送
            PostWarns(dtoresp, daresult, "126", violationInfo.Model.DspoWayRea);
            // The dialog decision, already sent with the disposal reason under code "126", decides
            // whether settlement continues.
            return daresult;
        }

        /// <summary>
        /// 构建审核请求数据
        /// </summary>
        /// <param name="ybPatientInfo"></param>
        /// <param name="jiuZhenInfo"></param>
        /// <param name="dateilLst"></param>
        /// <param name="diagRecLst"></param>
        /// <param name="trigScen"></param>
        /// <param name="infno"></param>
        /// <param name="mzOrZy"></param>
        /// <returns></returns>
        private Dictionary<string, object> GetPostData(dynamic ybPatientInfo, dynamic jiuZhenInfo, dynamic dateilLst,
            dynamic diagRecLst, string trigScen, string infno, int mzOrZy = 1)
        {
            var dic = new Dictionary<string, object>();
            // RuleIds is sent empty; only the patient DTOs and the trigger scene carry content.
            var jsondata = new DataContent()
            {
                PatientDtos = GetPatientDtos(ybPatientInfo, jiuZhenInfo, dateilLst, diagRecLst, trigScen, infno, mzOrZy),//病人信息
                RuleIds = new List<object>(),
                TrigScen = trigScen,
            };
            // The service expects the payload nested under the "data" key.
            dic["data"] = jsondata;
            return dic;
        }
    }
}

/*
 * Sends a patient's cost details, diagnoses and operations to the insurance service. UploadCost
 * rewrites each record in context.CostList, projects it onto the caller's field list and sends the
 * rows with BS0024, storing the returned batch id. Mapping gaps are recorded in a
 * YBExceptionHandle instead of stopping the run and are raised as one exception after the calls.
 * UploadDiseaseAndProcesss sends diagnoses and operations as two separate BS0025 requests, each
 * only when its list is non-empty.
 */
using System;
using System.Collections.Generic;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug: YBBase
    {
        /// <summary>
        /// 医院费用上传
        /// </summary>
        /// <returns></returns>
        public override dynamic UploadCost(string[] uploadFields)
        {
            string[] areaMap = { "0001", "0002", "0003", "0004", "0005" };
            YBExceptionHandle ybException = new YBExceptionHandle(this.context);
            // 只取结算，明细的数据
            List<Dictionary<string, Object>> ybCostList = new List<Dictionary<string, Object>>();
            context.CostList.ForEach(c =>
            {
                // cd is the cost record itself seen as a dictionary, so the ybName, rec_sn and
                // fee_ocur_time written below change the record.
                Dictionary<string, Object> cd = (c as IDictionary<String, Object>) as Dictionary<string, Object>;
                object testa = cd["ybName"];
                // A cost with no insurance name is recorded as a mapping error but still goes
                // through the rest of the loop.
                if (null == testa)
                {
                    ybException.breakpoint(YBCommon.DataMappingException(this.context, $"{c["code"]}{c["name"]}"));
                }
                else
                {
                    // When context.items holds an entry for the name, as filled by
                    // UploadCostBatch, that entry is appended to the name; otherwise "(自)" alone
                    // is appended.
                    if (this.context.items.ContainsKey(testa.ToString()))
                    {
                        cd["ybName"] = cd["ybName"] + this.context.items[cd["ybName"].ToString()];
                    }
                    else { cd["ybName"] += "(自)"; }
                }
                // rec_sn here is the context's medical number, so it is the same for every cost.
                cd["rec_sn"] = this.context.MedicalNo;
                //费用发生时间处理	
                //取出时次，原默认值=“.0”	
                int hour = Convert.ToInt32(c["execTime"].Substring(0, 2));
                // The hour from the first two characters of execTime picks a four-hour block and a
                // slot within it. Hour 14 gives "·4." and then 14 % 4 + 1 = 3, so fee_ocur_time
                // becomes feeTime followed by "·4.3". Hour 0 gives "·1.1" and hour 23 gives
                // "·6.4".
                string hourStr = "·"+((hour / 4) + 1)+".";
                cd["fee_ocur_time"] = c["feeTime"] + hourStr + (hour % 4 + 1);
                Dictionary<string, Object> newData = new Dictionary<string, object>();
                foreach (var key in uploadFields)
                {
                    if (cd.ContainsKey(key))
                    {
                        newData[key] = cd[key];
                    }
                    else
                    {
                        // A missing field is recorded rather than thrown, and the row is still
                        // added without that key.
                        ybException.breakpoint(YBCommon.DataMappingException(this.context, $"{c["code"]}{c["name"]}"));
                    }
                }
                ybCostList.Add(newData);
            });
            Dictionary<String, Object> costClassList = new Dictionary<String, Object>();
            String err;
            Dictionary<String, Object> dataMap = new Dictionary<String, Object>();
            dataMap["iacard_no"] = this.context.patient.icCode;
            // Unlike UploadCostBatch, this request also carries the patient's ID card number.
            dataMap["identy_no"] = this.context.patient.idCard;
            dataMap["cost_sn_list"] = ybCostList;
            dataMap["opter_sn"] = this.context.Operator;
            YBException exception = null;
            costClassList = null;
            // A null exception with an empty reply moves on to the next area. A non-empty reply
            // stores out_bat and stops. An exception moves on to the next area, and only the last
            // one is raised when no area succeeds.
            foreach (var area in areaMap)
            {
                exception = ybException.CallService( "BS0024", dataMap, out costClassList, out err, "", false, area);
                if (exception == null)
                {
                    if (costClassList.Count==0)
                    {
                        err = "未获取到医保返回结果!";
                        continue;
                    }
                    else
                    {
                        this.context.UploadCostBatchID = costClassList["out_bat"] as String;
                        break;
                    }
                }
                else
                {
                    continue;
                }
            }
            // The last area's call error, or a mapping error recorded above, is raised here
            // instead of returning the earlier batch id.
            if (exception != null || ybException.transactionABNormal)
            {
                throw exception ?? new YBException("费用明细对照不全，上传失败", context);
            }
            // On success the returned value is the batch id stored in the context.
            return context.UploadCostBatchID;
        }
    }
    public partial class RaldaVioYbPlug
    {
        public override dynamic UploadDiseaseAndProcesss()
        {
            YBExceptionHandle ybException = new YBExceptionHandle(this.context);
            // 诊断上传
            if (this.context.DiseaseList.Count > 0)
            {
                ybException.breakpoint(DiseaseUpload());
            }
            // 手术上传
            if (this.context.ProcesssList.Count > 0)
            {
                ybException.breakpoint(ProcessUpload());
            }
            // FinalBreakpoint() as written returns null, so this method returns null whether or
            // not an upload failed.
            return ybException.FinalBreakpoint();
        }
        /// <summary>
        /// 诊断上传
        /// </summary>
        /// <returns></returns>
        private dynamic DiseaseUpload()
        {
            YBExceptionHandle ybException = new YBExceptionHandle(this.context);
            List<Dictionary<String, Object>> diseInfo = new List<Dictionary<String, Object>>();
            // hosName is the current time formatted with DateTimeFormat and is sent as the
            // operation time of the request.
            String hosName = DateTime.Now.ToString(DateTimeFormat);
            context.DiseaseList.ForEach(_ =>
            {
                // Diagnoses with diagType "2" are left out of the request.
                if (!"2".Equals(_["diagType"]))
                {
                    Dictionary<String, Object> dict = new Dictionary<String, Object>();
                    // diag_type uses diagSrtType when it is present and non-empty. Otherwise it is
                    // "11" when the visit type is "门诊" and "21" for any other visit type.
                    dict.Add("diag_type", (_.ContainsKey("diagSrtType") && !string.IsNullOrEmpty(_["diagSrtType"])) ?_["diagSrtType"] : ("门诊".Equals(context.patient.visitType) ? "11" : "21"));//诊断类别
                    // diag_srt_no falls back to "1" under the same present-and-non-empty test.
                    dict.Add("diag_srt_no", (_.ContainsKey("diagSrtNo") && !string.IsNullOrEmpty(_["diagSrtNo"])) ? _["diagSrtNo"] : "1");
                    dict.Add("diag_code", _["diseaseCode"]);
                    dict.Add("diag_name", _["diseaseName"]);
                    // admitTime supplies diag_time, begndate and enddate alike.
                    dict.Add("diag_time", _["admitTime"]);
                    // The department and doctor fields are fixed values, not taken from the
                    // diagnosis record.
                    dict.Add("diag_dept", "1000");
                    dict.Add("dise_dorname", "张三");
                    //诊断医师编码
                    dict.Add("diag_dorcode", "doctor01");
                    dict.Add("begndate", _["admitTime"]);
                    dict.Add("enddate", _["admitTime"]);
                    diseInfo.Add(dict);
                }
            });
            Dictionary<String, Object> dataMap = new Dictionary<String, Object>();
            dataMap["opter_sn"] = context.Operator;
            dataMap["opter_name"] = context.OperatorName;
            dataMap["rec_sn"] = context.MedicalNo;
            dataMap["opspdise_optime"] = hosName;
            dataMap["diseinfo"] = diseInfo;
            Dictionary<String, Object> retJson;
            String err;
            return ybException.CallService("BS0025", dataMap, out retJson, out err);
        }
        /// <summary>
        /// 手术上传
        /// </summary>
        /// <returns></returns>
        private dynamic ProcessUpload()
        {
            YBExceptionHandle ybException = new YBExceptionHandle(this.context);
            List<Dictionary<String, Object>> oprninfo = new List<Dictionary<String, Object>>();
            String hosName = DateTime.Now.ToString(DateTimeFormat);
            context.ProcesssList.ForEach(_ =>
            {
                // Only operations whose done_signs is "0" are sent.
                if ("0".Equals(_["done_signs"]))
                {
                    Dictionary<String, Object> dict = new Dictionary<String, Object>();
                    dict.Add("srop_code", _["srop_code"]);
                    dict.Add("srop_name", _["srop_name"]);//操作名称
                    dict.Add("operation_dorcode", _["dsgn_dr_code"]);//操作医师编码
                    dict.Add("operation_dorname", _["dsgn_dr_name"]);//操作者姓名
                    dict.Add("oprn_oprt_time", _["oprn_oprt_time"]);
                    dict.Add("oprn_begntm", _["oprn_begntm"]);
                    dict.Add("oprn_endtime", _["oprn_endtime"]);
                    dict.Add("oprt_prcd_name", _["oprt_prcd_name"]);
                    dict.Add("ass_psn_name", _["ass_psn_name"]);
                    dict.Add("itemcod", _["itemcod"]);
                    dict.Add("itemname", _["itemname"]);
                    dict.Add("anst_mtd", _["anst_mtd"]);
                    oprninfo.Add(dict);
                }
            });
            Dictionary<String, Object> dataMap = new Dictionary<String, Object>();
            // The request uses the same service code as DiseaseUpload but carries oprninfo in
            // place of diseinfo, plus operator and site fields. biz_exe_site_cod comes from the
            // configuration's KeyValue.
            dataMap["biz_exe_sys_cod"] = "observation";
            dataMap["biz_exe_site_cod"] = RenneZa.His.YiBao.Config.Configuration.Instance.KeyValue;
            dataMap["opspdise_optpsn"] = context.OperatorName;
            dataMap["opspdise_optype"] = "1";
            dataMap["opter_sn"] = context.Operator;
            dataMap["rec_sn"] = context.MedicalNo;
            dataMap["opspdise_optime"] = hosName;
            dataMap["opspdise_opter_guid"] = context.OperatorMedicalNo;
            dataMap["oprninfo"] = oprninfo;
            Dictionary<String, Object> retJson;
            String err;
            return ybException.CallService("BS0025", dataMap, out retJson, out err);
        }
    }
}

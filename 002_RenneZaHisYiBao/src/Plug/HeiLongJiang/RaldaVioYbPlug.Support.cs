using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;
using RenneZa.His.YiBao.Service;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    /// <summary>
    /// Members the plug-in's pieces call that stand in no piece, written from their callers: the
    /// command handlers, the small helpers and the state holders of the pieces' closures.
    /// </summary>
    public partial class RaldaVioYbPlug
    {
        /// <summary>
        /// While set, DeleteAuditMuLuMapping keeps its alert about failed deletes to itself (the
        /// clean-up pass inside UploadMuLuMapping).
        /// </summary>
        private bool isUploadDel;

        #region 命令

        /// <summary>
        /// 转院备案信息编辑: opens the filing dialog; its institution query and its upload go through
        /// the plug-in's handlers (EditZhuanYuanBeiAnState, EditFragmentHolder).
        /// </summary>
        private void OnEditZhuanYuanBeiAn(YBCommandParameter parameter)
        {
            var callback = new YBCallbackObject { IsOk = true };
            try
            {
                dynamic data = parameter.Data as ExpandoObject;
                if (data == null) throw new Exception("入参错误！");
                var fgm = new EditRaldaVioZhuanYuanBeiAnFgm();
                var state = new EditZhuanYuanBeiAnState { Owner = this, parameter = parameter };
                fgm.Model.OnQueryHospitalEvent += state.LoadMedinsInfo;
                fgm.Model.OnUploadEvent += new EditFragmentHolder { EditFragment = fgm, MedinsClosure = state }.NotifyZhuanYuanBeiAn;
                IDictionary<string, object> values = data;
                if (values.ContainsKey("住院号"))
                {
                    fgm.Model.ZhuYuanNo = values["住院号"]?.ToString();
                }
                fgm.Model.Init(fgm.Model.ZhuYuanNo, data);
                new FragmentDialogWindow(fgm).ShowDialog();
            }
            catch (YBException ex)
            {
                callback.Event = YBCallbackEvent.EndCommand;
                callback.Exception = ex;
                callback.IsOk = false;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                callback.Event = YBCallbackEvent.EndCommand;
                callback.Exception = new YBException(ex.Message, context);
                callback.IsOk = false;
            }
            finally
            {
                parameter.Callback?.Invoke(callback);
            }
        }

        /// <summary>
        /// 转院备案: sends the filing the dialog filled (parameter.Data) to the centre (2501); a
        /// refusal goes to parameter.Callback.
        /// </summary>
        private void OnZhuanYuanBeiAn(YBCommandParameter parameter)
        {
            var callback = new YBCallbackObject { IsOk = true };
            try
            {
                var input = new Dictionary<string, object> { ["data"] = parameter.Data };
                string result = null;
                YBException ex = CallService(context, "2501", "转院备案", input, ref result);
                if (ex != null)
                {
                    throw ex;
                }
            }
            catch (YBException ex)
            {
                callback.Event = YBCallbackEvent.EndCommand;
                callback.Exception = ex;
                callback.IsOk = false;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                callback.Event = YBCallbackEvent.EndCommand;
                callback.Exception = new YBException(ex.Message, context);
                callback.IsOk = false;
            }
            finally
            {
                parameter.Callback?.Invoke(callback);
            }
        }

        /// <summary>
        /// 转院备案撤销: sends the filing to cancel (the command's data) to the centre (2502).
        /// </summary>
        private void OnZhuanYuanBeiAnCancel(YBCommandParameter parameter)
        {
            var callback = new YBCallbackObject { IsOk = true };
            try
            {
                var input = new Dictionary<string, object> { ["data"] = parameter.Data };
                string result = null;
                YBException ex = CallService(context, "2502", "转院备案撤销", input, ref result);
                if (ex != null)
                {
                    throw ex;
                }
            }
            catch (YBException ex)
            {
                callback.Event = YBCallbackEvent.EndCommand;
                callback.Exception = ex;
                callback.IsOk = false;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                callback.Event = YBCallbackEvent.EndCommand;
                callback.Exception = new YBException(ex.Message, context);
                callback.IsOk = false;
            }
            finally
            {
                parameter.Callback?.Invoke(callback);
            }
        }

        /// <summary>
        /// 护理操作生命体征测量记录: uploads the inpatient's nursing records (4601), each row in the
        /// form NursingPayload gives it.
        /// </summary>
        private async void OnUploadNursingRecCommand(YBCommandParameter parameter)
        {
            var obj = new YBCallbackObject { IsOk = true };
            try
            {
                var patient = parameter.Data as YBZhuYuanPatient ?? throw new Exception("请选择病人");
                var list = await ZyRegisterInfoApi.ListPatientYbNursingRec(RenneZa.His.Common.His.his.HospitalCode, patient.PatientId);
                if (list == null)
                {
                    throw new Exception("未读取到信息");
                }
                var payload = new NursingPayload { data = new List<Dictionary<string, object>>() };
                list.ForEach(n => payload.ConvertRow(n));
                var input = new Dictionary<string, object> { ["data"] = payload.data };
                string result = null;
                YBException ex = CallService(context, "4601", "护理操作生命体征测量记录", input, ref result);
                if (ex != null)
                {
                    throw ex;
                }
            }
            catch (Exception e)
            {
                context.Exception = e;
                obj.Event = YBCallbackEvent.EndCommand;
                obj.Exception = e as YBException ?? new YBException(e.Message, context);
                obj.IsOk = false;
                obj.Source = this;
            }
            parameter.Callback?.Invoke(obj);
        }

        /// <summary>
        /// The cost list's upload command: records the listed rows' upload state at the hospital
        /// (CostDetailState.UploadCosts).
        /// </summary>
        private void UploadCosts(YiBaoCostDetailListFgmVMArgs args, YBZhuYuanPatient patient, List<object> list)
        {
            new CostDetailState { Owner = this, patient = patient, list = list }.UploadCosts(args);
        }

        /// <summary>
        /// 门急诊诊疗记录 (4301): uploads one outpatient case (registration, case, diagnoses,
        /// prescriptions) the outpatient case tab built; a refusal is thrown.
        /// </summary>
        public void saveYjbCasInfo(Dictionary<string, object> input, string insutype)
        {
            input["insutype"] = insutype;
            var data = new Dictionary<string, object> { ["data"] = input };
            string result = null;
            YBException ex = CallService(context, "4301", "门急诊诊疗记录", data, ref result);
            if (ex != null)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 2356 (the chronic-disease record the 3505 tab submits): sends the record with its remark;
        /// a refusal is thrown.
        /// </summary>
        public void f2356(Dictionary<string, object> data, object memo)
        {
            var input = new Dictionary<string, object> { ["data"] = data, ["memo"] = memo };
            string result = null;
            YBException ex = CallService(context, "2356", "慢特病备案", input, ref result);
            if (ex != null)
            {
                throw ex;
            }
        }

        #endregion

        #region 工具

        /// <summary>
        /// Adds, beside each coded field of a reply row, its text from the plug-in's dictionaries
        /// (same suffix as the reconciliation rows use).
        /// </summary>
        private static void AddDesc(object row)
        {
            if (!(row is IDictionary<string, object> values))
            {
                return;
            }
            foreach (string key in values.Keys.ToList())
            {
                if (FieldValueMap.ContainsKey(key.ToLower()))
                {
                    values[key + StringTable.StringLookup.Lookup(401752)] = GetFieldValueByKey(key.ToLower(), values[key]?.ToString());
                }
            }
        }

        /// <summary>
        /// An empty filter (all types) matches every record.
        /// </summary>
        private static bool IsSameInsureType(object filter, object insureType)
        {
            string f = filter?.ToString();
            return string.IsNullOrEmpty(f) || string.Equals(f, insureType?.ToString());
        }

        private bool IsMatch(object value, object expected)
        {
            if (value is decimal d1 && expected is decimal d2)
            {
                return d1 == d2;
            }
            return string.Equals(value?.ToString(), expected?.ToString());
        }

        private static string GetDiagName(object name)
        {
            return name?.ToString().Trim() ?? "";
        }

        private string FindDeptNameById(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return "";
            }
            return HisUtils.FindDeptNameById(id);
        }

        /// <summary>
        /// The text of a case field, or the default when it is empty.
        /// </summary>
        private static string FormatValue(object value, object defaultValue = null)
        {
            string text = value?.ToString().Trim();
            return string.IsNullOrEmpty(text) ? (defaultValue?.ToString() ?? "") : text;
        }

        /// <summary>
        /// The code part of a "code/name" (or "code name") diagnosis text.
        /// </summary>
        private static string FormatCode(object value)
        {
            string text = value?.ToString().Trim() ?? "";
            int i = text.IndexOfAny(new[] { '/', ' ', '|' });
            return i > 0 ? text.Substring(0, i) : text;
        }

        #endregion

        #region 闭包状态

        private sealed partial class EditZhuanYuanBeiAnState
        {
            public RaldaVioYbPlug Owner;
            public YBCommandParameter parameter;
        }

        private sealed class FlagChecker
        {
            public object Payload;

            /// <summary>
            /// The same patient as the chosen record (same Id).
            /// </summary>
            internal bool CheckFlag2(object p)
            {
                return p != null && string.Equals(((dynamic)p).Id?.ToString(), ((dynamic)Payload).Id?.ToString());
            }
        }

        private sealed partial class ClaimInfoCollector
        {
            public List<Dictionary<string, object>> opspdiseinfo;
            public List<Dictionary<string, object>> diseinfo;
            public List<Dictionary<string, object>> iteminfo;
            public List<Dictionary<string, object>> oprninfo;
        }

        private sealed partial class OutputGroupHolder
        {
            public YBOutputPropertyGroup baseGroup;
        }

        private sealed partial class CostUploadState
        {
            /// <summary>
            /// One row per cost: its id with the upload flag (items) and its upload fields.
            /// </summary>
            internal void UploadCostList(object cost)
            {
                if (!(cost is IDictionary<string, object> values))
                {
                    return;
                }
                string id = values.ContainsKey("HisId") ? values["HisId"]?.ToString() : null;
                if (string.IsNullOrEmpty(id))
                {
                    return;
                }
                items[id] = "1";
                var row = new Dictionary<string, object>();
                foreach (string field in uploadFields)
                {
                    row[field] = values.ContainsKey(field) ? values[field] : null;
                }
                ybCostList.Add(row);
            }
        }

        /// <summary>
        /// State of one catalogue-mapping upload: the batch, its rows and the areas they go to.
        /// </summary>
        private sealed class UploadBatch
        {
            public string uploadBatchId;
            public List<Dictionary<string, object>> data;
            public HashSet<string> areaMap;

            internal void AddUploadRow(YBXiangMuMapping mapping)
            {
                data.Add(new Dictionary<string, object>
                {
                    ["fixmedins_hilist_id"] = mapping.Code,
                    ["fixmedins_hilist_name"] = mapping.Name,
                    ["list_type"] = mapping.YBType,
                    ["med_list_codg"] = "一次性医用材料".Equals(mapping.YBClass) ? mapping.YBCode : mapping.CountryYBCode,
                    ["begndate"] = DateTime.Now.ToString("yyyy-MM-dd"),
                    ["enddate"] = "",
                    ["aprvno"] = mapping.PZWH,
                    ["spec"] = mapping.Spec,
                    ["prcunt"] = mapping.Unit,
                    ["memo"] = uploadBatchId,
                });
            }

            internal void AddAreaCode(string areaCode)
            {
                if (!string.IsNullOrEmpty(areaCode) && areaCode.Length >= 4)
                {
                    areaMap.Add(areaCode.Substring(0, 4) + "0000");
                }
            }
        }

        private sealed class MappingCollector
        {
            public List<YBXiangMuMapping> mappings;

            internal void AddAuditCopy(YBXiangMuMapping mapping)
            {
                mappings.Add(mapping);
            }
        }

        /// <summary>
        /// State of one mapping delete: the areas to delete in, what was deleted and the failures.
        /// </summary>
        private sealed class DeleteAuditContext
        {
            public RaldaVioYbPlug Owner;
            public HashSet<string> areaMap;
            public List<YBXiangMuMapping> deleted;
            public string err;

            internal void AddAreaCode(string areaCode)
            {
                if (!string.IsNullOrEmpty(areaCode) && areaCode.Length >= 4)
                {
                    areaMap.Add(areaCode.Substring(0, 4) + "0000");
                }
            }

            internal void DeleteMapping(YBXiangMuMapping xm)
            {
                var data = new Dictionary<string, object>
                {
                    ["hosp_code"] = RenneZa.His.Common.His.his.YBHospitalCode,
                    ["codg_code"] = xm.Code,
                    ["hi_item_type"] = xm.YBType,
                    ["hi_item"] = "一次性医用材料".Equals(xm.YBClass) ? xm.YBCode : xm.CountryYBCode,
                };
                var input = new Dictionary<string, object> { ["infmtinfo"] = data };
                foreach (string area in areaMap)
                {
                    string ret = null;
                    YBException ex = CallService(Owner.context, "3302", "目录对照撤销", input, ref ret, "", false, area);
                    if (ex != null)
                    {
                        err += "目录：" + xm.Name + "[" + xm.Code + "]删除失败：" + ex.Message + Environment.NewLine;
                    }
                    else
                    {
                        xm.Status = "1";
                        deleted.Add(xm);
                    }
                }
            }
        }

        /// <summary>
        /// The business-type choice of the QR-code scan.
        /// </summary>
        private sealed class DialogSelectionState
        {
            public string businessType;
            public string businessInfo;
            public FragmentDialogWindow dialog;

            internal void ApplySelection(object value)
            {
                businessType = value?.ToString() ?? "";
                var map = FieldValueMap.ContainsKey("AC_TYP") ? FieldValueMap["AC_TYP"] : null;
                businessInfo = map != null && map.ContainsKey(businessType) ? map[businessType] : businessType;
                dialog?.Close();
            }
        }

        #endregion

        #region 特殊属性上传的明细行

        private sealed class Amanotest05
        {
            public List<Amanotest05Use> med_use_list { get; set; }
            public string hilistcode { get; set; }
            public string hilist_name { get; set; }
            public decimal cnt { get; set; }
            public decimal pric { get; set; }
            public decimal det_item_fee_sumamt { get; set; }
            public string med_type { get; set; }
            public string med_chrgitm_lv { get; set; }
        }

        private sealed class Amanotest05Use
        {
            public string med_use_no { get; set; }
            public string med_iss_date { get; set; }
            public string med_use_docd_name { get; set; }
            public string med_sersp_certno { get; set; }
            public string med_mdtrt_mtaf_subj_code { get; set; }
            public string med_exct_dr_code { get; set; }
            public List<Amanotest05Item> items { get; set; }
            public string med_seroprtsp_totlamt { get; set; }
            public string exempt_ownpay_ratio { get; set; }
            public string aprpro_lmt_lefuamt { get; set; }
            public string fund_pay_sumamt { get; set; }
            public string spdrgcnditn_pay_amt { get; set; }
            public string over_set_count_fee { get; set; }
            public string med_eqp_spls { get; set; }
            public string vali_flag { get; set; }
            public string fum_exempt_flag { get; set; }
            public string itm_memo { get; set; }
            public string init_flag { get; set; }
        }

        private sealed class Amanotest05Item
        {
            public string med_chrgitm_oprtr_name { get; set; }
        }

        private sealed class Amanotest03
        {
            public string oprn_oprt_sn { get; set; }
            public string oprn_oprt_code { get; set; }
            public string oprn_oprt_name { get; set; }
            public string anst_way { get; set; }
            public string anst_way_name { get; set; }
            public string oprn_oprt_acny_part { get; set; }
            public string oprn_oprt_coner_code { get; set; }
            public string oprn_oprt_coner_name { get; set; }
            public string oprn_oprt_type { get; set; }
            public string oprn_oprt_date { get; set; }
            public string opter { get; set; }
            public string asstdr_1 { get; set; }
            public string anst { get; set; }
            public string drorcp { get; set; }
            public string cpd_dr_rois_1 { get; set; }
            public string opbg_oprn_oprt_sn { get; set; }
            public string fstn_inexdt { get; set; }
            public bool eiin_object_flag { get; set; }
            public string oprn_time { get; set; }
            public bool mdtrtown_flag { get; set; }
            public bool reusmatl_tag { get; set; }
            public bool fstn_inrm_insulpc_tag { get; set; }
            public bool mtrbdy_match_tag { get; set; }
        }

        private sealed class Amanotest050
        {
            public List<Amanotest050Use> med_use_list { get; set; }
            public string hilistcode { get; set; }
            public string hilist_name { get; set; }
            public decimal cnt { get; set; }
            public decimal pric { get; set; }
        }

        private sealed class Amanotest050Use
        {
            public string oprn_chrgitm_sn { get; set; }
            public string INVO_BLNO { get; set; }
            public string med_mdtrt_mtaf_subj_code { get; set; }
            public string med_type { get; set; }
            public string med_seroprtsp_totlamt { get; set; }
            public string exempt_ownpay_ratio { get; set; }
            public string aprpro_lmt_lefuamt { get; set; }
            public string fund_pay_sumamt { get; set; }
            public string spdrgcnditn_pay_amt { get; set; }
            public string over_set_count_fee { get; set; }
            public string med_eqp_spls { get; set; }
            public string vali_flag { get; set; }
            public string fum_exempt_flag { get; set; }
            public string itm_memo { get; set; }
            public string init_flag { get; set; }
            public string med_exct_dr_code { get; set; }
        }

        #endregion
    }
}

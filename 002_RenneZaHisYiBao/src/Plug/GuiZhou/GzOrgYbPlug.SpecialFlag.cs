/*
 * Handles three insurance commands for the Guizhou plug: loading reconciliation totals, editing
 * and uploading an inpatient's special operation flag, and sending a patient's record list to the
 * insurance platform after the settlement sheet is printed. The methods are async void, so callers
 * cannot await them. ShowDuiZhang reports through the reconciliation view models. The other two
 * take a YBCommandParameter whose Data should be a YBZhuYuanPatient and report through its
 * Callback. Both of those call CallService on "org_api" with the shared context, which also
 * receives any non-insurance exception before it is wrapped.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Threading;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;
using RenneZa.His.YiBao.Service;
using RenneZa.His.Models;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Models;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace  RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        /// <summary>
        /// Fetches settlement records for the view model's filters, optionally drops records whose
        /// keys repeat, then fills the patient list and the panel totals; any failure is shown as
        /// an error message on the view model.
        /// </summary>
        private async void ShowDuiZhang(YBCommandParameter parameter)
        {
            try
            {
                // Reconciliation stays disabled until the whole load succeeds, because it is
                // re-enabled only at the end of the try block; after an exception it remains
                // false.
                DuiZhangPanelVM.CanDoDuiZhang = false;

                // 请求His数据
                var request = new Dictionary<string, object>()
                {
                    {"HOSP_NO",RenneZa.His.Common.His.his.HospitalCode },
                    {"INSUTYPE", ID },
                    {"INSUTYPE_DETAIL", DuiZhangViewModel.InsureType },
                    {"CLR_OPTINS", AREA_CODE },
                    {"STMT_TYPE", DuiZhangViewModel.QingSuanType},
                    {"STMT_BEGNDATE",DuiZhangViewModel.Begin?.Date},
                    {"STMT_ENDDATE",DuiZhangViewModel.End?.Date.AddDays(1).AddSeconds(-1)},
                    {"REFD_TYPE",DuiZhangViewModel.GuiShuType }
                };
                // The request's end date is End's date plus one day minus one second, so an End on
                // day D becomes 23:59:59 on D and the whole last day is included.
                var list = await RenneZa.Api.V2.His.Api.GzOrgYbApi.ListDuiZhang(request);
                // Each returned record passes through UpdateDynamicState before it is filtered,
                // totalled or shown.
                list?.ForEach(UpdateDynamicState);

                if (!DuiZhangViewModel.IsHaveRefund)
                {
                    // Records are keyed by medinsListCodg joined with xlxmlbh; when IsHaveRefund
                    // is false, every record of a key that occurs more than once is removed, not
                    // just the extras. For example, keys A, A, B leave only B.
                    var merges = list.GroupBy(it => it.medinsListCodg+it.xlxmlbh);
                    foreach (var groups in merges)
                    {
                        if (groups.Count() > 1)
                        {
                            foreach (dynamic group in groups)
                            {
                                // Removing from list while looping is possible because GroupBy
                                // reads the whole source into its groups when the first group is
                                // requested.
                                list.Remove(group);
                            }
                        }
                    }
                }

                // The YB and His result lists are replaced with empty lists so results from an
                // earlier run are not shown next to the new patients.
                DuiZhangViewModel.SetPatients(list);
                DuiZhangViewModel.SetYBResultPatients(new List<dynamic>());
                DuiZhangViewModel.SetHisResultPatients(new List<dynamic>());

                DuiZhangPanelVM.INSUTYPE = DuiZhangViewModel.InsureType;
                DuiZhangPanelVM.CLR_TYPE = DuiZhangViewModel.QingSuanType;
                DuiZhangPanelVM.STMT_BEGNDATE = DuiZhangViewModel.Begin;
                DuiZhangPanelVM.STMT_ENDDATE = DuiZhangViewModel.End;
                // Totals and the count use the list after filtering, so removed records are not
                // counted; each dynamic amount is cast to decimal before summing.
                DuiZhangPanelVM.MEDFEE_SUMAMT = list.Select((arg) => (decimal)arg.medc_amt).Sum((amount) => amount);
                DuiZhangPanelVM.FUND_PAY_SUMAMT = list.Select((arg) => (decimal)arg.fundPaySumamt).Sum((amount) => amount);
                DuiZhangPanelVM.ACCT_PAY = list.Select((arg) => (decimal)arg.acct_pay).Sum((amount) => amount);
                DuiZhangPanelVM.FIXMEDINS_SETL_CNT = list.Count();
                DuiZhangPanelVM.SETL_OPTINS = AREA_CODE;
                DuiZhangPanelVM.CanDoDuiZhang = true;

                DuiZhangViewModel.ShowErrorMsg("对账成功", RenneZa.Common.Constant.IconType.Success);
            }
            catch (Exception e)
            {
                DuiZhangViewModel.ShowErrorMsg("调用接口发生错误:"+e.Message, RenneZa.Common.Constant.IconType.Error);
            }
        }

        /// <summary>
        /// Opens a dialog to edit the patient's special operation flag, saves it locally, uploads
        /// it through updateReqFlag, and writes the returned detail id and uploader back onto the
        /// same record.
        /// </summary>
        private async void SpecialFlag(YBCommandParameter parameter)
        {
            YBZhuYuanPatient patient = null;
            // Any other Data type leaves patient null, which the check inside the try turns into a
            // wrapped YBException.
            if (parameter.Data is YBZhuYuanPatient)
            {
                patient = parameter.Data as YBZhuYuanPatient;
            }

            YBCallbackObject obj = new YBCallbackObject
            {
                IsOk = true,
            };
            try
            {    
                if (patient == null)
                {
                    throw new Exception("病人为空");
                }
                // int.Parse throws for a non-numeric PatientCostType; the general catch reports it
                // like any other failure.
                var data = await RenneZa.Api.V2.His.Api.YbTyScxxApi.ListPatientYbProperties(RenneZa.His.Common.His.his.HospitalCode, patient.ZhuYuanNo, int.Parse(patient.PatientCostType), patient.YiBaoId);
                data?.ForEach((property) =>
                {
                    // Reverse lookup: the entry whose Value equals the stored code supplies its
                    // Key as the display text, and an empty string is used when no entry matches.
                    property.IPT_PSN_SP_FLAG_TYPE_MAP = FieldValueMap["IPT_PSN_SP_FLAG_TYPE"].FirstOrDefault(it => it.Value == property.IPT_PSN_SP_FLAG_TYPE).Key ?? "";
                    property.RIPT_PSN_SP_FLAG_MAP = FieldValueMap["RIPT_PSN_SP_FLAG"].FirstOrDefault(it => it.Value == property.RIPT_PSN_SP_FLAG).Key ?? "";
                });

                var flags = await RenneZa.Api.V2.His.Api.YbPatientSpecialFlagApi.List(RenneZa.His.Common.His.his.HospitalCode,patient.ZhuYuanNo, patient.YiBaoId);
                YbPatientSpecialFlag model = null;
                if (flags?.Count > 0)
                {
                    // Only the first stored flag record is used; extra records are ignored.
                    model = flags[0];
                }
                // A record that already has IptPsnSpFlagDetlId, which is written only after a
                // successful upload below, blocks editing. The return still runs the finally
                // block, so the callback receives IsOk true.
                if ( model!=null && !string.IsNullOrEmpty(model.IptPsnSpFlagDetlId))
                {
                    WdWinUtils.Alert("该病人特殊操作标记信息未上传医保","温馨提示");
                    return;
                }
                EditSpecialFlagFgm fgm = new EditSpecialFlagFgm();
                fgm.Model.IPT_PSN_SP_FLAG_TYPE_MAP = FieldValueMap["IPT_PSN_SP_FLAG_TYPE"];
                fgm.Model.RIPT_PSN_SP_FLAG_MAP = FieldValueMap["RIPT_PSN_SP_FLAG"];
                fgm.Model.IPT_PSN_SP_FLAG = model?.IptPsnSpFlag ?? "";
                fgm.Model.IPT_PSN_SP_FLAG_TYPE = model?.IptPsnSpFlagType ?? "";
                fgm.Model.MEMO = model?.Remark ?? "";
                FragmentDialogWindow window = new FragmentDialogWindow(fgm);
                if (window.ShowDialog() == true)
                {
                    // Without an existing record a new Snowflake id is generated; otherwise the
                    // existing Id is reused so Save updates that record.
                    bool isNew = model == null;
                    var dto = new YbPatientSpecialFlag
                    {
                        Id = isNew ? $"{SnowflakeTool.NextId()}" : model.Id,
                        HospCode = RenneZa.His.Common.His.his.HospitalCode,
                        PatientCode = patient.ZhuYuanNo,
                        MdtrtId = patient.YiBaoId,
                        IptPsnSpFlagType = fgm.Model.IPT_PSN_SP_FLAG_TYPE,
                        IptPsnSpFlag = fgm.Model.IPT_PSN_SP_FLAG,
                        Remark = fgm.Model.MEMO
                    };
                    // The flag is saved before the upload. If the upload fails, the record keeps
                    // an empty detail id and the guard above does not block a retry.
                    await RenneZa.Api.V2.His.Api.YbPatientSpecialFlagApi.Save(dto , isNew);

                    Dictionary<string, object> request = new Dictionary<string, object>();
                    Dictionary<string, object> data1 = new Dictionary<string, object>();
                    data1["MDTRT_ID"] = patient.YiBaoId;
                    data1["PSN_NO"] = patient.YiBaoPatientId;
                    data1["CERTNO"] = patient["CERTNO"];
                    data1["PSN_NAME"] = patient["PSN_NAME"];
                    data1["NAME"] = patient.PatientName;
                    data1["RYJZ_NO"] = patient.ZhuYuanNo;
                    data1["IPT_PSN_SP_FLAG_TYPE"] = fgm.Model.IPT_PSN_SP_FLAG_TYPE;
                    data1["IPT_PSN_SP_FLAG"] = fgm.Model.IPT_PSN_SP_FLAG;
                    data1["MEMO"] = fgm.Model.MEMO;
                    data1["AREA_CODE"] = AREA_CODE;
                    request["data"] = data1;
                    YBException ybEx = null;
                    string result = null;
                    // CallService returns the insurance error instead of throwing it and passes
                    // the response text back through result.
                    ybEx = CallService(context, "org_api", "/ssc/jscaddition/updateReqFlag", request, ref result);
                    if (ybEx != null)
                    {
                        throw ybEx;
                    }
                    // The id under output is the detail id that the guard above checks on the next
                    // call.
                    var id = JsonConvert.DeserializeObject<JObject>(result).Value<JObject>("output").Value<string>("id");
                    var dto1 = new YbPatientSpecialFlag
                    {
                        Id = dto.Id,
                        UserName = RenneZa.His.Common.His.his.UserName,
                        UserId = $"{RenneZa.His.Common.His.his.UserId}",
                        UploadDate = DateTime.Now,
                        IptPsnSpFlagDetlId = id
                    };
                    await RenneZa.Api.V2.His.Api.Auto.YbPatientSpecialFlagAutoApi.Update(dto1);
                }
            }
            catch (YBException ex)
            {
                // Insurance exceptions are passed on as they are, without setting Source.
                obj.Event = YBCallbackEvent.EndCommand;
                obj.Exception = ex;
                obj.IsOk = false;
            }
            catch (Exception e)
            {
                // Other exceptions are recorded on the shared context and wrapped together with
                // it, so the callback sees the context of the failing call.
                context.Exception = e;
                obj.Event = YBCallbackEvent.EndCommand;
                obj.Exception = new YBException(e.Message, context);
                obj.IsOk = false;
                obj.Source = this;
            }
            finally
            {
                if (parameter.Callback != null)
                {
                    // The callback runs on success, on failure and after the early return alike.
                    parameter.Callback(obj);
                }
            }
        }

        /// <summary>
        /// After the settlement sheet is printed, loads the patient's record list and sends every
        /// record to checkMediRecord, then confirms with an alert.
        /// </summary>
        private async void AfterDaYinJieSuanJiLuDan(YBCommandParameter parameter)
        {
            YBZhuYuanPatient patient = null;
            if (parameter.Data is YBZhuYuanPatient)
            {
                patient = parameter.Data as YBZhuYuanPatient;
            }

            YBCallbackObject obj = new YBCallbackObject
            {
                IsOk = true,
            };
            try
            {
                if (patient == null)
                {
                    throw new Exception("病人为空");
                }
                var list = await RenneZa.Api.V2.His.Api.ZyRegisterInfoApi.ListPatientYbNursingRec(RenneZa.His.Common.His.his.HospitalCode, patient.PatientId);
                // Only a null list is rejected; an empty list is still sent as an empty data
                // array.
                if (list == null)
                {
                    throw new Exception("未找到该病人的结算记录明细");
                }
                var data = new List<Dictionary<string, object>>();
                list.ForEach((record) =>
                {
                    // Each record becomes a dictionary by going through its JSON form, so the keys
                    // follow the record's serialized property names.
                    data.Add(JObject.FromObject(record).ToObject<Dictionary<string, object>>());
                });
                Dictionary<string, object> request = new Dictionary<string, object>();
                request["data"] = data;

                YBException ex = null;
                string result = null;
                string key = "/ssc/chd/checkMediRecord";

                ex = CallService(context, "org_api", key, request, ref result);
                if (ex!=null)
                {
                    throw ex;
                }
                // The confirmation appears only when CallService returned no error.
                RenneZa.His.Common.WdWinUtils.Alert("已完成打印收费记录单并上传医保平台", "温馨提示");
            }
            catch (YBException ex)
            {
                // Handled the same way as in SpecialFlag: insurance errors pass through unwrapped
                // and without Source.
                obj.Event = YBCallbackEvent.EndCommand;
                obj.Exception = ex;
                obj.IsOk = false;
            }
            catch (Exception e)
            {
                context.Exception = e;
                obj.Event = YBCallbackEvent.EndCommand;
                obj.Exception = new YBException(e.Message, context);
                obj.IsOk = false;
                obj.Source = this;
            }
            finally
            {
                if (parameter.Callback != null)
                {
                    // As in SpecialFlag, the callback is invoked whether the upload succeeded or
                    // failed.
                    parameter.Callback(obj);
                }
            }
        }
    }
}

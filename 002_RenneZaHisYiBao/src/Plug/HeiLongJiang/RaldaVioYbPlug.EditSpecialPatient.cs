/*
 * Handles the command that files an inpatient's special-person flag with the insurance service. It
 * checks the command data, loads the patient's insurance property flags and any saved special-flag
 * record, and stops with an alert if that record already has a detail id. Otherwise it opens a
 * dialog prefilled from the record. On confirmation it saves the record locally, sends it to
 * service "2207" through CallService, and writes back the returned detail id with the current user
 * and time. Every path, including the early return, ends with the finally block passing a result
 * object to parameter.Callback.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        /// <summary>
        /// 编辑医保特殊人员
        /// </summary>
        public async void EditSpecialPatient(YBCommandParameter parameter)
        {
            // The result starts as success and only the catch blocks change IsOk, so an early
            // return or a cancelled dialog still reports success.
            YBCallbackObject ret = new YBCallbackObject
            {
                IsOk = true,
            };
            try
            {
                #region //检查入参是否合法
                YBZhuYuanPatient patient = null;
                // Null or wrongly typed Data leaves patient null and reaches the exception below,
                // which the general catch turns into a failed result.
                if (parameter.Data is YBZhuYuanPatient)
                    patient = parameter.Data as YBZhuYuanPatient;
                if (patient == null)
                {
                    throw new Exception("病人信息为空，请重新尝试！");
                }
                #endregion
                // PatientCostType must parse as an integer, or int.Parse throws and the general
                // catch handles it.
                var flags = await YbTyScxxApi.ListPatientYbProperties(RenneZa.His.Common.His.his.HospitalCode, patient.ZhuYuanNo, int.Parse(patient.PatientCostType), patient.YiBaoId);
                // A null list skips this step. Each flag's code is looked up in FieldValueMap, and
                // the value is stored under that code both in Props and through the patient
                // indexer.
                flags?.ForEach(flag =>
                {
                    string name = FieldValueMap[flag.TyCode];
                    patient.Props[flag.TyCode] = name;
                    patient[flag.TyCode] = name;
                });

                var specialInfos = await RenneZa.Api.V2.His.Api.YbPatientSpecialFlagApi.List(RenneZa.His.Common.His.his.HospitalCode, patient.ZhuYuanNo, patient.YiBaoId);
                // Only the first record is used, and a null or empty list gives null.
                var specialInfo = specialInfos?.Count > 0 ? specialInfos[0] : null;
                // A record that has a detail id counts as already filed, so no dialog opens. A
                // record without one is offered for editing.
                if (specialInfo != null && !string.IsNullOrEmpty(specialInfo.IptPsnSpFlagDetlId))
                {
                    WdWinUtils.Alert("提示", "该病人已经进行特殊人员备案，如有需要请做变更特殊人员登记业务。");
                    return;
                }
                var fg = new EditSpecialFlagFgm();
                fg.Model.IPT_PSN_SP_FLAG_TYPE_MAP = FieldValueMap["IPT_PSN_SP_FLAG_TYPE"];
                fg.Model.RIPT_PSN_SP_FLAG_MAP = FieldValueMap["RIPT_PSN_SP_FLAG"];

                fg.Model.IPT_PSN_SP_FLAG = specialInfo?.IptPsnSpFlag ?? "";
                fg.Model.IPT_PSN_SP_FLAG_TYPE = specialInfo?.IptPsnSpFlagType ?? "";
                fg.Model.MEMO = specialInfo?.Remark ?? "";
                FragmentDialogWindow fragmentDialogWindow = new FragmentDialogWindow(fg, null);
                if (fragmentDialogWindow.ShowDialog() == true)
                {
                    // isNew decides whether Save gets a new snowflake id or reuses the existing
                    // record's id.
                    bool isNew = specialInfo == null;
                    YbPatientSpecialFlag speicaModel = new YbPatientSpecialFlag()
                    {
                        Id = isNew ? SnowflakeTool.NextId().ToString() : specialInfo.Id,
                        HospCode = RenneZa.His.Common.His.his.HospitalCode,
                        PatientCode = patient.ZhuYuanNo,
                        MdtrtId = patient.YiBaoId,
                        IptPsnSpFlagType = fg.Model.IPT_PSN_SP_FLAG_TYPE,
                        IptPsnSpFlag = fg.Model.IPT_PSN_SP_FLAG,
                        Remark = fg.Model.MEMO
                    };
                    // The local save comes before the remote call. If the call fails, the record
                    // stays without a detail id, so a later attempt passes the check above and
                    // reuses it.
                    await RenneZa.Api.V2.His.Api.YbPatientSpecialFlagApi.Save(speicaModel, isNew);
                    Dictionary<string, object> bizData = new Dictionary<string, object>();
                    Dictionary<string, object> data = new Dictionary<string, object>();
                    data["mdtrt_id"] = patient.YiBaoId;
                    data["psn_no"] = patient.YiBaoPatientId;
                    // These two values are read through the patient indexer, not through typed
                    // properties.
                    data["mdtrt_cert_no"] = patient["mdtrt_cert_no"];
                    data["medcasno"] = patient["medcasno"];
                    data["psn_name"] = patient.PatientName;
                    data["ZY_no"] = patient.ZhuYuanNo;
                    data["IPT_PSN_SP_FLAG_TYPE"] = fg.Model.IPT_PSN_SP_FLAG_TYPE;
                    data["IPT_PSN_SP_FLAG"] = fg.Model.IPT_PSN_SP_FLAG;
                    data["MEMO"] = fg.Model.MEMO;
                    data["area_code"] = AREA_CODE;
                    bizData["input"] = data;

                    YBException e = null;
                    string outData = null;
                    string serviceCode = "2207";
                    // CallService returns its error instead of throwing it and fills outData by
                    // ref. A non-null error is rethrown so that the YBException catch records it.
                    e = CallService(context, serviceCode, "特殊患者登记备案", bizData, ref outData, "", false, "");
                    if (e != null)
                    {
                        throw e;
                    }
                    // The reply's output object supplies RIPT_PSN_SP_FLAG_DETL_ID. Once stored,
                    // this id makes the check above block a second filing.
                    JObject outJo = JsonConvert.DeserializeObject<JObject>(outData);
                    var jo = outJo.Value<JObject>("output");
                    var detailId = jo.Value<string>("RIPT_PSN_SP_FLAG_DETL_ID");
                    // This object sets only the id, uploader, upload time and detail id, and it
                    // uses the same Id passed to Save.
                    YbPatientSpecialFlag updateModel = new YbPatientSpecialFlag
                    {
                        Id = speicaModel.Id,
                        UserName = RenneZa.His.Common.His.his.UserName,
                        UserId = RenneZa.His.Common.His.his.UserId.ToString(),
                        UploadDate = DateTime.Now,
                        IptPsnSpFlagDetlId = detailId
                    };
                    await RenneZa.Api.V2.His.Api.Auto.YbPatientSpecialFlagAutoApi.Update(updateModel);
                }
            }
            catch (YBException ybe)
            {
                // Service errors are passed to the callback unchanged.
                ret.Event = YBCallbackEvent.EndCommand;
                ret.Exception = ybe;
                ret.IsOk = false;
            }
            catch (Exception ex)
            {
                // Other exceptions are stored on context and wrapped in a YBException built with
                // that context. Source is set only here.
                context.Exception = ex;
                ret.Event = YBCallbackEvent.EndCommand;
                ret.Exception = new YBException(ex.Message, context);
                ret.IsOk = false;
                ret.Source = this;
            }
            finally
            {
                // This runs on every path, including the early return and a cancelled dialog.
                if (parameter.Callback != null)
                    parameter.Callback(ret);
            }
        }
    }
}

/*
 * Two command handlers on the plug, and each reports its outcome to the caller through the
 * parameter's callback. ResetUpload reads a patient's stored nursing records from the HIS API,
 * renames their fields into the key set sent with interface 4201, and resubmits them through
 * CallService. EditSpeciaUserFlag shows a dialog for special-person flags and saves it only when
 * the context patient has no blocking database rows. Both turn exceptions into a failed EndCommand
 * callback, and the callback runs in finally, so it is sent whether the command succeeds or fails.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;
using RenneZa.His.YiBao.Service;
using RenneZa.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {        
        [HFM(ID = "ResetUpload", Name = "重传住院信息", Proxy = ConstCommandLine.ProxyActionName.CancleCommand)]
        private async void ResetUpload(YBCommandParameter parameter)
        {
            // The callback starts as a success, and only the catch blocks set IsOk to false.
            YBCallbackObject callback = new YBCallbackObject { IsOk = true };

            YBZhuYuanPatient patient = null;
            // Data of any other type leaves patient null, and the check below turns that into the
            // "select a patient" error.
            if (parameter.Data is YBZhuYuanPatient tmpPatient)
            {
                patient = tmpPatient;
            }

            try
            {
                if (patient == null)
                {
                    throw new Exception("请选择病人");
                }
                var byteArray = await ZyRegisterInfoApi.ListPatientYbNursingRec(RenneZaWin.His.HospitalCode, patient.PatientId);
                // Only a null result is rejected, so an empty list still goes on and submits an
                // empty data array.
                if (byteArray == null)
                {
                    throw new Exception("未读取到信息");
                }
                List<Dictionary<string, object>> data = new List<Dictionary<string, object>>();

                // Each record is read dynamically and copied under new keys: for example,
                // PATIENT_ID is sent as ZYH, and RECORD_DATE and RECORD_TIME are sent as TJRQ and
                // TJSJ.
                byteArray.ForEach(item => {
                    dynamic it=item;

                    data.Add(new Dictionary<string, object>() {
                        { "ZYH",it.PATIENT_ID},
                        { "INP_NO",it.INP_NO},
                        { "ADMDVS",it.ADMDVS},
                        { "GN_SICKBED_TYPE",it.GN_SICKBED_TYPE},
                        { "TJRQ",it.RECORD_DATE},
                        { "TJSJ",it.RECORD_TIME},
                        { "HXPLUS",it.HXPLUS},
                        { "HXTON",it.HXTON},
                        { "XTZSYQJLL",it.XTZSYQJLL},
                        { "XTZSYQJYZ",it.XTZSYQJYZ},
                        { "VTBC",it.VTBC},
                        { "MTF",it.MTF},
                        { "SYYR",it.SYYR},
                        { "NZLXL",it.NZLXL},
                        { "RRDB",it.RRDB},
                        { "NRJH",it.NRJH},
                        { "LKYSF",it.LKYSF},
                        { "BZ",it.BZ},
                        { "ZT",it.ZT},                                                                      
                        { "SCGX",it.SCGX}
                    });

                });

                Dictionary<string, object> parasDic = new Dictionary<string, object>();
                // The whole record list goes under one "data" key in the request parameters.
                parasDic["data"] = data;
                YBException exception = null;
                string resultJson = null;
                string interfaceCode = "4201";
                // CallService returns its failure instead of throwing it, so the failure is
                // rethrown here to reach the YBException handler.
                exception = CallService(context, interfaceCode, "重传住院信息报送", parasDic, ref resultJson, "", false);
                if (exception != null)
                {
                    throw exception;
                }
                // The success alert shows only when the call returned no exception.
                WdWinUtils.Alert("重传住院报送信息成功!","提示");
            }
            catch (YBException ex)
            {
                // A YBException is passed on unchanged, without setting context.Exception or
                // Source.
                callback.Event = YBCallbackEvent.EndCommand;
                callback.Exception = ex;
                callback.IsOk = false;
            }
            catch (Exception ex)
            {
                // Other exceptions are stored on the shared context and wrapped in a YBException
                // built from that context.
                context.Exception = ex;
                callback.Event = YBCallbackEvent.EndCommand;
                callback.Exception = new YBException(ex.Message, context);
                callback.IsOk = false;
                callback.Source = this;
            }
            finally
            {
                // The callback is optional, and when present it receives the same object on
                // success and on failure.
                parameter.Callback?.Invoke(callback);
            }
        }
        [NoInterfaceCode]
        [HFM(ID = "EditSpeciaUserFlag", Name = "特殊人员管理", Proxy = ConstCommandLine.ProxyActionName.CancleCommand)]
        private async void EditSpeciaUserFlag(YBCommandParameter parameter)
        {
            YBCallbackObject callback = new YBCallbackObject { IsOk = true };
            EditSpecialFlagFgm fgm = null;
            try
            {
                // The page is created for this plug, and the dialog is awaited before its result
                // is read.
                fgm = EditSpecialFlagFgm.CreatePage(this);
                await _fragmentWindowService.ShowDialogAsync(fgm);
                // A cancelled dialog skips all checks, and the callback still reports success.
                if (fgm.DialogResult == true)
                {
                    string errorMsg = string.Empty;

                    if (fgm.ViewModel.IsInsertHisInfo)
                    {
                        // A row with JSBZ '2' or '3' and ELEC_DPST_BZ other than '0' counts as an
                        // unfinished card registration, and any one such row blocks the insert.
                        List<YbTyScxx> unfinishedYbTyScxx = await NativeApi.SelectObjectListAsync<YbTyScxx>("SELECT * FROM YB_TY_SCXX WHERE PATIENT_ID = {0} AND HOSPITAL_CODE={1} AND (JSBZ = '2' OR JSBZ = '3') AND ELEC_DPST_BZ!='0' ORDER BY CJRQSJ DESC", context.PatientId, RenneZaWin.His.HospitalCode);
                        if (unfinishedYbTyScxx.Count > 0)
                        {
                            errorMsg = "存在未完成的读卡登记，无法做插入保存操作";
                        }
                    }
                    // This check runs only when the first one passed, so at most one error message
                    // is shown.
                    if (string.IsNullOrEmpty(errorMsg))
                    {
                        List<YbPatientSpecialFlag> ybPatientSpecialFlags = await NativeApi.SelectObjectListAsync<YbPatientSpecialFlag>("SELECT * FROM YB_PATIENT_SPECIAL_FLAG WHERE PATIENT_ID = {0} and HOSPITAL_CODE={1}", context.PatientId,RenneZaWin.His.HospitalCode);
                        YbPatientSpecialFlag ybPatientSpecialFlag = ybPatientSpecialFlags?.FirstOrDefault();
                        // An existing flag row with a non-empty PATIENT_ID blocks adding another
                        // flag that takes effect next time.
                        if (ybPatientSpecialFlag != null && string.IsNullOrEmpty(ybPatientSpecialFlag.PATIENT_ID) == false)
                        {
                            errorMsg = "存在未同步的特殊标识人员，不可加入下次生效的特殊标识人员!";
                        }
                    }
                    if (string.IsNullOrEmpty(errorMsg))
                    {
                        // The view model saves only after both checks leave errorMsg empty, and
                        // otherwise the message is shown instead.
                        fgm.ViewModel.Save();
                    }
                    else
                    {
                        WdWinUtils.Alert(errorMsg, "提示");
                    }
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
                callback.Source = this;
            }
            finally
            {
                parameter.Callback?.Invoke(callback);
                // The dialog is closed after the callback, on failure as well; fgm stays null if
                // CreatePage threw.
                fgm?.Close();
            }

        }
    }
}

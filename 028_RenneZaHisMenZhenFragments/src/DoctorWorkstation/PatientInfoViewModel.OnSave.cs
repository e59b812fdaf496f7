/*
 * Saves the outpatient patient dialog. It checks edit rights, the required fields, validation and,
 * for insurance patients, whether insurance info is present. It then builds the registration,
 * visit and case records, the insurance records and the health code, and posts them in one JSON
 * request. On success it stores the auto-call setting, closes the window and hands the new ids to
 * the caller's callback; any exception is shown as an error.
 */
using Microsoft.Win32;
using System;
using System.Net.Http;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;
using RenneZa.ThirdParty.Api.GzHealthCode;
using RenneZa.ThirdParty.Api.GzHealthCode.Response;
using RenneZa.ThirdParty.Interface.SmartAudit;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public partial class PatientInfoViewModel : ListViewModel<Object>
    {
        internal async void OnSave()
        {
            try
            {
                // In edit mode 2, a record whose xt is not the current DoctorId is refused before
                // any validation or loading indicator.
                if (OptType == 2 && patientInfo.xt != RenneZa.His.Common.His.his.DoctorId)
                {
                    WdWinUtils.Alert("系统建立的病人信息不能修改！", "提示");
                    return;
                }

                // Diagnoses are re-read from the window here because they are sent as
                // currentDiags.
                ICDList = Window.GetIDCList();
                if (!IsNotEmpty())
                {
                    return;
                }

                if (!Validate())
                {
                    return;
                }

                Loading?.Show();

                // int.Parse throws on a non-numeric patient type; the catch below reports it.
                if (YBCommUtil.IsYbPatient(int.Parse(SelBrlxValue)) && SmartAuditService.IsUse() && ybPatientInfo == null)
                {

                    // A new patient has no server-side record to fall back on, so missing
                    // insurance info blocks the save.
                    if (OptType == PatientInfoWindow.ADD)
                    {
                        Messager?.Warning("医保患者未获取医保信息不能保存");
                        return;
                    }

                    // For an edit, the registration's insurance record found on the server is enough
                    // to continue. Its result is not kept, so the insurance fields below are still
                    // built from ybPatientInfo.
                    if (YbTyGrxx01Api.GetByRegisterId(patientInfo.registerId.ToString(), RenneZa.His.Common.His.his.HospitalCode, NumberUtil.ToLong(SelBrlxValue), 1) == null)
                    {
                        Messager?.Warning("医保患者未获取医保信息不能保存");
                        return;
                    }
                }
                var regInfo = GetRegInfo();
                var jzRec = GetJzRec();
                var caseRec = GetCaseRec();
                var ybTyGrxx01 = CommUtil.GetYbTyGrxx01(ybPatientInfo);
                var ybTyGrxx02 = CommUtil.GetYbTyGrxx02(ybPatientInfo);
                // Zjhm is checked for null first, so the map lookup never gets a null key; an
                // unknown id yields null.
                HealthCodeVerifyResponse healthCodeVerify = (Zjhm != null && HealthCodeUtil.IdNoHealthCodeMap.ContainsKey(Zjhm)) ? (HealthCodeVerifyResponse)HealthCodeUtil.IdNoHealthCodeMap[Zjhm] : null;
                var resp = await ServiceRequestV2.Post("OutPatientInfo/SaveMzPatientInfo")
                        .Json()
                        .Add("patientInfo", regInfo)
                        .Add("jzRec", jzRec)
                        .Add("caseRec", caseRec)
                        .Add("currentDiags", ICDList)
                        .Add("ybTyGrxx01", ybTyGrxx01)
                        .Add("ybTyGrxx02", ybTyGrxx02)
                        .Add("healthCode",healthCodeVerify == null || !isVerified ? "" : healthCodeVerify.GzCodeID, false)
                        .RequestAsync();
                // This runs only when RequestAsync returned without throwing.
                HisConfiguration.SetConfig(HisConfigCodeConstant.AUTO_CALL_WAIT_NO, IsExeYb);
                ShowInfoMsg("操作成功");
                Window.Close();
                // resp is still readable after the window has closed.
                var regId = resp.One<String>("regId");
                var caseId = resp.One<String>("caseId");

                Window.ActionFragmentSuccClosed?.Invoke((Object)new { regId, caseId });
            }
            catch (Exception ex)
            {
                ShowErrorMsg(ex);
            }
            finally
            {
                // Also hides the indicator for the insurance returns above, which happen after
                // Show.
                Loading?.Hide();
            }

        }
    }
}

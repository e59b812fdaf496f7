/*
 * Uploads the selected inpatient's fee data for the medical record home page. When the patient has
 * a settlement status, it also marks the patient's DIP record as uploaded and reloads the list.
 * Control runs from the guard checks through InitHospitalDipInfo, UploadInpatientFeeData and
 * ZyPatientDipAutoApi.Update, and failures are shown in message boxes.
 */
using System;
using System.Windows;
using RenneZa.Common;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Base;
using RenneZa.Common.Config;
using RenneZa.Common.Constant;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Constant;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.BribeFen;


namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        #region 住院病案首页相关
        /// <summary>
        /// Declared async void, so callers cannot await it; exceptions from the upload steps are
        /// caught inside.
        /// </summary>
        public async void JsScInfoFull()
        {
            if (Patient == null)
            {
                ShowErrorMsg("请先选定病人!", IconType.Warning);
                return;
            }
            // An empty JsStatus means there is no settlement result, and the method continues only
            // if the user answers Yes.
            if (string.IsNullOrEmpty(Patient.JsStatus))
            {
                if (WdWinUtils.AskYesNo("无费用记账结果,该病人已上传费用信息,是否继续上传?") != MessageBoxResult.Yes)
                {
                    ShowErrorMsg("无费用记账结果,该病人已上传费用信息!", IconType.Warning);
                    return;
                }
            }
            try
            {
                await InitHospitalDipInfo();
                // JsStatus is passed as is, so it may be null or empty here.
                UploadInpatientFeeData(Patient.JsStatus);
                if (!string.IsNullOrEmpty(Patient.JsStatus))
                {
                    try
                    {
                        // Only Id and the status and audit fields are set on the object passed to
                        // Update.
                        ZyPatientDip medInpatientMain = new ZyPatientDip() { Id = Patient.Id};
                        medInpatientMain.Status = ((int)HisPatientDipStatus.Uploaded).ToString();
                        medInpatientMain.UpdateDate = DateTime.Now;
                        medInpatientMain.UpdateStatus = ((int)DataStatus.New).ToString();
                        medInpatientMain.OpDate = DateTime.Now;
                        medInpatientMain.OpUserId = RenneZa.His.Common.His.his.UserId.ToString();
                        await ZyPatientDipAutoApi.Update(medInpatientMain);

                        // Reloads the current page so the list shows the new status.
                        LoadData(PageIndex);
                    }
                    catch (Exception ex)
                    {
                        // A failure here only alerts and logs, and the outer handler does not see
                        // it.
                        WdWinUtils.Alert($"调用舍友插入病人{Patient.JsStatus}病案信息失败", "病案首页异常");
                        Console.WriteLine(ex.Message);
                    }
                }

            }
            catch (Exception ex)
            {
                ShowErrorMsg("病案首页数据上传异常:" + ex.Message, IconType.Warning);
            }
            return;

        }
        #endregion
    }
}

/*
 * Saves an inpatient registration in stages. It first asks the API for a matching registration
 * already kept on the insurance side, and for insured cases it validates the insurance patient
 * before anything is written. It then writes the local record and sends the insurance registration
 * only after that. A failure at any stage is alerted or shown and ends the method early, while
 * success shows a message and resets the form. A separate static helper fills a name/value map
 * with registration fields and prints a report from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Interface;

namespace RenneZa.His.ZhuYuan.Fragments
{
    using His = RenneZa.His.Common.His;
    public partial class ZhuYuanDengJiFragmentVM : ModalViewModel
    {
        /// <summary>
        /// The method is async void, so callers cannot await it; the outer catch shows any
        /// exception not handled inside.
        /// </summary>
        private async void Save()
        {
            try
            {
                var list = await ZyRegisterInfoApi.FindSameRegister(His.his.HospitalCode, PatientName, IDNumber, this.ZhuYuanNo);
                // Only the first match is reported, and a null or empty result lets the save
                // continue.
                var sameRegister = list?.FirstOrDefault();
                if (sameRegister != null)
                {
                    WdWinUtils.Alert($"根据 姓名‘{this.PatientName}’ 身份证号‘{this.IDNumber}’ 住院号‘{sameRegister.ZyCode}’, 在医保保留了住院登记流水号‘{sameRegister.RegisterId}’, 请刷新重试~",
                        "保存出错");
                    return;
                }

                YBZhuYuanPatient ybZhuYuanPatient = null;
                // Insurance steps run only when the patient is not self-paying and the medical
                // type is not locked; otherwise only the local record is saved.
                var canYb = !this.IsZiFei && !this.LockYiLiaoType;
                if (canYb)
                {
                    ybZhuYuanPatient = this.BuildYBZhuYuanPatient();
                    try
                    {
                        // Validation runs before the local save, so a failed check leaves nothing
                        // written.
                        this.YbService.Validate(YiBao.Model.YBValidateType.ZhuYuanDengJi, ybZhuYuanPatient);
                    }
                    catch (Exception ex)
                    {
                        WdWinUtils.Alert(ex.Message, "保存出错");
                        return;
                    }
                }

                var zyRegisterInfo = this.SaveData();
                zyRegisterInfo.RegisterId = this.ZhuYuanNo;
                await ZyRegisterInfoApi.Edit(zyRegisterInfo);
                if (canYb)
                {
                    // This point is reached after the local record was saved, so returning here
                    // leaves that record without an insurance registration.
                    if (this.YbService == null || ybZhuYuanPatient == null)
                    {
                        WdWinUtils.Alert($"医保服务不能为空~", "保存出错");
                        return;
                    }
                    ybZhuYuanPatient.ZhuYuanNo = this.ZhuYuanNo;
                    try
                    {
                        // RuYuanType is passed as the YiLiaoType input before the registration
                        // call.
                        this.YbService.Input(YiBao.Model.InputProperty.YiLiaoType, this.RuYuanType).ZhuYuanDengJi(ybZhuYuanPatient);
                    }
                    catch (YiBao.Exceptions.YBException ex)
                    {
                        string errMsg = ex.Message;
                        // The inner exception's message, when present, is added on a new line.
                        if (ex.Context.Exception != null)
                        {
                            errMsg = errMsg + "\n" + ex.Context.Exception.Message;
                        }
                        // A YBException is alerted here and the save stops before the success
                        // message; other exceptions reach the outer catch.
                        WdWinUtils.Alert(errMsg, "保存出错");
                        return;
                    }
                }
                ShowErrorMsg("登记成功!", IconType.Success);
                NewInfo();
                ybZhuYuanPatient = null;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("登记失败：" + ex.Message, IconType.Error);
            }


        }

        /// <summary>
        /// Dictionary keys are the report's field names, and the values are passed as given, so
        /// ryDate stays a DateTime.
        /// </summary>
        internal static async Task PrintRuYuanDengJiAsync(string name, string deptName, string zyCode, string patientIdNo, DateTime ryDate, string operatorName)
        {
            var data = new Dictionary<string, object>();
            data["姓名"] = name;
            data["科室"] = deptName;
            data["住院号"] = zyCode;
            data["身份证号"] = patientIdNo;
            data["入院日期"] = ryDate;
            data["操作人"] = operatorName;
            await ReportHelper.PrintAsync(HisModule.HisReport(ZhuYuanDengJiFragment.MODULE_ID, "ZhuYuanDengJiReport", ""), data, false, null, null, null, 1);
        }
    }
}

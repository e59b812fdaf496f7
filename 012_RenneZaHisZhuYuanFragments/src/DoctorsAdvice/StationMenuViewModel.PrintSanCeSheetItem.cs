/*
 * Opens chart-extraction screens for inpatients and batch-prints daily cost reports.
 * PrintSanCeSheetItem takes a menu key: two keys load the current patient's record through
 * PatientInfoApi and push an adult or baby extraction fragment, prefilled from that record, onto
 * the parent fragment stack; any other key pushes a batch fragment after awaiting its Init.
 * CollectionMarkSave posts a transfer request built from a patient's register info and the given
 * department and doctor codes. DoPatientDayCostBatchPrint checks for a session record bound to the
 * user, then prints each patient's cost report in turn, using a shared flag so a patient's jobs
 * wait until the previous print reports completion.
 */
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using static RenneZa.His.Common.His;
using RenneZa.Api.V2;
using Renneza.Service.Client;
using RenneZa.Emr.Main.Controls;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Emr.Models.Model;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Main.Fragments;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    using His = RenneZa.His.Common.His;
    public partial class StationMenuViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// The key is compared with string Equals, so a non-string or null argument falls through
        /// to the batch screen. Any exception from loading or building a screen is shown as a
        /// warning rather than rethrown, which matters because async void exceptions cannot be
        /// awaited by the caller.
        /// </summary>
        public async void PrintSanCeSheetItem(object obj)
        {
            try
            {
                if ("sanCeSheetExtract".Equals(obj))
                {
                    // With no selected patient this branch does nothing and no screen opens.
                    if (PatientInfo != null)
                    {
                        var patientModel = await PatientInfoApi.GetPatientModel(His.his.HospitalCode, PatientInfo.RegisterId);
                        var sanCeSheetFgm = new SanCeSheetFgm();
                        sanCeSheetFgm.ViewModel.Title = "医护动态抽取-" + patientModel.Name;
                        sanCeSheetFgm.ViewModel.Patient = patientModel;
                        sanCeSheetFgm.ViewModel.PatientId = patientModel.Id;
                        sanCeSheetFgm.ViewModel.PatientInDate = patientModel.RuYuanDate;
                        // A status of 1 counts as discharged. For example, status 1 with a
                        // discharge date sets both IsOut and the leave date, while status 1
                        // without a date sets IsOut only.
                        sanCeSheetFgm.ViewModel.IsOut = patientModel.PatientStatus == 1;
                        if (patientModel.ChuYuanDate.HasValue && sanCeSheetFgm.ViewModel.IsOut)
                        {
                            sanCeSheetFgm.ViewModel.PatientLeaveDate = patientModel.ChuYuanDate;
                        }
                        Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(sanCeSheetFgm));
                    }
                }
                else if ("babySanCeSheet".Equals(obj))
                {
                    var patientModel = await PatientInfoApi.GetPatientModel(His.his.HospitalCode, PatientInfo.RegisterId);
                    var sanCeSheetFgm = new BabySanCeSheetFgm();
                    sanCeSheetFgm.ViewModel.Title = "医护动态抽取-" + patientModel.Name;
                    sanCeSheetFgm.ViewModel.Patient = patientModel;
                    sanCeSheetFgm.ViewModel.PatientId = patientModel.Id;
                    sanCeSheetFgm.ViewModel.PatientInDate = patientModel.RuYuanDate;
                    sanCeSheetFgm.ViewModel.IsOut = patientModel.PatientStatus == 1;
                    if (patientModel.ChuYuanDate.HasValue && sanCeSheetFgm.ViewModel.IsOut)
                    {
                        sanCeSheetFgm.ViewModel.PatientLeaveDate = patientModel.ChuYuanDate;
                    }
                    Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(sanCeSheetFgm));
                }
                else
                {
                    var SanCeSheetBatchFgm = new SanCeSheetBatchFgm();
                    // Init is awaited before the push so the screen appears with its data already
                    // loaded.
                    await SanCeSheetBatchFgm.ViewModel.Init();
                    Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(SanCeSheetBatchFgm));
                    SanCeSheetBatchFgm = null;
                }
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
        }
    }

    public partial class StationMenuViewModel
    {
        private async Task CollectionMarkSave(ZhuYuanRegisterInfo patientInfo, long id, long? doctorCode)
        {
            // The ward code comes from parsing EnterDeptId as a long, so a non-numeric value
            // throws here before any request is sent.
            var resp = await ServiceRequestV2.Post(RequestCmdV2.IntellIgentVisitDoctor_Zy_V)
                .Add("registerid", patientInfo.RegisterId)
                .Add("wardcode", long.Parse(patientInfo.EnterDeptId))
                .Add("deptcode", id)
                .Add("doctorcode", doctorCode).RequestAsync();
            Messager?.Success("转入成功！");
        }

        private async void DoPatientDayCostBatchPrint(Cost.PatientDayCostFgm fgm, List<ZhuYuanRegisterInfo> patients)
        {
            var printdate = fgm.Model.PrintDate;

            DateTimeUtil.DayStartDateTime(printdate);
            DateTimeUtil.DayEndDateTime(printdate);

            var pm = new Dictionary<string, object> { { "userId", His.his.UserId } };
            // The Session table is filtered by the current user id; an empty or missing result
            // stops the whole batch before any patient is printed.
            var vlist = (List<object>)HisLocalCacheUtil.LoadTableData("Session", pm, "");
            if ((vlist?.Count ?? 0) == 0)
            {
                WdWinUtils.Alert("操作账户未绑定发票设备，请先绑定打印机", "操作失败");
                return;
            }

            // The flag starts true so the first patient does not wait; after that it is cleared
            // before printing and set again by the print callback.
            var havePrinted = true;
            foreach (var p in patients)
            {
                try
                {
                    var copies = fgm.Model.Copies;
                    var dic = await HisUtils.ZhuYuanPatientPrintMap(p.RegisterId, printdate);
                    // Polls every 100 ms until the previous patient's print callback has fired, so
                    // reports for different patients do not interleave.
                    while (!havePrinted)
                    {
                        await Task.Delay(100);
                    }
                    havePrinted = false;
                    // Post-decrement prints exactly Copies times; with Copies 2 the test sees 2
                    // then 1, and stops at 0.
                    while (copies-- > 0)
                    {
                        await ReportHelper.PrintAsync(HisModule.HisReport(ModuleId, "PATIENTDETAIL", ""), dic, false, ob => havePrinted = true);
                    }
                }
                catch (Exception ex)
                {
                    WdWinUtils.Alert(ex.Message, "操作失败");
                    // The flag is reset on failure so the next patient is not left waiting on a
                    // callback that will never come.
                    havePrinted = true;
                }
            }
        }
    }
}

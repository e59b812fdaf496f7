/*
 * Carries out a ward's admission and discharge actions: cancelling a discharge application by
 * freeing its bed, cancelling an inpatient registration together with its bed reservations,
 * settling a patient's costs, opening a prefilled admission dialog, and printing patient labels.
 * Each action first checks a selection property (Bed, SelectedApplyChuYuanPatient or
 * SelectedWaitingPatient), warns and returns if it is missing, then calls remote APIs and
 * refreshes the lists through LoadData. Every method is async void, so each catches its own
 * exceptions and shows them as messages instead of letting them escape to the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using BingLiSystemSettings = RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Service;
using RenneZa.His.ZhuYuan.Api;
using RenneZa.His.ZhuYuan.Fragments.PatientInfo;
using RenneZa.His.ZhuYuan.Model;
using static RenneZa.His.Common.WdWinUtils;
using HIS = RenneZa.His.Common.His;

namespace RenneZa.His.ZhuYuan.Fragments
{
    public partial class RuChuZhuanKeMgrFragmentVM : ModalViewModel
    {
        /// <summary>
        /// Needs a bed with a nonzero BedId and a RegisterId, plus the user's confirmation. It then
        /// writes the bed back with Status 0 and an empty RegisterId. The lists are reloaded only
        /// if the update succeeds; on failure they are left unchanged.
        /// </summary>
        private async void CancelApplyChuYuan()
        {
            if (Bed == null || Bed.BedId == 0 || string.IsNullOrEmpty(Bed.RegisterId))
            {
                ShowErrorMsg("请选择要取消申请出院的病人", IconType.Warning);
                return;
            }
            if (WdWinUtils.AskYesNo("取消后取消床位预约", "取消申请") != MessageBoxResult.Yes)
                return;
            try
            {
                await ZyDictBedAutoApi.Update(new ZyDictBed
                {
                    Id = Bed.BedId,
                    Status = 0,
                    RegisterId = ""
                });

                LoadData();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("取消住院申请错误：" + ex.Message, IconType.Warning);
            }
        }

        /// <summary>
        /// The permission check runs before the selection check, so a user without the right gets
        /// the same answer whether or not a patient is selected.
        /// </summary>
        private async void QuXiaoZhuYuan()
        {
            if (!HIS.HaveRight(HisSysRight.SYS_Right_5000000016))
            {
                Alert("你没有权限操作");
                return;
            }

            if (SelectedApplyChuYuanPatient == null)
            {
                ShowErrorMsg("请选择要取消住院登记的病人", IconType.Warning);
                return;
            }

            try
            {
                // Keeps the patient in a local so that both API calls use the same RegisterId,
                // even if the selection changes during the awaits.
                var patient = SelectedApplyChuYuanPatient;
                await ZyRegisterInfoApi.CancelAudit(HIS.his.HospitalCode, patient.RegisterId);
                // Success is reported once the registration is cancelled, before reservations are
                // touched, because that step cannot be undone by a later failure.
                Alert("取消成功");

                // A failure while deleting reservations is reported as information and still falls
                // through to LoadData, since the registration itself is already cancelled. A
                // CancelAudit failure skips both the deletion and the reload.
                try
                {
                    var count = await GyReservationApi.DeleteByPatientId(HIS.his.HospitalCode, patient.RegisterId);
                    ShowInfoMsg($"取消了{count}条床位预约信息");
                }
                catch (Exception ex)
                {
                    ShowInfoMsg("取消床位预约错误：" + ex.Message + "\n预约信息可能不完整！");
                }

                LoadData();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("取消住院登记错误：" + ex.Message, IconType.Warning);
            }
        }

        /// <summary>
        /// Fetches the patient's cost record by RegisterId and hands it to
        /// ZhuYuanCostMgrFragmentVM.TuiHao with true, then reloads.
        /// </summary>
        private async void YaoQianClicked()
        {
            if (Bed == null || string.IsNullOrEmpty(Bed.RegisterId))
            {
                ShowErrorMsg("查看费用前必须选择病人", IconType.Warning);
                return;
            }

            try
            {
                var cost = await ZyRegisterInfoApi.GetPatientCost(HIS.his.HospitalCode, Bed.RegisterId);

                await ZhuYuanCostMgrFragmentVM.TuiHao(cost, true);

                LoadData();
            }
            catch (Exception ex)
            {
                Alert("退号出错" + ex.Message);
            }
        }

        /// <summary>
        /// Opens the admission dialog for the waiting patient. The dialog is filled from the stored
        /// registration record rather than from the list row.
        /// </summary>
        private async void RuKeClick()
        {
            if (SelectedWaitingPatient == null)
            {
                ShowErrorMsg("请先选择要办理住院登记的病人", IconType.Warning);
                return;
            }

            try
            {
                var patient = await ZyRegisterInfoApi.GetModel(HIS.his.HospitalCode, SelectedWaitingPatient.RegisterId);

                if (patient == null)
                {
                    ShowErrorMsg("未找到住院登记记录！", IconType.Warning);
                    return;
                }

                // The bed is chosen in this order: the selected bed if it is empty; otherwise the
                // BedList entry whose BedName equals the record's BedNo; otherwise the first empty
                // bed. For example, if the selected bed is occupied and BedNo is "12", the entry
                // named "12" is used. If Find finds no match, the bed fields stay unset.
                BedPatientModel selectedBed = null;

                if (Bed != null && Bed.IsEmptyBed)
                {
                    selectedBed = Bed;
                }
                else if (!string.IsNullOrEmpty(patient.BedNo))
                {
                    selectedBed = BedList.Find(b => b.BedName== patient.BedNo);
                }
                else
                {
                    selectedBed = BedList.Find(b => b.IsEmptyBed);
                }

                var fgm = new PatientRuKeFgm2();
                var model = fgm.Model;
                model.ZhuYuanNo = patient.RegisterId;
                model.Name = patient.Name;
                model.KeShiId = KeShiId.ToString();
                model.KeShi = KeShi;
                if (selectedBed != null)
                {
                    model.BedId = selectedBed.BedId;
                    model.Bed = selectedBed.BedName;
                }

                model.RuYuanStatus = patient.EnterStatus;
                model.NowStatus = patient.EnterStatus;
                model.RuYuanZhenDuan = patient.EnterDiagName;
                model.RuYuanZhenDuanCode = patient.EnterDiagCode;
                model.OtherZhenDuan = patient.OtherDiagName;
                model.OtherZhenDuanId = patient.OtherDiagCode;
                model.MenZhenDoctorId = patient.MzDoctorId;
                model.GuanChuangNurseId = patient.BedNurseId;
                model.CanYuNurses = patient.NurseIds;
                model.HuLiLevel = patient.NurseLevel;
                // Prefers the numeric ZyDoctorIdLong. For example, if it is null and ZyDoctorId is
                // "1024", the result is 1024. Text that is not numeric makes long.Parse throw, and
                // the outer catch reports it.
                model.ZhuYuanDoctorId = patient.ZyDoctorIdLong ?? (string.IsNullOrEmpty(patient.ZyDoctorId) ? null : long.Parse(patient.ZyDoctorId));
                model.BingQing = patient.BingQing;
                model.BingZhongCode = patient.BingZhongCode;
                model.BingZhongName = patient.BingZhongName;
                model.BingZhongType = patient.BingZhongType;
                // Both an empty diagnosis text and the literal text "null" are passed on as "". If
                // ZhenDuanVM is null, the call is skipped.
                model.ZhenDuanVM?.Init(patient.Id, string.IsNullOrEmpty(patient.RuYuanZhengDuan) || "null".Equals(patient.RuYuanZhengDuan) ? "" : patient.RuYuanZhengDuan, patient.RegisterId);

                YBService ybService = null;
                // Date editing is allowed only when a YBService can be built. A null
                // MedicalTypeCode makes .Value throw inside this try, so date editing is turned
                // off and ybService reaches OnRuKeOk as null.
                try
                {
                    ybService = YBService.New(patient.MedicalTypeCode.Value, YBPanelVM.NewContext(), true);
                    model.CanEditRuYuanDateTime = true;
                }
                catch (Exception ex)
                {
                    model.CanEditRuYuanDateTime = false;
                    Console.WriteLine(ex.Message);
                }

                // Called after every field has been assigned.
                model.Init();
                var dialog = new BingLiSystemSettings.FragmentDialog(fgm);
                // Submission is handled by OnRuKeOk through this callback, which captures the
                // model, the registration record, the service and the dialog.
                fgm.ActionSubmited = delegate
                {
                    OnRuKeOk(model, patient, ybService, dialog, fgm);
                };
                // ShowDialog blocks until the dialog closes, so the reload in finally runs only
                // after that.
                dialog.ShowDialog();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("办理住院登记出错" + ex.Message, IconType.Warning);
            }
            finally
            {
                // Also runs after the early return for a missing registration record and after any
                // error, but not after the selection check, which lies outside the try.
                LoadData();
            }


        }

        /// <summary>
        /// With "Batch", lists the department's on-bed patients that have Days set and lets the
        /// user pick some. Any other argument prints the selected bed, which must have Status 1.
        /// The register IDs go to the report as one comma-joined string.
        /// </summary>
        private async void SelectAndPrint(object obj)
        {
            var ids = "";
            var isPreview = true;
            try
            {

                if ("Batch".Equals(obj))
                {
                    var filter = new Dictionary<string, object>
                    {
                        { "HospitalCode", HIS.his.HospitalCode },
                        { "KeshiId", KeShiId.ToString() },
                        { "IsEmptyBed", IsShareBedEnable ? "1" : "0" },
                    };
                    var patients = await RuChuZhuanKeApi.ListOnBedPatient(filter);
                    if (patients != null)
                    {
                        var patients2 = patients.FindAll(item => item.Days != null);
                        if (patients2 != null)
                        {
                            var fgm = new SelectPatientListFgm();
                            fgm.Model.IsPreview = isPreview;
                            fgm.Model.DataList = new ObservableCollection<BedPatientModel>(patients2);
                            var dialog = new BingLiSystemSettings.FragmentDialog(fgm);
                            // A cancelled dialog leaves ids empty, so nothing is printed. A
                            // confirmed dialog with nothing selected returns at once.
                            if (dialog.ShowDialog().GetValueOrDefault(false))
                            {
                                if (fgm.Model.SelectedItems.Count > 0)
                                {
                                    isPreview = fgm.Model.IsPreview;
                                    fgm.Model.SelectedItems.ForEach(item => ids += item.RegisterId + ",");
                                    // Removes the trailing comma, so "A1,B2," becomes "A1,B2".
                                    ids = ids.Substring(0, ids.Length - 1);
                                }
                                else
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (Bed == null)
                    {
                        ShowErrorMsg("请先选择一个病人", IconType.Warning);
                        return;
                    }

                    if (Bed.Status != 1)
                    {
                        ShowErrorMsg("请先选择一个病人", IconType.Warning);
                        return;
                    }

                    ids = Bed.RegisterId;
                }


                // An empty ids string means no patient was chosen, for example because the list
                // was null or the dialog was cancelled.
                if (!"".Equals(ids))
                {
                    var args = new Dictionary<string, object>();
                    args["register_ids"] = ids;
                    // Single-bed printing keeps isPreview at true; batch printing uses the choice
                    // made in the dialog.
                    await ReportHelper.PrintAsync(HisModule.HisReport(ModuleId, "PrintPatientLogo", ""), args, isPreview);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("打印错误：" + ex.Message, IconType.Warning);
            }
        }
    }
}

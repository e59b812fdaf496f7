/*
 * Carries out the apply view model's user actions: printing the report or the apply form,
 * importing a patient's HIS applications, amending or deleting, saving a new apply and refreshing
 * the detail tabs when the selected row changes. The actions share ApplyBillModel.ApplyInfo, whose
 * State gates printing, and PatientModel.PatientItem and PatientDatas, which saving updates and
 * selection reads. HisApply runs AddApplyAction and then SaveApplyInfo(false) for each record it
 * finds.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.YiBao.Util;
using RenneZa.Lis.Models.Db;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.Business.ViewModel {
    /// <summary>
    /// 申请
    /// </summary>
    partial class ApplyModel: ListViewModel<ExpandoObject> {
        /// <summary>
        /// 处理打印报告单事件
        /// </summary>
         public async Task PrintReport() {
            // Any exception is swallowed, so a failed print shows no message. State below 5 means
            // the apply has not passed audit.
            try {
                if(ApplyBillModel.ApplyInfo.State < 5) {
                    WdWinUtils.Alert("尚未通过审核,无法打印报告单", "错误");
                    return;
                }
                var reportId = FindReportId();
                var info = ApplyBillModel.ApplyInfo;
                // The examine and audit doctors' name and image paths go into the report as the
                // ActiveDoc and AuditDoc parameters.
                var activeuser = await HisUtils.GetUserNameIamgePath(info.ExamineDocId, false);
                var audituser = await HisUtils.GetUserNameIamgePath(info.AuditDocId, false);
                var para = new Dictionary<string, object> {
                    {"ApplyId", info.Id},
                    {"ActiveDoc", activeuser},
                    {"AuditDoc", audituser }
                };
                var images = new Dictionary<string, object>();
                // The image table is passed only when it has rows.
                var tb = DownLoadImage(ApplyProjectModel.ApplyTordaVioatas.ToList());
                if(tb.Rows.Count > 0) {
                    images.Add("Images", tb);
                } else if(reportId.ToUpper().Contains("CUSTOM")){
                    WdWinUtils.Alert("打印结果不含图片,无法打印", "错误");
                    return;
                }
                await ReportHelper.PrintAsync(reportId, para, false, reportcode => { 
                }, null, images);
            }catch(Exception) { }
        }

        /// <summary>
        /// 添加
        /// </summary>
        public async void HisApply() {
            try {
                // The patient comes from the electronic certificate, and applications are looked
                // up by ID number only, with an empty first argument.
                var patient = YBCommUtil.EleCertificateFindPatient();
                var result = await LisApiUtils.QueryApplyInfo("", patient.IDNo);
                // Both a null and an empty result end here with an alert.
                if((result?.Count ?? 0) == 0) {
                    WdWinUtils.Alert($"未找到{patient.Name}的住院病人，请检查病人状态", "错误");
                    return;
                }
                var successCount = 0;
                foreach(var item in result) {
                    // Each record has its own try, so a failure is written to the console and the
                    // loop goes on. successCount counts only saves that return true; for example,
                    // 3 found and 2 saved reports 3 and 2.
                    try {
                        await AddApplyAction(item);
                        if(await SaveApplyInfo(false)) {
                            successCount++;
                        }
                    } catch(Exception ex) {
                        Console.WriteLine(ex.Message);
                    }
                    
                }
                WdWinUtils.Alert($"共查找到{result.Count}条记录,已自动保存{successCount}条申请记录", "错误");
            } catch(Exception ex) {
                WdWinUtils.Alert(ex.Message, "错误");
            }
        }

        /// <summary>
        /// 修改申请信息
        /// </summary>
        /// <param name="obj"></param>
        public async void AmendApplyInfo(object obj) {
            // obj is matched by its string form. Amend and delete both pass true to SaveApplyInfo,
            // and only a delete reloads the apply values with null.
            var isAmend = StateUtils.HasAmend.Equals(obj.ToString());
            var delete = StateUtils.HasDelete.Equals(obj.ToString());
            await SaveApplyInfo(isAmend || delete);
            if(delete) { ApplyProjectModel.ReloadApplyValue(null); }
        }


        /// <summary>
        /// 打印申请单
        /// </summary>
        public async Task PrintApply() {
            // Only State exactly 5 moves the apply to printed. Below 5 only a message is sent, and
            // above 5 nothing happens.
            if(ApplyBillModel.ApplyInfo.State == 5) {
                await ChangeApplyState(StateUtils.HasPrinted);
            } else if(ApplyBillModel.ApplyInfo.State < 5) {
                Messager?.Send("未审核的申请单，打印预览不会直接以到打印机!");
            }
        }

        /// <summary>
        /// 添加
        /// </summary>
        public async Task<bool> AddApplyAction(bool isAuthor) {
            var success = false;
            try {
                Loading?.Show();
                // The current item and its index are read before saving, because the save returns
                // the patient entry that takes its place.
                var oldpatient = PatientModel.PatientItem;
                var index = PatientModel.PatientDatas.IndexOf(oldpatient);
                var patient = await ApplyBillModel.SaveApplyInfo(isAuthor);
                if(patient == null) {
                    WdWinUtils.Alert(ApplyBillModel.ApplyInfo.ErrorMessage, "错误");
                    return false;
                } else {
                    success = true;
                    // A new entry is appended unless the old item is a result-registration entry.
                    // In that case the old item's flag is cleared and the entry replaces it at the
                    // same index.
                    if(!(oldpatient?.IsResultRegist??false)) PatientModel.PatientDatas.Add(patient);
                    else {
                        oldpatient.IsResultRegist = false;
                        PatientModel.PatientDatas[index] = patient;
                    }
                    PatientModel.PatientItem = patient;
                    // Add mode is cleared on this model and all three sub-models together.
                    IsAddApply = false;
                    ApplyProjectModel.IsAddApply = false;
                    NeedApplyModel.IsAddApply = false;
                    PatientModel.IsAddApply = false;
                    if(isAuthor) { await ChangeApplyInfo(1); }
                }
            } catch(Exception ex) {
                WdWinUtils.Alert(ex.Message, "错误");
            } finally { Loading?.Hide(); }
            return success;
        }

        /// <summary>
        /// 单击表格标签选项
        /// </summary>
        public async void SelectedIndexChange() {
            // The early return on a null selection still passes through finally, so Loading is
            // hidden.
            Loading?.Show();
            try {
                var patientitem = PatientModel?.PatientItem;
                if(patientitem == null) { return; }
                // Result-registration items skip compare and record loading but still reach
                // LoadEquipDatas.
                if(!patientitem.IsResultRegist ) {
                    ResultCompareModel.ApplyId = patientitem.ApplyInfo.Id;
                    OptRecordModel.ApplyId = patientitem.ApplyInfo.Id;
                    // Compare data loads only on tab index 2 and is cached on the patient item, so
                    // later selections reuse it.
                    if(TableSelectedIndex == 2) {
                        try {
                            if(patientitem.ResultCompares != null) {
                                ResultCompareModel.ResultCompareDatas = patientitem.ResultCompares;
                            } else {
                                await ResultCompareModel.LoadResultCompareDatas();
                                patientitem.ResultCompares = ResultCompareModel.ResultCompareDatas;
                            }
                        } catch(Exception ex) {
                            // A load failure leaves an empty list, so the view shows nothing
                            // rather than stale data.
                            ResultCompareModel.ResultCompareDatas = new List<DbResultCompare>();
                        }
                    }
                    // Operation records load for every tab and are cached on the item the same
                    // way.
                    try {
                        if(patientitem.Records != null) {
                            OptRecordModel.OptRecords = patientitem.Records;
                        } else {
                            await OptRecordModel.LoadOptRecordDatas();
                            patientitem.Records = OptRecordModel.OptRecords;
                        }
                    } catch(Exception ex) {
                        OptRecordModel.OptRecords = new List<FlowRecord>();
                    }
                }
                LoadEquipDatas();
            }catch(Exception ex) { } finally { Loading?.Hide(); }
        }
    }
}

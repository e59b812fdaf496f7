/*
 * Adds asynchronous actions to the apply view model: loading instrument results for the selected
 * patient, printing the lab report and the apply bill, and automatically pairing unassigned HIS
 * applications with list entries that have no report id. Each action is async void, so callers
 * cannot await it or see its exceptions; each one handles failure itself and shows or hides the
 * shared Loading indicator. The actions share PatientModel, NeedApplyModel, ApplyBillModel,
 * ApplyProjectModel and EquipResultModel, so setting a selected item in one model is what prepares
 * the data that the next call reads.
 */
namespace RenneZa.Lis.Business.ViewModel
{
    using System;
    using System.Windows.Controls;
    using System.Data;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Dynamic;
    using RenneZa.Common.Fragments;
    using RenneZa.Common.Interfaces;
    using RenneZa.Common.Util;
    using RenneZa.Lis.Valid;
    using RenneZa.His.Common;
    using RenneZa.His.Common.Helper;
    using RenneZa.Lis.Third;
    using Newtonsoft.Json.Converters;
    using Newtonsoft.Json;
    using RenneZa.Common;
    using System.Diagnostics;
    
    internal partial class ApplyModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Fills EquipResultModel for the selected patient and caches the loaded list on the
        /// patient, so selecting the same patient again skips the load.
        /// </summary>
        private async void LoadEquipResult()
        {
            try
            {
                // If no patient is selected, the next line throws and the catch leaves
                // EquipResultModel with an empty list.
                ApplyPatientInfo patientItem = PatientModel?.PatientItem;
                EquipResultModel.ApplyId = patientItem.ApplyInfo.Id;
                if (patientItem.EquipDatas != null)
                {
                    EquipResultModel.EquipmentDatas = patientItem.EquipDatas;
                }
                else
                {
                    // Only result-registered bills are looked up by instrument, apply date and
                    // machine number; otherwise empty keys are passed.
                    if (patientItem.IsResultRegist)
                    {
                        ApplyBill applyInfo = patientItem.ApplyInfo;
                        await EquipResultModel.LoadEquipDatas(applyInfo.HospitalEquipId, applyInfo.ApplyDate, applyInfo.MachineNumber);
                    }
                    else
                    {
                        await EquipResultModel.LoadEquipDatas("", "", "");
                    }
                    patientItem.EquipDatas = EquipResultModel.EquipmentDatas;
                }
            }
            catch (Exception)
            {
                EquipResultModel.EquipmentDatas = new List<HospitalEquipResult>();
            }
        }

        /// <summary>
        /// Fills the report template with the bill id, the signature image paths of the examining
        /// and auditing doctors, and any register images. isHide controls whether the loading
        /// indicator is closed afterwards, so a caller can keep it open.
        /// </summary>
        private async void PrintReport(bool isHide)
        {
            try
            {
                try
                {
                    Loading?.Show(null);
                    await Task.Delay(1000);
                    ApplyBill applyInfo = ApplyBillModel.ApplyInfo;
                    string examineImage = await HisUtils.GetUserNameIamgePath(applyInfo.ExamineDocId, true);
                    string result = await HisUtils.GetUserNameIamgePath(applyInfo.AuditDocId, true);
                    var dictionary = new Dictionary<string, object>
                    {
                        {
                            "report_id",
                            applyInfo.Id
                        },
                        {
                            "audit_img",
                            result
                        },
                        {
                            "examine_img",
                            examineImage
                        }
                    };
                    string reportId = FindReportId();
                    Reporter.SetTemplateId(reportId);
                    // When DownLoadImage returns rows they are bound as the "register_image"
                    // table; otherwise no table name or data is passed.
                    DataTable dataTable = DownLoadImage(ApplyProjectModel.ApplyTordaVioatas.ToList());
                    if (dataTable.Rows.Count > 0)
                    {
                        await Reporter.FillDataByTemplate(dictionary, "register_image", dataTable);
                    }
                    else
                    {
                        await Reporter.FillDataByTemplate(dictionary, "", null);
                    }
                }
                catch (Exception ex)
                {
                    // Errors are only written to the console, so the user gets no message when
                    // filling the report fails.
                    Console.WriteLine(ex.StackTrace);
                }
            }
            finally
            {
                if (isHide)
                {
                    Loading?.Hide();
                }
            }
        }

        /// <summary>
        /// Fire-and-forget wrapper; any exception from CallJqJyHr escapes this async void method
        /// unobserved by its caller.
        /// </summary>
        private async void CallJqJyHrAction()
        {
            await CallJqJyHr();
        }

        /// <summary>
        /// Checks a chain of preconditions, then pairs list entries that have no report id with HIS
        /// applications whose patient is not already in the list, saving each pair in turn. The
        /// checks require today's date on both lists, empty filter keys, a chosen instrument and
        /// apply state 1. The first check that fails shows a warning and returns.
        /// </summary>
        private async void AutoApplyAction()
        {
            try
            {
                Loading?.Show(null);
                DateTime filterApplyDate = PatientModel.FilterApplyDate;
                if (filterApplyDate.Date != DateTime.Today)
                {
                    Messager?.Warning("只能操作当日申请");
                    return;
                }
                if (!string.IsNullOrWhiteSpace(PatientModel.FilterKey))
                {
                    Messager?.Warning("请清空申请单筛选条件");
                    return;
                }
                if (string.IsNullOrWhiteSpace(PatientModel.HospitalEquipId))
                {
                    Messager?.Warning("请选择申请单仪器");
                    return;
                }
                if (PatientModel.FilterApplyState != 1)
                {
                    Messager?.Warning("只能操作未审核申请单");
                    return;
                }
                if (!NeedApplyModel.IsCurrentDay)
                {
                    Messager?.Warning("暂不支持自动申请历史申请单");
                    return;
                }
                if (!string.IsNullOrWhiteSpace(NeedApplyModel.FilterKey))
                {
                    Messager?.Warning("请清空未申请单筛选条件");
                    return;
                }
                // Both lists are reloaded so the pairing below sees current data and not stale
                // rows.
                await PatientModel.LoadPatintApplyDatas("", "");
                await NeedApplyModel.LoadApplyDatas(null);
                ObservableCollection<ApplyPatientInfo> patientDatas = PatientModel.PatientDatas;
                List<ApplyPatientInfo> emptyPatients = patientDatas.Where((ApplyPatientInfo item) => string.IsNullOrWhiteSpace(item.ReportId)).ToList();
                if (emptyPatients.Count == 0)
                {
                    Messager?.Warning("判断申请单都已自动申请");
                    return;
                }
                ObservableCollection<HisApplyInfo> needApplyDatas = NeedApplyModel.NeedApplyDatas;
                // A pending application's nullable PatientId never equals a patient's Guid when it
                // is null, so such applications always count as unassigned.
                List<HisApplyInfo> pendingApplies = needApplyDatas.Where((HisApplyInfo item) => !PatientModel.PatientDatas.Any(delegate (ApplyPatientInfo p)
                {
                    Guid patientId = p.PatientId;
                    Guid? patientId2 = item.PatientId;
                    return patientId == patientId2;
                })).ToList();
                if (pendingApplies.Count == 0)
                {
                    Messager?.Warning("未申请单都已在列表申请");
                    return;
                }
                // Pairs are matched by position. For example, with 3 empty entries and 5 pending
                // applications, only the first 3 applications are used.
                int count = Math.Min(emptyPatients.Count, pendingApplies.Count);
                int successCount = 0;
                List<HisApplyInfo> appliedItems = new List<HisApplyInfo>();
                IsBatchOpt = true;
                for (int i = 0; i < count; i++)
                {
                    Loading?.Show(null);
                    ApplyPatientInfo patient = emptyPatients[i];
                    HisApplyInfo needApply = pendingApplies[i];
                    // The selected patient and need-apply item are set before AddApplyAction and
                    // SaveApplyInfo, which work on the current selection; the short delay lets the
                    // first selection settle before the second is made.
                    PatientModel.PatientItem = patient;
                    await Task.Delay(200);
                    NeedApplyModel.NeedApplyItem = needApply;
                    await AddApplyAction(needApply);
                    ApplyPatientInfo applyPatientInfo = await ApplyBillModel.SaveApplyInfo(true);
                    // A failed save is reported and skipped; it does not count as a success and
                    // its application stays pending.
                    if (applyPatientInfo == null)
                    {
                        Messager?.Warning("提交申请信息失败:" + needApply.Name + "未返回数据");
                        continue;
                    }
                    // If the patient entry is no longer in the list, the saved result is not put
                    // back and is not counted.
                    int index = PatientModel.PatientDatas.IndexOf(patient);
                    if (index < 0)
                    {
                        continue;
                    }
                    // The saved record replaces the old entry in place and becomes the selection,
                    // so the project values and ChangeApplyInfo(1) apply to it.
                    PatientModel.PatientDatas[index] = applyPatientInfo;
                    PatientModel.PatientItem = applyPatientInfo;
                    ApplyProjectModel.ReloadApplyValue(null);
                    await ChangeApplyInfo(1);
                    await Task.Delay(200);
                    appliedItems.Add(needApply);
                    successCount++;
                }
                IsBatchOpt = false;
                // Pending applications are removed only after the loop, and only those whose pair
                // was saved and placed back in the list.
                foreach (HisApplyInfo appliedItem in appliedItems)
                {
                    NeedApplyModel.NeedApplyDatas.Remove(appliedItem);
                }
                Messager?.Success($"自动申请成功{successCount}条");
            }
            catch (Exception ex)
            {
                Messager?.Warning("自动申请异常：" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Builds the apply bill print data and sends it to the printer; any error is swallowed and
        /// only the loading indicator is closed.
        /// </summary>
        private async void PrintApplyBill()
        {
            try
            {
                try
                {
                    Loading?.Show(null);
                    // The flag is true only when a system parameter with code "1" exists and its
                    // value is "1"; it chooses between two report template names.
                    bool flag = "1".Equals(SysParams?.FirstOrDefault((DictSysParam item) => item.Code == "1")?.Value);
                    string reportId = HisModule.HisReport(MODULE_ID, "SilverLis_ApplyTek" + (flag ? "66c7b7a5-a465-456d-a479-bce532199d7c" : ""), "");
                    PatientInfo patient = ApplyBillModel.Patient;
                    ApplyBill applyInfo = ApplyBillModel.ApplyInfo;
                    int sex = patient.Sex;
                    string ageUnit = applyInfo.AgeUnit;
                    var printDatum = new Dictionary<string, object>
                    {
                        {
                            "person_name",
                            patient.PatientName
                        },
                        {
                            "sex",
                            (sex == 1) ? "男" : ((sex == 2) ? "女" : "")
                        },
                        {
                            "report_id",
                            applyInfo.Id
                        },
                        {
                            "age",
                            applyInfo.Age.ToString() + ((ageUnit == "1") ? "岁" : ((ageUnit == "月") ? "月" : ""))
                        },
                        {
                            "test_time",
                            applyInfo.ApplyTime.ToString(DateTimeUtil.DateFormatLong)
                        }
                    };
                    await ReportHelper.PrintAsync(reportId, printDatum, false, PrintCompleted, null, null, 1);
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}

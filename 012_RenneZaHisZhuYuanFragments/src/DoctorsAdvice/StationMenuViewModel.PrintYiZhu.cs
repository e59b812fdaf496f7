/*
 * Menu command handlers for a patient station: printing orders (医嘱), opening order entry,
 * execution, nursing evaluation and skin-test screens, batch temperature and fee entry, and
 * opening case documents. Most handlers first check the shared state (PatientInfo, YiZhuDatas,
 * YiZhuRowData and the IsSelected flags in PatientList), then build a fragment and push it onto
 * Fragment's or Fragment.ParentFragment's stack. Printing goes through YzPrint, which forwards to
 * a YzPrintUtil built from the same shared state. SelectedPatients is the common guard: it alerts
 * the user itself and returns null, so callers only need to return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.His.ZhuYuan.Common.Utils;
using RenneZa.His.ZhuYuan.Fragments.Cost;
using RenneZa.His.ZhuYuan.Fragments.Fare;
using RenneZa.Common.Constant;
using System.Dynamic;
using System.Windows.Controls;
using RenneZa.Emr.Main.Fragments;
using System.Windows.Documents;
using RenneZa.Service;
using RenneZa.Service.Client;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Fragments.TryScreen;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class StationMenuViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 打印医嘱
        /// </summary>
        /// <param name="obj"></param>
        private void PrintYiZhu(object obj)
        {
            try
            {
                // Closes the bill menu that OpenBillMenu opened, so it does not stay open behind
                // the print flow.
                if (IsOpenBillMenu)
                {
                    IsOpenBillMenu = false;
                }
                if (PatientInfo == null)
                {
                    WdWinUtils.Alert("未选择分诊病人", "温馨提示");
                    return;
                }
                // YzPrintUtil is built from both the order list and the current row, so both must
                // be present before any print type is handled.
                if ((YiZhuDatas?.Count ?? 0) == 0 || YiZhuRowData == null)
                {
                    WdWinUtils.Alert("未选择医嘱", "温馨提示");
                    return;
                }
                // The command parameter is a numeric print code; a null or non-numeric parameter
                // prints nothing, though the finally block still hides Loading.
                if (obj != null && int.TryParse(obj.ToString(), out int printType))
                {
                    YzPrintUtil printUtil = new YzPrintUtil(PatientInfo, YiZhuDatas, YiZhuRowData)
                    {
                        PatientList = PatientList,
                        Fragment = Fragment
                    };
                    // SelectedPatients has already shown its own alert when no patient row is
                    // selected.
                    var patients = SelectedPatients();
                    if (patients == null)
                    {
                        return;
                    }
                    // Codes 101 and 102 are reduced by 100 (101 becomes 1) and also need a
                    // dispensing department taken from order rows whose KuFang is "F".
                    if (printType == 101 || printType == 102)
                    {
                        printType = printType - 100;
                        // Distinct ReceiveDeptId values. An id with no matching row in the cached
                        // Department table is dropped below, so depts can end up empty even when
                        // deptIds is not.
                        List<long> deptIds = YiZhuDatas.FindAll(o => o.KuFang == "F").Select(n => n.ReceiveDeptId).Distinct().ToList();
                        if (deptIds?.Count > 0)
                        {
                            List<dynamic> depts = new List<dynamic>();
                            List<dynamic> allDept = HisLocalCacheUtil.LoadTableAllData(HisLocalCacheUtil.Department);
                            foreach (var id in deptIds)
                            {
                                var row = allDept.FirstOrDefault(o => o.Id == id);
                                if (row != null)
                                {
                                    dynamic dept = new ExpandoObject();
                                    dept.Id = id;
                                    dept.Name = row.Name;
                                    depts.Add(dept);
                                }
                            }
                            // With several departments the user picks one in a combo box, and
                            // printing happens in the submit callback rather than here; a null
                            // selection prints nothing.
                            if (depts.Count > 1)
                            {
                                string title = "医嘱需要开药的执行科室";
                                string ctrlKey = "医嘱执行科室";
                                ComboBoxPanelFragment comboBoxFragment = new ComboBoxPanelFragment(title, ctrlKey)
                                {
                                    DisplayPath = "Name",
                                    Items = depts,
                                    SelectedItem = depts[0],
                                    IsSubmitFocus = true,
                                    ActionSubmited = arg =>
                                    {
                                        if (arg != null)
                                        {
                                            // Captures printType after the subtraction, so the
                                            // callback prints with 1 or 2, not 101 or 102.
                                            int key = printType;
                                            long deptId = ((dynamic)arg).Id;
                                            string deptName = ((dynamic)arg).Name;
                                            YzPrint(key, printUtil, patients, deptId, deptName);
                                        }
                                    }
                                };
                                Fragment.FragmentStackPush(new FragmentHolder(comboBoxFragment, false));
                            }
                            else if (depts.Count == 1)
                            {
                                // A single matching department is used directly without asking the
                                // user.
                                var dept = depts[0];
                                YzPrint(printType, printUtil, patients, dept.Id, dept.Name);
                            }
                            else
                            {
                                // Reached when none of the order departments was found in the
                                // department cache.
                                WdWinUtils.Alert(Messager, "没有发药药房", IconType.Error, "温馨提示");
                            }
                        }
                        else
                        {
                            WdWinUtils.Alert(Messager, "没有发药药房", IconType.Error, "温馨提示");
                        }
                    }
                    else if (printType == 103 || printType == 108)
                    {
                        // 103 becomes 3 and 108 becomes 8. These print without a patient list or
                        // department, but with fixed filters Status "1" and CheckStatus "1". A
                        // patient row must still have been selected, because of the check above.
                        printType = printType - 100;
                        YzPrint(printType, printUtil, null, 0, "", new Dictionary<string, object>
                        {
                            {"Status" , "1"},
                            {"CheckStatus" , "1"}
                        });
                    }
                    else
                    {
                        // Any other code is passed through unchanged with the selected patients,
                        // department 0 and an empty department name.
                        YzPrint(printType, printUtil, patients);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown as a warning and not rethrown.
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 打印医嘱 
        /// </summary>
        /// <param name="printType"></param>
        /// <param name="printUtil"></param>
        /// <param name="patients"></param>
        private static void YzPrint(int printType, YzPrintUtil printUtil, List<ZhuYuanRegisterInfo> patients, long deptId = 0, string deptName = "", Dictionary<string, object> pa = null)
        {
            // Thin wrapper over PrintYiZhu. The third argument is always null, and pa carries the
            // optional extra filters set by the 103/108 branch.
            printUtil.PrintYiZhu(printType, patients, null, deptId, deptName, pa);
        }

        /// <summary>
        /// 护士开立医嘱
        /// </summary>
        /// <param name="obj"></param>
        private async void NurseEditYz(object obj)
        {
            // The order-entry screen is opened under the patient's ZyDoctorId; a blank id stops
            // here with ErrorMsg.E003 formatted with "医师".
            string execDocId = PatientInfo.ZyDoctorId;
            if (string.IsNullOrWhiteSpace(execDocId))
            {
                WdWinUtils.Alert(string.Format(ErrorMsg.E003, "医师"), "温馨提示");
                return;
            }
            // Initialised before the fragment is created, because the close callback below reads
            // YiJiCommon.Instance.PatientType.Value.
            YiJiCommon.Instance.Init();
            MedicalAdviceDoctorFragment fragment = new MedicalAdviceDoctorFragment(PatientInfo, 1)
            {
                PatientInfo = PatientInfo,
                DoctorId = execDocId,
            };
            // On close, the nurse confirmation is started without being awaited, so ActionSubmited
            // is raised with the patient and type without waiting for it to finish.
            fragment.CloseCallback = (gunRegisterId, patientType, containStop) =>
            {
                NurseAuthorYiZhu();
                ActionSubmited?.Invoke(new SelectedPatientEventArgs
                {
                    PatientInfo = PatientInfo,
                    PatientType = YiJiCommon.Instance.PatientType.Value,
                });
            };
            Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragment, false));
        }


        /// <summary>
        /// 护士医嘱确认
        /// </summary>
        /// <param name="nurseId"></param>
        /// <param name="nurseName"></param>
        /// <returns></returns>
        private async Task NurseAuthorYiZhu(string nurseId = "", string nurseName = "")
        {
            // Does nothing unless system parameter SYS_PA_100254 is set to "是" for this module.
            if (!HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100254, "是", "否", false))
            {
                return;
            }
            // Loads the patient's order records by RegisterId and keeps only rows with Status 4; a
            // null result or no such rows ends the method.
            List<PatientYiZhuRec> data = (await RenneZa.His.Common.Util.ZhuYuanUtils.LoadPatientYiZhuRecs(null, PatientInfo.RegisterId, 2, false))?.FindAll(o => o.Status == 4);
            if (data?.Count > 0)
            {
                // When either nurse value is blank, both are replaced by the current user's id and
                // name, so a half-filled pair is never sent.
                if (string.IsNullOrWhiteSpace(nurseId) || string.IsNullOrWhiteSpace(nurseName))
                {
                    UserCommon.Instance.Load();
                    nurseId = UserCommon.Instance.UserId.ToString();
                    nurseName = UserCommon.Instance.Name;
                }
                // The operation log built from these rows is submitted as a NurseCheck operation
                // under the patient's RegisterId and the nurse identity.
                List<long> recId = data.Select(n => n.YzNo).ToList();
                await RenneZa.His.Common.Util.ZhuYuanUtils.OperationYiZhu(RenneZa.His.Common.Util.ZhuYuanUtils.YzSelectedOptLog(data.FindAll(o => recId.Contains(o.YzNo)), true), YiZhuOptType.NurseCheck, PatientInfo.RegisterId, nurseId, nurseName);
            }
        }

        private void OpenExecuteMenu(object obj)
        {
            // Opens the execution screen on the whole current order list. The success callback is
            // empty, and this is pushed with true, unlike the other fragments here.
            YiZhuExecuteFragment fragment = new YiZhuExecuteFragment(this.PatientInfo, YiZhuDatas);
            fragment.Model.Title = "医嘱执行";
            fragment.Model.OnExecuteYzSuccess = result => { };
            Fragment.FragmentStackPush(new FragmentHolder(fragment, true));
        }


        private void OpenBillMenu(object obj)
        {
            // Only sets the flag; PrintYiZhu clears it again.
            IsOpenBillMenu = true;
        }
        /// <summary>
        /// 医嘱护理评估
        /// </summary>
        /// <param name="obj"></param>
        private void NurseValuation(object obj)
        {
            // Stops silently when IsOutHospital() returns false.
            if (!IsOutHospital())
            {
                return;
            }
            PatientYiZhuRec yiZhuRowData = this.YiZhuRowData;
            if (yiZhuRowData == null)
            {
                Messager.Info("未选择医嘱");
                return;
            }
            try
            {
                // Status 6 or 3 opens the evaluation read-only, and 1 or 2 opens it editable; any
                // other status is refused with an error message.
                bool readMode = false;
                if (yiZhuRowData.Status == 6 || yiZhuRowData.Status == 3)
                {
                    readMode = true;
                }
                else
                {
                    if (yiZhuRowData.Status != 1 && yiZhuRowData.Status != 2)
                    {
                        Messager.Send("医嘱状态不可以做护理评估！", IconType.Error);
                        return;
                    }
                }
                NurseValuationFragment fragment = new NurseValuationFragment(this.PatientInfo, YiZhuRowData, readMode)
                {
                    ActionFragmentClosed = () =>
                    {

                    },
                };
                Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragment, false));
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// 医嘱皮试
        /// </summary>
        /// <param name="obj"></param>
        private async void YzPiShi(object obj)
        {
            // Exactly one selected order is required; zero or several selected rows give the same
            // alert.
            List<PatientYiZhuRec> data = RenneZa.His.Common.Util.ZhuYuanUtils.SelectedYzDatas(YiZhuDatas);
            if (data?.Count != 1)
            {
                WdWinUtils.Alert("请选择一条医嘱");
                return;
            }
            // Works on a PatientYiZhuRec produced by Trans from the selected row; orders with
            // Status above 4 are refused.
            PatientYiZhuRec newRow = data[0].Trans<PatientYiZhuRec>();
            if (newRow.Status > 4)
            {
                WdWinUtils.Alert(Messager, "护士已发送，不可皮试", IconType.Error);
                return;
            }
            List<RenneZa.His.ZhuYuan.Fragments.TryScreen.YizhuModel> yizhuList = new List<YizhuModel>();
            yizhuList.Add(new YizhuModel
            {
                Yz = newRow.YzNo,
                YzText = newRow.YzThing,
                YzYlbz = newRow.YzYlbz,
                ZyId = newRow.RegisterId,
                Status = newRow.Status
            });
            // Sends a one-item list to /ZyTryScreen/SyncYizhu with isSync true. Only Success ==
            // true counts as success, so false or null both report failure.
            ZyTrScrSyncYizhuReuslt updateYzResult = (await Renneza.Service.Client.ServiceRequestV2.Post("/ZyTryScreen/SyncYizhu").Add("yizhuList", yizhuList).Add("zyId", newRow.RegisterId).Add("isSync", true).RequestAsync()).One<ZyTrScrSyncYizhuReuslt>();
            if (updateYzResult.Success != true)
            {
                WdWinUtils.Alert("皮试失败！");
            }
            else
            {
                WdWinUtils.Alert(Messager, "皮试成功！", IconType.Info);
                // Reloads the patient's orders only after a successful sync.
                ReloadPatientYzInfo();
            }
        }

        /// <summary>
        /// 医嘱批量执行
        /// </summary>
        /// <param name="obj"></param>
        private void YzBatchExecute(object obj)
        {
            // Opens batch execution with no patient or order passed in.
            YiZhuExecutesFragment fragment = new YiZhuExecutesFragment();
            Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragment, false));
        }

        /// <summary>
        /// 批量体温
        /// </summary>
        /// <param name="obj"></param>
        private async void BatchBodyHeat(object obj)
        {
            // One request fetches today's "Ty" signs for all selected patients, with their
            // RegisterIds joined by commas.
            List<ZhuYuanRegisterInfo> patients = SelectedPatients();
            if (patients == null)
            {
                return;
            }
            var pIds = patients.Select(o => o.RegisterId).ToList();
            string date = DateTime.Now.ToString("yyyy-MM-dd");
            var dic = new Dictionary<string, string>
            {
                {ServiceParamName.PatientIds, string.Join(",", pIds)},
                {ServiceParamName.TargetDate, date},
                {ServiceParamName.SignsType, "Ty"},
            };
            List<YiZhuSignsInfo> datas = (await Renneza.Service.Client.ServiceRequestV2.Post("/ZyNursing/PatientSignsData").AddDataValues(dic).RequestAsync()).List<YiZhuSignsInfo>();
            foreach (var item in patients)
            {
                // The lookup time is now plus one minute, as HH:mm, taken again for each patient.
                // For example, at 08:29 only a record dated today at "08:30" for that patient
                // matches. With no match, BodyTemperature is set to null.
                var time = DateTime.Now.AddMinutes(1).ToString("HH:mm");
                var tys = datas.FirstOrDefault(o => o.RecDate == date && o.RecTime == time && o.PatientId == item.RegisterId);
                item.BodyTemperature = tys?.SignsValue; //体温
            }
            // The save screen receives the patients with their temperatures already filled in.
            SavePatientBodyHeatFragment fragment = new SavePatientBodyHeatFragment(patients);
            Fragment.FragmentStackPush(new FragmentHolder(fragment, false));
        }


        /// <summary>
        /// 护理记录
        /// </summary>
        /// <param name="obj"></param>
        private async void NursingRecords(object obj)
        {
        }

        /// <summary>
        /// 批量增加费用
        /// </summary>
        /// <param name="obj"></param>
        private void BatchAddFare(object obj)
        {
            List<ZhuYuanRegisterInfo> patients = SelectedPatients();
            if (patients == null)
            {
                return;
            }
            // The Model = { Title = ... } initializer sets Title on the fragment's existing Model
            // rather than assigning a new one.
            YiZhuAddFareFragment fragment = new YiZhuAddFareFragment(patients, StationType)
            {
                Model = { Title = "批量增加费用" },
            };
            Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragment, false));
        }

        /// <summary>
        /// 获取主界面所选择的行
        /// </summary>
        /// <returns></returns>
        private List<ZhuYuanRegisterInfo> SelectedPatients()
        {
            // A row counts as selected only when IsSelected is true. An empty selection shows an
            // alert and returns null rather than an empty list.
            List<ZhuYuanRegisterInfo> patients = PatientList.FindAll(o => o.IsSelected == true);
            if (patients == null || patients.Count == 0)
            {
                WdWinUtils.Alert("请选择一条病人信息。", "温馨提示");
                return null;
            }
            return patients;
        }

        private void BatchDayFare(object obj)
        {
            List<ZhuYuanRegisterInfo> patients = SelectedPatients();
            if (patients == null)
            {
                return;
            }
            // Two-step flow: the day-cost screen is shown first, and its submit opens the fee
            // screen for the patients that were selected at the start.
            PatientDayCostFgm fgm = new PatientDayCostFgm();
            fgm.ActionSubmited += (dic) =>
            {
                // The submitted object is cast to PatientDayCostFgmVM. Copies becomes ExecTimes
                // through Convert.ToInt32, which throws for non-numeric text, and PrintDate is
                // passed as text in QunumName.
                YiZhuAddFareFragment yiZhuAddFareFragment = new YiZhuAddFareFragment(patients, StationType)
                {
                    Model = { Title = "开立子女费" },
                    ExecTimes = Convert.ToInt32(((PatientDayCostFgmVM)dic).Copies),
                    QunumName = ((PatientDayCostFgmVM)dic).PrintDate.ToString()
                };
                Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(yiZhuAddFareFragment, false));
            };
            Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fgm, false));
        }

        private void OpenPatientCaseDoc(object obj)
        {
            // Without a current patient nothing opens and no message is shown.
            if (PatientInfo == null)
            {
                return;
            }
            // 点击【病历】【病程】【本科病史】弹是到病历界面
            try
            {
                // "病历" opens the history manager in a tab named after the patient. "本科病史" falls
                // through both branches and opens nothing. Every other value opens the
                // case-document manager.
                if ("病历".Equals(obj.ToString()))
                {
                    PatientHistoryMgrFragment fm = new PatientHistoryMgrFragment(PatientInfo.Name, PatientInfo.RegisterId, PatientInfo.IdNo);
                    string tabName = PatientInfo.Name + "病历";
                    Fragment.ParentFragment.FragmentPushTab(fm, tabName);
                }
                else if (!"本科病史".Equals(obj.ToString()))
                {
                    //病程
                    BingLiMgrFragment fm = new BingLiMgrFragment(false);
                    string tabName = PatientInfo.Name + "病例文书";
                    Fragment.ParentFragment.FragmentPushTab(fm, tabName);
                    // Documents are loaded for the patient only after the tab has been pushed.
                    fm.ViewModel.OpenPatientCaseDoc(PatientInfo.RegisterId);
                }
            }
            catch (Exception ex)
            {
                // Any failure while opening a tab is reported with its exception message.
                ShowErrorMsg("加载文书头数据出错[" + ex.Message + "]。", IconType.Error);
            }
        }
    }
}

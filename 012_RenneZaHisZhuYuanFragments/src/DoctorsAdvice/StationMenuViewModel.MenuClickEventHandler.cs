/*
 * Routes the doctor and nurse toolbar buttons of the inpatient order station to their actions.
 * Most doctor buttons call the shared StationAbolishBtnHandle with an operation type. The stop
 * button and the nursing-consultation buttons open child fragments on the fragment stack instead.
 * The order records to act on are always taken from ZhuYuanUtils.SelectedYzDatas over YiZhuDatas.
 * CheckSelectedYzStatus must pass before the stop fragment opens. After a nurse send, extra
 * pharmacy calls run for leave orders and for operation drug orders when system parameters enable
 * them.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Dip;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.Lis.Agreement;
using RenneZa.Lis.Udp;
using Renneza.Service.Client;
using System.Threading.Tasks;
using RenneZa.His.YaoFang;
using Newtonsoft.Json;
using RenneZa.Emr.Models.Db;
using RenneZa.Common.Model.View;
using RenneZa.His.YiBao;
using RenneZa.ThirdParty.Api;
using Prism.Commands;
using RenneZa.ThirdParty.Interface;
using log4net;
using RenneZa.Emr.Main;
using RenneZa.His.ZhuYuan.Common.Utils;
using Microsoft.Win32;
using System.Windows.Controls.Primitives;
using Xceed.Wpf.Toolkit;
using RenneZa.Controls;
using RenneZa.Emr.Models;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    using His = RenneZa.His.Common.His;

    #region 工作栏管理
    public partial class StationMenuViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// The button tag arrives as an object and is parsed with int.Parse. Loading is shown
        /// before the parse, so a non-numeric tag throws inside the try, is shown as an alert, and
        /// the finally block still hides the indicator.
        /// </summary>
        public async void MenuClickEventHandler(object obj)
        {
            try
            {
                // A null tag returns at once. Because the return is inside the try, the finally
                // block still calls Loading?.Hide().
                if (obj == null)
                    return;
                Loading?.Show();
                // Tags 0 to 8 each select one operation. Any other integer does nothing.
                switch (int.Parse(obj.ToString()))
                {
                    case 0:
                        await StationAbolishBtnHandle(YiZhuOptType.DoctorDelete, "", "", false);
                        break;

                    case 1:
                        await StationAbolishBtnHandle(YiZhuOptType.DoctorAbolish, "", "", false);
                        break;

                    case 2://医嘱停止
                        var selectedDatas = ZhuYuanUtils.SelectedYzDatas(YiZhuDatas);
                        // If the status check fails, the handler returns without opening the stop
                        // fragment. An error thrown for an order from another department is caught
                        // below and shown as an alert.
                        if (!await CheckSelectedYzStatus(selectedDatas, YiZhuOptType.DoctorStop))
                            return;
                        var stopDoctorAdviceFragment = new StopDoctorAdviceFragment(selectedDatas, PatientInfo.RegisterId)
                        {
                            ActionSubmited = otherStopCallBack
                        };
                        // The fragment is pushed onto the parent fragment's stack with -1, and
                        // otherStopCallBack runs when the stop is submitted.
                        Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(stopDoctorAdviceFragment), -1);
                        break;
                    case 3:
                        await StationAbolishBtnHandle(YiZhuOptType.DoctorSuspend, "", "", false);
                        break;

                    case 4:
                        // The audit right is required only while parameter SYS_PA_100308 is on for
                        // this module. Without it, any user can audit.
                        if (HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100308) && !His.HaveRight(HisSysRight.SYS_Right_5000000019))
                        {
                            WdWinUtils.Alert("您无权限审核医嘱。");
                            return;
                        }
                        await StationAbolishBtnHandle(YiZhuOptType.DoctorAuth, "", "", false);
                        // After the audit, a UDP broadcast on port 9999 sends the nurse broadcast
                        // constant and the current department id.
                        LANBroadcast.New(System.Net.IPAddress.Broadcast.ToString(), 9999).BroadcastMessage(SysConstant.BroadcastNurse, His.his.DepartmentId, SysConstant.SplitText);
                        // The selection is read again after the audit, and those records are
                        // passed to YiJiApply.
                        var selectYiZhuDatas = ZhuYuanUtils.SelectedYzDatas(YiZhuDatas);
                        await ZhuYuanUtils.YiJiApply(PatientInfo, selectYiZhuDatas, new List<object>(), null, ModuleId, Fragment);
                        break;

                    case 5:
                        await StationAbolishBtnHandle(YiZhuOptType.DoctorCancle, "", "", false);
                        break;

                    case 6:
                        await StationAbolishBtnHandle(YiZhuOptType.DoctorAbolishBack, "", "", false);
                        break;

                    case 7:
                        await StationAbolishBtnHandle(YiZhuOptType.DoctorStopBack, "", "", false);
                        break;

                    case 8://撤销中断
                        await StationAbolishBtnHandle(YiZhuOptType.DoctorSuspendBack, "", "", false);
                        break;
                }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        public async void NurseMenuClickEventHandler(object obj)
        {
            // A null tag defaults to 1. Tag 0 submits a consultation request, tag 1 opens
            // consultation handling, and tag 2 shows the consultation records. Only the tag 0
            // branch catches its own exceptions.
            int btnClickTag = int.Parse(obj?.ToString() ?? "1");
            var patientInfo = this.PatientInfo;
            if (btnClickTag == 0)
            {
                try
                {
                    // A department cannot request a consultation from itself, so the request is
                    // refused when the patient's entry department is the current department.
                    if (patientInfo.EnterDeptId.Equals(His.his.DepartmentId))
                    {
                        WdWinUtils.Alert("不可以给自己会诊", "提示");
                        return;
                    }
                    await ServiceRequestV2.Post("/ZyYiZhu/NurseMenu/DeptConsultSubmit").Add("registerId", patientInfo.RegisterId).Add("deptId", His.his.DepartmentIdInt).Add("doctorId", His.his.DoctorId).RequestAsync();
                    Messager?.Warning("已提交申请");
                }
                catch (Exception ex)
                {
                    Messager?.Warning(ex.Message);
                }
            }
            else
            {
                if (btnClickTag == 1)
                {
                    // Consultation handling is the reverse check: only the patient's own
                    // department may handle it.
                    if (!patientInfo.EnterDeptId.Equals(His.his.DepartmentId))
                    {
                        WdWinUtils.Alert("非本科室病人，不可以处理会诊", "提示");
                        return;
                    }
                    DeptConsultFragment deptConsultFragment = new DeptConsultFragment
                    {
                        ActionSubmited = async (registerId, deptConsultId) =>
                        {
                            // When parameter SYS_PA_100310 is on and the user lacks the director
                            // right, the callback alerts, pops two fragments off the stack and
                            // reloads the patient's orders. Otherwise it initialises the
                            // consultation on the server.
                            if (HisModule.HaveHisParam(base.ModuleId, HisSysParam.SYS_PA_100310) && !His.HaveRight(HisSysRight.SYS_Right_5000000001))
                            {
                                WdWinUtils.Alert("您无权限主任会诊。");
                                Fragment.FragmentStackPop();
                                Fragment.FragmentStackPop();
                                ReloadPatientYzInfo();
                            }
                            else
                            {
                                await ServiceRequestV2.Post("/ZyYiZhu/InitDeptConsultFirst").Add("moduleId", base.ModuleId).Add("deptConsultId", deptConsultId).Add("registerId", registerId)
                                    .RequestAsync("");
                            }
                        }
                    };
                    deptConsultFragment.Model.Title = $"{patientInfo.BedNumber}床{patientInfo.Name}（护理会诊）";
                    Fragment.FragmentStackPush(new FragmentHolder(deptConsultFragment));
                }
                else
                {
                    if (btnClickTag == 2)
                    {
                        var deptConsultRecordFragment = new DeptConsultRecordFragment(patientInfo.EnterDeptId, patientInfo.RegisterId);
                        deptConsultRecordFragment.Model.Title = $"{patientInfo.BedNumber}床{patientInfo.Name}护理会诊";
                        Fragment.FragmentStackPush(new FragmentHolder(deptConsultRecordFragment));
                    }
                }
            }
        }

        public async Task NurseMenuBarHandler(string nurseId, string nurseName)
        {
            // The selection is captured before the send runs, and both later checks use this same
            // list.
            var selectedDatas = ZhuYuanUtils.SelectedYzDatas(YiZhuDatas);
            await StationAbolishBtnHandle(YiZhuOptType.NurseSend, nurseId, nurseName, true);
            // Both parameters must be on. Only the first selected record with Type "1" is sent to
            // AuthLeaveStopLongYz.
            if (HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100124) && HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100130))
            {
                PatientYiZhuRec leaveYz = selectedDatas.FirstOrDefault(a => a.Type == "1");
                if (leaveYz != null && !await StationMenuNurseUtil.AuthLeaveStopLongYz(PatientInfo.RegisterId, leaveYz.YzNo))
                {
                    WdWinUtils.Alert("抄药失败，请联系药房");
                }
            }
            if (HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100319))
            {
                PatientYiZhuRec operationYz = null;
                foreach (PatientYiZhuRec item in selectedDatas)
                {
                    // Only the first drug order with a fare entry whose YflxCode is "03002" and
                    // Yflx2Code is "01" is used. The loop breaks there, so at most one
                    // OperationStopLongYz call is made.
                    if ("成药".Equals(item.YzTypeCode) && item.YzFareDatas.Any(a => a.YflxCode == "03002" && a.Yflx2Code == "01"))
                    {
                        operationYz = item;
                        break;
                    }
                }
                if (operationYz != null && !await StationMenuNurseUtil.OperationStopLongYz(PatientInfo.RegisterId, operationYz.YzNo))
                {
                    WdWinUtils.Alert("抄药失败，请联系药房");
                }
            }
        }

        /// <summary>
        /// Returns false when the status reload fails, when PrestopLongYz returns true, or when any
        /// record fails CheckState. It throws when a record was sent by a department other than the
        /// current one. An empty selection skips the loop and returns true.
        /// </summary>
        public async Task<bool> CheckSelectedYzStatus(List<PatientYiZhuRec> selectedDatas, YiZhuOptType optType)
        {
            bool flag;
            if (!await PatientYzStatusLoad())
            {
                flag = false;
            }
            else if (await PrestopLongYz())
            {
                flag = false;
            }
            else
            {
                foreach (PatientYiZhuRec datum in selectedDatas)
                {
                    if (!CheckState(optType, datum))
                    {
                        return false;
                    }
                    // SendDeptId is compared as a string with the logged-in department id. The
                    // error text marks whether a consulting department opened the order.
                    if (!His.his.DepartmentId.Equals(datum.SendDeptId.ToString()))
                    {
                        throw new Exception("医嘱：" + datum.YzThing + datum.DepartName + (datum.IsHz == 1 ? "）（会诊科室开立）" : "开立） 不可以操作"));
                    }
                }
                flag = true;
            }
            return flag;
        }
    }
    #endregion
}

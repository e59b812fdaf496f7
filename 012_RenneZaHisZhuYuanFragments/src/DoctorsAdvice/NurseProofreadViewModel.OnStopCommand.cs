/*
 * Runs a nurse's revoke-review or stop action on the selected medical orders and loads the lookup
 * data the page needs. OnStopCommand checks the selection, asks the server for each parent order's
 * sub-order count, and stops if it does not match the local rows. It then sends the fee records
 * not yet stopped, asks for head-nurse approval when SYS_PA_100254 is set, and hands off to
 * NurseAuthorYiZhu. NurseAuthorYiZhu calls RefuseYiZhu, sets the status of the matching YzDatas
 * rows, may stop long-term orders, and reloads the list. LoadBaseData fills lookup dictionaries
 * from the local cache and reads two minute offsets from system parameters.
 */
using Prism.Commands;
using Renneza.Service.Client;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Common.Utils;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.His.Models;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// 医嘱ViewModel
    /// </summary>
    public partial class NurseProofreadViewModel : ListViewModel<ExpandoObject>
    {

        /// <summary>
        /// 撤销审核、停止医嘱
        /// </summary>
        /// <param name="obj"></param>
        private async void OnStopCommand(object obj)
        {
            try
            {
                // A null command parameter returns before the loading indicator is shown; every
                // later return still passes through the finally block, which hides it.
                if (obj == null)
                {
                    return;
                }

                if (Loading != null)
                {
                    Loading.Show();
                }

                var datas = YiZhuInfoDatas;

                var seldatas = ZhuYuanUtils.SelectedYzDatas(datas);
                if (seldatas == null || seldatas.Count == 0)
                {
                    WdWinUtils.Alert("请选择需要停止的医嘱！", "请选择医嘱");
                    return;
                }

                // This runs before any confirmation prompt, so an exception from it goes to the
                // outer catch and is shown as an alert.
                SendDateCheck(seldatas);

                // A parameter of "0" selects the revoke-review path and any other value the stop
                // path; the flag is later passed to NurseAuthorYiZhu as isSend.
                var isStopYz = ("0").Equals(obj.ToString());
                if (isStopYz)
                {
                    if (WdWinUtils.AlertConfirm("确定要【撤销审核】选中医嘱？", "请选择医嘱"))
                    {
                        return;
                    }
                }
                else if (WdWinUtils.AlertConfirm("确定要【停止】选中医嘱？", "请选择医嘱"))
                {
                    return;
                }

                // The YZ_BLKEY values of the parent orders and PatientKey go to the service. Each
                // row in the returned list is read dynamically for its YZ_BLKEY and Count.
                var selParentDatas = ZhuYuanUtils.SelectedYzParentDatas(datas);//获取父级医嘱
                var list = await Renneza.Service.Client.ServiceRequestV2.Post("His.ZhuYuan.Doctor.StopCheckedYz")
                    .Json().Add("blKeys", selParentDatas.Select(a => a.YZ_BLKEY), false).Add("BlType", PatientKey).RequestList();
                var errorMsg = "撤销审核医嘱有误，请检查后重新选择";
                try
                {
                    // For each parent, the local sub-order count must equal Count from the
                    // returned row with the same YZ_BLKEY. A parent with 2 local sub-orders and no
                    // matching row compares 2 with 0 and fails.
                    foreach (var item in selParentDatas)
                    {
                        //选中要停的医嘱 和 返回的blKey比对 假如数量不一致 则说明有新开的医嘱（返回值是集合 取条数）
                        if (ZhuYuanUtils.YiZhuSubDatas(datas, item.YzNo).Count != (int)(((dynamic)list.FirstOrDefault(it => ((dynamic)it).YZ_BLKEY == item.YZ_BLKEY))?.Count ?? 0))
                        {
                            throw new Exception(errorMsg);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Any failure in the comparison, including a dynamic member-binding error, is
                    // rethrown with the same message, so the outer catch shows errorMsg.
                    Console.WriteLine(exception.StackTrace);
                    throw new Exception(errorMsg);
                }

                // Gathers, across all selected orders, the fee records whose Stoped is 0; orders
                // with none add nothing.
                var newDatas = new List<ZyYzCostRecExt>();
                foreach (var selectedYzData in seldatas)
                {
                    var costRecExts = selectedYzData.YzFareDatas.ToList().FindAll(it => it.Stoped==0);
                    if (costRecExts.Count > 0)
                    {
                        newDatas.AddRange(costRecExts);
                    }
                }

                if (newDatas.Count > 0)
                {
                    // All collected records go in one request. The response is not read, and
                    // afterwards the same Stoped == 0 records are flagged IsUpdate.
                    var responseV2 = await Renneza.Service.Client.ServiceRequestV2.Post("His.ZhuYuan.Fee.UpdateYzFareStopSign")
                        .Json().Add("Value", newDatas, true).Add("BlType", PatientKey).RequestAsync();

                    foreach (var selectedYzData in seldatas)
                    {
                        foreach (var it in selectedYzData.YzFareDatas.ToList().FindAll(it => it.Stoped==0))
                        {
                            it.IsUpdate = true;
                        }
                    }
                }

                // When SYS_PA_100254 is set, the fragment is pushed and this method returns, so
                // the finally block hides the loading indicator while the dialog is still open.
                // The action runs only on submit, with the submitted data as the nurse id.
                if (HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100254, "0", "", false))//编辑停止临停医嘱需护士长权限
                {
                    var stopNurseAuthorFragment = new StopNurseAuthorFragment(); 
                    stopNurseAuthorFragment.Model.Title =
                        $"床号：{PatientInfo.BedNo.Replace("床", "")}  姓名：{PatientInfo.Name}  做【停止】操作";
                    stopNurseAuthorFragment.ActionSubmited = async (data) =>
                    {
                        try
                        {
                            // This callback runs after the outer try has finished, so its own
                            // catch has to show the error.
                            await NurseAuthorYiZhu(isStopYz, data?.ToString(), "");
                        }
                        catch (Exception ex)
                        {
                            WdWinUtils.Alert(ex.Message, "请选择医嘱");
                        }
                    };
                    Fragment.FragmentStackPush(new FragmentHolder(stopNurseAuthorFragment, false), -1);
                }
                else
                {
                    // Without the approval parameter, the nurse id and name are passed empty.
                    await NurseAuthorYiZhu(isStopYz, "", "");
                }
            }

            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "请选择医嘱");
            }
            finally
            {
                Loading?.Hide();
            }

        }

        /// <summary>
        /// 加载基础数据
        /// </summary>
        internal async void LoadBaseData()
        {
            try
            {
                // These static lists come from ZhuYuanUtils and are assigned before waiting for
                // the cache; the loads below read the local cache and need it loaded.
                YiZhuTypeDatas = ZhuYuanUtils.YiZhuTypeDatas;
                YiZhuStateDatas = ZhuYuanUtils.YiZhuStateDatas;
                JiJiaTypeDatas = ZhuYuanUtils.JiJiaTypeDatas;
                ItemTypeDatas = ZhuYuanUtils.ItemType;
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);

                // Orders that can be opened are filtered for this inpatient's age in years and
                // sex; the fee view shares the same collection.
                OpenYiZhuDatas = HisLocalCacheUtil.YiZhuDatasForPatient("ZY", PatientInfo.AgeYear.ToString(), PatientInfo.Sex);
                OpenFareViewDatas = OpenYiZhuDatas;

                var trueFalseList = HisLocalCacheUtil.LoadGroupData("TrueFalse");
                TrueFalseDatas = trueFalseList.ToDictionary(it => it.Code, it => it.Name);
                var howGiveList = HisLocalCacheUtil.LoadHowGiveData(true);
                // Keys and names are read dynamically. A duplicate code makes ToDictionary throw,
                // which ends in the generic warning below.
                GyTuJinDatas = howGiveList.ToDictionary(it => ((dynamic)it).cHowId, it => ((dynamic)it).cHowName);
                var giveRateList = HisLocalCacheUtil.LoadGiveRateData(true);
                GyPinLvDatas = giveRateList.ToDictionary(it => ((dynamic)it).cGiveCode, it => ((dynamic)it).cGiveName);

                int auditMinute;
                // TryParse leaves 0 when the parameter is missing or not numeric, which turns the
                // audit-time option off.
                int.TryParse(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100274, "", false), out auditMinute);
                YzAutidDateMintue = auditMinute;
                YzAutidTime = auditMinute > 0;

                int runMinute;
                int.TryParse(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100268, "", false), out runMinute);
                YzRunDateMintue = runMinute;
                // With an audit value of 30 and a run value of 20, the alert shows and the method
                // returns. YzExecuteTime, the department and unit dictionaries, InitCommand and
                // the reload are then skipped. With 10 and 20 loading goes on.
                if (runMinute > 0 && auditMinute > runMinute)
                {
                    WdWinUtils.Alert(string.Format("参数{0}的值{1}不能大于参数{2}的值{3}！", HisSysParam.SYS_PA_100274, auditMinute, HisSysParam.SYS_PA_100268, runMinute), "请选择医嘱");
                    return;
                }
                YzExecuteTime = runMinute > 0;

                var deptList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department, null, "");
                ReceiveDeptDatas = deptList.ToDictionary(it => it.Code, it => it.Name);
                var unitList = HisLocalCacheUtil.LoadTableData("DosageUnit", null, "");
                JiLiangUtilDatas = unitList.ToDictionary(it => it.Code, it => it.Name);

                InitCommand();
                // The page lists the orders as soon as it is loaded, before the awaited cache: they are listed again
                // now that the audit and run-time offsets are read.
                LoadDoctAdviceData();
            }
            catch (Exception)
            {
                // Every failure above, whether in the cache or in a dictionary, ends in this
                // single warning.
                Messager?.Warning("加载基础数据失败！");
            }
        }

        /// <summary>
        /// 停止检查医嘱操作公共接口
        /// </summary>
        /// <param name="isSend"></param>
        /// <param name="nurseId"></param>
        /// <param name="nurseName"></param>
        private async Task NurseAuthorYiZhu(bool isSend, string nurseId, string nurseName)
        {
            // The selection is read again when this runs, so after head-nurse approval it reflects
            // the rows selected at submit time.
            var seldatas = ZhuYuanUtils.SelectedYzDatas(YiZhuInfoDatas);
            // isSend picks HuSHangZhenDuan, otherwise ChexiaoHushizhenDuan, and is given with the
            // nurse id and name.
            await RefuseYiZhu(isSend ? YiZhuOptType.HuSHangZhenDuan : YiZhuOptType.ChexiaoHushizhenDuan, nurseId, nurseName);
            foreach (var item in seldatas)
            {
                // Selected rows get status 3 when isSend is true and 2 otherwise. The listed rows
                // are copies, so the row is found in YzDatas by its order number.
                NurseProofreadRows.YzDataRow(YzDatas, item).Status = isSend ? 3 : 2;
            }
            //如果停医嘱自动停口服药 需刷新医嘱 包括长期不按份数发药的停止
            if (HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100124, "0", "", false)
                &&
                HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100130, "0", "", false))
            {
                // Both SYS_PA_100124 and SYS_PA_100130 must be set. The first selected order whose
                // YzTypeCode is a substring of "12" is used, and only its YzNo is sent.
                var zyYzRec = seldatas.FirstOrDefault(it => "12".Contains(it.YzTypeCode));
                if (zyYzRec != null)
                {
                    var result =
                        await StationMenuNurseUtil.AuthLeaveStopLongYz(
                            PatientInfo.RegisterId, zyYzRec.YzNo);
                    // A false result from the service is reported by the alert below.
                    if (!result)
                    {
                        WdWinUtils.Alert("长期不按份数发药的医嘱已停止", "请选择医嘱");
                    }
                }
            }
            //撤销停止医嘱同步 
            if (isSend && HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100319, "0", ""))
            {
                // Only on the revoke-review path with SYS_PA_100319 set. The first selected order
                // whose type code equals "12" exactly is taken.
                PatientYiZhuRec guardianRec = null;
                foreach (PatientYiZhuRec seldata in seldatas)
                {
                    if ("12".Equals(seldata.YzTypeCode) &&
                        seldata.YzFareDatas.Select(it => it.ChargeType != null) != null)
                    {
                        guardianRec = seldata;
                        break;
                    }
                }
                if (guardianRec != null)
                {
                    var result =
                        await StationMenuNurseUtil.OperationStopLongYz(
                            PatientInfo.RegisterId, guardianRec.YzNo);
                    if (!result)
                    {
                        WdWinUtils.Alert("长期不按份数发药的医嘱已停止", "请选择医嘱");
                    }
                }
            }
            // Reloads the orders so the list shows the server state after these calls.
            LoadDoctAdviceData();
        }

    }

}

using log4net;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.ThirdParty.Api;
using RenneZa.Api.V2.Emr.Api;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    using Common = RenneZa.His.Common;
    public partial class StationMenuViewModel : ListViewModel<ExpandoObject>
    {
        private async void YiZhuWarning()
        {
            await System.Threading.Tasks.Task.Delay(10);
            WdWinUtils.Alert("本次操作无法执行!多条医嘱医嘱的对应影响医嘱已经发生变化");
        }
        /// <summary>
        /// Menu handler: 1 void, 2 stop, 3 proofread, 4 cancel, 5 send, 6 undo stop. It is async
        /// void, so every failure has to be caught here and shown as an alert.
        /// </summary>
        private async void YiZhuOptMenuEvent(object obj)
        {
            try
            {
                if (obj == null)
                    return;
                Loading?.Show();
                // A non-numeric option throws here. The catch below shows it as an alert, and the
                // finally still hides the loader.
                var opt = int.Parse(obj.ToString());
                // The selection is taken from this snapshot, which was read before any await.
                var oldRoyDatas = YiZhuDatas;
                if (opt == 1)
                {
                    await StationAbolishBtnHandle(YiZhuOptType.NurseAbolish, "", "", false);
                }
                else if (opt == 2)
                {
                    var status = await CheckSelectedYzStatus(Common.Util.ZhuYuanUtils.SelectedYzDatas(oldRoyDatas), YiZhuOptType.NurseStop);
                    // False means the server returned no rows, so nothing is done. The finally
                    // still hides the loader.
                    if (!status)
                        return;
                    // When signing is required, the stop is not run here. It runs later through
                    // YiZhuOptPwdSubmit once the signature fragment submits.
                    if (HisModule.HaveHisParam(ModuleId, Common.HisSysParam.SYS_PA_100254, "是", "否", false))
                    {
                        var openFrag = new StopNurseAuthorFragment();
                        openFrag.ActionSubmited = (pa) =>
                        {
                            YiZhuOptPwdSubmit(pa, YiZhuOptType.NurseStop);
                        };
                        openFrag.Model.Title = "签名认证：" + this.PatientInfo.BedNo.Replace("床", "") + "床 " + this.PatientInfo.Name + "的长期医嘱-护士停止";
                        Fragment.FragmentStackPush(new FragmentHolder(openFrag, false), -1);
                        return;
                    }
                    await StationAbolishBtnHandle(YiZhuOptType.NurseStop, "", "", true);
                }
                else if (opt == 3)
                {
                    // Closing the proofread screen reloads the orders, so the grid shows the
                    // proofread statuses.
                    var proofread = new NurseProofreadFragment(PatientInfo, YiZhuDatas);
                    proofread.ActionFragmentClosed = () =>
                    {
                        ReloadPatientYzInfo();
                    };
                    Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(proofread, true));

                }
                else if (opt == 4)
                {
                    await StationAbolishBtnHandle(YiZhuOptType.NurseCancle, "", "", false);
                }
                else if (opt == 5)
                {
                    var status = await CheckSelectedYzStatus(Common.Util.ZhuYuanUtils.SelectedYzDatas(oldRoyDatas), YiZhuOptType.NurseSend);
                    if (!status)
                        return;
                    // AlertConfirm is true when the user declines, so declining ends the handler here and
                    // confirming goes on to signing or sending.
                    if (WdWinUtils.AlertConfirm("发送医嘱成功,是否需要继续提示标本采集单号？", "提示"))
                    {
                        return;
                    }

                    if (HisModule.HaveHisParam(ModuleId, Common.HisSysParam.SYS_PA_100254, "是", "否", false))
                    {
                        var openFrag = new RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice.StopNurseAuthorFragment();
                        openFrag.ActionSubmited = (pa) =>
                        {
                            YiZhuOptPwdSubmit(pa, YiZhuOptType.NurseSend);
                        };
                        openFrag.Model.Title = "签名认证：" + this.PatientInfo.BedNo.Replace("床", "") + "床 " + this.PatientInfo.Name + "的长期医嘱-护士发送";
                        Fragment.FragmentStackPush(new FragmentHolder(openFrag, false), -1);
                        return;
                    }

                    await NurseAuthorYiZhu();


                }
                else if (opt == 6)
                {
                    await StationAbolishBtnHandle(YiZhuOptType.NurseStopBack, "", "", false);
                }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
            finally
            {
                if (Loading != null)
                {
                    Loading.Hide();
                }
            }
        }

#if false // repeat: CheckSelectedYzStatus of another version; the copy built is StationMenuViewModel.MenuClickEventHandler.cs
        /// <summary>
        /// Refreshes ShowStatus on every displayed row from the server. Returns false when the
        /// server returns null or no rows.
        /// </summary>
        private async Task<bool> CheckSelectedYzStatus(List<PatientYiZhuRec> selected, YiZhuOptType optType)
        {
            bool result = false;
            try
            {
                var options = await Renneza.Service.Client.ServiceRequestV2.Get("his.V2ZhuYuan.PatientYiZhu").Arg("PatientId", this.PatientInfo.RegisterId)
                                                            .RequestList<object>("GetPatientStatus");
                if (options?.Count > 0)
                {

                    // Fewer server rows than displayed rows means the list is stale. The caller
                    // shows this message instead of acting.
                    if (options.Count < YiZhuDatas.Count)
                    {
                        throw new Exception("显示有异动，请刷新医嘱");
                    }
                    foreach (var rowItem in YiZhuDatas)
                    {
                        // First throws when a row has no server match. That failure reaches the
                        // caller as an alert.
                        rowItem.ShowStatus = ((dynamic)options.First(item => item.RowIdExFunc("Status").Equals(rowItem.RowIdExFunc("Status")))).Status;
                    }
                    result = true;
                }
            }
            catch (Exception ex)
            {
                // Only the message is passed on, because the caller shows just ex.Message.
                throw new Exception(ex.Message);
            }
            return result;
        }
#endif
        /// <summary>
        /// 自动停止医嘱
        /// </summary>
        /// <returns></returns>
        private async Task<bool> StopIfDateYiZhu()
        {
            bool valid = false;
            // Candidates are auto-stop rows with status 1, Long 0 and a scheduled stop time.
            var operts = YiZhuDatas.FindAll(x => x.Auto == 1 && x.Status == 1 && x.Long == 0 && x.PreStopTime != null);
            List<YiZhuOptLog> optLog = new List<YiZhuOptLog>();
            // Each value is wrapped in SplitText on both sides, so a status matches only a whole
            // token and never part of one.
            var unionIpPara = SysConstant.SplitText + "1" + SysConstant.SplitText + "g" + SysConstant.SplitText + "d" + SysConstant.SplitText;
            foreach (var item in operts)
            {
                if (unionIpPara.Contains($"{SysConstant.SplitText}{item.Status}{SysConstant.SplitText}"))
                {
                    var col = (DateTime)item.PreStopTime;
                    // Only stop times strictly before now count as expired.
                    if (col.CompareTo(DateTime.Now) < 0)
                    {
                        var opt = new YiZhuOptLog() { Virtue = item.Virtue, YzNo = item.YzNo, Status = item.Status };
                        optLog.Add(opt);

                        // Sub-orders are stopped together with their expired parent order.
                        foreach (var subYiZhu in Common.Util.ZhuYuanUtils.YiZhuSubDatas(YiZhuDatas, item.YzNo))
                        {
                            var opts = new YiZhuOptLog() { Virtue = subYiZhu.Virtue, YzNo = subYiZhu.YzNo, Status = subYiZhu.Status };
                            optLog.Add(opts);
                        }

                    }
                }
            }
            if (optLog.Count > 0)
            {
                try
                {
                    // All expired orders go to the server in one call. If it throws, no local row
                    // is changed.
                    await Common.Util.ZhuYuanUtils.OperationYiZhu(optLog, YiZhuOptType.StopAfterDate, PatientInfo.RegisterId);
                    foreach (var item in optLog)
                    {
                        var rowItem = YiZhuDatas.FirstOrDefault(x => x.Virtue.Equals(item.Virtue) || x.Virtue.Equals(item.YzNo));
                        // The local rows are updated to match the server, so the grid reflects the
                        // stop without a reload.
                        rowItem.Status = 4;
                        rowItem.InvalidDoctorId = rowItem.AuditDoctorId;
                        rowItem.InvalidDoctorName = rowItem.InvalidDoctorName;
                        // The invalid date is the scheduled stop time, while the operate date is
                        // the moment of this run.
                        rowItem.InvalidDate = rowItem.PreStopTime;
                        rowItem.InvalidOperateDate = DateTime.Now;
                    }
                }
                catch
                {
                    // Returns true only when the stop or the local update failed.
                    valid = true;
                }
            }
            return valid;
        }

        /// <summary>
        /// 加载第三方融合界面接口
        /// </summary>
        /// <param name="patient"></param>
        private async void LoadPatientNotify(ZhuYuanRegisterInfo patient)
        {
            try
            {
                // The patient id is looked up only when this panel is shown.
                if (WnDipApi.IsShowWnDip)
                {
                    var id = (await RenneZa.Api.V2.Emr.Api.PatientInfoApi.GetPatientIdByCode(((His.Common.His)His.Common.His.his).HospitalCode, patient.RegisterId));
                    WnDipApi.SetPatientInfo(id, patient.RegisterId, patient.Name);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            // This is a separate try, so a failure in the first panel does not keep this one from
            // getting the patient.
            try
            {
                GxDipApi.PatientCode = patient.RegisterId;
            }
            catch (Exception ex)
            { }
        }
    }
}

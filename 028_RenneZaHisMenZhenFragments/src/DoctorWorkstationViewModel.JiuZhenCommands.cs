/*
 * Handles doctor-workstation commands that act on the selected visit entry, SelectedJiuZhenItem.
 * The commands open a patient detail fragment, delete a registration or patient, switch a visit
 * between 结账 and 问诊中, and post a follow-up visit. Each delete or status change first asks for
 * confirmation through Messager.Warning with a callback. The callback posts a request carrying
 * RalriDorApi.Instance.yuanQu and the selected entry, then calls RefreshFormFragment on success or
 * shows res.ErrMsg on failure. Delete and follow-up await DelayForwardData on a worker thread
 * before building their requests, and AddYzCheck guards other steps by throwing when nothing is
 * selected.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Common.Util;
using RenneZa.Common;
using System.Windows;
using System.Diagnostics;
using RenneZa.His.MenZhen.Fragments.DoctorWorkstation;
using RenneZa.His.Models;
using RenneZa.Calling.Core;
using System.Windows.Threading;
using RenneZa.Admin;
using WinInterop = System.Windows.Forms;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
        internal void OnCommandPatientDetail(object obj)
        {
            // Acts only when the patient tab at index 1 is active and an entry is selected;
            // otherwise the command does nothing.
            if (PatientTabIndex == 1 && SelectedJiuZhenItem != null)
            {
                // A blank clinic room value stops here with a warning, because the window below is
                // constructed with that value.
                if (string.IsNullOrWhiteSpace(SelZhenShiValue))
                {
                    Messager.Warning(str.确定都());
                    return;
                }
                var w = new PatientInfoWindow(SelectedJiuZhenItem, SelKeShiValue, SelZhenShiValue, PatientInfoWindow.Edit);
                // A successful close reloads the form so the edited patient data shows.
                w.ActionFragmentSuccClosed += (p) =>
                {
                    RefreshFormFragment();
                };

                // With main tab 7 open, the report area is hidden while the window is up, and the
                // FragmentClosed handler makes it visible again.
                if (MainTabIndex == 7)
                {
                    ReportVis = Visibility.Collapsed;
                    w.FragmentClosed += () =>
                    {
                        ReportVis = Visibility.Visible;
                    };
                }

                // Pushing onto the fragment stack shows the window over the current view.
                Fragment.FragmentStackPush(new FragmentHolder(w));
            }
        }

        internal async void OnCommandDelPatient(object obj)
        {
            if (SelectedJiuZhenItem is MzJiuZhenHuanZheInfo jiuZhen)
            {
                // DelayForwardData runs on a worker thread and is awaited, so the UI thread stays
                // responsive and the prompt appears only after it finishes.
                await Task.Run(() => RalriDorApi.Instance.DelayForwardData());
                // The delete request is sent only from the confirmation callback, so declining the
                // prompt sends nothing.
                Messager.Warning("请确认",$"需要删除 {jiuZhen.HuanZheXingMing} 吗？",()=>{
                    Debug.WriteLine("删除");
                    SaveHttpRespond res;
                    // Only a command parameter that is a HuanZheStatus equal to Registered selects
                    // the registration-delete endpoint. Any other parameter, including null or a
                    // non-status object, deletes the patient record instead, with the same request
                    // body.
                    if (obj is MzJiuZhenHuanZheInfo.HuanZheStatus status && status == MzJiuZhenHuanZheInfo.HuanZheStatus.Registered)
                        res = SaveHttpRequest.Post(WebApiServices.MzKaiDan.删除挂号A(), new DelPatientHttpContent
                        {
                            YuanQuId = RalriDorApi.Instance.yuanQu,
                            BingRenXinXi = jiuZhen,
                        });
                    else
                        res = SaveHttpRequest.Post(WebApiServices.MzKaiDan.删除病人A(), new DelPatientHttpContent
                        {
                            YuanQuId = RalriDorApi.Instance.yuanQu,
                            BingRenXinXi = jiuZhen,
                        });
                    if (res.Result == SaveHttpResult.Success)
                    {
                        RefreshFormFragment();
                    }
                    else Messager.Warning(res.ErrMsg);
                });
            }
        }

        internal async void OnCommandQuXiaoJieZhen(object obj)
        {
            if (SelectedJiuZhenItem is MzJiuZhenHuanZheInfo jiuZhen)
            {
                // Only entries in 结账 status can be cancelled; any other status returns without a
                // prompt.
                if (jiuZhen.HuanZheZhuangTai == MzJiuZhenHuanZheInfo.HuanZheStatus.结账)
                {
                    Messager.Warning("请确认",$"需要取消 {jiuZhen.HuanZheXingMing} 的结账状态吗？",()=>{
                        Debug.WriteLine("取消结账");
                        // Sets the status back to 问诊中, the same request that OnCommandHuiFuJiuZhen
                        // sends.
                        var res = SaveHttpRequest.Post(WebApiServices.MzKaiDan.修改病人就诊状态(), new PatientStatusHttpContent
                        {
                            YuanQuId = RalriDorApi.Instance.yuanQu,
                            BingRenXinXi = jiuZhen,
                            HuanZheZhuangTai = (int)MzJiuZhenHuanZheInfo.HuanZheStatus.问诊中 
                        });
                        if (res.Result == SaveHttpResult.Success)
                        {
                            RefreshFormFragment();
                        }
                        else Messager.Warning(res.ErrMsg);
                    });
                }
            }
        }

        internal async void OnCommandJieSuJiuZhen(object obj)
        {
            if (SelectedJiuZhenItem is MzJiuZhenHuanZheInfo jiuZhen)
            {
                // Any status except 结账 can be ended; an entry already in 结账 gets no prompt.
                if (jiuZhen.HuanZheZhuangTai != MzJiuZhenHuanZheInfo.HuanZheStatus.结账)
                {
                    Messager.Warning("请确认", $"需要结束 {jiuZhen.HuanZheXingMing} 的就诊吗？",()=>{
                        Debug.WriteLine("结束就诊");
                        var res = SaveHttpRequest.Post(WebApiServices.MzKaiDan.修改病人就诊状态(), new PatientStatusHttpContent
                        {
                            YuanQuId = RalriDorApi.Instance.yuanQu,
                            BingRenXinXi = jiuZhen,
                            HuanZheZhuangTai = (int)MzJiuZhenHuanZheInfo.HuanZheStatus.结账
                        });
                        if (res.Result == SaveHttpResult.Success)
                        {
                            RefreshFormFragment();
                        }
                        else Messager.Warning(res.ErrMsg);
                    });
                }
            }
        }

        internal async void OnCommandHuiFuJiuZhen(object obj)
        {
            if (SelectedJiuZhenItem is MzJiuZhenHuanZheInfo jiuZhen)
            {
                // Only an entry in 结账 can be restored, so this command and the end-visit command
                // never both apply to one entry.
                if (jiuZhen.HuanZheZhuangTai == MzJiuZhenHuanZheInfo.HuanZheStatus.结账)
                {
                    Messager.Warning("请确认",$"需要恢复 {jiuZhen.HuanZheXingMing} 的就诊吗？",()=>{
                        Debug.WriteLine("恢复就诊");
                        var res = SaveHttpRequest.Post(WebApiServices.MzKaiDan.修改病人就诊状态(), new PatientStatusHttpContent
                        {
                            YuanQuId = RalriDorApi.Instance.yuanQu,
                            BingRenXinXi = jiuZhen,
                            HuanZheZhuangTai = (int)MzJiuZhenHuanZheInfo.HuanZheStatus.问诊中
                        });
                        if (res.Result == SaveHttpResult.Success)
                        {
                            RefreshFormFragment();
                        }
                        else Messager.Warning(res.ErrMsg);
                    });
                }
            }
        }

        internal async void OnCommandFuZhen(object obj)
        {
            if (SelectedJiuZhenItem is MzJiuZhenHuanZheInfo jiuZhen)
            {
                await Task.Run(() => RalriDorApi.Instance.DelayForwardData());
                MzJiuZhenHuanZheInfo huanZhe = jiuZhen;
                // The result of ConvertToFuZhen is turned into an MzJiuZhenHuanZheInfo by
                // UtilComm.ToConvert. It is then serialized to JSON and sent as jpushdata, marked
                // as coming from a doctor and carrying the current user name.
                var fuzhen = UtilComm.ToConvert<MzJiuZhenHuanZheInfo>(huanZhe.ConvertToFuZhen());
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(fuzhen);
                var content = new JPushHttpContent() { jpushdata = json, isdoctor = true, staff = RenneZa.His.Common.His.his.UserName };
                Debug.WriteLine(json);
                // Unlike the other commands, there is no confirmation step and no refresh
                // afterwards; success only shows an info message.
                SaveHttpRespond res = SaveHttpRequest.Post(WebApiServices.MzKaiDan.新增复诊A(), content);
                if (res.Result == SaveHttpResult.Success)
                {
                    Messager.Info(str.复诊病人成功());
                }
                else
                {
                    Messager.Warning(res.ErrMsg);
                }
            }
        }

        internal void AddYzCheck()
        {
            // Signals a missing selection by throwing rather than returning, so callers must catch
            // the exception; nothing beyond a selection existing is checked.
            if (SelectedJiuZhenItem == null) throw new Exception("请先选择病人！");
        }
    }
}

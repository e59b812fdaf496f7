/*
 * Maintains work stations: it loads the station list and a department lookup, exposes commands for
 * adding, saving, deleting, enabling and disabling stations, and tracks one current station in
 * WorkSiteItem. InitDatas must run first, because it creates every command and starts the first
 * list load; until then the command properties are unset. Adding only fills a local draft from the
 * machine's network details, and saving then posts it as new when it has no Id or as an update
 * otherwise. Delete, enable and disable all go through WorkSiteFlagChange, which reports success
 * as a bool, so callers change the local list or flag only after the service call succeeds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.Lis.Models;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;
using Renneza.Service.Client;

namespace RenneZa.Lis.DictManagement.ViewModel
{
    /// <summary>
    /// WorkSiteItem is the station every command acts on, and Items holds the loaded stations shown
    /// in the list.
    /// </summary>
    class WorkSiteModel : ListViewModel<WorkStation>
    {
        public WorkStation WorkSiteItem
        {
            get { return (WorkStation)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Null when the department lookup returns null, because InitDatas applies ToDictionary
        /// through the null-conditional operator.
        /// </summary>
        public Dictionary<object, object> DeptDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand CommandAddSite
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand CommandReload
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand CommandSaveSite
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand CommandDelete
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand CommandEnable
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand CommandDisable
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand CommandNameChanged
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// The draft has no Id, so a later save takes the insert path.
        /// </summary>
        public void AddWorkSite(object obj)
        {
            var workSite = new WorkStation
            {
                PcName = NetworkUtil.LocalPcName(),
                Mac = NetworkUtil.LocalMACAddress()
            };
            var ips = NetworkUtil.LocalIPAddress("");
            if (ips.Count > 0)
            {
                workSite.IpAddress = ips.FirstOrDefault(x => x.StartsWith("192.168."));
                if (string.IsNullOrEmpty(workSite.IpAddress))
                {
                    workSite.IpAddress = ips[0];
                }
            }
            WorkSiteItem = workSite;
            // The result of Validate is ignored, and ClearError then drops the errors it recorded.
            WorkSiteItem.Validate();
            WorkSiteItem.ClearError();
        }
        private void NameChanged(object obj)
        {
            // Runs on the thread pool and only regenerates codes for unsaved stations (empty Id),
            // so renaming a saved station keeps its existing codes.
            Task.Run(() =>
            {
                if (WorkSiteItem != null && string.IsNullOrEmpty(WorkSiteItem.Id))
                {
                    // An empty name clears both codes instead of generating them.
                    if (string.IsNullOrEmpty(WorkSiteItem.Name))
                    {
                        WorkSiteItem.PyCode = "";
                        WorkSiteItem.WbCode = "";
                    }
                    else
                    {
                        WorkSiteItem.PyCode = PyWbCode.getPyCode(WorkSiteItem.Name);
                        WorkSiteItem.WbCode = PyWbCode.getWbCode(WorkSiteItem.Name);
                    }
                }
            });
        }
        async void WorkSiteSave(object obj)
        {
            try
            {
                // An invalid station shows its error message and nothing is sent.
                if (!WorkSiteItem.Validate())
                {
                    Messager?.Warning(WorkSiteItem.ErrorMessage);
                    return;
                }
                // A blank or whitespace Id selects insert; the returned id is stored, the station
                // is marked in use (1) and appended to Items.
                if (string.IsNullOrWhiteSpace(WorkSiteItem.Id))
                {
                    var id = await ServiceRequestV2.Post(LisConstant.WORK_SITE_ADD)
                        .AddDataValues(WorkSiteItem, true, true)
                        .RequestOne<string>("新增工作站失败");
                    WorkSiteItem.Id = id;
                    WorkSiteItem.IsUse = 1;
                    Items.Add(WorkSiteItem);
                    Messager?.Success("新增工作站成功");
                }
                else
                {
                    // Updates need confirmation, and cancelling returns before any request is
                    // sent.
                    if (!WdWinUtils.WinConfirm("确认修改工作站？"))
                    {
                        return;
                    }
                    // A station with IsUse 0 is refused; the thrown exception lands in the catch
                    // below and is shown as a warning.
                    if (string.IsNullOrEmpty(WorkSiteItem.Id) || WorkSiteItem.IsUse == 0)
                    {
                        throw new Exception("工作站保存异常！");
                    }
                    await ServiceRequestV2.Post(LisConstant.WORK_SITE_UPDATE)
                        .AddDataValues(WorkSiteItem, true, false)
                        .RequestAsync("", true);
                    Messager?.Success("修改工作站成功");
                }
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        /// <summary>
        /// Runs only after confirmation and a successful service call, then removes the station and
        /// selects a neighbour.
        /// </summary>
        async void DeleteWorkSite(object obj)
        {
            if (WdWinUtils.WinConfirm("确认删除工作站？"))
            {
                if (await WorkSiteFlagChange(StateType.Delete))
                {
                    int index = Items.IndexOf(WorkSiteItem);
                    if (index >= 0)
                    {
                        Items.RemoveAt(index);
                    }
                    else
                    {
                        // A station missing from Items is not removed, and selection falls to the
                        // first item.
                        index = 0;
                    }
                    if (Items.Count > 0)
                    {
                        // Keeps the same position where possible. With three items, deleting index
                        // 2 leaves two, so index equals Count and drops to 1, the new last item;
                        // deleting index 0 selects the former second item, now at 0.
                        if (index == Items.Count && index > 0)
                        {
                            index--;
                        }
                        WorkSiteItem = Items[index];
                    }
                    Messager?.Success("删除工作站成功");
                }
            }
        }
        async void EnableWorkSite(object obj)
        {
            StateType state = StateType.Use;
            // An already enabled station only gets a message and no request. A null WorkSiteItem
            // falls through, and WorkSiteFlagChange then warns.
            if (WorkSiteItem?.IsUse == state.GetHashCode())
            {
                Messager?.Success("工作站已启用");
                return;
            }
            if (await WorkSiteFlagChange(state))
            {
                // The local flag takes the enum's integer value, matching the use_flag that was
                // sent.
                WorkSiteItem.IsUse = state.GetHashCode();
                Messager?.Success("启用工作站成功");
            }
        }
        async void DisableWorkSite(object obj)
        {
            StateType state = StateType.Unuse;
            if (WorkSiteItem?.IsUse == state.GetHashCode())
            {
                Messager?.Success("工作站已停用");
                return;
            }
            if (await WorkSiteFlagChange(state))
            {
                WorkSiteItem.IsUse = state.GetHashCode();
                Messager?.Success("停用工作站成功");
            }
        }
        /// <summary>
        /// Returns false when there is no current station or the request throws, after showing the
        /// error, and true otherwise.
        /// </summary>
        async Task<bool> WorkSiteFlagChange(StateType state)
        {
            bool flag = false;
            try
            {
                if (WorkSiteItem == null)
                {
                    Messager?.Warning("没有可修改工作站");
                    return flag;
                }
                Loading?.Show();
                // Delete posts to the delete endpoint and the other states post to the use-flag
                // endpoint; both send the id and the state's integer value.
                await ServiceRequestV2.Post(state == StateType.Delete ? LisConstant.WORK_SITE_DEL : LisConstant.WORK_SITE_IS_USE)
                        .Add("id", WorkSiteItem.Id)
                        .Add("use_flag", state.GetHashCode())
                        .RequestAsync("");
                flag = true;
            }
            catch (Exception e)
            {
                Messager?.Error(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
            return flag;
        }
        internal async void InitDatas()
        {
            // WorkSiteInit is async void and is not awaited, so the station load runs alongside
            // the department load while both toggle Loading.
            WorkSiteInit(null);
            try
            {
                CommandReload = new ActionCommand(WorkSiteInit, 500);
                CommandSaveSite = new ActionCommand(WorkSiteSave, 500);
                CommandDelete = new ActionCommand(DeleteWorkSite, 500);
                CommandEnable = new ActionCommand(EnableWorkSite, 500);
                CommandDisable = new ActionCommand(DisableWorkSite, 500);
                CommandNameChanged = new ActionCommand(NameChanged, 0);
                CommandAddSite = new ActionCommand(AddWorkSite, 0);

                Loading?.Show();
                var deptdatas = await LisApiUtils.HospitalDeptDatas();
                // Each department maps to itself. A duplicate entry makes ToDictionary throw, and
                // the catch below then shows the error.
                DeptDatas = deptdatas?.ToDictionary(k => k, v => v);
            }
            catch (Exception e)
            {
                Messager?.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        /// <summary>
        /// Replaces Items with a new collection instead of updating it, then selects the first
        /// station. An empty result leaves WorkSiteItem unchanged.
        /// </summary>
        async void WorkSiteInit(object obj)
        {
            try
            {
                Loading?.Show();
                var datas = await LisApiUtils.WorkSiteDatas(StateType.Delete);
                // A null result makes the ObservableCollection constructor throw, and the catch
                // shows that as a warning.
                Items = new ObservableCollection<WorkStation>(datas);
                if (datas?.Count > 0)
                {
                    WorkSiteItem = datas[0];
                }
            }
            catch (Exception e)
            {
                Messager.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}

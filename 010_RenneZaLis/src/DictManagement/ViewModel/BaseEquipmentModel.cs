/*
 * Backs a paged list of instrument records that has one editable current selection. InitDatas
 * starts loading the first page and fills the lookup dictionaries for the form. It creates the
 * commands only after all lookups have loaded. Saving posts the selected item to the add or the
 * update endpoint. Delete, enable and disable all go through BaseEquipFlagChange, and each updates
 * Items and BaseEquipItem locally only when the request succeeds. BaseEquipmentInit copies server
 * fields into the fields the form edits, then selects the first row or starts a blank new record
 * when no pages are reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renneza.Service.Client;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Notification;
using RenneZa.His.Common;
using RenneZa.Lis.Models;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.DictManagement.ViewModel
{
    /// <summary>
    /// 仪器信息
    /// </summary>
    internal class BaseEquipmentModel : ListViewModel<BaseEquipInfo>
    {

        #region  界面属性

        /// <summary>
        /// 查询条件
        /// </summary>
        [NotifyProperty]
        public string SearchEquipmentKey { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// 当前选中仪器
        /// </summary>
        [NotifyProperty]
        public BaseEquipInfo BaseEquipItem { get => (BaseEquipInfo)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 申请类型
        /// </summary>
        [NotifyProperty]
        public Dictionary<object, object> TestTypeDatas { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 申请类型
        /// </summary>
        [NotifyProperty]
        public Dictionary<object, object> TestTypeAllDatas { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 当前选中申请类型
        /// </summary>
        [NotifyProperty]
        public string TestType { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// 接口类型
        /// </summary>
        [NotifyProperty]
        public Dictionary<object, object> MonitorTypeDatas { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 通信串口
        /// </summary>
        [NotifyProperty]
        public Dictionary<object, object> SerialProtDatas { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 通讯速率
        /// </summary>
        [NotifyProperty]
        public Dictionary<object, object> SpeedDatas { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 新增模式
        /// </summary>
        [NotifyProperty]
        public System.Windows.Input.ICommand CommandSuperAdd { get => (System.Windows.Input.ICommand)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 重新查询
        /// </summary>
        [NotifyProperty]
        public System.Windows.Input.ICommand CommandReload { get => (System.Windows.Input.ICommand)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 项目保存
        /// </summary>
        [NotifyProperty]
        public System.Windows.Input.ICommand CommandSave { get => (System.Windows.Input.ICommand)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 项目删除
        /// </summary>
        [NotifyProperty]
        public System.Windows.Input.ICommand CommandDelete { get => (System.Windows.Input.ICommand)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 项目启用
        /// </summary>
        [NotifyProperty]
        public System.Windows.Input.ICommand CommandEnable { get => (System.Windows.Input.ICommand)GetValue(); set => SetValue(value); }

        /// <summary>
        /// 项目禁用
        /// </summary>
        [NotifyProperty]
        public System.Windows.Input.ICommand CommandDisable { get => (System.Windows.Input.ICommand)GetValue(); set => SetValue(value); }

        #endregion  界面属性

        /// <summary>
        /// 新增仪器
        /// </summary>
        /// <param name="obj"></param>
        public void AddBaseEquipment(object obj)
        {
            // The new item has no Id, so the next save takes the add path in BaseEquipmentSave.
            BaseEquipItem = new BaseEquipInfo { EquipName = "" };
        }

        private async void BaseEquipmentSave(object obj)
        {
            Loading?.Show();
            try
            {
                // The return inside try still runs the finally block, so the loading indicator is
                // hidden even when validation fails.
                if (!BaseEquipItem.Validate())
                {
                    Messager?.Warning(BaseEquipItem.ErrorMessage);
                    return;
                }
                // A blank Id selects the add endpoint, and isAdd is also passed to AddDataValues.
                // "Valid" is sent as true on both paths.
                bool isAdd = string.IsNullOrWhiteSpace(BaseEquipItem.Id);
                var data = await ServiceRequestV2.Post(isAdd ? LisConstant.BASE_EQUIPMENT_ADD : LisConstant.BASE_EQUIPMENT_UPDATE)
                                          .AddDataValues(BaseEquipItem, true, isAdd)
                                          .Add("Valid", true).RequestAsync();
                if (isAdd)
                {
                    // The same object that was posted goes to the top of the list, and it then
                    // receives the server-assigned "InstrumentId" and IsUse 1 without a reload.
                    Items.Insert(0, BaseEquipItem);
                    BaseEquipItem.Id = data.One<string>("InstrumentId");
                    BaseEquipItem.IsUse = 1;
                    Messager?.Success("新增成功了");
                }
                else
                {
                    Messager?.Success("修改成功了");
                }
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private async void DeleteBaseEquipment(object obj)
        {
            // If the user cancels the confirmation, the method returns before any request is made.
            if (!WdWinUtils.WinConfirm("请确认是否要删除当前的仪器信息？", "如果此仪器有技师标本正在检测"))
            {
                return;
            }
            if (await BaseEquipFlagChange(StateType.Delete))
            {
                // Worked example: with 5 items, deleting index 4 leaves 4 items, so index equals
                // Count and the selection moves to index 3. Deleting index 2 selects the item that
                // moved into index 2. If the list becomes empty, BaseEquipItem keeps the deleted
                // object.
                int index = Items.IndexOf(BaseEquipItem);
                if (index >= 0)
                {
                    Items.RemoveAt(index);
                }
                else
                {
                    index = 0;
                }
                if (Items.Count > 0)
                {
                    if (index == Items.Count && index > 0)
                    {
                        index--;
                    }
                    BaseEquipItem = Items[index];
                }
                Messager?.Success("人员已经删除");
            }
        }

        private async void EnableBaseEquipment(object obj)
        {
            var state = StateType.Use;
            var isuse = BaseEquipItem?.IsUse;
            // For an enum, GetHashCode gives its underlying integer, which is compared with IsUse.
            // With no selection, isuse is null, the check fails, and BaseEquipFlagChange then
            // reports the missing selection.
            if (isuse == state.GetHashCode())
            {
                Messager?.Success("当前仪器已经是启用状态了");
                return;
            }
            if (await BaseEquipFlagChange(state))
            {
                BaseEquipItem.IsUse = state.GetHashCode();
                Messager?.Success("仪器已经启用了");
            }
        }

        private async void DisableBaseEquipment(object obj)
        {
            var state = StateType.Unuse;
            var isuse = BaseEquipItem?.IsUse;
            if (isuse == state.GetHashCode())
            {
                Messager?.Success("当前仪器已经是禁用状态了");
                return;
            }
            if (await BaseEquipFlagChange(state))
            {
                BaseEquipItem.IsUse = state.GetHashCode();
                Messager?.Success("仪器已被禁用");
            }
        }

        /// <summary>
        /// Returns true only when the request finishes without throwing. Callers change local state
        /// only on true.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> BaseEquipFlagChange(StateType state)
        {
            bool f = false;
            try
            {
                // This early return happens before Loading.Show, but finally still calls Hide.
                if (BaseEquipItem == null)
                {
                    Messager?.Warning("您还没有选中任何要更改的仪器");
                    return f;
                }
                Loading?.Show();
                // Delete and state changes share this request shape. Both send the instrument id
                // and the numeric state, and only the endpoint differs.
                var url = state == StateType.Delete ? LisConstant.BASE_EQUIPMENT_DEL : LisConstant.BASE_EQUIPMENT_IS_USE;
                await ServiceRequestV2.Post(url)
                                .Add("InstrumentId", BaseEquipItem.Id, false)
                                .Add("IsUse", state.GetHashCode())
                                .RequestAsync();
                f = true;
            }
            catch (Exception ex)
            {
                Messager?.Error(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
            return f;
        }

        internal async void InitDatas()
        {
            // BaseEquipmentInit is async void and is not awaited, so the first page loads
            // alongside the lookups below. Both show and hide the same loading indicator.
            BaseEquipmentInit(0);
            Loading?.Show();
            try
            {
                var testTypes = await LisApiUtils.TestTypdDatas(StateType.Use);
                // This dictionary is built before the extra entry is inserted, so it holds only
                // the real test types. TestTypeAllDatas adds the "所有申请类型" entry with an empty
                // TypeId in first position. A duplicate TypeId makes ToDictionary throw, which the
                // catch turns into a warning.
                TestTypeDatas = testTypes?.ToDictionary<TestType, object, object>(k => k.TypeId, v => v.TypeName);
                var item = new TestType { TypeId = "", TypeName = "所有申请类型" };
                testTypes?.Insert(0, item);
                TestTypeAllDatas = testTypes?.ToDictionary<TestType, object, object>(k => k.TypeId, v => v.TypeName);
                MonitorTypeDatas = (await LisApiUtils.MonitorTypeDatas())
                                   ?.ToDictionary<WdDict, object, object>(k => k.Key, v => v.Value);
                SerialProtDatas = (await LisApiUtils.SerialPortDatas())
                                    ?.ToDictionary<WdDict, object, object>(k => k.Key, v => v.Value);
                SpeedDatas = (await LisApiUtils.CommuSpeedDatas())
                               ?.ToDictionary<WdDict, object, object>(k => k.Key, v => v.Value);
                // The commands are assigned only after every lookup succeeds. Any exception above
                // leaves them unset.
                CommandReload = new ActionCommand(BaseEquipmentInit);
                CommandSave = new ActionCommand(BaseEquipmentSave);
                CommandDelete = new ActionCommand(DeleteBaseEquipment);
                CommandEnable = new ActionCommand(EnableBaseEquipment);
                CommandDisable = new ActionCommand(DisableBaseEquipment);
                CommandSuperAdd = new ActionCommand(AddBaseEquipment, 0);
            }
            catch (Exception ex)
            {
                Messager.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        public override void OnCommandRefresh(object parameter)
        {
            // Refresh reloads only when the last load reported at least one page.
            if (PageTotal > 0)
            {
                BaseEquipmentInit(parameter);
            }
        }

        internal async void BaseEquipmentInit(object pageIndex)
        {
            Loading?.Show();
            try
            {
                // A non-int page index, such as null, is treated as page 0. The pager shows the
                // page being loaded; the page framework leaves its index to the model.
                PageIndex = pageIndex as int? ?? 0;
                // The search key, page size, page index and selected TestType filter the query,
                // and StateType.All includes both enabled and disabled instruments.
                var r = await LisApiUtils.BaseEquipmentDatas(StateType.All, SearchEquipmentKey, PageSize, PageIndex, TestType);
                var datas = r.List<BaseEquipInfo>("InstrumentList");
                // The server names differ from the properties the edit form binds to, so each
                // value is copied across, for example Name to EquipName and CommunicationSpeed to
                // BandRate.
                foreach (var item in datas)
                {
                    item.EquipName = item.Name;
                    item.TestTypeId = item.TypeId;
                    item.MonitorType = item.InterfaceType;
                    item.MonitorClass = item.InterfaceParam;
                    item.PortOrPathExt = item.PortOrPath;
                    item.BandRate = item.CommunicationSpeed;
                }
                // Items is replaced rather than cleared, so the view receives a new collection for
                // each page.
                Items = new System.Collections.ObjectModel.ObservableCollection<BaseEquipInfo>(datas);
                PageTotal = r.One<int>("PageTotal");
                if (PageTotal > 0)
                {
                    // The first row of the page becomes the current selection for editing.
                    BaseEquipItem = datas[0];
                }
            }
            catch (Exception ex)
            {
                Messager.Warning(ex.Message);
            }
            finally
            {
                // The check runs in finally, so it also applies after a failed request. In that
                // case PageTotal still holds its previous value. When no pages are reported, a
                // blank new record is offered for entry.
                if (PageTotal <= 0)
                {
                    AddBaseEquipment(null);
                }
                Loading?.Hide();
            }
        }
    }
}

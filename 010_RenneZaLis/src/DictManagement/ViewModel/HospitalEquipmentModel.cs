/*
 * Backs the hospital instrument list screen, which handles searching, adding, editing, deleting,
 * enabling, disabling and instrument coding. InitDatas must run first: it loads the test type and
 * work site lookups and only then creates the commands, so a failed lookup leaves every command
 * uncreated. LoadDatas fills Items and selects the first row. The add, edit and coding commands
 * push child editors onto the parent fragment's stack. Delete, enable and disable all post through
 * HospitalEquipFlagChange and change the local Items or SelectedItem only when it reports success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Renneza.Service.Client;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Lis.DictManagement.Fragments.Child;
using RenneZa.Lis.Models;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.DictManagement.ViewModel
{
    /// <summary>
    /// 医院仪器Model
    /// </summary>
    class HospitalEquipmentModel : ListViewModel<HospitalEquip>
    {
        /// <summary>
        /// Host fragment whose ParentFragment receives the pushed editors. It must be assigned
        /// before the add, edit or coding commands run, because each of them dereferences it.
        /// </summary>
        internal Fragment fragment;

        /// <summary>
        /// 搜索关键字
        /// </summary>
        public string SearchKey { get => GetString("SearchKey"); set => SetValue(value, "SearchKey"); }
        /// <summary>
        /// 检验类型Datas
        /// </summary>
        public Dictionary<object, object> TestTypeDatas { get => (Dictionary<object, object>)GetValue("TestTypeDatas"); set => SetValue(value, "TestTypeDatas"); }

        /// <summary>
        /// 工作站点Datas
        /// </summary>
        public Dictionary<object, object> WorkSiteDatas { get => (Dictionary<object, object>)GetValue("WorkSiteDatas"); set => SetValue(value, "WorkSiteDatas"); }

        /// <summary>
        /// Bound to LoadDatas by InitDatas; running it replaces Items wholesale with the search
        /// result.
        /// </summary>
        public ICommand CommandLoadDatas { get => (ICommand)GetValue("CommandLoadDatas"); set => SetValue(value, "CommandLoadDatas"); }
        /// <summary>
        /// 新增命令
        /// </summary>
        public ICommand CommandNew { get => (ICommand)GetValue("CommandNew"); set => SetValue(value, "CommandNew"); }
        /// <summary>
        /// 编辑命令
        /// </summary>
        public ICommand CommandUpdate { get => (ICommand)GetValue("CommandUpdate"); set => SetValue(value, "CommandUpdate"); }

        /// <summary>
        /// 删除命令
        /// </summary>
        public ICommand CommandDelete { get => (ICommand)GetValue("CommandDelete"); set => SetValue(value, "CommandDelete"); }

        /// <summary>
        /// 启用命令
        /// </summary>
        public ICommand CommandEnable { get => (ICommand)GetValue("CommandEnable"); set => SetValue(value, "CommandEnable"); }

        /// <summary>
        /// 停用命令
        /// </summary>
        public ICommand CommandDisable { get => (ICommand)GetValue("CommandDisable"); set => SetValue(value, "CommandDisable"); }

        /// <summary>
        /// 仪器编码
        /// </summary>
        public ICommand CommandMachineNumber { get => (ICommand)GetValue("CommandMachineNumber"); set => SetValue(value, "CommandMachineNumber"); }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="parameter"></param>
        async void LoadDatas(object parameter)
        {
            try
            {
                // The spinner is hidden in the finally block, so a failed request does not leave
                // it showing.
                Loading?.Show();
                // StateType.All lists enabled and disabled instruments alike, so the enable and
                // disable commands can act on either.
                var response = await LisApiUtils.HospitalEquipmentDatas(StateType.All, SearchKey, 200);
                List<HospitalEquip> dics = response.List<HospitalEquip>(HttpFields.DATA_LIST);
                // PageTotal comes from the server's total field, not from the number of rows
                // returned.
                PageTotal = response.One<Int32>(HttpFields.DATA_TOTAL);
                Items = new ObservableCollection<HospitalEquip>(dics);
                // Preselecting the first row gives edit, delete, enable and coding a target
                // without a click; an empty result leaves SelectedItem as it was.
                if ((dics?.Count ?? 0) > 0) SelectedItem = dics[0];
                Messager?.Info($"成功加载{dics.Count}条记录!");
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

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="obj"></param>
        public void AddHospitalEquip(Object obj)
        {
            // No existing row is passed for a new instrument. AddSuccessAction routes the saved
            // item to any, which appends it to Items so the list shows it without a reload.
            HospitalEquipEditFragment frag = new HospitalEquipEditFragment(null)
            {
                Model =
                {
                    AddSuccessAction = any,
                    Title = "仪器新增"
                }
            };
            fragment.ParentFragment.FragmentStackPush(new FragmentHolder(frag, false), -1);
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="obj"></param>
        async void UpdateHospitalEquip(Object obj)
        {
            try
            {
                // Nothing is requested without a selection, because both the lookup and the editor
                // need the row.
                if (SelectedItem is null)
                {
                    Messager?.Warning("请选择一条记录再操作!");
                    return;
                }

                // 根据仪器ID获取仪器配置项
                Loading?.Show();
                // Fetches the base equipment record by the row's EquipId, not its own Id, as a
                // dynamic ExpandoObject so fields can be added to it below.
                dynamic baseEquipItem= await ServiceRequestV2.Post(LisConstant.BASE_EQUIPMENT_ONE)
                    .Add(HttpFields.ID, SelectedItem.EquipId)
                    .RequestOne<ExpandoObject>(HttpFields.DATA);
                // Hidden before the editor opens; if the request throws, the finally block hides
                // it instead.
                Loading?.Hide();

                // The editor receives the row's PortOrPath through the base item's portOrPath
                // member.
                baseEquipItem.portOrPath = SelectedItem.PortOrPath;

                HospitalEquipEditFragment frag = new HospitalEquipEditFragment(SelectedItem)
                {
                    Model =
                    {
                        BaseEquipItem = baseEquipItem,
                        Title = "仪器修改"
                    }
                };
                fragment.ParentFragment.FragmentStackPush(new FragmentHolder(frag, false), -1);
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
        /// 删除 谨慎操作 APP删除和网页删除仪器都需要谨慎操作
        /// </summary>
        /// <param name="obj"></param>
        async void DeleteHospitalEquip(Object obj)
        {
            // The server is contacted only after the user confirms; cancelling does nothing.
            if (WdWinUtils.WinConfirm("确定要删除选中的仪器？", "如果删除的话这台仪器上检验的结果将无法查看。请谨慎操作！"))
            {
                if (await HospitalEquipFlagChange(StateType.Delete))
                {
                    // The selection is kept next to the removed row. For example, with 3 rows and
                    // index 2 deleted, 2 rows remain, index equals Count, so index 1 is selected;
                    // with index 0 deleted, the old second row becomes index 0 and is selected.
                    int index = Items.IndexOf(SelectedItem);
                    if (index >= 0)
                    {
                        Items.RemoveAt(index);
                    }
                    else
                    {
                        // If the selected row is not in Items, the first row is selected after the
                        // delete.
                        index = 0;
                    }
                    if (Items.Count > 0)
                    {
                        if (index == Items.Count && index > 0) index--;
                        SelectedItem = Items[index];
                    }
                    Messager?.Success("删除成功!");
                }
            }
        }

        /// <summary>
        /// Enum GetHashCode returns the underlying value, so IsUse is compared with the numeric Use
        /// state. With no selection, _isUse is null, the comparison is false, and
        /// HospitalEquipFlagChange shows the selection warning and returns false.
        /// </summary>
        async void EnableHospitalEquip(Object obj)
        {
            int? _isUse = SelectedItem?.IsUse;
            StateType _state = StateType.Use;
            if (_isUse == _state.GetHashCode())
            {
                Messager?.Success("可用的项目不能做该操作!");
                return;
            }
            if (await HospitalEquipFlagChange(_state))
            {
                // The local flag changes only after the server call succeeds, so on failure the
                // row keeps showing its old state.
                SelectedItem.IsUse = _state.GetHashCode();
                Messager?.Success("操作成功!");
            }
        }

        /// <summary>
        /// Mirrors EnableHospitalEquip, using the Unuse state and the same success-only local
        /// update.
        /// </summary>
        async void DisableHospitalEquip(Object obj)
        {
            int? _isUse = SelectedItem?.IsUse;
            StateType _state = StateType.Unuse;
            if (_isUse == _state.GetHashCode())
            {
                Messager?.Success("不可用的项目不能做该操作!");
                return;
            }
            if (await HospitalEquipFlagChange(_state))
            {
                SelectedItem.IsUse = _state.GetHashCode();
                Messager?.Success("操作成功!");
            }
        }

        /// <summary>
        /// 医院仪器数据更改状态
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        async Task<bool> HospitalEquipFlagChange(StateType state)
        {
            // Stays false unless the request completes, so every caller leaves Items and IsUse
            // untouched on errors and on a missing selection.
            bool _isSuccess = false;
            try
            {
                if (SelectedItem is null)
                {
                    Messager?.Warning("请选中一条记录再操作!");
                    return false;
                }
                Loading?.Show();
                // Delete goes to the delete endpoint and every other state to the is-use endpoint.
                // Both send the hospital row Id and the numeric state.
                await ServiceRequestV2
                    .Post(state == StateType.Delete ? LisConstant.HOSPITAL_EQUIP_DEL : LisConstant.HOSPITAL_EQUIP_IS_USE)
                    .Add(HttpFields.ID, SelectedItem.Id)
                    .Add(HttpFields.STATE, state.GetHashCode())
                    .RequestAsync();
                _isSuccess = true;
            }
            catch (Exception e)
            {
                // Failures are reported as errors here and converted to a false return rather than
                // rethrown, so the async void callers never see the exception.
                Messager?.Error(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
            return _isSuccess;
        }

        /// <summary>
        /// 仪器编码
        /// </summary>
        /// <param name="obj"></param>
        void MachineNumber(Object obj)
        {
            if (SelectedItem is null)
            {
                Messager?.Warning("请选择一条记录再操作!");
                return;
            }
            // The coding editor is keyed by the hospital row Id, and its title is built from the
            // row's Name.
            EquipmentCodeFragment frag = new EquipmentCodeFragment(SelectedItem.Id)
            {
                Model =
                {
                    Title = $"{SelectedItem.Name}编码填写"
                }
            };
            fragment.ParentFragment.FragmentStackPush(new FragmentHolder(frag, false), -1);
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        internal async void InitDatas()
        {
            try
            {
                Loading?.Show();

                var _content = await LisApiUtils.TestTypdDatas(StateType.Use);
                // Maps TypeId to TypeName with object keys so views can look up display names. A
                // null result throws here and aborts InitDatas before any command is created.
                TestTypeDatas = _content.ToDictionary<TestType, object, object>(k => k.TypeId, v => v.TypeName);

                var _content2 = await LisApiUtils.WorkSiteDatas(StateType.Use);
                // The null-conditional makes a null work site result leave WorkSiteDatas null
                // instead of throwing.
                WorkSiteDatas = _content2?.ToDictionary<WorkStation, object, object>(k => k.Id, v => v.Name);

                // The commands are created only after both lookups succeed; an exception above
                // skips this whole block.
                CommandLoadDatas = new ActionCommand(LoadDatas);
                CommandNew = new ActionCommand(AddHospitalEquip);
                CommandUpdate = new ActionCommand(UpdateHospitalEquip);
                CommandDelete = new ActionCommand(DeleteHospitalEquip);
                CommandEnable = new ActionCommand(EnableHospitalEquip);
                CommandDisable = new ActionCommand(DisableHospitalEquip);
                CommandMachineNumber = new ActionCommand(MachineNumber);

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
        /// Success callback of the add editor. It creates Items if LoadDatas has not run yet, then
        /// appends the new item at the end of the list.
        /// </summary>
        private void any(HospitalEquip group)
        {
            if (Items == null)
            {
                Items = new System.Collections.ObjectModel.ObservableCollection<HospitalEquip>();
            }
            Items.Add(group);
        }
    }
}

/*
 * View model for a paged list of test groups, with a keyword search, a test-type filter and
 * commands to add, edit, delete, enable, disable and copy groups. InitDatas must run first: it
 * fills the lookup dictionaries and only then creates the commands. LoadDatas fetches one page
 * from the service, replaces Items and selects its first row into GroupItem. Update, delete,
 * enable and disable all act on GroupItem. Edit and copy screens are pushed onto the parent of the
 * `fragment` field and report back through callbacks that either patch Items in place or reload
 * the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Lis.DictManagement.Fragments.Child;
using RenneZa.Lis.Models;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;
using Renneza.Service.Client;

namespace RenneZa.Lis.DictManagement.ViewModel
{

    class TestGrouptModel : ListViewModel<TestGroup>
    {
        /// <summary>
        /// Hosting fragment whose ParentFragment receives the pushed editor screens; it must be
        /// assigned before CommandNew, CommandUpdate or CommandCopy run, or
        /// `this.fragment.ParentFragment` throws NullReferenceException.
        /// </summary>
        internal Fragment fragment;
        /// <summary>
        /// 是否超级管理员
        /// </summary>
        public bool IsSuperAdmin
        {
            get
            {
                return GetBool(nameof(IsSuperAdmin));
            }

            set
            {
                SetValue(value, nameof(IsSuperAdmin));
            }
        }
        /// <summary>
        /// 检验类型
        /// </summary>
        public string TestType
        {
            get
            {
                return GetString(nameof(TestType));
            }

            set
            {
                SetValue(value, nameof(TestType));
            }
        }
        /// <summary>
        /// 搜索关键字
        /// </summary>
        public string SearchGroupKey
        {
            get
            {
                return GetString(nameof(SearchGroupKey));
            }

            set
            {
                SetValue(value, nameof(SearchGroupKey));
            }
        }
        /// <summary>
        /// 项目组信息
        /// </summary>
        public TestGroup GroupItem
        {
            get
            {
                return (TestGroup)GetValue(nameof(GroupItem));
            }

            set
            {
                SetValue(value, nameof(GroupItem));
            }
        }
        /// <summary>
        /// Key-to-display lookup tables, filled once by InitDatas; each stays null if its API call
        /// returned a null list, because of the `?.` before ToDictionary.
        /// </summary>
        public Dictionary<object, object> TrueFalseDatas
        {
            get
            {
                return (Dictionary<object, object>)GetValue(nameof(TrueFalseDatas));
            }

            set
            {
                SetValue(value, nameof(TrueFalseDatas));
            }
        }
        /// <summary>
        /// First entry has an empty key labelled 全部, inserted by InitDatas ahead of the service's
        /// types.
        /// </summary>
        public Dictionary<object, object> TestTypeDatas
        {
            get
            {
                return (Dictionary<object, object>)GetValue(nameof(TestTypeDatas));
            }

            set
            {
                SetValue(value, nameof(TestTypeDatas));
            }
        }
        public Dictionary<object, object> BiaoBenTypeDatas
        {
            get
            {
                return (Dictionary<object, object>)GetValue(nameof(BiaoBenTypeDatas));
            }

            set
            {
                SetValue(value, nameof(BiaoBenTypeDatas));
            }
        }
        public Dictionary<object, object> SampleCountDatas
        {
            get
            {
                return (Dictionary<object, object>)GetValue(nameof(SampleCountDatas));
            }

            set
            {
                SetValue(value, nameof(SampleCountDatas));
            }
        }
        public Dictionary<object, object> SexDatas
        {
            get
            {
                return (Dictionary<object, object>)GetValue(nameof(SexDatas));
            }

            set
            {
                SetValue(value, nameof(SexDatas));
            }
        }
        public Dictionary<object, object> SendTypeDatas
        {
            get
            {
                return (Dictionary<object, object>)GetValue(nameof(SendTypeDatas));
            }

            set
            {
                SetValue(value, nameof(SendTypeDatas));
            }
        }
        /// <summary>
        /// 加载列表
        /// </summary>
        public ICommand CommandLoadDatas
        {
            get
            {
                return (ICommand)GetValue(nameof(CommandLoadDatas));
            }

            set
            {
                SetValue(value, nameof(CommandLoadDatas));
            }
        }
        public ICommand CommandNew
        {
            get
            {
                return (ICommand)GetValue(nameof(CommandNew));
            }

            set
            {
                SetValue(value, nameof(CommandNew));
            }
        }
        public ICommand CommandUpdate
        {
            get
            {
                return (ICommand)GetValue(nameof(CommandUpdate));
            }

            set
            {
                SetValue(value, nameof(CommandUpdate));
            }
        }
        public ICommand CommandDelete
        {
            get
            {
                return (ICommand)GetValue(nameof(CommandDelete));
            }

            set
            {
                SetValue(value, nameof(CommandDelete));
            }
        }
        public ICommand CommandEnable
        {
            get
            {
                return (ICommand)GetValue(nameof(CommandEnable));
            }

            set
            {
                SetValue(value, nameof(CommandEnable));
            }
        }
        public ICommand CommandDisable
        {
            get
            {
                return (ICommand)GetValue(nameof(CommandDisable));
            }

            set
            {
                SetValue(value, nameof(CommandDisable));
            }
        }
        public ICommand CommandCopy
        {
            get
            {
                return (ICommand)GetValue(nameof(CommandCopy));
            }

            set
            {
                SetValue(value, nameof(CommandCopy));
            }
        }
        public void AddGroup(object obj)
        {
            // Passing null opens the editor for a new group; the success callback binds to the
            // AddGroup overload that matches the delegate's signature, so a saved group is
            // appended locally without a reload.
            GroupEditFragment fragment = new GroupEditFragment(null);
            fragment.Model.AddSuccessAction = AddGroup;
            // The local `fragment` shadows the field, so `this.` is needed to reach the hosting
            // fragment.
            this.fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragment));
        }
        private void UpdateGroup(object obj)
        {
            try
            {
                if (GroupItem == null)
                {
                    Messager?.Warning("请选择要修改的项目组");
                    return;
                }

                // The editor receives the selected instance; on success UpdateGroup(TestGroup)
                // swaps the returned group into Items by Id.
                GroupEditFragment fragment = new GroupEditFragment(GroupItem);
                fragment.Model.AddSuccessAction = UpdateGroup;
                this.fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragment));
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
        /// 删除项目组
        /// </summary>
        private async void DeleteGroup(object obj)
        {
            // Declining the confirmation returns before any request is made or any row is removed.
            if (!WdWinUtils.WinConfirm("是否删除此项目组?", "危险操作"))
                return;
            if (await GroupFlagChange(StateType.Delete))
            {
                // Selection after removal keeps the same position, or steps back when the last row
                // went. Example: Items [A,B,C] with C selected: index 2 is removed, Count becomes
                // 2, index equals Count and drops to 1, so B is selected. With A selected, B
                // slides into index 0 and is selected. If the list is now empty this block is
                // skipped.
                int index = Items.IndexOf(GroupItem);
                Items.RemoveAt(index);
                //为选中项
                if (Items.Count > 0)
                {
                    if (index == Items.Count && index > 0)
                    {
                        index--;
                    }
                    GroupItem = Items[index];
                }
                Messager?.Success("删除成功");
            }
        }
        /// <summary>
        /// 启用项目组
        /// </summary>
        private async void EnableGroup(object obj)
        {
            StateType state = StateType.Use;
            // When nothing is selected, `GroupItem?.IsUse` is null and the comparison is false, so
            // control reaches GroupFlagChange, which shows the no-selection warning.
            if (GroupItem?.IsUse == state.GetHashCode())
            {
                Messager?.Success("项目组已是启用状态");
                return;
            }
            if (await GroupFlagChange(state))
            {
                // The flag is only changed locally after the server call succeeded; the list is
                // not reloaded.
                GroupItem.IsUse = state.GetHashCode();
                Messager?.Success("操作成功");
            }
        }
        /// <summary>
        /// 停用项目组
        /// </summary>
        private async void DisableGroup(object obj)
        {
            StateType state = StateType.Unuse;
            // Mirrors EnableGroup with StateType.Unuse; both compare IsUse with the same hash-code
            // number that GroupFlagChange sends as STATE.
            if (GroupItem?.IsUse == state.GetHashCode())
            {
                Messager?.Success("项目组已是停用状态");
                return;
            }
            if (await GroupFlagChange(state))
            {
                GroupItem.IsUse = state.GetHashCode();
                Messager?.Success("操作成功");
            }
        }
        /// <summary>
        /// 修改项目组标识操作
        /// </summary>
        /// <param name="state"></param>
        /// <returns>成功true</returns>
        private async Task<bool> GroupFlagChange(StateType state)
        {
            // Starts false so that a missing selection or any exception reports failure; callers
            // only touch Items or GroupItem on true.
            bool flag = false;
            try
            {
                if (GroupItem == null)
                {
                    Messager?.Warning("请选择要操作的项目组");
                    return flag;
                }
                // Shown only after the selection check; the finally block hides it on every path,
                // including the early return.
                Loading?.Show();
                // StateType.Delete picks the delete endpoint and every other state the usage-flag
                // endpoint; both get the group Id and the state's hash code.
                await ServiceRequestV2
                    .Post(state == StateType.Delete ? LisConstant.GROUP_DEL : LisConstant.GROUP_IS_USE)
                    .Add(HttpFields.ID, GroupItem.Id)
                    .Add(HttpFields.STATE, state.GetHashCode())
                    .RequestAsync();
                // Reached only if RequestAsync completed without throwing; a thrown error goes to
                // the error message and leaves false.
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
        /// <summary>
        /// 复制标准项目组
        /// </summary>
        private void CopyBaseGroup(object obj)
        {
            // A copy reports success without a group object, so OnAddSuccess reloads the list from
            // page 0 instead of patching Items.
            BaseGroupFragment fragment = new BaseGroupFragment();
            fragment.Model.AddSuccessAction = OnAddSuccess;
            this.fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragment));
        }

        /// <summary>
        /// 准备数据
        /// </summary>
        internal async void InitDatas()
        {
            try
            {
                Loading?.Show();
                // If HospitalCode is null, Equals throws NullReferenceException, which the catch
                // below turns into a warning, and nothing after this line runs.
                IsSuperAdmin = His.Common.His.his.HospitalCode.Equals("8888");

                // The lookups are awaited one after another. ToDictionary throws on a duplicate or
                // null key, and any failure jumps to the catch, skipping the later lookups and the
                // command creation at the end. In that case every Command property stays null.
                List<WdDict> wdDicts = await LisApiUtils.WdDictDatas(LisConstant.DICT_CODE_VALID_FLAG);
                TrueFalseDatas = wdDicts?.ToDictionary<WdDict, object, object>(k => k.Key, v => v.Value);

                List<TestType> testTypes = (await LisApiUtils.TestTypdDatas(StateType.Use, false));
                // Inserted at index 0 so the all-types entry comes first in the dictionary built
                // from this list.
                TestType testType = new TestType() { TypeId = "", TypeName = "全部" };
                testTypes?.Insert(0, testType);
                TestTypeDatas = testTypes?.ToDictionary<TestType, object, object>(k => k.TypeId, v => v.TypeName);

                List<ExemplarInfo> bbs = await LisApiUtils.BiaoBenTypdDatas(StateType.Delete);
                BiaoBenTypeDatas = bbs?.ToDictionary<ExemplarInfo, object, object>(k => k.Id, v => v.Name);

                List<WdDict> sampleCounts = await LisApiUtils.SampleCountDatas();
                SampleCountDatas = sampleCounts?.ToDictionary<WdDict, object, object>(k => k.Key, v => v.Value);

                List<WdDict> sex = await LisApiUtils.SexDatas();
                SexDatas = sex?.ToDictionary<WdDict, object, object>(k => k.Key, v => v.Value);

                List<ExamineType> types = await LisApiUtils.SendTypdDatas(StateType.Delete, false);
                SendTypeDatas = types?.ToDictionary<ExamineType, object, object>(k => k.TypeId, v => v.TypeName);

                IsValidateEnabled = false;

                // Commands are created only after every lookup table loaded, so the screen's
                // buttons have nothing bound until initialization succeeds.
                CommandLoadDatas = new ActionCommand(LoadDatas);
                CommandNew = new ActionCommand(AddGroup);
                CommandUpdate = new ActionCommand(UpdateGroup);
                CommandDelete = new ActionCommand(DeleteGroup);
                CommandEnable = new ActionCommand(EnableGroup);
                CommandDisable = new ActionCommand(DisableGroup);
                CommandCopy = new ActionCommand(CopyBaseGroup);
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
        /// 刷新列表
        /// </summary>
        /// <param name="parameter"></param>
        public override void OnCommandRefresh(object parameter)
        {
            // PageTotal is 0 before the first load and after a load that reported no pages;
            // refresh does nothing then, and otherwise reloads the page given by the parameter.
            if (PageTotal == 0)
            {
                return;
            }
            //刷新
            LoadDatas(parameter);
        }
        /// <summary>
        /// 装载数据
        /// </summary>
        /// <param name="parameter"></param>
        private async void LoadDatas(object parameter)
        {
            try
            {
                Loading?.Show();
                // A non-int or null parameter falls back to page 0. For example, CommandLoadDatas
                // executed with null loads page 0, while a refresh passing 3 loads page 3.
                PageIndex = (parameter as int?) ?? 0;
                // Query uses StateType.Delete together with the search key, page size and index,
                // and the selected test type.
                ResponseEntityV2 responseEntity = await LisApiUtils.GroupDatas(StateType.Delete, SearchGroupKey, PageSize, PageIndex, TestType, false);
                //响应数据
                List<TestGroup> items = responseEntity.List<TestGroup>("List");
                PageTotal = responseEntity.One<int>("PageTotal");
                // A new collection replaces Items, so rows that were patched in locally are
                // discarded on every load.
                Items = new ObservableCollection<TestGroup>(items);
                // The first row of each loaded page is selected. An empty page clears the
                // selection.
                if ((items?.Count ?? 0) > 0)
                {
                    GroupItem = items[0];
                }
                else
                {
                    GroupItem = null;
                }
                Messager?.Info($"加载{items.Count}条记录");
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
        /// 新增项目组成功
        /// </summary>
        /// <param name="group"></param>
        private void AddGroup(TestGroup group)
        {
            // Items may still be null if no page has been loaded; the new group is appended at the
            // end and the selection is left unchanged.
            if (Items == null)
            {
                Items = new ObservableCollection<TestGroup>();
            }

            Items.Add(group);
        }
        /// <summary>
        /// 修改项目组成功
        /// </summary>
        /// <param name="group"></param>
        private void UpdateGroup(TestGroup group)
        {
            if (Items == null)
            {
                Items = new ObservableCollection<TestGroup>();
            }

            // Matches by Id with object.Equals, so boxed Ids compare by value. If no row matches,
            // FirstOrDefault yields null and IndexOf returns -1, which leads to the append branch.
            int index = Items.IndexOf(Items.FirstOrDefault(g => Equals(g.Id, group.Id)));
            if (index >= 0)
            {
                // The old instance is replaced, so GroupItem is pointed at the new object to keep
                // the selection on the edited row.
                Items[index] = group;
                GroupItem = group;
            }
            else
            {
                // An unmatched group is appended without being selected.
                Items.Add(group);
            }
        }
        /// <summary>
        /// 复制项目组成功
        /// </summary>
        private void OnAddSuccess()
        {
            // Null makes LoadDatas fall back to page 0, so a copy always returns the user to the
            // first page.
            LoadDatas(null);
        }
    }

}

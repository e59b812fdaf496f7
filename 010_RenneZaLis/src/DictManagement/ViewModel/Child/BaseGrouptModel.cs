/*
 * View model for a paged list of test groups. InitDatas fills the lookup dictionaries (test types,
 * sex, send types), creates the two commands and loads page 0. LoadDatas asks the server for one
 * page filtered by SearchGroupKey and TestType, replaces Items, stores PageTotal and selects the
 * first row. SaveCopyBaseGroups posts the ids of the ticked rows, shows the server's reply, then
 * calls AddSuccessAction and closes the fragment. Both commands stay unset until InitDatas has
 * run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Renneza.Service.Client;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Lis.Models;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.DictManagement.ViewModel.Child
{
    /// <summary>
    /// 组合维护 -> 列表
    /// </summary>
    class BaseGrouptModel : ListViewModel<TestGroup>
    {
        /// <summary>
        /// Closed only after a copy succeeds, so it must be assigned before CommandSaveCopy runs.
        /// </summary>
        internal Fragment fragment;

        /// <summary>
        /// Called after a successful copy and before the fragment closes.
        /// </summary>
        public Action AddSuccessAction;

        /// <summary>
        /// 根据 检验类型 查询
        /// </summary>
        public string TestType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 普通搜索关键字
        /// </summary>
        public string SearchGroupKey
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 当前选中行
        /// </summary>
        public TestGroup GroupItem
        {
            get { return (TestGroup)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>- 集合 -效验状态</summary>
        public Dictionary<object, object> TrueFalseDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>- 集合 -检验类型</summary>
        public Dictionary<object, object> TestTypeDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>- 集合 -样本类型</summary>
        public Dictionary<object, object> BiaoBenTypeDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>- 集合 -样本容器</summary>
        public Dictionary<object, object> SampleCountDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>- 集合 -性别</summary>
        public Dictionary<object, object> SexDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>- 集合 -取样部位</summary>
        public Dictionary<object, object> SendTypeDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>- 命令 -查询列表</summary>
        public ICommand CommandLoadDatas
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>- 命令 -复制到其他科室</summary>
        public ICommand CommandSaveCopy
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 加载基础数据
        /// </summary>
        internal async void InitDatas()
        {
            try
            {
                Loading?.Show();
                var testTypes = (await LisApiUtils.TestTypdDatas(StateType.All, true));
                // An entry with an empty TypeId is put at index 0, so selecting it passes "" as
                // TestType, meaning no type filter.
                TestType obj = new TestType() { TypeId = "", TypeName = "全部" };
                testTypes?.Insert(0, obj);
                // If the lookup returns null, TestTypeDatas becomes null. A duplicate TypeId makes
                // ToDictionary throw, and the catch then skips the remaining lookups, the command
                // setup and the first load.
                TestTypeDatas = testTypes?.ToDictionary(k => (object)k.TypeId, v => (object)v.TypeName);

                var SexDatas1 = await LisApiUtils.SexDatas();
                SexDatas = SexDatas1 == null ? null : SexDatas1.ToDictionary(k => (object)k.Key, v => (object)v.Value);

                var SendTypeDatas1 = await LisApiUtils.SendTypdDatas(StateType.All, false);
                SendTypeDatas = SendTypeDatas1 == null ? null : SendTypeDatas1.ToDictionary(k => (object)k.TypeId, v => (object)v.TypeName);

                IsValidateEnabled = false;

                // The commands are created only here, so they stay null if an earlier step throws.
                CommandLoadDatas = new ActionCommand(LoadDatas, 500);
                CommandSaveCopy = new ActionCommand(SaveCopyBaseGroups, 500);

                // A null parameter makes LoadDatas start at page 0.
                LoadDatas(null);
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

        public override void OnCommandRefresh(object parameter)
        {
            // A PageTotal of 0 blocks refresh. This includes a last search that matched nothing,
            // until CommandLoadDatas runs again.
            if (PageTotal == 0)
            {
                return;
            }
            LoadDatas(parameter);
        }

        /// <summary> 加载 列表 </summary>
        private async void LoadDatas(object parameter)
        {
            try
            {
                Loading?.Show();
                // Only a boxed int selects a page: 3 gives PageIndex 3, while null or any other
                // type resets it to 0.
                PageIndex = parameter as int? ?? 0;
                ResponseEntityV2 result = await LisApiUtils.GroupDatas(StateType.All, SearchGroupKey, PageSize, PageIndex,TestType, true);
                List<TestGroup> list = result.List<TestGroup>(LisConstant.DATA_ITEMS);
                PageTotal = result.One<int>(LisConstant.PAGE_TOTAL);
                // Items is replaced as a whole rather than merged. A null list makes the
                // ObservableCollection constructor throw ArgumentNullException, which the catch
                // shows as a warning.
                Items = new ObservableCollection<TestGroup>(list);
                //----------------------------------------------------------------------
                //默认选择第一行数据
                if ((list?.Count ?? 0) > 0) GroupItem = list[0];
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

        /// <summary> 复制到 其他科室 </summary>
        private async void SaveCopyBaseGroups(object obj)
        {
            try
            {
                Loading?.Show();
                // Items holds only the current page, so only rows ticked on that page are copied.
                List<TestGroup> groups = Items.ToList().FindAll(a => a.IsSelected);
                // With nothing ticked, the thrown message is shown through the catch's Alert and
                // no request is sent.
                if ((groups?.Count ?? 0) == 0)
                {
                    throw new Exception("没有选中数据,请勾选要复制的数据后再操作！");
                }
                StringBuilder sb = new StringBuilder(100);
                foreach (var item in groups)
                {
                    // Each id is followed by a comma, for example ids 5 and 9 build "5,9,".
                    sb.Append(item.Id + ",");
                }
                // Removes the last comma ("5,9," becomes "5,9"). This is safe because the check
                // above guarantees at least one id.
                sb.Length -= 1;
                string msg = await Renneza.Service.Client.ServiceRequestV2.Post(LisConstant.COPY_BASE_GROUPS).Add("groups", sb.ToString(), false).RequestOne<string>();
                WdWinUtils.Alert(msg);
                AddSuccessAction?.Invoke();
                // Reached only after the server replies, so a failed request leaves the fragment
                // open.
                fragment.Close();
            }
            catch (Exception e)
            {
                // Copy errors, including the empty-selection case, are shown in a WdWinUtils
                // alert.
                WdWinUtils.Alert(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}

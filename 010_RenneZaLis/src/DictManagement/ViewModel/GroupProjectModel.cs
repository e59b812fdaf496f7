/*
 * View model for a screen that pairs paged test groups with the projects assigned to each group
 * and a paged list of projects that can be added. LoadGroupDatas fetches a page of groups and
 * selects the first one, and that selection, through the GroupItem setter, loads the group's
 * assigned projects (GroupTordaVioatas) and the first page of addable projects (TordaVioatas).
 * Adding and removing post to the service and then change the local ObservableCollection in place
 * instead of reloading it. Moving only swaps neighbours locally, and the new order reaches the
 * service only when CommandProjectOrderSave sends the whole id sequence. InitDatas has to run
 * first, because it creates the commands and the project page size that the loaders and the
 * ProjectPageSize setter depend on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Text;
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
    internal class GroupProjectModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// ProjectEdit pushes the edit screen onto fragment.ParentFragment's stack, so this has to
        /// be assigned before ProjectEdit is called.
        /// </summary>
        internal Fragment fragment;

        /// <summary>
        /// 检测方法
        /// </summary>
        public String TestType
        {
            // Passed as the method filter to LisApiUtils.GroupDatas each time groups are loaded.
            get { return GetString("TestType"); }
            set { SetValue(value, "TestType"); }
        }

        /// <summary>
        /// 搜索组合关键字
        /// </summary>
        public String SearchGroupKey
        {
            // Keyword sent with every group page request; changing it has no effect until
            // CommandFindGroup runs again.
            get { return GetString("SearchGroupKey"); }
            set { SetValue(value, "SearchGroupKey"); }
        }

        /// <summary>
        /// 搜索项目关键字
        /// </summary>
        public String SearchProjectKey
        {
            // Name filter sent with every addable-project request from
            // LoadGroupCanAddTordaVioatas.
            get { return GetString("SearchProjectKey"); }
            set { SetValue(value, "SearchProjectKey"); }
        }

        /// <summary>
        /// The current page of groups; set to null when a search reports no pages.
        /// </summary>
        public List<TestGroup> GroupDatas
        {
            get { return GetValue("GroupDatas") as List<TestGroup>; }
            set { SetValue(value, "GroupDatas"); }
        }

        public TestGroup GroupItem
        {
            get { return GetValue("GroupItem") as TestGroup; }
            set
            {
                // The value is stored before loading because LoadGroupTordaVioatas reads
                // GroupItem.Id. A null clears the selection but leaves both item lists as they
                // were.
                SetValue(value, "GroupItem");
                if (value == null)
                {
                    return;
                }
                LoadGroupTordaVioatas();
                LoadGroupCanAddTordaVioatas(0);
            }
        }

        /// <summary>
        /// Projects assigned to the selected group, in the order that GroupProjectOrderSave sends.
        /// It is an ObservableCollection so that add, remove and swap show up in bound lists
        /// without the collection being replaced.
        /// </summary>
        public ObservableCollection<GroupProject> GroupTordaVioatas
        {
            get { return GetValue("GroupTordaVioatas") as ObservableCollection<GroupProject>; }
            set { SetValue(value, "GroupTordaVioatas"); }
        }

        /// <summary>
        /// The selected row of GroupTordaVioatas; delete, move and edit all act on it.
        /// </summary>
        public GroupProject GroupProjectItem
        {
            get
            { return GetValue("GroupProjectItem") as GroupProject; }
            set { SetValue(value, "GroupProjectItem"); }
        }

        /// <summary>
        /// One page of addable projects; ProjectItem is the entry that GroupAddProject adds to the
        /// group.
        /// </summary>
        public List<ExamineProject> TordaVioatas
        {
            get { return GetValue("TordaVioatas") as List<ExamineProject>; }
            set { SetValue(value, "TordaVioatas"); }
        }

        public ExamineProject ProjectItem
        {
            get { return GetValue("ProjectItem") as ExamineProject; }
            set { SetValue(value, "ProjectItem"); }
        }

        /// <summary>
        /// 是否
        /// </summary>
        public Dictionary<Object, Object> TrueFalseDatas
        {
            get { return GetValue("TrueFalseDatas") as Dictionary<Object, Object>; }
            set { SetValue(value, "TrueFalseDatas"); }
        }

        /// <summary>
        /// 检测方法
        /// </summary>
        public Dictionary<Object, Object> TestTypeDatas
        {
            // Built from the service list with a placeholder prepended, so its first entry is not
            // a real method.
            get { return GetValue("TestTypeDatas") as Dictionary<Object, Object>; }
            set { SetValue(value, "TestTypeDatas"); }
        }

        /// <summary>
        /// 标本类型
        /// </summary>
        public Dictionary<Object, Object> BiaoBenTypeDatas
        {
            get { return GetValue("BiaoBenTypeDatas") as Dictionary<Object, Object>; }
            set { SetValue(value, "BiaoBenTypeDatas"); }
        }

        /// <summary>
        /// 标本数量
        /// </summary>
        public Dictionary<Object, Object> SampleCountDatas
        {
            get { return GetValue("SampleCountDatas") as Dictionary<Object, Object>; }
            set { SetValue(value, "SampleCountDatas"); }
        }

        /// <summary>
        /// 性别
        /// </summary>
        public Dictionary<Object, Object> SexDatas
        {
            get { return GetValue("SexDatas") as Dictionary<Object, Object>; }
            set { SetValue(value, "SexDatas"); }
        }

        /// <summary>
        /// 检测结果发送接收单位
        /// </summary>
        public Dictionary<Object, Object> SendTypeDatas
        {
            get { return GetValue("SendTypeDatas") as Dictionary<Object, Object>; }
            set { SetValue(value, "SendTypeDatas"); }
        }

        /// <summary>
        /// 项目类型
        /// </summary>
        public Dictionary<Object, Object> ProjectTypeDatas
        {
            get { return GetValue("ProjectTypeDatas") as Dictionary<Object, Object>; }
            set { SetValue(value, "ProjectTypeDatas"); }
        }
        /// <summary>
        /// 项目页码开始值
        /// </summary>
        public int ProjectPageIndexStart
        {
            // First page number; the ProjectPageSize setter falls back to it when the current page
            // goes past the end.
            get { return GetInt("ProjectPageIndexStart"); }
            set { SetInt(value, "ProjectPageIndexStart"); }
        }

        /// <summary>
        /// 项目分页大小
        /// </summary>
        public int ProjectPageSize
        {
            get { return GetInt("ProjectPageSize"); }
            set
            {
                // The old size is read before the store so that the reload below runs only when
                // the size really changes.
                int i = GetInt("ProjectPageSize");
                SetInt(value, "ProjectPageSize");
                if (i != value)
                {
                    // Worked example: with start 0, index 3, new size 50 and total 120, the
                    // product is 3 × 50 = 150 > 120, so the index resets to 0 before the reload.
                    if ((ProjectPageIndex - ProjectPageIndexStart) * value > ProjectPageTotal)
                    {
                        ProjectPageIndex = ProjectPageIndexStart;
                    }
                    // During InitDatas the size is set before the commands exist, so
                    // CommandFindProject is still null here and no query runs.
                    if (CommandFindProject?.CanExecute(ProjectPageIndex) == true)
                    {
                        CommandFindProject.Execute(ProjectPageIndex);
                    }
                }
            }
        }

        /// <summary>
        /// 项目页面索引
        /// </summary>
        public int ProjectPageIndex
        {
            get { return GetInt(ProjectPageIndexStart, "ProjectPageIndex"); }
            set { SetInt(value, "ProjectPageIndex"); }
        }

        /// <summary>
        /// 项目信息总页数
        /// </summary>
        public int ProjectPageTotal
        {
            get { return GetInt("ProjectPageTotal"); }
            set { SetInt(value, "ProjectPageTotal"); }
        }

        /// <summary>
        /// 搜索组合指令
        /// </summary>
        public ICommand CommandFindGroup
        {
            get { return GetValue("CommandFindGroup") as ICommand; }
            set { SetValue(value, "CommandFindGroup"); }
        }

        /// <summary>
        /// 搜索项目指令
        /// </summary>
        public ICommand CommandFindProject
        {
            get { return GetValue("CommandFindProject") as ICommand; }
            set { SetValue(value, "CommandFindProject"); }
        }

        /// <summary>
        /// 组合增加项目
        /// </summary>
        public ICommand CommandAddProject
        {
            get { return GetValue("CommandAddProject") as ICommand; }
            set { SetValue(value, "CommandAddProject"); }
        }

        /// <summary>
        /// 组合中移除项目
        /// </summary>
        public ICommand CommandDelProject
        {
            get { return GetValue("CommandDelProject") as ICommand; }
            set { SetValue(value, "CommandDelProject"); }
        }

        /// <summary>
        /// 组合项目上下移动
        /// </summary>
        public ICommand CommandProjectMove
        {
            get { return GetValue("CommandProjectMove") as ICommand; }
            set { SetValue(value, "CommandProjectMove"); }
        }

        /// <summary>
        /// 保存项目新顺序
        /// </summary>
        public ICommand CommandProjectOrderSave
        {
            get { return GetValue("CommandProjectOrderSave") as ICommand; }
            set { SetValue(value, "CommandProjectOrderSave"); }
        }

        /// <summary>
        /// Sets the page size and the commands, then loads every lookup dictionary. If any request
        /// throws, the remaining lookups are skipped and a warning is shown.
        /// </summary>
        internal async void InitDatas()
        {
            try
            {
                ProjectPageSize = 20;

                #region 命令初始化部分,放在词典数据初始化之前
                // Both find commands receive the page index as their command parameter; a
                // parameter that is not an Int32 is treated as page 0.
                this.CommandFindGroup = new ActionCommand(LoadGroupDatas);
                this.CommandFindProject = new ActionCommand(LoadGroupCanAddTordaVioatas);

                this.CommandAddProject = new ActionCommand(GroupAddProject);
                this.CommandDelProject = new ActionCommand(GroupDelProject);

                // The move command's parameter chooses the direction in GroupProjectMove.
                this.CommandProjectMove = new ActionCommand(GroupProjectMove, 0);
                this.CommandProjectOrderSave = new ActionCommand(GroupProjectOrderSave);
                #endregion

                #region 初始化词典数据
                // ?. leaves the dictionary null when the request yields null. Keys and values are
                // boxed so that they fit the Dictionary<Object, Object> properties. A duplicate
                // key makes ToDictionary throw, which jumps to the catch and skips every later
                // lookup.
                TrueFalseDatas = (await LisApiUtils.WdDictDatas("para.truefalse"))?.ToDictionary(k => (object)k.Key, v => (object)v.Value);

                Dictionary<Object, Object> dd = new Dictionary<Object, Object>();
                dd.Add("pageSize", 200);
                dd.Add("pageIndex", 0);
                dd.Add("tested", 1);
                List<TestType> lis = await LisApiUtils.TestTypdDatas(StateType.Use, false);
                // Placeholder inserted at index 0 so that it is listed first. A returned type with
                // the same TypeId would make the ToDictionary below throw.
                TestType testType = new TestType()
                {
                    TypeId = "",
                    TypeName = "--项目检测方法--"
                };
                lis?.Insert(0, testType);
                TestTypeDatas = lis?.ToDictionary(k => (object)k.TypeId, v => (object)v.TypeName);

                List<ExemplarInfo> exes = await LisApiUtils.BiaoBenTypdDatas(StateType.Use);
                BiaoBenTypeDatas = exes?.ToDictionary(k => (object)k.Id, v => (object)v.Name);

                List<WdDict> wds = await LisApiUtils.SampleCountDatas();
                SampleCountDatas = wds?.ToDictionary(k => (object)k.Key, v => (object)v.Value);
                List<WdDict> wds2 = await LisApiUtils.SexDatas();
                SexDatas = wds2?.ToDictionary(k => (object)k.Key, v => (object)v.Value);

                // Same pattern as the other lookups: only in-use entries, keyed by TypeId.
                List<ExamineType> exs = await LisApiUtils.SendTypdDatas(StateType.Use, false);
                SendTypeDatas = exs?.ToDictionary(k => (object)k.TypeId, v => (object)v.TypeName);

                List<WdDict> wds3 = await LisApiUtils.ResultTypeDatas();
                ProjectTypeDatas = wds3?.ToDictionary(k => (object)k.Key, v => (object)v.Value);
                #endregion
            }
            catch (Exception e)
            {
                this.Messager?.Warning(e.Message);
            }
        }

        /// <summary>
        /// Reloads only after an earlier search returned pages. After an empty result, refresh does
        /// nothing until CommandFindGroup runs again.
        /// </summary>
        public override void OnCommandRefresh(object parameter)
        {
            if (this.PageTotal > 0)
            {
                LoadGroupDatas(parameter);
            }
        }

        /// <summary>
        /// 加载配置
        /// </summary>
        /// <param name="pageIndex"></param>
        internal async void LoadGroupDatas(object pageIndex)
        {
            try
            {
                Loading?.Show();
                // Uses the base class PageSize, not ProjectPageSize, and falls back to page 0 when
                // the parameter is not an Int32.
                var dds = await LisApiUtils.GroupDatas(StateType.Use, SearchGroupKey, PageSize, pageIndex as Int32? ?? 0, TestType);
                this.PageTotal = dds.One<Int32>("pageTotal");
                if (this.PageTotal > 0)
                {
                    List<TestGroup> groupInfos = dds.List<TestGroup>("datas");
                    this.GroupDatas = groupInfos;
                    // Assigning through the GroupItem setter loads this group's projects and page
                    // 0 of the addable projects. This relies on "datas" holding at least one row
                    // whenever pageTotal is positive.
                    this.GroupItem = groupInfos[0];
                }
                else
                {
                    this.GroupDatas = null;
                    this.GroupItem = null;
                }
            }
            catch (Exception e)
            {
                this.Messager.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Called only from the GroupItem setter after its null check, so GroupItem is set here.
        /// </summary>
        private async void LoadGroupTordaVioatas()
        {
            try
            {
                Loading?.Show();
                var dds = await LisApiUtils.GroupTordaVioatas(GroupItem.Id);
                List<GroupProject> ps = dds.List<GroupProject>("datas");
                // A new collection replaces the old one, so moves on the previously selected group
                // that were never saved are dropped.
                this.GroupTordaVioatas = new ObservableCollection<GroupProject>(ps);
                // The first assigned project is preselected; an empty group leaves nothing
                // selected.
                if (GroupTordaVioatas?.Count > 0)
                {
                    this.GroupProjectItem = GroupTordaVioatas[0];
                }
                else
                {
                    this.GroupProjectItem = null;
                }
            }
            catch (Exception e)
            {
                this.Messager.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 加载可添加的项目
        /// </summary>
        /// <param name="pageIndex"></param>
        internal async void LoadGroupCanAddTordaVioatas(object pageIndex)
        {
            try
            {
                Loading?.Show();
                Dictionary<Object, Object> dd = new Dictionary<Object, Object>
                 {
                     { "pageSize", this.ProjectPageSize },
                     { "pageIndex", pageIndex as Int32? ?? 0 },
                     { "tested", 1 },      //有效的项目
                     { "projectName", SearchProjectKey }
                 };
                // The request takes the page size, the page index and the name filter but not the
                // group, so projects already in the group can appear here; GroupAddProject rejects
                // those.
                var dds = await LisApiUtils.TordaVioatas(StateType.Use, ProjectPageSize, pageIndex as Int32? ?? 0, SearchProjectKey);
                // ProjectPageTotal also feeds the page-size check in the ProjectPageSize setter.
                this.ProjectPageTotal = dds.One<Int32>("pageTotal");
                if (this.ProjectPageTotal > 0)
                {
                    List<ExamineProject> ex = dds.List<ExamineProject>("datas");
                    this.TordaVioatas = ex;
                    this.ProjectItem = ex[0];
                }
                else
                {
                    this.TordaVioatas = null;
                }
            }
            catch (Exception e)
            {
                this.Messager.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// The checks run in order: a group is selected, a project is selected, the project is not
        /// already present, then the user confirms. Only after all four does the request go out.
        /// </summary>
        internal async void GroupAddProject(object obj)
        {
            try
            {
                if (GroupItem == null)
                {
                    WdWinUtils.Alert("未选择组合,不能添加项目");
                    return;
                }
                if (ProjectItem == null)
                {
                    WdWinUtils.Alert("未选择项目,不能添加项目");
                    return;
                }
                // Duplicates are found by comparing each local row's ProjectId with the selected
                // project's Id, not by row Id.
                if (GroupTordaVioatas.FirstOrDefault(a => a.ProjectId.Equals(ProjectItem.Id)) != null)
                {
                    WdWinUtils.Alert("组合[" + GroupItem.CombinationName + "]已经添加了[" + ProjectItem.ProjectName + "],不能重复添加!");
                    return;
                }
                if (!WdWinUtils.WinConfirm("需要给组合[" + GroupItem.CombinationName + "]添加[" + ProjectItem.ProjectName + "],确认无误后再继续!"))
                {
                    return;
                }
                // orderIndex is 1-based and places the new project last: a group holding 3
                // projects sends 4. The returned groupProjectId becomes the Id of the new row.
                String groupProjectId = await ServiceRequestV2
                    .Post(LisConstant.GROUP_PROJECT_ADD)
                    .Add("combinationId", GroupItem.Id)//组合Id
                    .Add("projectId", ProjectItem.Id)//项目Id
                    .Add("orderIndex", GroupTordaVioatas.Count + 1)
                    .RequestOne<String>("groupProjectId");

                // The local row is built from the selected project and the returned id instead of
                // being reloaded, so only these fields are filled in.
                GroupProject gp = new GroupProject()
                {
                    Id = groupProjectId,
                    CombinationId = GroupItem.Id,
                    ProjectId = ProjectItem.Id,
                    ProjectName = ProjectItem.ProjectName,
                    ChannelName = ProjectItem.ChannelName,
                    ResultType = ProjectItem.ResultType,
                    DefaultValue = ProjectItem.DefaultValue
                };
                GroupTordaVioatas.Add(gp);
                this.Messager?.Success("项目添加成功!");
            }
            catch (Exception e)
            {
                this.Messager.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Removes the selected assigned project on the service first; the local list changes only
        /// after the request succeeds.
        /// </summary>
        internal async void GroupDelProject(object obj)
        {
            try
            {
                if (GroupProjectItem == null)
                {
                    WdWinUtils.Alert("没有可删除的项目!");
                    return;
                }
                if (!WdWinUtils.WinConfirm("确认要从组合[" + GroupItem.CombinationName + "]移除项目[" + GroupProjectItem.ProjectName + "]吗?"))
                {
                    return;
                }
                await ServiceRequestV2
                    .Post(LisConstant.GROUP_PROJECT_DEL)
                    .Add("groupProjectId", GroupProjectItem.Id)
                    .RequestAsync();
                // Selection after removal: removing index 2 of 3 leaves count 2, so i equals Count
                // and steps back to 1; removing index 0 of 3 keeps i = 0, which now holds the next
                // row.
                Int32 i = GroupTordaVioatas.IndexOf(GroupProjectItem);
                GroupTordaVioatas.RemoveAt(i);
                // When the last row is removed, no new row is selected.
                if (GroupTordaVioatas.Count > 0)
                {
                    if (i == GroupTordaVioatas.Count && i > 0)
                    {
                        i--;
                    }
                    GroupProjectItem = GroupTordaVioatas[i];
                }
                this.Messager?.Success("删除项目成功!");
            }
            catch (Exception e)
            {
                this.Messager.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Reorders only the local collection; nothing is sent until GroupProjectOrderSave runs.
        /// </summary>
        private void GroupProjectMove(object obj)
        {
            if (GroupProjectItem == null)
            {
                WdWinUtils.Alert("没有选择位置调整的项目!");
                return;
            }
            if (obj == null)
            {
                return;
            }
            // Only "_DOWN_" moves down; any other non-null parameter moves up.
            Boolean b = "_DOWN_".Equals(obj.ToString());
            // k starts at -1 and is always replaced by a neighbour index before it is used,
            // because both edge cases return early.
            Int32 i = GroupTordaVioatas.IndexOf(GroupProjectItem), max = GroupTordaVioatas.Count - 1, k = -1;
            if (b)
            {
                if (i == max)
                {
                    this.Messager?.Warning("已经是最下面了,无法向下移动!");
                    return;
                }
                else
                {
                    k = i + 1;
                }
            }
            else
            {
                if (i == 0)
                {
                    this.Messager?.Warning("已经是最上面了,无法向上移动!");
                    return;
                }
                else
                {
                    k = i - 1;
                }
            }
            // The swap goes through the indexer, so the collection raises replace notifications.
            // The selection then follows the moved item: moving index 1 down swaps rows 1 and 2
            // and selects row 2.
            var a = GroupTordaVioatas[i];
            var b1 = GroupTordaVioatas[k];
            GroupTordaVioatas[i] = b1;
            GroupTordaVioatas[k] = a;
            GroupProjectItem = GroupTordaVioatas[k];
        }

        private async void GroupProjectOrderSave(object obj)
        {
            try
            {
                // Loading is shown before the checks; the finally block hides it even when a check
                // returns early.
                Loading?.Show();
                if (GroupItem == null)
                {
                    WdWinUtils.Alert("没有选择组合,无需保存!");
                    return;
                }
                if ((GroupTordaVioatas?.Count ?? 0) == 0)
                {
                    WdWinUtils.Alert("没有项目,无需保存!");
                    return;
                }
                // Joins the row Ids in list order with underscores, for example "a_b_c" for three
                // rows.
                StringBuilder sb = new StringBuilder();
                foreach (var a in GroupTordaVioatas)
                {
                    sb.Append(a.Id + "_");
                }
                // Drops the trailing underscore. The earlier count check guarantees at least one
                // character to remove.
                sb.Length -= 1;
                await ServiceRequestV2.Post(LisConstant.GROUP_PROJECT_ORDER)
                    .Add("combinationId", GroupItem.Id)
                    .Add("orderStr", sb.ToString())
                    .RequestAsync();
                this.Messager?.Success("项目顺序保存成功!");
            }
            catch (Exception e)
            {
                this.Messager.Warning(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Opens the edit screen for the selected assigned project. It prefers the matching entry
        /// on the loaded addable-project page and falls back to fetching it by ProjectId.
        /// </summary>
        internal async void ProjectEdit()
        {
            if (GroupProjectItem == null)
            {
                WdWinUtils.Alert("未选择项目!");
                return;
            }
            try
            {
                ExamineProject project = TordaVioatas?.FirstOrDefault(a => a.Id.Equals(GroupProjectItem.ProjectId));
                if (project == null)
                {
                    project = await LisApiUtils.ProjectFindById(GroupProjectItem.ProjectId);
                }
                // If neither source yields the project, nothing opens and no message is shown.
                if (project != null)
                {
                    ProjectEditFragment projectEditFragment = new ProjectEditFragment(project);
                    fragment.ParentFragment.FragmentStackPush(new FragmentHolder(projectEditFragment));
                }
            }
            catch (Exception e)
            {
                // Errors here go to WdWinUtils.Alert rather than Messager, unlike the other
                // handlers.
                WdWinUtils.Alert(e.Message);
            }
        }
    }
}

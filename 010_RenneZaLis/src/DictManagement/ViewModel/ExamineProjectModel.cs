/*
 * Backs a paged list of examination projects with add, edit, delete, enable and disable actions,
 * plus editing of the extension rows that belong to the selected project. InitDatas must run
 * first, because it fills three lookup dictionaries and creates every command. The fragment field
 * must be set before any add or edit command runs, since those commands push child fragments onto
 * fragment.ParentFragment. LoadDatas fetches a page into Items and selects its first row, and
 * setting ProjectItem triggers LoadExtDatas, which classifies the project by ResultType and loads
 * either ProjectAttributeDatas or ProjectChangeDatas; child fragments report saved rows back
 * through AddSuccessAction callbacks.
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
    /// <summary>
    /// List view model whose Items, paging values, Loading and Messager come from ListViewModel;
    /// every property declared here reads and writes through GetValue and SetValue, keyed by the
    /// property's own name.
    /// </summary>
    class ExamineProjectModel : ListViewModel<ExamineProject>
    {
        public ExamineProjectModel()
        {
           
        }
        /// <summary>
        /// Host fragment; the add and edit methods dereference fragment.ParentFragment, so this
        /// must be assigned before those commands fire.
        /// </summary>
        internal Fragment fragment;
        public string SearchKey
        {
            get { return GetString("SearchKey"); }
            set { SetValue(value, "SearchKey"); }
        }
        public ExamineProject ProjectItem
        {
            get { return (ExamineProject)GetValue("ProjectItem"); }
            set
            {
                // The value is stored before LoadExtDatas runs because LoadExtDatas reads
                // ProjectItem back; every assignment, including the first-row pick in LoadDatas,
                // starts a new extension-data request.
                SetValue(value, "ProjectItem");
                LoadExtDatas();
            }
        }
        /// <summary>
        /// Set by LoadExtDatas to true when ResultType is 0 or 1; for any other ResultType it stays
        /// false and no extension data is fetched.
        /// </summary>
        public bool IsNotImageProject
        {
            get { return GetBool("IsNotImageProject"); }
            set { SetValue(value, "IsNotImageProject"); }
        }
        /// <summary>
        /// Set by LoadExtDatas from the response Total, and reset to false before each request, so
        /// a skipped or failed load reports no rows.
        /// </summary>
        public bool HaveExtDatas
        {
            get { return GetBool("HaveExtDatas"); }
            set { SetValue(value, "HaveExtDatas"); }
        }
        /// <summary>
        /// True for ResultType 0; such projects use ProjectAttributeDatas.
        /// </summary>
        public bool IsDingLiangProject
        {
            get { return GetBool("IsDingLiangProject"); }
            set { SetValue(value, "IsDingLiangProject"); }
        }
        /// <summary>
        /// Replaced wholesale by LoadExtDatas, and appended to by the AddProjectAttribute callback.
        /// </summary>
        public ObservableCollection<ProjectAttribute> ProjectAttributeDatas
        {
            get { return (ObservableCollection<ProjectAttribute>)GetValue("ProjectAttributeDatas"); }
            set { SetValue(value, "ProjectAttributeDatas"); }
        }
        public ProjectAttribute ProjectAttributeItem
        {
            get { return (ProjectAttribute)GetValue("ProjectAttributeItem"); }
            set { SetValue(value, "ProjectAttributeItem"); }
        }
        /// <summary>
        /// True for ResultType 1; such projects use ProjectChangeDatas.
        /// </summary>
        public bool IsDingXingProject
        {
            get { return GetBool("IsDingXingProject"); }
            set { SetValue(value, "IsDingXingProject"); }
        }
        public ObservableCollection<ProjectResultChange> ProjectChangeDatas
        {
            get { return (ObservableCollection<ProjectResultChange>)GetValue("ProjectChangeDatas"); }
            set { SetValue(value, "ProjectChangeDatas"); }
        }
        public ProjectResultChange ProjectChangeItem
        {
            get { return (ProjectResultChange)GetValue("ProjectChangeItem"); }
            set { SetValue(value, "ProjectChangeItem"); }
        }
        /// <summary>
        /// Set in InitDatas by comparing the HIS hospital code with a fixed code string.
        /// </summary>
        public bool IsSuperAdmin
        {
            get { return GetBool("IsSuperAdmin"); }
            set { SetValue(value, "IsSuperAdmin"); }
        }
        /// <summary>
        /// Lookup tables built in InitDatas from key/value pairs; each one is null when its request
        /// returns null.
        /// </summary>
        public Dictionary<object, object> SexDatas
        {
            get { return (Dictionary<object, object>)GetValue("SexDatas"); }
            set { SetValue(value, "SexDatas"); }
        }
        public Dictionary<object, object> ProjectTypeDatas
        {
            get { return (Dictionary<object, object>)GetValue("ProjectTypeDatas"); }
            set { SetValue(value, "ProjectTypeDatas"); }
        }
        /// <summary>
        /// Filled from the dictionary requested under the name TrueFalse.
        /// </summary>
        public Dictionary<object, object> TrueFalseDatas
        {
            get { return (Dictionary<object, object>)GetValue("TrueFalseDatas"); }
            set { SetValue(value, "TrueFalseDatas"); }
        } 
        #region 指令
        /// <summary>
        /// Every command property stays null until InitDatas assigns it.
        /// </summary>
        public ICommand CommandLoadDatas
        {
            get { return (ICommand)GetValue("CommandLoadDatas"); }
            set { SetValue(value, "CommandLoadDatas"); }
        }

        public ICommand CommandNew
        {
            get { return (ICommand)GetValue("CommandNew"); }
            set { SetValue(value, "CommandNew"); }
        }

        public ICommand CommandUpdate
        {
            get { return (ICommand)GetValue("CommandUpdate"); }
            set { SetValue(value, "CommandUpdate"); }
        }

        public ICommand CommandDelete
        {
            get { return (ICommand)GetValue("CommandDelete"); }
            set { SetValue(value, "CommandDelete"); }
        }

        public ICommand CommandEnable
        {
            get { return (ICommand)GetValue("CommandEnable"); }
            set { SetValue(value, "CommandEnable"); }
        }

        public ICommand CommandDisable
        {
            get { return (ICommand)GetValue("CommandDisable"); }
            set { SetValue(value, "CommandDisable"); }
        }

        public ICommand CommandAddChange
        {
            get { return (ICommand)GetValue("CommandAddChange"); }
            set { SetValue(value, "CommandAddChange"); }
        }

        public ICommand CommandUpdateChange
        {
            get { return (ICommand)GetValue("CommandUpdateChange"); }
            set { SetValue(value, "CommandUpdateChange"); }
        }
        public ICommand CommandDeleteChange
        {
            get { return (ICommand)GetValue("CommandDeleteChange"); }
            set { SetValue(value, "CommandDeleteChange"); }
        }


        public ICommand CommandAddAttr
        {
            get { return (ICommand)GetValue("CommandAddAttr"); }
            set { SetValue(value, "CommandAddAttr"); }
        }
        public ICommand CommandUpdateAttr
        {
            get { return (ICommand)GetValue("CommandUpdateAttr"); }
            set { SetValue(value, "CommandUpdateAttr"); }
        }
        public ICommand CommandDeleteAttr
        {
            get { return (ICommand)GetValue("CommandDeleteAttr"); }
            set { SetValue(value, "CommandDeleteAttr"); }
        }
        #endregion

        #region 检验项目操作

        /// <summary>
        /// Opens an empty ProjectEditFragment and ignores its argument; on a successful save the
        /// callback appends the new project to Items, creating the collection if no page has been
        /// loaded yet.
        /// </summary>
        public void AddProject(object obj)
        {
            ProjectEditFragment projectEdit = new ProjectEditFragment(null);
            projectEdit.Model.AddSuccessAction = (project) =>
            {
                if (Items == null)
                {
                    Items = new ObservableCollection<ExamineProject>();
                }
                Items.Add(project);
            };
            fragment.ParentFragment.FragmentStackPush(new FragmentHolder(projectEdit), -1);
        }

        /// <summary>
        /// Opens ProjectEditFragment on the current selection, or only warns when nothing is
        /// selected; exceptions while building the fragment are shown as warnings instead of
        /// escaping the command.
        /// </summary>
        private void UpdateProject(object obj)
        {
            try
            {
                if (ProjectItem == null)
                {
                    Messager?.Warning("请选择项目");
                    return;
                }
                ProjectEditFragment projectEdit = new ProjectEditFragment(ProjectItem);
                fragment.ParentFragment.FragmentStackPush(new FragmentHolder(projectEdit), -1);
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
        /// Asks for confirmation, then deletes through ProjectFlagChange; the local list is changed
        /// only when the server call succeeds.
        /// </summary>
        private async void DeleteProject(object obj)
        {
            if (!WdWinUtils.WinConfirm("确定删除当前已启用项目吗？", "删除"))
            {
                return;
            }
            if (await ProjectFlagChange(StateType.Delete))
            {
                // Keeps the selection at the same position. Deleting index 2 of 3 leaves 2 rows,
                // so index equals Count and index 1 is selected; deleting index 0 of 3 selects the
                // row that moved into index 0. When the last remaining row is deleted, no new
                // selection is made.
                int index = Items.IndexOf(ProjectItem);
                Items.RemoveAt(index);
                if (Items.Count > 0)
                {
                    if (index == Items.Count && index > 0)
                    {
                        index--;
                    }
                    ProjectItem = Items[index];
                }
                Messager?.Success("操作成功");
            }
        }

        /// <summary>
        /// Returns early when the selection is already in use; a null selection falls through to
        /// ProjectFlagChange, which warns. IsUse is changed locally only after the request
        /// succeeds.
        /// </summary>
        private async void EnableProject(object obj)
        {
            if (ProjectItem?.IsUse == StateType.Use.GetHashCode())
            {
                Messager?.Success("当前项目启用中");
                return;
            }
            if (await ProjectFlagChange(StateType.Use))
            {
                ProjectItem.IsUse = StateType.Use.GetHashCode();
                Messager?.Success("操作成功");
            }
        }

        /// <summary>
        /// Counterpart of EnableProject for the Unuse state, with the same early return and the
        /// same local update after success.
        /// </summary>
        private async void DisableProject(object obj)
        {
            if (ProjectItem?.IsUse == StateType.Unuse.GetHashCode())
            {
                Messager?.Success("当前项目已停用，不需要再次停用");
                return;
            }
            if (await ProjectFlagChange(StateType.Unuse))
            {
                ProjectItem.IsUse = StateType.Unuse.GetHashCode();
                Messager?.Success("操作成功");
            }
        }

        /// <summary>
        /// Shared by delete, enable and disable. It sends the selected Id and the state's
        /// GetHashCode as IsUse, using the delete endpoint for Delete and the in-use endpoint for
        /// every other state. It returns true only when the request completes without throwing;
        /// errors are shown and yield false, and the loading indicator is hidden in every case.
        /// </summary>
        private async Task<bool> ProjectFlagChange(StateType state)
        {
            try
            {
                if (ProjectItem == null)
                {
                    Messager?.Warning("没有选中项目");
                    return false;
                }
                Loading?.Show();
                await ServiceRequestV2.Post(state == StateType.Delete ? LisConstant.EXAM_PROJECT_DEL : LisConstant.EXAM_PROJECT_IS_USE)
                   .Add("Id", ProjectItem.Id)
                   .Add("IsUse", state.GetHashCode())
                   .RequestAsync();
                return true;

            }
            catch (Exception e)
            {
                Messager?.Error(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
            return false;
        }

        #endregion

        #region 项目结果变更

        /// <summary>
        /// 项目结果变更-添加
        /// </summary>
        /// <param name="obj"></param>
        public void AddProjectChange(object obj)
        {
            // Does nothing without a selected project, because the new row is created for
            // ProjectItem.Id.
            if (ProjectItem == null)
            {
                return;
            }
            ProjectChangeFragment projectEdit = new ProjectChangeFragment(ProjectItem.Id);
            // Appends the saved row locally, creating the collection when LoadExtDatas left it
            // null.
            projectEdit.Model.AddSuccessAction = (projectChange) =>
            {
                if (ProjectChangeDatas == null)
                {
                    ProjectChangeDatas = new ObservableCollection<ProjectResultChange>();
                }
                ProjectChangeDatas.Add(projectChange);
            };
            projectEdit.Model.Title = "添加结果变更";
            fragment.ParentFragment.FragmentStackPush(new FragmentHolder(projectEdit), -1);
        }

        /// <summary>
        /// 项目结果变更-编辑
        /// </summary>
        /// <param name="obj"></param>
        private void UpdateProjectReslutChange(object obj)
        {
            try
            {
                if (ProjectChangeItem == null)
                {
                    Messager?.Warning("请选择项目");
                    return;
                }
                // The title reads ProjectItem.ProjectName; if no project is selected, the
                // resulting exception is caught and shown as a warning.
                ProjectChangeFragment projectEdit = new ProjectChangeFragment(ProjectChangeItem);
                projectEdit.Model.Title = ProjectItem.ProjectName + " 结果变更编辑";
                fragment.ParentFragment.FragmentStackPush(new FragmentHolder(projectEdit), -1);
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
        /// 项目结果变更-删除
        /// </summary>
        /// <param name="obj"></param>
        private async void DeleteProjectReslutChange(object obj)
        {
            try
            {
                if (ProjectChangeItem == null)
                {
                    Messager?.Warning("请选择要删除的结果变更");
                    return;
                }
                if (!WdWinUtils.WinConfirm("确定删除当前结果变更吗？", "删除"))
                {
                    return;
                }
                Loading?.Show();
                // The server deletion comes first; if it throws, the catch shows the error and the
                // local collection keeps the row.
                await ServiceRequestV2.Post(LisConstant.PROJECT_CHANGE_DEL)
                    .Add("Id", ProjectChangeItem.Id)
                    .RequestAsync();
                int index = ProjectChangeDatas.IndexOf(ProjectChangeItem);
                ProjectChangeDatas.RemoveAt(index);
                // A new selection is made only when the removed row was the last one and rows
                // remain. Removing index 2 of 3 selects index 1, while removing index 0 leaves
                // ProjectChangeItem untouched.
                if (index == ProjectChangeDatas.Count && index > 0)
                {
                    index--;
                    ProjectChangeItem = ProjectChangeDatas[index];
                }
                Messager?.Success("操作成功");
            }
            catch (Exception e)
            {
                Messager?.Error(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        #endregion

        #region 项目结果操作-鼎量

        /// <summary>
        /// 项目结果操作-添加
        /// </summary>
        /// <param name="obj"></param>
        public void AddProjectAttribute(object obj)
        {
            // Does nothing without a selected project, because the new rule is created for
            // ProjectItem.Id.
            if (ProjectItem == null)
            {
                return;
            }
            ProjectAttributeFragment projectEdit = new ProjectAttributeFragment(ProjectItem.Id);
            // Appends the saved rule locally, creating the collection when LoadExtDatas left it
            // null.
            projectEdit.Model.AddSuccessAction = (projectChange) =>
            {
                if (ProjectAttributeDatas == null)
                {
                    ProjectAttributeDatas = new ObservableCollection<ProjectAttribute>();
                }
                ProjectAttributeDatas.Add(projectChange);
            };
            projectEdit.Model.Title = "添加项目结果规则";
            fragment.ParentFragment.FragmentStackPush(new FragmentHolder(projectEdit), -1);
        }


        /// <summary>
        /// 项目结果操作-编辑
        /// </summary>
        /// <param name="obj"></param>
        private void UpdateProjectAttribute(object obj)
        {
            try
            {
                if (ProjectAttributeItem == null)
                {
                    Messager?.Warning("请选择项目");
                    return;
                }
                // Same title rule as the result-change edit: a null ProjectItem ends in the catch
                // as a warning.
                ProjectAttributeFragment projectEdit = new ProjectAttributeFragment(ProjectAttributeItem);
                projectEdit.Model.Title = ProjectItem.ProjectName + " 结果规则编辑";
                fragment.ParentFragment.FragmentStackPush(new FragmentHolder(projectEdit), -1);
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
        /// 项目结果操作-删除
        /// </summary>
        /// <param name="obj"></param>
        private async void DeleteProjectAttribute(object obj)
        {
            try
            {
                if (ProjectAttributeItem == null)
                {
                    Messager?.Warning("请选择要删除的结果规则");
                    return;
                }
                if (!WdWinUtils.WinConfirm("确定删除当前结果规则吗？", "删除"))
                {
                    return;
                }
                Loading?.Show();
                // The server deletion comes first, so a failed request leaves
                // ProjectAttributeDatas unchanged.
                await ServiceRequestV2.Post(LisConstant.PROJECT_ATTR_EXT_DEL)
                   .Add("Id", ProjectAttributeItem.Id)
                   .RequestAsync();
                int index = ProjectAttributeDatas.IndexOf(ProjectAttributeItem);
                ProjectAttributeDatas.RemoveAt(index);
                // Same reselection rule as for result changes: only the removal of the last row
                // moves the selection back one place.
                if (index == ProjectAttributeDatas.Count && index > 0)
                {
                    index--;
                    ProjectAttributeItem = ProjectAttributeDatas[index];
                }
                Messager?.Success("操作成功");
            }
            catch (Exception e)
            {
                Messager?.Error(e.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        #endregion
        #region 加载数据
        /// <summary>
        /// Must finish before the view's commands work, since every command is created here after
        /// the three lookup requests. Any exception from those requests skips the remaining
        /// assignments, leaving the commands null, and is shown as a warning.
        /// </summary>
        internal async void InitDatas()
        {
            try
            {
                Loading?.Show();
                IsSuperAdmin = RenneZa.His.Common.His.his.HospitalCode.Equals("995");
                var datas = await LisApiUtils.SexDatas();
                // Keys and values are boxed to object for the dictionary properties; a duplicate
                // key would throw inside ToDictionary and be reported by the catch.
                SexDatas = datas?.ToDictionary(k => (object)k.Key, v => (object)v.Value);
                datas = await LisApiUtils.ResultTypeDatas();
                ProjectTypeDatas = datas?.ToDictionary(k => (object)k.Key, v => (object)v.Value);
                datas = await LisApiUtils.WdDictDatas("TrueFalse");
                TrueFalseDatas = datas?.ToDictionary(k => (object)k.Key, v => (object)v.Value);
                IsValidateEnabled = false;
                CommandLoadDatas = new ActionCommand(LoadDatas);
                CommandNew = new ActionCommand(AddProject);
                CommandUpdate = new ActionCommand(UpdateProject);
                CommandDelete = new ActionCommand(DeleteProject);
                CommandEnable = new ActionCommand(EnableProject);
                CommandDisable = new ActionCommand(DisableProject);
                CommandAddChange = new ActionCommand(AddProjectChange);
                CommandUpdateChange = new ActionCommand(UpdateProjectReslutChange);
                CommandDeleteChange = new ActionCommand(DeleteProjectReslutChange);
                CommandAddAttr = new ActionCommand(AddProjectAttribute);
                CommandUpdateAttr = new ActionCommand(UpdateProjectAttribute);
                CommandDeleteAttr = new ActionCommand(DeleteProjectAttribute);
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
        /// Refresh reloads only after a query has reported a non-zero total; with PageTotal 0,
        /// meaning nothing has been loaded yet or the last result was empty, it does nothing.
        /// </summary>
        public override void OnCommandRefresh(object parameter)
        {
            if (PageTotal == 0)
            {
                return;
            }
            LoadDatas(parameter);
        }

        private async void LoadDatas(object parameter)
        {
            try
            {
                Loading?.Show();
                // A parameter that is not an int, including null, means page 0; passing 2 loads
                // page index 2.
                PageIndex = (parameter as int?) ?? 0;
                // Only projects in the Use state are requested, filtered by SearchKey and paged by
                // PageSize and PageIndex.
                var response = await LisApiUtils.TordaVioatas(StateType.Use, this.PageSize, PageIndex, SearchKey);
                var datas = response.List<ExamineProject>("Datas");
                PageTotal = response.One<int>("Total");
                // Items is replaced rather than updated, so rows added earlier through AddProject
                // give way to the server page.
                Items = new ObservableCollection<ExamineProject>(datas);
                if (datas?.Count > 0)
                {
                    // Selecting the first row goes through the ProjectItem setter, which loads
                    // that row's extension data.
                    ProjectItem = datas[0];
                }
                Messager?.Info(string.Format("共查询到{0}个项目！", datas.Count));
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
        /// 加载项目拓展数据
        /// 定性、定量等配置数据
        /// </summary>
        private async void LoadExtDatas()
        {
            if (ProjectItem == null)
            {
                return;
            }
            // ResultType 0 and 1 select the two editable kinds. A ResultType of 2, for example,
            // sets both flags false, so the method returns before any request and leaves both
            // collections as they were.
            IsDingLiangProject = ProjectItem.ResultType == 0;
            IsDingXingProject = ProjectItem.ResultType == 1;
            IsNotImageProject = IsDingLiangProject || IsDingXingProject;
            HaveExtDatas = false;
            if (!IsNotImageProject)
            {
                return;
            }
            try
            {
                Loading?.Show();
                // IsDingLiangProject is passed to the request and also decides below which row
                // type the Datas list is read as.
                var response = await LisApiUtils.ProjectExtDatas(ProjectItem.Id, IsDingLiangProject);
                HaveExtDatas = response.One<int>("Total") > 0;
                if (!HaveExtDatas)
                {
                    // With a Total of 0, both collections are cleared, so rows of the previously
                    // selected project do not remain bound.
                    ProjectAttributeDatas = null;
                    ProjectChangeDatas = null;
                    return;
                }
                // Only the collection for the current kind is replaced; the other one keeps
                // whatever it held.
                if (IsDingLiangProject)
                {
                    var datas = response.List<ProjectAttribute>("Datas");
                    ProjectAttributeDatas = new ObservableCollection<ProjectAttribute>(datas);

                }
                else
                {
                    var datas = response.List<ProjectResultChange>("Datas");
                    ProjectChangeDatas = new ObservableCollection<ProjectResultChange>(datas);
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

        #endregion
    }
}

/*
 * A view model for entering result values on the test projects of one application form.
 * ApplyTordaVioatas holds the rows. Setting ApplyProjectItem puts a row into edit mode, builds
 * dropdown choices for choice-type results from HospitalProjects' ValueRange, and copies the row's
 * value into ResultValue. ResultValue's setter writes edits back to the selected row and flags it
 * as changed. InitDatas loads the lookup dictionaries and hospital projects and is the only place
 * the commands are created; save, reseat and reload each send ApplyId to LisApiUtils, replace the
 * collection with the returned list and pass that list to OnTordaVioatasChangeAction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Lis.Models;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.Business.ViewModel
{
    /// <summary>
    /// 录入申请单检验项目
    /// </summary>
    partial class ApplyProjectModel : ModalViewModel
    {
        public ApplyProjectModel()
        {
            
        }

        #region
        /// <summary>
        /// The row most recently put into edit mode. When the next row is selected, its index is
        /// stored in PreSelectedIndex, which SearchBoxMoveNext uses to decide whether to step
        /// forward.
        /// </summary>
        private ApplyProject PreSelectedProject;
        private int PreSelectedIndex;
        /// <summary>
        /// 是否另开单，另开单默认调项目组套
        /// </summary>
        internal bool IsAddApply
        {
            // When true, the ApplyProjectItem setter stores the selection but skips all edit-mode,
            // dropdown and result-value handling.
            get { return this.GetBool($"{nameof(IsAddApply)}"); }
            set { this.SetValue(value, $"{nameof(IsAddApply)}"); }
        }

        /// <summary>
        /// 检验项目数据
        /// </summary>
        public ObservableCollection<ApplyProject> ApplyTordaVioatas
        {
            get { return (ObservableCollection<ApplyProject>)GetValue($"{nameof(ApplyTordaVioatas)}"); }
            set { this.SetValue(value, $"{nameof(ApplyTordaVioatas)}"); }
        }

        /// <summary>
        /// ApplyId identifies the form in every save, reseat and reload call. An ApplyState above 4
        /// makes the selection setter return before any row becomes editable.
        /// </summary>
        internal string ApplyId;
        internal int ApplyState;
        /// <summary>
        /// 项目结果值选择框
        /// </summary>
        public List<object> ItemValueDatas
        {
            get { return (List<object>)GetValue($"{nameof(ItemValueDatas)}"); }
            set { this.SetValue(value, $"{nameof(ItemValueDatas)}"); }
        }
        /// <summary>
        /// 结果值下拉框开关
        /// </summary>
        public bool ValueFocusOpen
        {
            get { return this.GetBool($"{nameof(ValueFocusOpen)}"); }
            set { this.SetValue(value, $"{nameof(ValueFocusOpen)}"); }
        }
        /// <summary>
        /// 当前选中项目
        /// </summary>
        public ApplyProject ApplyProjectItem
        {
            get { return (ApplyProject)GetValue($"{nameof(ApplyProjectItem)}"); }
            set
            {
                // The value is stored before any checks, so the selection itself changes even when
                // IsAddApply is set or the state is above 4.
                this.SetValue(value, $"{nameof(ApplyProjectItem)}");

                if (value != null && !IsAddApply)
                {
                    if(ApplyState > 4)
                    {
                        return;
                    }
                    if (PreSelectedProject != null)
                    {
                        PreSelectedProject.IsRowEdit = false;
                        // The old row leaves edit mode first and its position is recorded.
                        // PreSelectedIndex therefore holds the index of the previous row, not the
                        // new one; with no earlier selection it starts at 0.
                        PreSelectedIndex = ApplyTordaVioatas.IndexOf(PreSelectedProject);
                    }
                    else
                    {
                        PreSelectedIndex = 0;
                    }

                    value.IsRowEdit = true;
                    value.IsGotFocus = true;
                    PreSelectedProject = value;

                    var projectId = value.ProjectId;
                    // Type 1 gets a dropdown. Type 2 undoes the IsRowEdit set just above, yet
                    // still becomes PreSelectedProject. Any other type clears the dropdown so the
                    // value is typed directly.
                    if (value.ResultType == 1)
                    {
                        //结果类型：选择则选择框
                        if (HospitalProjects?.Count > 0)
                        {
                            // Choices come from the matching hospital project's ValueRange, not
                            // from the row's own ValueRange. If no project matches or the range is
                            // empty, the dropdown is closed and emptied.
                            var project = HospitalProjects.FirstOrDefault(a => projectId.Equals(a.Id));
                            if (!string.IsNullOrEmpty(project?.ValueRange)) {
                                List<object> valueItems = new List<object>();
                                // The range is split on every character of SysConstant.SplitText.
                                // Blank or whitespace pieces are skipped, so two separators in a
                                // row add no empty option.
                                var valueArrays = project.ValueRange.Split(SysConstant.SplitText.ToCharArray());
                                foreach (string str in valueArrays)
                                {
                                    if (!string.IsNullOrWhiteSpace(str))
                                    {
                                        // Each option is an ExpandoObject with a single Value
                                        // property, giving the dropdown one member to bind to for
                                        // display and selection.
                                        dynamic dy = new ExpandoObject();
                                        dy.Value = str;
                                        valueItems.Add(dy);
                                    }
                                }
                                ValueFocusOpen = true;
                                ItemValueDatas = valueItems;
                            }
                            else
                            {
                                //没有维护结果值-无下拉框
                                ValueFocusOpen = false;
                                ItemValueDatas = new List<object>();
                            }
                        }
                        else
                        {
                            ValueFocusOpen = false;
                            ItemValueDatas = new List<object>();
                        }
                    }
                    else if(value.ResultType == 2)
                    {
                        value.IsRowEdit = false;
                    }
                    else
                    {
                        //不是选择类型则直接录入结果值
                        ValueFocusOpen = false;
                        ItemValueDatas = new List<object>();
                    }
                    // Assigned last so the setter's OnItemValueChange runs against the new row.
                    // The row's own value equals this one, so selecting a row never marks it as
                    // changed.
                    ResultValue = value.ResultValue;
                }
            }
        }

        /// <summary>
        /// 结果值类型
        /// </summary>
        public Dictionary<object, object> ProjectTypeDatas
        {
            get { return (Dictionary<object, object>)(GetValue($"{nameof(ProjectTypeDatas)}")); }
            set { this.SetValue(value, $"{nameof(ProjectTypeDatas)}"); }
        }
        /// <summary>
        /// 结果值
        /// </summary>
        public string ResultValue
        {
            get { return this.GetString($"{nameof(ResultValue)}"); }
            set
            {
                // Storing the value first keeps the bound box in step. OnItemValueChange then
                // writes the value back to the selected row.
                this.SetValue(value, $"{nameof(ResultValue)}");
                //项目结果值渠道变化
                this.OnItemValueChange(value);
            }
        }
        /// <summary>
        /// 检验单小组
        /// </summary>
        public Dictionary<object, object> GroupDatas
        {
            get { return (Dictionary<object, object>)GetValue($"{nameof(GroupDatas)}"); }
            set { this.SetValue(value, $"{nameof(GroupDatas)}"); }
        }

        /// <summary>
        /// 医院检验项目
        /// </summary>
        private List<ExamineProject> HospitalProjects { get; set; }

        /// <summary>
        /// 检验单项目双击命令
        /// </summary>
        public ICommand CommandOpeningItem
        {
            get { return (ICommand)GetValue($"{nameof(CommandOpeningItem)}"); }
            set { this.SetValue(value, $"{nameof(CommandOpeningItem)}"); }
        }
        /// <summary>
        /// 检验申请单数据录入提交保存
        /// </summary>
        public ICommand CommandCommit
        {
            get { return (ICommand)GetValue($"{nameof(CommandCommit)}"); }
            set { this.SetValue(value, $"{nameof(CommandCommit)}"); }
        }
        /// <summary>
        /// 检验申请单数据录入重新取值
        /// </summary>
        public ICommand CommandReseat
        {
            get { return (ICommand)GetValue($"{nameof(CommandReseat)}"); }
            set { this.SetValue(value, $"{nameof(CommandReseat)}"); }
        }
        /// <summary>
        /// 检验申请单数据录入数据重载
        /// </summary>
        public ICommand CommandReload
        {
            get { return (ICommand)GetValue($"{nameof(CommandReload)}"); }
            set { this.SetValue(value, $"{nameof(CommandReload)}"); }
        }

        /// <summary>
        /// 弹出框-检验申请组套新增/删除
        /// </summary>
        public ICommand CommandGroupAddOrDel
        {
            get { return (ICommand)GetValue($"{nameof(CommandGroupAddOrDel)}"); }
            set { this.SetValue(value, $"{nameof(CommandGroupAddOrDel)}"); }
        }
        //删除录入的项目
        public ICommand CommandApplyTordaVioel
        {
            get { return (ICommand)GetValue($"{nameof(CommandApplyTordaVioel)}"); }
            set { this.SetValue(value, $"{nameof(CommandApplyTordaVioel)}"); }
        }
        #endregion
        /// <summary>
        /// 方法
        /// </summary>
        #region
        internal async void InitDatas()
        {
            try
            {
                //数据项值类型
                var types = await LisApiUtils.ResultTypeDatas();
                // A null result leaves ProjectTypeDatas null. Keys and values are boxed to object
                // to match the dictionary type used for binding.
                ProjectTypeDatas = types?.ToDictionary(k => (object)k.Key, v => (object)v.Value);
                //项目分类组套
                var groupResult = await LisApiUtils.GroupDatas(StateType.Use, "", 1000, 0);
                // Maps each group's Id to its CombinationName; a null list from the response
                // leaves GroupDatas null.
                GroupDatas = groupResult.List<TestGroup>(LisConstant.DATAS, true)?.ToDictionary(k => (object)k.Id, v => (object)v.CombinationName);
                //医院检验项目
                var projects = await LisApiUtils.QueryHospitalProjects();
                //检验数据
                HospitalProjects = projects;
                // Commands are only created after all three lookups succeed. If any await throws,
                // the catch writes the stack trace and no command is assigned.
                CommandOpeningItem = new ActionCommand(Opening, 0);
                CommandCommit = new ActionCommand(SaveChannelValue, 500);
                CommandReseat = new ActionCommand(ReseatChannelValue, 500);
                CommandReload = new ActionCommand(ReloadApplyValue, 500);
                CommandGroupAddOrDel = new ActionCommand(GroupAddOrDel, 500);
                CommandApplyTordaVioel = new ActionCommand(ApplyTordaVioel, 500);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
        }
        /// <summary>
        /// 双击组合/项目，添加到下方
        /// </summary>
        /// <param name="obj"></param>
        private void Opening(object obj)
        {
            // Does nothing when no row is selected.
            if (ApplyProjectItem == null)
                return;
            // For rows whose ResultType is not 1, the panel-opening event is cancelled, so the
            // value panel opens only for choice-type results.
            if (ApplyProjectItem.ResultType != 1)
            {
                if (obj is Controls.Component.PanelOpeningEventArgs e)
                {
                    e.Cancel = true;
                }
            }
        }
        //组合
        internal async void GroupAdded(string groupId)
        {
            // Creates the collection on first use. Each project of the group becomes a row tagged
            // with groupId so DeleteGroup can later find it. Rows are appended without checking
            // for ones already present.
            if (ApplyTordaVioatas == null)
                ApplyTordaVioatas = new ObservableCollection<ApplyProject>();
            var result = await LisApiUtils.GroupTordaVioatas(groupId);
            foreach (GroupProject gp in result.List<GroupProject>(LisConstant.DATAS, true))
            {
                ApplyProject ap = new ApplyProject
                {
                    ApplyCombinationInfoId = groupId,
                    ProjectId = gp.Id,
                    ProjectName = gp.ProjectName,
                    ResultType = gp.ResultType,
                    ResultRemark = gp.Remark,
                    RefMinValue = gp.RefMinValue,
                    RefMaxValue = gp.RefMaxValue,
                    Unit = gp.Unit,
                    ValueRange = gp.ValueRange
                };
                ApplyTordaVioatas.Add(ap);
            }
        }
        internal void DeleteGroup(string groupId)
        {
            // Iterates over a ToList snapshot so rows can be removed from the observable
            // collection while the loop runs.
            foreach (ApplyProject project in ApplyTordaVioatas.ToList().FindAll(a => a.ApplyCombinationInfoId.Equals(groupId)))
            {
                ApplyTordaVioatas.Remove(project);
            }
        }
        //结果值数值渠道变化
        private void OnItemValueChange(string value)
        {
            var item = ApplyProjectItem;
            // Blank or whitespace input is ignored, so clearing the box leaves the row's stored
            // result as it was.
            if (item == null || string.IsNullOrWhiteSpace(value))
                return;
            // The row is flagged only when the text differs from its current result, which gates
            // SaveChannelValue.
            if (!value.Equals(item.ResultValue))
            {
                item.ResultValue = value;
                item.IsValueChanged = true;
            }
        }
        /// <summary>
        /// 保存修改
        /// </summary>
        /// <param name="obj"></param>
        private async void SaveChannelValue(object obj)
        {
            try
            {
                // At least one row must be flagged. Otherwise the user is alerted and the method
                // returns before the loading indicator is shown.
                if (ApplyTordaVioatas.ToList().FindAll(a => a.IsValueChanged).Count == 0)
                {
                    WdWinUtils.Alert("请修改检验结果值!", LisConstant.APP_TITLE);
                    return;
                }
                Loading?.Show();
                var channels = new List<ChannelModel>();
                // Every row is sent, not only the changed ones, keyed by its ChannelName with its
                // current ResultValue.
                foreach (ApplyProject project in ApplyTordaVioatas)
                {
                    channels.Add(new ChannelModel
                    {
                        ChannelCode = project.ChannelName,
                        ChannelValue = project.ResultValue
                    });
                }
                var applys = await LisApiUtils.ApplyProjectSaveA(ApplyId, channels);
                // The returned list replaces the collection, so the earlier row objects and their
                // change flags are dropped.
                ApplyTordaVioatas = new ObservableCollection<ApplyProject>(applys);
                ProjectChangeAction(applys);
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                // Runs on success, failure and error, so the indicator shown before the call is
                // always hidden.
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 重新获取通道值
        /// </summary>
        /// <param name="obj"></param>
        private async void ReseatChannelValue(object obj)
        {
            try
            {
                Loading?.Show();
                // Asks the server to fetch the channel values again for this form. The result is
                // handled the same way as after a save.
                var applys = await LisApiUtils.ReseatProjectValue(ApplyId);
                ApplyTordaVioatas = new ObservableCollection<ApplyProject>(applys);
                ProjectChangeAction(applys);
            }
            catch(Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        /// <summary>
        /// 重加载-根据申请单ID重新获取数据
        /// </summary>
        /// <param name="obj"></param>
        internal async void ReloadApplyValue(object obj)
        {
            try
            {
                Loading?.Show();
                // Reloads the rows for ApplyId from the server and replaces the local collection,
                // discarding unsaved edits.
                var applys = await LisApiUtils.ApplyProject(ApplyId);
                ApplyTordaVioatas = new ObservableCollection<ApplyProject>(applys);
                ProjectChangeAction(applys);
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
        /// <summary>
        /// 项目集合变化行为
        /// </summary>
        private void ProjectChangeAction(List<ApplyProject> projects)
        {
            // Gives the owner the raw list returned by the server. Nothing happens if no handler
            // is attached.
            OnTordaVioatasChangeAction?.Invoke(projects);
        }
        /// <summary>
        /// 检项目检验组套数据操作回调
        /// </summary>
        internal Action<List<ApplyProject>> OnTordaVioatasChangeAction;

        /// <summary>
        /// Receives true when the command parameter's text equals SysConstant.ADD, and false for
        /// any other parameter.
        /// </summary>
        internal Action<bool> OnGroupAddOrDelAction;
        /// <summary>
        /// 检项目检验组套数据操作
        /// </summary>
        /// <param name="obj"></param>
        private void GroupAddOrDel(object obj)
        {
            OnGroupAddOrDelAction?.Invoke(SysConstant.ADD.Equals(obj.ToString()));
        }
        /// <summary>
        /// 检验录入项目删除
        /// </summary>
        /// <param name="obj"></param>
        private async void ApplyTordaVioel(object obj)
        {
            var applyProject = ApplyProjectItem;
            // Rows without an ApplyBillId are skipped, as are cases where nothing is selected.
            if (applyProject == null||string.IsNullOrEmpty(applyProject.ApplyBillId))
                return;
            if (!WdWinUtils.WinConfirm($"请确认是否删除项目【{applyProject.ProjectName}】数据?", LisConstant.APP_TITLE))
                return;
            try
            {
                // The server delete runs first. The row is removed locally only after it returns
                // without throwing.
                await LisApiUtils.GroupAddOrDel(applyProject.ApplyBillId, applyProject.ApplyCombinationInfoId, "", applyProject.ProjectId, false);
                ApplyTordaVioatas.Remove(applyProject);
                Messager?.Send("删除成功!", Common.Constant.IconType.Success);
                applyProject = null;
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message, Common.Constant.IconType.Success);
            }
        }
        /// <summary>
        /// Moves the selection to the next row and returns its index. It returns -1 when nothing is
        /// selected and 0 if an exception is caught.
        /// </summary>
        internal int SearchBoxMoveNext(object obj)
        {
            var item = ApplyProjectItem;
            if (item == null)
                return -1;
            try
            {
                var items = this.ApplyTordaVioatas;
                var idx = items.IndexOf(item);
                var preIdx = PreSelectedIndex;
                // The step is taken only when the current row is the previous one or one past it.
                // For example, with four rows, PreSelectedIndex 1 and row 2 selected, idx becomes
                // 3. On the next call PreSelectedIndex is 2, so idx becomes 4 and wraps to 0.
                if (idx == preIdx + 1 || idx == preIdx)
                {
                    idx++;
                }
                if (idx == items.Count)
                {
                    idx = 0;
                }
                // Selecting through the property runs the full edit-mode logic and updates
                // PreSelectedIndex for the next call. In any other case the same row is selected
                // again.
                ApplyProjectItem = items[idx];
                return idx;
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
            return 0;
        }
        #endregion
    }
}

/*
 * A view model for quality-control samples and their projects. InitDatas loads the equipment and
 * hospital project lookups, then creates the commands. A search copies the filter fields into
 * private fields and loads page 0 of samples, selecting the first one. Selecting a sample reloads
 * its project rows into QcTordaVioatas, where edits are flagged by IsValueChanged until
 * SampleProjectSave sends them. Adding and editing samples or projects push fragments onto the
 * parent fragment stack; callbacks such as OnSampleInfoAdded and AddProjects feed results back
 * into the collections here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Lis.DictManagement.Fragments.QualityControl;
using RenneZa.Lis.Models;
using RenneZa.Lis.Models.Db;
using RenneZa.Lis.Models.Valid;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.DictManagement.ViewModel.QualityControl
{
    /// <summary>
    /// 质控样本项目
    /// </summary>
    class SampleProjectModel : ListViewModel<System.Dynamic.ExpandoObject>
    {
        #region 属性
        /// <summary>
        /// fragment
        /// </summary>
        internal Fragment fragment;

        /// <summary>
        /// 选中的项目
        /// </summary>
        QcSampleProject PreSelectedProject = null;

        /// <summary>
        /// 医院设备
        /// </summary>
        public Dictionary<object, object> HospitalEquipDatas
        {
            // Lookup bound to the equipment filter: id to name, with an extra empty-id entry
            // labelled 全部仪器 placed first by InitDatas.
            get { return (Dictionary<object, object>)GetValue("HospitalEquipDatas"); }
            set { SetValue(value, "HospitalEquipDatas"); }
        }

        /// <summary>
        /// 医院设备id
        /// </summary>
        public string HospitalEquipId
        {
            get { return GetString("HospitalEquipId"); }
            set { SetValue(value, "HospitalEquipId"); }
        }

        /// <summary>
        /// 质控名称
        /// </summary>
        public string SampleName
        {
            get { return GetString("SampleName"); }
            set { SetValue(value, "SampleName"); }
        }

        /// <summary>
        /// 未到有效期
        /// </summary>
        public Boolean IsNotYetDue
        {
            // Falls back to true while nothing has been stored, so a search run before the option
            // is touched passes true to the sample query.
            get { return (bool)(GetValue("IsNotYetDue") ?? true); }
            set { SetValue(value, "IsNotYetDue"); }
        }

        /// <summary>
        /// 质控样本
        /// </summary>
        public ObservableCollection<QcSampleInfo> SampleInfoDatas
        {
            get { return (ObservableCollection<QcSampleInfo>)GetValue("SampleInfoDatas"); }
            set { SetValue(value, "SampleInfoDatas"); }
        }

        /// <summary>
        /// 当前质控样本
        /// </summary>
        public QcSampleInfo SampleInfoItem
        {
            get
            {
                return (QcSampleInfo)GetValue("SampleInfoItem");
            }
            // If any project row of the current sample is flagged IsValueChanged, the user is
            // asked first; declining returns before storing, so the selection and the project grid
            // stay as they were. Otherwise the new sample is stored and its projects are reloaded,
            // replacing the rows and dropping any unsaved edits. Assigning the same sample again
            // still triggers the reload.
            set
            {
                //选中的项目有不保存的
                if (QcTordaVioatas.FirstOrDefault(a => a.IsValueChanged) != null)
                {
                    //询问
                    if (!WdWinUtils.WinConfirm("很抱歉，您选中的 【" + SampleInfoItem.QualityControlName + "】还没保存，确定要切换到其他质控样本吗？", "提示"))
                    {
                        return;
                    }
                }
                SetValue(value, "SampleInfoItem");

                LoadSampleTordaVioatas();
            }
        }

        /// <summary>
        /// 质控项目
        /// </summary>
        public ObservableCollection<QcSampleProject> QcTordaVioatas
        {
            get { return (ObservableCollection<QcSampleProject>)GetValue("QcTordaVioatas"); }
            set { SetValue(value, "QcTordaVioatas"); }
        }

        /// <summary>
        /// 当前质控项目
        /// </summary>
        public QcSampleProject QcProjectItem
        {
            get { return (QcSampleProject)GetValue("QcProjectItem"); }
            // Keeps one row in edit mode from this setter's side: the previously selected row
            // loses IsRowEdit and the new one gains it. Assigning null stores null but leaves the
            // previous row's IsRowEdit and PreSelectedProject untouched.
            set
            {
                SetValue(value, "QcProjectItem");

                if (value != null)
                {
                    if (PreSelectedProject != null)
                    {
                        PreSelectedProject.IsRowEdit = false;
                    }
                    value.IsRowEdit = true;

                    PreSelectedProject = value;
                }
            }
        }


        /// <summary>
        /// 医院项目
        /// </summary>
        List<ExamineProject> HospitalProjects { get; set; }

        /// <summary>
        /// Equipment id to name without the 全部仪器 entry; it is handed to SampleInfoEditFragment for
        /// add and edit.
        /// </summary>
        Dictionary<dynamic, dynamic> EquipDatas { get; set; }


        /// <summary>
        /// 查质控样本
        /// </summary>
        public ICommand CommandFindSampleInfo
        {
            get { return (ICommand)GetValue("CommandFindSampleInfo"); }
            set { SetValue(value, "CommandFindSampleInfo"); }
        }

        /// <summary>
        /// 质控样本添加
        /// </summary>
        public ICommand CommandAddSampleInfo
        {
            get { return (ICommand)GetValue("CommandAddSampleInfo"); }
            set { SetValue(value, "CommandAddSampleInfo"); }
        }

        /// <summary>
        /// 质控样本删除
        /// </summary>
        public ICommand CommandDelSampleInfo
        {
            get { return (ICommand)GetValue("CommandDelSampleInfo"); }
            set { SetValue(value, "CommandDelSampleInfo"); }
        }

        /// <summary>
        /// 复制
        /// </summary>
        public ICommand CommandCopy
        {
            get { return (ICommand)GetValue("CommandCopy"); }
            set { SetValue(value, "CommandCopy"); }
        }

        /// <summary>
        /// 样本修改
        /// </summary>
        public ICommand CommandEditSampleInfo
        {
            get { return (ICommand)GetValue("CommandEditSampleInfo"); }
            set { SetValue(value, "CommandEditSampleInfo"); }
        }
        /// <summary>
        /// 添加项目
        /// </summary>
        public ICommand CommandAddProjects
        {
            get { return (ICommand)GetValue("CommandAddProjects"); }
            set { SetValue(value, "CommandAddProjects"); }
        }

        /// <summary>
        /// 删除项目
        /// </summary>
        public ICommand CommandDeleteProject
        {
            get { return (ICommand)GetValue("CommandDeleteProject"); }
            set { SetValue(value, "CommandDeleteProject"); }
        }

        /// <summary>
        /// 样本保存
        /// </summary>
        public ICommand CommandSaveProjects
        {
            get { return (ICommand)GetValue("CommandSaveProjects"); }
            set { SetValue(value, "CommandSaveProjects"); }
        }

        /// <summary>
        /// 计算CCV的
        /// </summary>
        public ICommand CommandLostFocusCalc
        {
            get { return (ICommand)GetValue("CommandLostFocusCalc"); }
            set { SetValue(value, "CommandLostFocusCalc"); }
        }

        /// <summary>
        /// 切换到下一行
        /// </summary>
        public ICommand CommandLostFocusToNextRow
        {
            get { return (ICommand)GetValue("CommandLostFocusToNextRow"); }
            set { SetValue(value, "CommandLostFocusToNextRow"); }
        }

        #endregion

        #region 方法
        /// <summary>
        /// 初始化数据
        /// </summary>
        internal async void InitDatas()
        {
            // QcTordaVioatas is created before any await, so the unsaved-rows check in the
            // SampleInfoItem setter never meets a null collection. Commands are assigned only
            // after both requests succeed. If a request throws, or ToDictionary meets a duplicate
            // Id, the message is sent and every command stays unset.
            try
            {
                //质控项目
                QcTordaVioatas = new ObservableCollection<QcSampleProject>();

                //查质控仪器
                var req = await LisApiUtils.HospitalEquipmentDatas(StateType.Use, "");
                List<HospitalEquip> result = req.List<HospitalEquip>("result", true);

                //质控仪器
                EquipDatas = result.ToDictionary(k => (object)k.Id, v => (object)v.Name);

                //添加所有
                var temp = new HospitalEquip()
                {
                    Id = "",
                    Name = "全部仪器"
                };
                // The 全部仪器 entry is inserted only after EquipDatas was built, so it appears in the
                // filter lookup but not in the lookup given to the edit fragments.
                result.Insert(0, temp);
                HospitalEquipDatas = result.ToDictionary(k => (object)k.Id, v => (object)v.Name);

                // 医院项目
                var items = await LisApiUtils.QueryHospitalProjects();
                // Used to attach ProjectInfo to rows in LoadSampleTordaVioatas and AddProjects,
                // matched by project Id.
                HospitalProjects = items;

                this.CommandFindSampleInfo = new ActionCommand(RequestSampleDatas, 500L);
                this.CommandAddSampleInfo = new ActionCommand(SampleInfoAdd);
                this.CommandEditSampleInfo = new ActionCommand(SampleProjectEdit, 500L);
                this.CommandDelSampleInfo = new ActionCommand(SampleInfoDelete, 500L);

                this.CommandCopy = new ActionCommand(CopySampleProjects, 500L);
                this.CommandAddProjects = new ActionCommand(SampleInfoProjectAdd, 500L);
                this.CommandSaveProjects = new ActionCommand(SampleProjectSave, 500L);
                this.CommandDeleteProject = new ActionCommand(SampleDeleteProject, 500L);
                this.CommandLostFocusCalc = new ActionCommand(LostFocusCalcCCV, 500L);
                this.CommandLostFocusToNextRow = new ActionCommand(LostFocusToNextRow, 500L);
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message);
            }
        }


        /// <summary>
        /// 数据源
        /// </summary>
        /// <param name="parameter"></param>
        public override void OnCommandRefresh(object parameter)
        {
            // Reloads only after a search has returned a positive __total. The parameter is passed
            // on as the page index; a non-int value loads page 0.
            if (PageTotal > 0)
            {
                //加载数据
                LoadSampleDatas(parameter);
            }
        }

        #endregion

        #region 逻辑方法
        /// <summary>
        /// Snapshot of the filter taken by RequestSampleDatas. Paging and copy reuse it, so edits
        /// to the filter fields take effect only on the next search.
        /// </summary>
        string equipId = "", qcName = "";
        bool notYetDue;//未到有效期

        /// <summary>
        /// 请求样本数据
        /// </summary>
        /// <param name="pageIndex"></param>
        internal void RequestSampleDatas(object pageIndex)
        {
            equipId = this.HospitalEquipId;
            qcName = this.SampleName;
            notYetDue = this.IsNotYetDue;

            // A new search always starts from page 0.
            LoadSampleDatas(0);
        }
        /// <summary>
        /// 加载样本数据
        /// </summary>
        /// <param name="pageIndex"></param>
        internal async void LoadSampleDatas(object pageIndex)
        {
            try
            {
                Loading?.Show();

                //请求的接口
                var result = await LisApiUtils.SampleInfoDatas(equipId, qcName, notYetDue, PageSize, (pageIndex as int?) ?? 0);

                // The sample list is replaced as a whole, and PageTotal is read from the same
                // response's __total.
                var items = result.List<QcSampleInfo>("result", true);

                SampleInfoDatas = new ObservableCollection<QcSampleInfo>(items);
                PageTotal = result.One<int>("__total", true);

                // Selecting the first sample goes through the SampleInfoItem setter, which runs
                // the unsaved check and loads that sample's projects. An empty result leaves
                // SampleInfoItem as it was.
                if (SampleInfoDatas?.Count > 0)
                {
                    SampleInfoItem = SampleInfoDatas[0];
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


        /// <summary>
        /// 加载样本项目
        /// </summary>
        private async void LoadSampleTordaVioatas()
        {
            // The loading indicator is shown before the null check; returning from inside try
            // still runs finally, so it is hidden again.
            try
            {
                Loading?.Show();
                var item = this.SampleInfoItem;
                if (item == null)
                {
                    return;
                }
                //请求的接口
                var result = await LisApiUtils.SampleTordaVioatas(item.Id, "");

                // Each returned row is linked to its hospital project by Id. A row with no match
                // gets a null ProjectInfo, which the delete prompt tolerates through ?.
                foreach (var sampleProject in result)
                {
                    ExamineProject projectInfo = HospitalProjects.FirstOrDefault(a => a.Id.Equals(sampleProject.ProjectId));
                    sampleProject.ProjectInfo = projectInfo;
                }


                // The collection object is replaced rather than refilled, so anything holding the
                // old collection or its rows, such as PreSelectedProject, still points at the
                // previous rows.
                QcTordaVioatas = new ObservableCollection<QcSampleProject>(result);
            }
            catch (Exception ex)
            {
                // On failure the current rows are cleared, so the grid does not keep showing
                // another sample's projects.
                QcTordaVioatas.Clear();
                this.Messager.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 删除样本
        /// </summary>
        /// <param name="obj"></param>
        internal async void SampleInfoDelete(object obj)
        {
            try
            {
                if (this.SampleInfoItem == null)
                {
                    WdWinUtils.Alert("请先选择要删除的质控样本", "提示");
                    return;
                }
                if (!(WdWinUtils.WinConfirm("确定要删除 【" + this.SampleInfoItem.QualityControlName + "】 质控样本以及其对应的质控样本项目吗？", "提示")))
                {
                    return;
                }

                // The server delete runs first; the local list changes only after it succeeds, and
                // a failure goes to the catch with the list untouched.
                await Renneza.Service.Client.ServiceRequestV2.Post(LisConstant.QC_SAMPLE_INFO_DEL).Add("Id", this.SampleInfoItem.Id).RequestAsync();

                // Picks a neighbour to select after removal. With 3 samples, deleting index 2
                // leaves Count 2, so preIndex equals Count and drops to 1, the new last row.
                // Deleting index 0 keeps index 0, the former second row. The assignment runs the
                // setter, so the projects reload.
                int preIndex = this.SampleInfoDatas.IndexOf(this.SampleInfoItem);
                //删除
                this.SampleInfoDatas.RemoveAt(preIndex);

                if (this.SampleInfoDatas.Count > 0)
                {
                    if (preIndex == this.SampleInfoDatas.Count && preIndex > 0)
                    {
                        preIndex--;
                    }
                    this.SampleInfoItem = this.SampleInfoDatas[preIndex];
                }
                Messager?.Success("删除成功！");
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

        /// <summary>
        /// 新增样本
        /// </summary>
        /// <param name="obj"></param>
        void SampleInfoAdd(object obj)
        {
            // The null second argument and the AddSuccessAction callback are the only differences
            // from the edit path. this.fragment must be set by the owning page before the command
            // fires.
            var fragment = new SampleInfoEditFragment(EquipDatas, null)
            {
                //添加成功后回调
                AddSuccessAction = OnSampleInfoAdded
            };

            this.fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragment));

        }

        /// <summary>
        /// 样本添加成功
        /// </summary>
        /// <param name="item"></param>
        void OnSampleInfoAdded(QcSampleInfo item)
        {
            // Creates the collection when no search has run yet. The new sample is appended to the
            // end of the current page and is not selected.
            if (SampleInfoDatas == null)
            {
                SampleInfoDatas = new ObservableCollection<QcSampleInfo>();
            }
            SampleInfoDatas.Add(item);
        }

        /// <summary>
        /// 编辑样本
        /// </summary>
        /// <param name="obj"></param>
        void SampleProjectEdit(object obj)
        {
            // No callback is attached here, unlike SampleInfoAdd, so this method does nothing
            // further after pushing the fragment.
            var item = this.SampleInfoItem;
            if (item == null)
            {
                WdWinUtils.Alert("请先选择要编辑的质控样本", "提示");
                return;
            }
            //编辑
            var fragment = new SampleInfoEditFragment(EquipDatas, item);
            this.fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragment));

        }

        /// <summary>
        /// 复制质控样本
        /// </summary>
        /// <param name="obj"></param>
        async void CopySampleProjects(object obj)
        {
            try
            {
                // On success the current page is reloaded with the base PageIndex and the filters
                // from the last search, and the reload selects its first sample. Exceptions are
                // caught with no message shown.
                var item = this.SampleInfoItem;
                if (item == null)
                {
                    Messager?.Send("请先选择要项目复制的质控样本");
                    return;
                }

                await Renneza.Service.Client.ServiceRequestV2.Post(LisConstant.QC_SAMPLE_INFO_COPY).Add("Id", this.SampleInfoItem.Id).RequestAsync();
                Messager?.Success("复制成功！");

                //刷新列表
                LoadSampleDatas(PageIndex);
            }
            catch (Exception)
            {
            }

        }


        /// <summary>
        /// 项目数据
        /// </summary>
        /// <param name="obj"></param>
        void SampleInfoProjectAdd(object obj)
        {
            // The fragment receives the sample's Id and EquipId; the projects chosen there come
            // back through AddProjects.
            var sample = this.SampleInfoItem;
            if (sample == null)
            {
                WdWinUtils.Alert("请先选择要添加项目的质控样本", "提示");
                return;
            }

            var fragment = new CanAddProjectsFragment(sample.Id, sample.EquipId)
            {
                SelectedProjectAction = AddProjects
            };

            this.fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragment));
        }


        /// <summary>
        /// 添加项目
        /// </summary>
        /// <param name="projects"></param>
        void AddProjects(List<ExamineProject> projects)
        {
            // An empty or null selection, or no current sample, changes nothing.
            if (projects == null || projects.Count == 0)
            {
                return;
            }

            var preSample = this.SampleInfoItem;
            if (preSample == null)
            {
                return;
            }
            // Appends to the live collection. Duplicates are checked by ProjectId against existing
            // rows, so with rows A and B, choosing A and C adds only C. New rows are flagged
            // IsValueChanged; they exist only locally until saved and trigger the unsaved prompt
            // when another sample is chosen.
            var items = QcTordaVioatas;
            foreach (var item in projects)
            {
                //防止重复
                if (items.FirstOrDefault(a => a.ProjectId.Equals(item.Id)) == null)
                {
                    //加载
                    QcSampleProject sampleProject = new QcSampleProject
                    {
                        //添加数据
                        IsValueChanged = true,
                        HospitalEquipId = preSample.EquipId,
                        SampleId = preSample.Id,
                        ProjectId = item.Id
                    };
                    var projectInfo = this.HospitalProjects.FirstOrDefault(a => a.Id.Equals(sampleProject.ProjectId));
                    sampleProject.ProjectInfo = projectInfo;

                    //添加到列表
                    items.Add(sampleProject);
                }
            }
        }

        /// <summary>
        /// 样本保存
        /// </summary>
        /// <param name="obj"></param>
        async void SampleProjectSave(object obj)
        {

            QcSampleProjects projects;
            {
                var items = QcTordaVioatas;

                if (items.Count == 0)
                {
                    return;
                }
                // Only changed rows with TargetValue, StandardDeviation and Ccv all non-empty are
                // sent. Other rows are skipped. They then vanish when the reload after a
                // successful save replaces the collection from the server.
                var temps = items.ToList().FindAll(a => a.IsValueChanged && !string.IsNullOrEmpty(a.TargetValue) && !string.IsNullOrEmpty(a.StandardDeviation) && !string.IsNullOrEmpty(a.Ccv));
                if (temps.Count == 0)
                {
                    return;
                }
                // Everything is sent in one batch tagged with the hospital code from
                // RenneZa.His.Common.His.his.
                projects = new QcSampleProjects()
                {
                    HospitalCode = RenneZa.His.Common.His.his.HospitalCode,
                    SampleProjects = temps
                };
            }
            try
            {
                //请求的接口
                await Renneza.Service.Client.ServiceRequestV2.Post(LisConstant.QC_SAMPLE_PROJECT_SAVE).Json().AddDataValues(projects).RequestAsync();


                // Reloading replaces the rows with the server's copies of the current sample's
                // projects.
                this.LoadSampleTordaVioatas();
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
            }
        }

        /// <summary>
        /// 样本项目删除
        /// </summary>
        /// <param name="obj"></param>
        async void SampleDeleteProject(object obj)
        {

            // The confirmation uses ProjectInfo?.ProjectName, so a row without ProjectInfo still
            // gets a prompt, with an empty name.
            QcSampleProject projectItem;
            try
            {
                projectItem = this.QcProjectItem;
                if (projectItem == null)
                {
                    this.Messager?.Send("请先选择要删除的项目");
                    return;
                }
                if (!WdWinUtils.WinConfirm("确定要从该质控样本移除 【" + projectItem.ProjectInfo?.ProjectName + "】 质控项目吗？", "提示"))
                {
                    return;
                }
                Loading?.Show();
                await Renneza.Service.Client.ServiceRequestV2.Post(LisConstant.QC_SAMPLE_PROJECT_DEL).Add("Id", projectItem.Id).RequestAsync();
                // Same neighbour rule as sample deletion: removing the last of 3 rows selects the
                // new last row, index 1; otherwise the row that moved into the removed index is
                // selected. Assigning QcProjectItem moves IsRowEdit to that row.
                var count = this.QcTordaVioatas.IndexOf(projectItem);
                //删除
                this.QcTordaVioatas.RemoveAt(count);
                if (this.QcTordaVioatas.Count > 0)
                {
                    if (count == this.QcTordaVioatas.Count && count > 0)
                    {
                        count--;
                    }
                    this.QcProjectItem = this.QcTordaVioatas[count];
                }
                projectItem = null;
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
            }
            finally
            {
                Loading?.Hide();
            }
        }


        /// <summary>
        /// 计算CCV
        /// </summary>
        /// <param name="obj"></param>
        void LostFocusCalcCCV(object obj)
        {
            try
            {
                QcSampleProject sampleProject = this.QcProjectItem;
                if (sampleProject == null)
                {
                    return;
                }
                // CCV is the standard deviation divided by the target value, times 100, rounded to
                // 2 decimals, using the current culture to parse. For example, SD "0.5" and target
                // "4" give 0.125, then 12.5, stored as "12.5". A parse error on empty or
                // non-numeric text is swallowed and leaves Ccv unchanged; a target of "0" gives an
                // infinity or NaN text instead of an exception.
                double value = (double.Parse(sampleProject.StandardDeviation) / double.Parse(sampleProject.TargetValue));
                sampleProject.Ccv = Math.Round(value * 100, 2) + "";

                sampleProject.IsValueChanged = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 获取下一行的数据
        /// </summary>
        /// <param name="obj"></param>
        void LostFocusToNextRow(object obj)
        {
            // The row is flagged changed even when nothing was edited, so leaving it this way
            // makes the sample count as unsaved.
            QcSampleProject item = this.QcProjectItem;
            if (item == null)
            {
                return;
            }

            item.IsValueChanged = true;

            // Moves to the next row and wraps from the last back to the first. With 3 rows, index
            // 2 goes to 0; with 1 row, the same row is reselected. IsGotFocus is set on the newly
            // selected row after the setter has given it IsRowEdit.
            int index = this.QcTordaVioatas.IndexOf(item);

            if (index == this.QcTordaVioatas.Count - 1)
            {
                index = 0;
            }
            else
            {
                index++;
            }
            this.QcProjectItem = this.QcTordaVioatas[index];

            this.QcProjectItem.IsGotFocus = true;
        }


        #endregion
    }
}

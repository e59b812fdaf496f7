/*
 * Backs the module configuration screen: it loads every module from BaseModuleApi into a tree, and
 * selecting a node loads that module's function parameters and its list of report codes. The
 * report codes are parsed from the module's ReportConf string. Choosing a report code then loads
 * the printer entries for that code. Add and edit actions open a child fragment pushed onto
 * Fragment's stack, and the fragment's ActionSubmited callback calls an auto API and then reloads
 * the affected list. Fragment must be assigned and Init called before the commands are usable.
 * SelectedItem, ModuleReportCodeMap, ModuleReportCode, ReportList, Param and Report are the shared
 * state the handlers read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Controls.Component;
using RenneZa.His.Common.Api;
using RenneZa.His.Common.Api.Auto;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using static RenneZa.Controls.Component.TreeDialogFragmentVM;

namespace RenneZa.His.Common.Fragments.Params
{
    /// <summary>
    /// Bindable properties are stored by name through GetValue/SetValue, and errors are reported
    /// through ShowErrorMsg rather than thrown to the view.
    /// </summary>
    public class ModuleMgrFragmentVM : TreeDialogFragmentVM
    {
        private ModuleMgrFragment fragment;

        /// <summary>
        /// Flat list of modules from the last LoadData; it is handed to the module edit fragment as
        /// its ModuleList.
        /// </summary>
        private List<BaseModule> moduleList;

        /// <summary>
        /// Flat list of every tree item built by the last LoadData, searched by Key; it is
        /// replaced, not merged, on each load.
        /// </summary>
        private List<WDTreeItem> moduleTreeItems;
        /// <summary>
        /// Every command is built as an ActionCommand with 500 as its second argument.
        /// </summary>
        public ModuleMgrFragmentVM()
        {
            Title = "诊疗配置";
            TreeList = new System.Collections.ObjectModel.ObservableCollection<WDTreeItem>();
            AddModuleCommand = new ActionCommand(OnAddModuleCommand, 500);
            EditModuleCommand = new ActionCommand(OnEditModuleCommand, 500);
            DeleteModuleCommand = new ActionCommand(OnDeleteModuleCommand, 500);
            // Reloads without a selectedId, so LoadData does not change SelectedItem.
            RefreshCommand = new ActionCommand(o=> { LoadData(); }, 500);
            AddParamCommand = new ActionCommand(OnAddParamCommand, 500);
            EditParamCommand = new ActionCommand(OnEditParamCommand, 500);
            DeleteParamCommand = new ActionCommand(OnDeleteParamCommand, 500);
            AddReportCodeCommand = new ActionCommand(OnAddReportCodeCommand, 500);
            SaveReportCodeCommand = new ActionCommand(OnSaveReportCodeCommand, 500);
            // Only hides the edit panel; the typed ReportCode and ReportCodeName stay until
            // OnAddReportCodeCommand clears them.
            CancelReportCodeCommand = new ActionCommand(o => { IsShowReportCodeEdit = false;}, 500);
            DeleteReportCodeCommand = new ActionCommand(OnDeleteReportCodeCommand, 500);
            AddReportCommand = new ActionCommand(OnAddReportCommand, 500);
            EditReportCommand = new ActionCommand(OnEditReportCommand, 500);
            DeleteReportCommand = new ActionCommand(OnDeleteReportCommand, 500);
            SetReportDefaultCommand = new ActionCommand(OnSetReportDefaultCommand, 500);
            // Both copy commands do nothing when no Report row is selected.
            CopyCodeCommand = new ActionCommand(o=> { if (Report != null) Clipboard.SetText(Report.Code); },500);
            CopyNameCommand = new ActionCommand(o => { if (Report != null) Clipboard.SetText(Report.Name); },500);

        }

        /// <summary>
        /// 刷新
        /// </summary>
        public ICommand RefreshCommand
        {
            get { return (ICommand)GetValue(nameof(RefreshCommand)); }
            set { SetValue(value, nameof(RefreshCommand)); }
        }
        public ICommand AddModuleCommand
        {
            get { return (ICommand)GetValue(nameof(AddModuleCommand)); }
            set { SetValue(value, nameof(AddModuleCommand)); }
        }
        public ICommand EditModuleCommand
        {
            get { return (ICommand)GetValue(nameof(EditModuleCommand)); }
            set { SetValue(value, nameof(EditModuleCommand)); }
        }
        public ICommand DeleteModuleCommand
        {
            get { return (ICommand)GetValue(nameof(DeleteModuleCommand)); }
            set { SetValue(value, nameof(DeleteModuleCommand)); }
        }
        public ICommand AddParamCommand
        {
            get { return (ICommand)GetValue(nameof(AddParamCommand)); }
            set { SetValue(value, nameof(AddParamCommand)); }
        }
        public ICommand EditParamCommand
        {
            get { return (ICommand)GetValue(nameof(EditParamCommand)); }
            set { SetValue(value, nameof(EditParamCommand)); }
        }
        public ICommand DeleteParamCommand
        {
            get { return (ICommand)GetValue(nameof(DeleteParamCommand)); }
            set { SetValue(value, nameof(DeleteParamCommand)); }
        }
        public ICommand AddReportCodeCommand
        {
            get { return (ICommand)GetValue(nameof(AddReportCodeCommand)); }
            set { SetValue(value, nameof(AddReportCodeCommand)); }
        }
        public ICommand DeleteReportCodeCommand
        {
            get { return (ICommand)GetValue(nameof(DeleteReportCodeCommand)); }
            set { SetValue(value, nameof(DeleteReportCodeCommand)); }
        }
        public ICommand AddReportCommand
        {
            get { return (ICommand)GetValue(nameof(AddReportCommand)); }
            set { SetValue(value, nameof(AddReportCommand)); }
        }
        public ICommand EditReportCommand
        {
            get { return (ICommand)GetValue(nameof(EditReportCommand)); }
            set { SetValue(value, nameof(EditReportCommand)); }
        }
        public ICommand DeleteReportCommand
        {
            get { return (ICommand)GetValue(nameof(DeleteReportCommand)); }
            set { SetValue(value, nameof(DeleteReportCommand)); }
        }
        public ICommand SaveReportCodeCommand
        {
            get { return (ICommand)GetValue(nameof(SaveReportCodeCommand)); }
            set { SetValue(value, nameof(SaveReportCodeCommand)); }
        }
        public ICommand CancelReportCodeCommand
        {
            get { return (ICommand)GetValue(nameof(CancelReportCodeCommand)); }
            set { SetValue(value, nameof(CancelReportCodeCommand)); }
        }
        public ICommand SetReportDefaultCommand
        {
            get { return (ICommand)GetValue(nameof(SetReportDefaultCommand)); }
            set { SetValue(value, nameof(SetReportDefaultCommand)); }
        }
        /// <summary>
        /// 复制名称命令
        /// </summary>
        public ICommand CopyNameCommand
        {
            get { return (ICommand)GetValue(nameof(CopyNameCommand)); }
            set { SetValue(value, nameof(CopyNameCommand)); }
        }
        /// <summary>
        /// 复制代码命令
        /// </summary>
        public ICommand CopyCodeCommand
        {
            get { return (ICommand)GetValue(nameof(CopyCodeCommand)); }
            set { SetValue(value, nameof(CopyCodeCommand)); }
        }
        public WDTreeItem SelectedItem
        {
            get { return (WDTreeItem)GetValue(nameof(SelectedItem)); }
            // Setting this chains several loads: LoadParams fetches the module's parameters, and
            // LoadReport rebuilds ModuleReportCodeMap and resets ModuleReportCode to "", whose
            // setter then fetches ReportList for that module with an empty code.
            set { SetValue(value, nameof(SelectedItem));LoadParams(value);LoadReport(value); }
        }
        public List<BaseModuleParamsModel> ParamsList
        {
            get { return (List<BaseModuleParamsModel>)GetValue(nameof(ParamsList)); }
            set { SetValue(value, nameof(ParamsList)); }
        }
        public BaseModuleParamsModel Param
        {
            get { return (BaseModuleParamsModel)GetValue(nameof(Param)); }
            set { SetValue(value, nameof(Param)); }
        }
        /// <summary>
        /// Maps report code to display name. When built for a module it always holds the "" key
        /// mapped to "选择报表" as a placeholder entry, which SaveReportCode leaves out of the stored
        /// string.
        /// </summary>
        public Dictionary<string, string> ModuleReportCodeMap
        {
            get { return (Dictionary<string, string>)GetValue(nameof(ModuleReportCodeMap)); }
            set { SetValue(value, nameof(ModuleReportCodeMap)); }
        }
        public string ModuleReportCode
        {
            get { return GetString(nameof(ModuleReportCode)); }
            // Every change refetches ReportList for the current module and this code; with no
            // module selected the module id passed is null.
            set { SetValue(value, nameof(ModuleReportCode));LoadReport(SelectedItem?.ID, value); }
        }
        public bool IsShowReportCodeEdit
        {
            get { return GetBool(nameof(IsShowReportCodeEdit)); }
            set { SetValue(value, nameof(IsShowReportCodeEdit)); }
        }
        [Validate]
        public string ReportCodeName
        {
            get { return GetString(nameof(ReportCodeName)); }
            // The name must be non-empty and free of ';' and ':', because those characters
            // separate entries and code/name pairs in ReportConf. It must also not already be a
            // name in the map, so "门诊:1" or an existing name fails.
            set { SetValue(value, nameof(ReportCodeName)); Validate(() => { return !string.IsNullOrEmpty(value) && !value.Contains(";") && !value.Contains(":") && !(ModuleReportCodeMap?.ContainsValue(value) ?? false); }, "名称无效，存在;或:或已经存在相同名称", nameof(ReportCodeName)); }
        }
        [Validate]
        public string ReportCode
        {
            get { return GetString(nameof(ReportCode)); }
            // Same rules as ReportCodeName but checked against the map's keys, so an existing code
            // such as "A" is rejected.
            set { SetValue(value, nameof(ReportCode)); Validate(() => { return !string.IsNullOrEmpty(value) && !value.Contains(";") && !value.Contains(":") && !(ModuleReportCodeMap?.ContainsKey(value) ?? false); }, "名称无效，存在;或:或已经存在相同代码标识", nameof(ReportCode)); }
        }

        public List<BaseModuleReportModel> ReportList
        {
            get { return (List<BaseModuleReportModel>)GetValue(nameof(ReportList)); }
            set { SetValue(value, nameof(ReportList)); }
        }
        public BaseModuleReportModel Report
        {
            get { return (BaseModuleReportModel)GetValue(nameof(Report)); }
            set { SetValue(value, nameof(Report)); }
        }
        /// <summary>
        /// 子窗口
        /// </summary>
        public ModuleMgrFragment Fragment
        {
            get
            {
                return fragment;
            }

            set
            {
                fragment = value;
            }
        }
        public List<BaseModule> ModuleList
        {
            get
            {
                return moduleList;
            }

            set
            {
                moduleList = value;
            }
        }

        #region 模块菜单方法
        /// <summary>
        /// Search text for the tree. The first item in ModuleTreeItems whose ID equals the text or
        /// whose Name contains it (case-sensitive) is selected; an empty value or no match leaves
        /// the selection as it is.
        /// </summary>
        public string Key
        {
            get { return GetString(nameof(Key)); }

            set
            {
                SetValue(value, nameof(Key));
                if (!string.IsNullOrEmpty(value))
                {
                    var item = ModuleTreeItems?.Find(t => t.ID.Equals(value)||t.Name.Contains(value));
                    if (item != null)
                    {
                        OnSelectedItem(item);
                    }
                }
            }
        }
        public List<WDTreeItem> ModuleTreeItems
        {
            get
            {
                return moduleTreeItems;
            }

            set
            {
                moduleTreeItems = value;
            }
        }

        /// <summary>
        /// Performs the first load of the module tree, with no item preselected.
        /// </summary>
        public void Init()
        {
            LoadData();
        }
        /// <summary>
        /// Fetches all modules (an empty filter dictionary) and rebuilds the tree through
        /// SetDataList, using the lambda to turn each BaseModule into a WDTreeItem with Type 0 and
        /// the module as Data. When selectedId is given, the matching item is reselected so the
        /// user stays on the module just changed. If no item matches, OnSelectedItem(null) clears
        /// the parameters and reports. Load failures are shown as an error message.
        /// </summary>
        private async void LoadData(string selectedId = null)
        {
            try
            {
                ModuleList = await BaseModuleApi.List(new Dictionary<string, object>());
                WDTreeItem selectedItem = null;
                // A fresh list is built on each load so that Key searches only the current tree
                // items.
                ModuleTreeItems = new List<WDTreeItem>();
                SetDataList(ModuleList, m => {
                    WDTreeItem item = new WDTreeItem();
                    item.Name = m.Name;
                    item.ID = m.Id;
                    item.PID = m.PId;
                    item.Type = 0;
                    item.Data = m;
                    // Remembers the rebuilt item for selectedId, because the item objects from the
                    // previous load are replaced.
                    if (item.ID.Equals(selectedId))
                    {
                        selectedItem = item;
                    }
                    ModuleTreeItems.Add(item);
                    return item;
                }, null);
                // Without a selectedId (Init, Refresh) SelectedItem is not reassigned.
                if (!string.IsNullOrEmpty(selectedId))
                {
                    OnSelectedItem(selectedItem);
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg("加载目录异常（接口服务异常）" + e.Message, IconType.Error);
            }

        }
        /// <summary>
        /// Assigning SelectedItem triggers the parameter and report loads; the item is also marked
        /// expanded and selected so the tree view shows it.
        /// </summary>
        public void OnSelectedItem(WDTreeItem item)
        {
            SelectedItem = item;
            if (item != null)
            {
                item.IsExpanded = true;
                item.IsSelected = true;
            }
        }

        /// <summary>
        /// 添加模块
        /// </summary>
        /// <param name="obj"></param>
        private void OnAddModuleCommand(Object obj)
        {
            EditModuleFragment fmt = new EditModuleFragment();
            fmt.Model.ModuleList = ModuleList;
            fmt.Model.ParentModuleId = SelectedItem?.ID;
            fmt.Model.ParentModuleName = SelectedItem?.Name;
            fmt.ActionSubmited += async vm =>
            {
                EditModuleFragmentVM model = (EditModuleFragmentVM)vm;
                try
                {
                    await Api.Auto.BaseModuleAutoApi.Insert(new Models.Db.BaseModule
                    {
                        Id = fmt.Model.ID,
                        PId = model.ParentModuleId,
                        Name = fmt.Model.Name,
                        Remark = model.Remark,
                        Path = model.Path,
                    });
                    LoadData(fmt.Model.ID);
                }
                catch (Exception e)
                {

                    ShowErrorMsg("模块操作异常（可能HIS服务故障，模块接口异常）", IconType.Error);
                    Console.WriteLine(e.Message);
                }
            };
            Fragment.FragmentStackPush(new FragmentHolder(fmt));
        }
        /// <summary>
        /// 编辑模块
        /// </summary>
        /// <param name="obj"></param>
        private void OnEditModuleCommand(Object obj)
        {
            if (SelectedItem == null)
            {
                ShowErrorMsg("请先选择要编辑的【模块】", IconType.Error);
                return;
            }
            BaseModule item = (BaseModule)SelectedItem.Data;
            EditModuleFragment fmt = new EditModuleFragment();
            fmt.Model.ModuleList = ModuleList;
            fmt.Model.ID = SelectedItem.ID;
            fmt.Model.ParentModuleId = SelectedItem.Parent?.ID;
            fmt.Model.ParentModuleName = SelectedItem.Parent?.Name;
            fmt.Model.Name = SelectedItem.Name;
            fmt.Model.Path = item.Path;
            fmt.Model.Remark = item.Remark;
            fmt.Model.IsEdit = true;
            fmt.ActionSubmited += async vm =>
            {
                EditModuleFragmentVM model = (EditModuleFragmentVM)vm;
                try
                {
                    await Api.Auto.BaseModuleAutoApi.Update(new BaseModule
                    {
                        Id = item.Id,
                        PId = model.ParentModuleId,
                        Name = model.Name,
                        Remark = model.Remark,
                        Path = model.Path,
                    });
                    LoadData(item.Id);
                }
                catch (Exception e)
                {

                    ShowErrorMsg("模块操作异常（可能HIS服务故障，模块接口异常）", IconType.Error);
                    Console.WriteLine(e.Message);
                }
            };
            Fragment.FragmentStackPush(new FragmentHolder(fmt));
        }

        /// <summary>
        /// 删除模块
        /// </summary>
        /// <param name="obj"></param>
        private async void OnDeleteModuleCommand(Object obj)
        {
            if (SelectedItem == null)
            {
                ShowErrorMsg("不允许删除【根节点】", IconType.Error);
                return;
            }
            if (SelectedItem.Children.Count > 0)
            {
                ShowErrorMsg("请先删除【子节点】", IconType.Error);
                return;
            }
            if (WdWinUtils.AskYesNo("确认要删除模块【" + SelectedItem.Name + "】") != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                await BaseModuleAutoApi.Delete(SelectedItem.ID);
                LoadData(SelectedItem.Parent?.ID);
            }
            catch (Exception e)
            {
                ShowErrorMsg("模块操作异常（可能HIS服务故障，模块接口异常）" + e.Message, IconType.Error);
            }

        }
        #endregion

        #region 功能参数
        /// <summary>
        /// 加载功能参数
        /// </summary>
        /// <param name="item"></param>
        private async void LoadParams(WDTreeItem item)
        {
            if (item == null)
            {
                ParamsList = null;
                return;
            }
            try
            {
                ParamsList = await BaseModuleApi.ListParams(item.ID, His.his.HospitalCode);
            }
            catch (Exception e)
            {
                ShowErrorMsg("加载功能参数异常（可能HIS服务故障，功能参数接口异常）" + e.Message, IconType.Error);
            }
        }
        /// <summary>
        /// 删除功能参数
        /// </summary>
        /// <param name="obj"></param>
        private async void OnDeleteParamCommand(Object obj)
        {
            if (SelectedItem == null || Param == null)
            {
                ShowErrorMsg("请先选择要删除的【功能参数】", IconType.Error);
                return;
            }
            if (WdWinUtils.AskYesNo("确认要删除代码为【" + Param.Name + "】") != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                await BaseModuleParamsAutoApi.Delete(Param.Id);
                LoadParams(SelectedItem);
            }
            catch (Exception e)
            {
                ShowErrorMsg("模块操作异常（可能HIS服务故障，模块接口异常）" + e.Message, IconType.Error);
            }
        }
        /// <summary>
        /// Prefills name, code and remark. The submit callback reads Param and SelectedItem when it
        /// runs, not when the editor opened. The Update sends Id, ModuleId, Name and Remark, so the
        /// stored code is left as it was.
        /// </summary>
        private void OnEditParamCommand(Object obj)
        {
            if (SelectedItem == null || Param == null)
            {
                ShowErrorMsg("请先选择要编辑的【功能参数】", IconType.Error);
                return;
            }
            EditParamsFragment fmt = new EditParamsFragment();
            fmt.Model.ModuleName = SelectedItem.Name;
            fmt.Model.Name = Param.Name;
            fmt.Model.Code = Param.Code;
            fmt.Model.Remark = Param.Remark;
            fmt.ActionSubmited += async vm =>
            {
                EditParamsFragmentVM model = (EditParamsFragmentVM)vm;
                try
                {
                    await BaseModuleParamsAutoApi.Update(new BaseModuleParams
                    {
                        Id = Param.Id,
                        ModuleId = SelectedItem.ID,
                        Name = model.Name,
                        Remark = model.Remark
                    });
                    LoadParams(SelectedItem);
                }
                catch (Exception e)
                {

                    ShowErrorMsg("模块操作异常（可能HIS服务故障，模块接口异常）" + e.Message, IconType.Error);
                    Console.WriteLine(e.Message);
                }
            };
            Fragment.FragmentStackPush(new FragmentHolder(fmt));
        }
        /// <summary>
        /// A new parameter gets a fresh GUID id. Its code is checked against the parameters already
        /// loaded in ParamsList before the insert, and a duplicate shows an error and leaves the
        /// editor result unsaved.
        /// </summary>
        private void OnAddParamCommand(Object obj)
        {
            if (SelectedItem == null)
            {
                ShowErrorMsg("请先选择要添加【功能参数】的模块", IconType.Error);
                return;
            }
            EditParamsFragment fmt = new EditParamsFragment();
            fmt.Model.ModuleName = SelectedItem.Name;
            fmt.ActionSubmited += async vm =>
            {
                EditParamsFragmentVM model = (EditParamsFragmentVM)vm;
                try
                {
                    if (ParamsList?.Exists(p => model.Code.Equals(p.Code)) ?? false)
                    {
                        ShowErrorMsg("已经存在相同的参数代码", IconType.Error);
                        return;
                    }
                    await BaseModuleParamsAutoApi.Insert(new BaseModuleParams
                    {
                        Id = Guid.NewGuid().ToString(),
                        ModuleId = SelectedItem.ID,
                        Code = model.Code.Value,
                        Name = model.Name,
                        Remark = model.Remark
                    });
                    LoadParams(SelectedItem);
                }
                catch (Exception e)
                {

                    ShowErrorMsg("模块操作异常（可能HIS服务故障，模块接口异常）" + e.Message, IconType.Error);
                    Console.WriteLine(e.Message);
                }
            };
            Fragment.FragmentStackPush(new FragmentHolder(fmt));
        }
        /// <summary>
        /// 保存报表
        /// </summary>
        private async Task SaveReportCode()
        {
            string conf = "";
            foreach (KeyValuePair<string, string> item in ModuleReportCodeMap)
            {
                if(!string.IsNullOrEmpty(item.Key))
                    conf += item.Key + ":" + item.Value + ";";
            }
            // Removes the trailing ';' left by the loop; an empty result stays empty.
            conf = string.IsNullOrEmpty(conf) ? conf : conf.Substring(0, conf.Length - 1);
            await Api.Auto.BaseModuleAutoApi.Update(new Models.Db.BaseModule
            {
                Id = SelectedItem.ID,
                ReportConf = conf
            });
            LoadData(SelectedItem.ID);
        }
        /// <summary>
        /// Does nothing until a report code is chosen. A code that still has printer rows in
        /// ReportList is refused. Otherwise the code is removed from the map and the remaining
        /// codes are saved.
        /// </summary>
        private async void OnDeleteReportCodeCommand(object obj)
        {
            if (string.IsNullOrEmpty(ModuleReportCode))
            {
                return;
            }
            if (ReportList.Count>0)
            {
                ShowErrorMsg("请先删除该报表下的所有服务【打印机】", IconType.Error);
                return;
            }
            try
            {
                ModuleReportCodeMap.Remove(ModuleReportCode);
                await SaveReportCode();
            }
            catch (Exception e)
            {
                ShowErrorMsg("删除报表失败" + e.Message, IconType.Error);
            }

        }
        /// <summary>
        /// Clears both fields before showing the panel; assigning them also reruns their validation
        /// rules.
        /// </summary>
        private void OnAddReportCodeCommand(object obj)
        {
            ReportCode = "";
            ReportCodeName = "";
            IsShowReportCodeEdit = true;
        }
        /// <summary>
        /// A map with a count of 1 holds only the placeholder entry, so the module has no report
        /// codes. The printer editor opens with the chosen code and its map name. On submit a
        /// ReportCode already present in ReportList is refused; otherwise a row with a new GUID is
        /// inserted and the list for that code reloaded.
        /// </summary>
        private void OnAddReportCommand(object obj)
        {
            if(ModuleReportCodeMap==null||ModuleReportCodeMap.Count==1)
            {
                ShowErrorMsg("该模块下没有配置任何报表",IconType.Error);
                return;
            }
            if(string.IsNullOrEmpty(ModuleReportCode))
            {
                ShowErrorMsg("请选择报表", IconType.Error);
                return;
            }
            EditModuleReportFragment fmt = new EditModuleReportFragment();
            fmt.Model.Name = ModuleReportCodeMap[ModuleReportCode];
            fmt.Model.Code = ModuleReportCode;
            fmt.ActionSubmited += async vm =>
            {
                var model = (EditModuleReportFragmentVM)vm;
                if (ReportList.Exists(rp => model.ReportCode.Equals(rp.ReportCode)))
                {
                    ShowErrorMsg("打印机代码已经存在", IconType.Error);
                    return;
                }
                try
                {
                    
                    await Api.Auto.BaseModuleReportAutoApi.Insert(new Models.Db.BaseModuleReport
                    {
                        Id = Guid.NewGuid().ToString(),
                        ModuleId = SelectedItem.ID,
                        Name = model.Name,
                        Code = model.Code,
                        ReportCode = model.ReportCode,
                        Remark = model.Remark
                    });
                    LoadReport(SelectedItem.ID, model.Code);

                }
                catch (Exception e)
                {
                    ShowErrorMsg("模块操作异常（可能HIS服务故障，模块接口异常）" + e.Message, IconType.Error);
                }


            };
            Fragment.FragmentStackPush(new FragmentHolder(fmt));
        }
        /// <summary>
        /// Replaces ReportList with the printer entries for this module and report code.
        /// </summary>
        private async void LoadReport(string moduleId,string code)
        {
            try
            {
                ReportList = await BaseModuleApi.ListReport(moduleId, code);
            }
            catch (Exception e)
            {
                ShowErrorMsg("加载配置打印机异常（可能HIS服务故障，打印机接口异常）" + e.Message, IconType.Error);
            }

        }
        /// <summary>
        /// Rebuilds the code map from the module's ReportConf by splitting entries on ';' and each
        /// entry on ':'. For example "A:门诊;B:住院" yields the placeholder plus A→门诊 and B→住院. A later
        /// duplicate code overwrites an earlier one. With no item the map is empty, without the
        /// placeholder, and ReportList is cleared.
        /// </summary>
        private void LoadReport(WDTreeItem item)
        {
            if (item == null)
            {
                ModuleReportCodeMap = new Dictionary<string, string>(); ;
                ReportList = null;
                return;
            }
            BaseModule module = (BaseModule)item.Data;
            Dictionary<string, string> map = new Dictionary<string, string>();
            map[""] = "选择报表";
            if (!string.IsNullOrEmpty(module.ReportConf))
            {
                string[] items = module.ReportConf.Split(';');
                foreach (string reportConf in items)
                {
                    // Entries without a ':' are skipped; in "A:x:y" only "x" is kept as the name.
                    string[] codeName = reportConf.Split(':');
                    if (codeName.Length > 1)
                    {
                        map[codeName[0]] = codeName[1];
                    }
                }
            }
            ModuleReportCodeMap = map;
            // Resetting the selected code makes the setter load ReportList for this module with an
            // empty code.
            ModuleReportCode = "";
        }
        /// <summary>
        /// The duplicate check ignores the row being edited. The Update sends only Id, ReportCode
        /// and Remark, so name and code are not changed. The list is reloaded for the submitted
        /// code.
        /// </summary>
        private void OnEditReportCommand(object obj)
        {
            if (Report == null)
            {
                ShowErrorMsg("请选择要编辑的打印机", IconType.Error);
                return;
            }
            EditModuleReportFragment fmt = new EditModuleReportFragment();
            fmt.Model.Name = Report.Name;
            fmt.Model.Code = Report.Code;
            fmt.Model.ReportCode = Report.ReportCode;
            fmt.Model.ReportName = Report.ReportName;
            fmt.Model.Remark = Report.Remark;
            fmt.ActionSubmited += async vm =>
            {
                var model = (EditModuleReportFragmentVM)vm;
                if (ReportList.Exists(rp => model.ReportCode.Equals(rp.ReportCode) && !rp.Id.Equals(Report.Id)))
                {
                    ShowErrorMsg("打印机代码已经存在", IconType.Error);
                    return;
                }
                try
                {

                    await Api.Auto.BaseModuleReportAutoApi.Update(new Models.Db.BaseModuleReport
                    {
                        Id = Report.Id,
                        ReportCode = model.ReportCode,
                        Remark = model.Remark
                    });
                    LoadReport(SelectedItem.ID, model.Code);

                }
                catch (Exception e)
                {
                    ShowErrorMsg("模块操作异常（可能HIS服务故障，模块接口异常）" + e.Message, IconType.Error);
                }


            };
            Fragment.FragmentStackPush(new FragmentHolder(fmt));
        }
        /// <summary>
        /// A null IsDefault counts as not default. The server call receives the row's module id,
        /// report code and id, and the list is then refreshed for the currently chosen code.
        /// </summary>
        private async void OnSetReportDefaultCommand(object obj)
        {
            if (SelectedItem == null || Report == null)
            {
                ShowErrorMsg("请先选择要设置为默认的打印机", IconType.Error);
                return;
            }
            if (Report.IsDefault ?? false)
            {
                ShowErrorMsg("当前打印机已经是默认打印机", IconType.Error);
                return;
            }
            try
            {
                await BaseModuleApi.SetReportDefault(Report.ModuleId, Report.Code, Report.Id);
                LoadReport(SelectedItem.ID, ModuleReportCode);

            }
            catch (Exception e)
            {
                ShowErrorMsg("设置默认打印机异常（可能HIS服务故障，打印机接口异常）" + e.Message, IconType.Error);
            }
        }
        /// <summary>
        /// Requires a module and a printer row plus a Yes confirmation, then deletes by Report.Id
        /// and reloads the printer list for the current code.
        /// </summary>
        private async void OnDeleteReportCommand(object obj)
        {
            if (SelectedItem == null || Report == null)
            {
                ShowErrorMsg("请选择要删除的打印机", IconType.Error);
                return;
            }
            if (WdWinUtils.AskYesNo("确认要删除打印配置【" + Report.ReportName + "】") != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                await Api.Auto.BaseModuleReportAutoApi.Delete(Report.Id);
                LoadReport(SelectedItem.ID, ModuleReportCode);

            }
            catch (Exception e)
            {
                ShowErrorMsg("删除打印机异常（可能HIS服务故障，打印机接口异常）" + e.Message, IconType.Error);
            }
        }
        /// <summary>
        /// The base Validate() must pass and a module must be selected. The panel is hidden only
        /// after the save succeeds, so on failure the typed values stay visible.
        /// </summary>
        private async void OnSaveReportCodeCommand(object obj)
        {
            if (!Validate() || SelectedItem==null)
            {
                return;
            }
            try
            {
                // The indexer adds the entry, or replaces one if the key already exists; the
                // validation has already rejected existing codes.
                ModuleReportCodeMap[ReportCode] = ReportCodeName;
                await SaveReportCode();
                IsShowReportCodeEdit = false;
            }
            catch (Exception e)
            {
                ShowErrorMsg("保存报表失败" + e.Message, IconType.Error);
            }

        }
        #endregion
    }
}

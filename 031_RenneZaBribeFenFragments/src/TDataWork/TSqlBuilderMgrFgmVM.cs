/*
 * Backs a modal editor for a list of SQL query-builder projects. Each project holds data fields
 * bound to database table columns, a join tree of one left table plus inner and right tables,
 * table relationship definitions and a tree of query conditions. Init loads the config, the
 * database schema list and the last project file. Each user command then edits the selected
 * Project and assigns its touched lists again as new list instances. Binding a column also updates
 * a per-table usage counter and a keyword cache of column bindings; both are persisted through
 * ConfigUtil and later drive column suggestions and automatic matching. Saving writes every
 * project to ProjectFile and merges relationship definitions into a config cache, while
 * EditDataFields opens a mode that returns fields to a callback instead.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Input;
using BribeFen.Model;
using BribeFen.TDataDriver;
using BribeFen.TDataWork.Model;
using BribeFen.TSqlBuilder;
using BribeFen.Utils;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.BribeFen.Utils;

namespace RenneZa.BribeFen.Fragments.TDataWork
{
    public class TSqlBuilderMgrFgmVM : ModalViewModel
    {
        /// <summary>
        /// The hosting view. OnSelectedDataField and OnSelectedColumnSelectorType put property
        /// editors into its ccDataFieldProp and ccColumnSelectorProp hosts, so it must be assigned
        /// before DataFiled or ColumnSelectorType is first set.
        /// </summary>
        private TSqlBuilderMgrFgm mgrFgm;
        /// <summary>
        /// Created and loaded in Init from data/view_data_xml.json. Its "projects-drivers" work
        /// builds the property editors for the selected field and for its column selector.
        /// </summary>
        private WorkDriverManager workDriverManager;
        /// <summary>
        /// Created in Init from data/t-sql-builder-config.json. It persists the database file path,
        /// the last project file, table usage counts, the column-binding keyword cache and the
        /// cached table relationships. Until Init runs it is null.
        /// </summary>
        private LocalConfigUtil configUtil;
        /// <summary>
        /// Set by EditDataFields and invoked by OnEditCommand with the current project's field
        /// list.
        /// </summary>
        private Action<List<TDataField>> OnEditSave;
        public ICommand AddProjectFileCommand
        {
            get => (ICommand)GetValue(nameof(AddProjectFileCommand));
            set => SetValue(value, nameof(AddProjectFileCommand));
        }
        public ICommand ImportProjectFileCommand
        {
            get => (ICommand)GetValue(nameof(ImportProjectFileCommand));
            set => SetValue(value, nameof(ImportProjectFileCommand));
        }
        public ICommand ExportProjectFileCommand
        {
            get => (ICommand)GetValue(nameof(ExportProjectFileCommand));
            set => SetValue(value, nameof(ExportProjectFileCommand));
        }
        public ICommand AddProjectCommand
        {
            get => (ICommand)GetValue(nameof(AddProjectCommand));
            set => SetValue(value, nameof(AddProjectCommand));
        }
        public ICommand DeleteProjectCommand
        {
            get => (ICommand)GetValue(nameof(DeleteProjectCommand));
            set => SetValue(value, nameof(DeleteProjectCommand));
        }
        public ICommand AddTableColumnCommand
        {
            get => (ICommand)GetValue(nameof(AddTableColumnCommand));
            set => SetValue(value, nameof(AddTableColumnCommand));
        }
        public ICommand DeleteTableColumnCommand
        {
            get => (ICommand)GetValue(nameof(DeleteTableColumnCommand));
            set => SetValue(value, nameof(DeleteTableColumnCommand));
        }
        public List<TSqlBuilderProject> Projects
        {
            get => (List<TSqlBuilderProject>)GetValue(nameof(Projects));
            set => SetValue(value, nameof(Projects));
        }
        public TSqlBuilderProject Project
        {
            get => (TSqlBuilderProject)GetValue(nameof(Project));
            // Selecting a project resets its SearchField to the first SearchFieldList entry, which
            // is the entry with empty Code inserted by the constructor. It also clears the
            // DataFields multi-selection, so later delete, copy and batch commands cannot act on
            // fields picked in a previously selected project.
            set { SetValue(value, nameof(Project)); if (value != null) value.SearchField = SearchFieldList[0]; if (DataFields != null) DataFields.Clear(); }
        }
        public List<TDatabase> DatabaseList
        {
            get => (List<TDatabase>)GetValue(nameof(DatabaseList));
            set => SetValue(value, nameof(DatabaseList));
        }
        public string SearchTableKey
        {
            get => GetString(nameof(SearchTableKey));
            set
            {
                SetValue(value, nameof(SearchTableKey));
                // An empty key shows the database's own table list. Otherwise matching is
                // case-insensitive because both sides are upper-cased; for example "ord" matches
                // "T_ORDER". With no Database selected the result is an empty list.
                if (string.IsNullOrEmpty(value))
                {
                    ShowTableList = Database?.Tables ?? new List<TTable>();
                }
                else
                {
                    ShowTableList = new List<TTable>(Database?.Tables.FindAll(t => t.Name.ToUpper().Contains(value.ToUpper())) ?? new List<TTable>());
                }
            }
        }
        public Dictionary<string, string> ColumnSelectorTypeMap
        {
            get => (Dictionary<string, string>)GetValue(nameof(ColumnSelectorTypeMap));
            set => SetValue(value, nameof(ColumnSelectorTypeMap));
        }
        //选择器类型选择
        public string ColumnSelectorType
        {
            get => GetString(nameof(ColumnSelectorType));
            set
            {
                SetValue(value, nameof(ColumnSelectorType));
                // Every change rebuilds the selector editor and may replace the selected field's
                // TableColumnSelector, as decided in OnSelectedColumnSelectorType.
                OnSelectedColumnSelectorType(value);
            }
        }
        public ICommand MoveTableCommand
        {
            get => (ICommand)GetValue(nameof(MoveTableCommand));
            set => SetValue(value, nameof(MoveTableCommand));
        }
        public ICommand AddERCommand
        {
            get => (ICommand)GetValue(nameof(AddERCommand));
            set => SetValue(value, nameof(AddERCommand));
        }
        public ICommand DeleteERCommand
        {
            get => (ICommand)GetValue(nameof(DeleteERCommand));
            set => SetValue(value, nameof(DeleteERCommand));
        }
        public ICommand AddERColumnCommand
        {
            get => (ICommand)GetValue(nameof(AddERColumnCommand));
            set => SetValue(value, nameof(AddERColumnCommand));
        }
        public ICommand DeleteERColumnCommand
        {
            get => (ICommand)GetValue(nameof(DeleteERColumnCommand));
            set => SetValue(value, nameof(DeleteERColumnCommand));
        }
        public ICommand AddConditionCommand
        {
            get => (ICommand)GetValue(nameof(AddConditionCommand));
            set => SetValue(value, nameof(AddConditionCommand));
        }
        public ICommand DeleteConditionCommand
        {
            get => (ICommand)GetValue(nameof(DeleteConditionCommand));
            set => SetValue(value, nameof(DeleteConditionCommand));
        }
        public List<string> ConditionCodeList
        {
            get => (List<string>)GetValue(nameof(ConditionCodeList));
            set => SetValue(value, nameof(ConditionCodeList));
        }
        public List<string> OpCodeList
        {
            get => (List<string>)GetValue(nameof(OpCodeList));
            set => SetValue(value, nameof(OpCodeList));
        }
        public List<string> ParamTypeList
        {
            get => (List<string>)GetValue(nameof(ParamTypeList));
            set => SetValue(value, nameof(ParamTypeList));
        }
        public TSqlBuilderMgrFgm MgrFgm
        {
            get => mgrFgm;
            set => mgrFgm = value;
        }
        public List<TTable> ShowTableList
        {
            get => (List<TTable>)GetValue(nameof(ShowTableList));
            set => SetValue(value, nameof(ShowTableList));
        }
        public TDatabase Database
        {
            get => (TDatabase)GetValue(nameof(Database));
            set
            {
                SetValue(value, nameof(Database));
                // Applies the current SearchTableKey to the new database's tables. Here the filter
                // uses a plain, case-sensitive Contains, whereas the SearchTableKey setter
                // upper-cases both sides.
                if (value == null)
                {
                    ShowTableList = new List<TTable>();
                }
                else
                {
                    if (string.IsNullOrEmpty(SearchTableKey))
                    {
                        ShowTableList = value.Tables;
                    }
                    else
                    {
                        ShowTableList = new List<TTable>(value.Tables.FindAll(t => t.Name.Contains(SearchTableKey)));
                    }
                }
            }
        }
        //可选字段
        public TDbDataFieldBinding DataFiled
        {
            get => (TDbDataFieldBinding)GetValue(nameof(DataFiled));
            // Setting the field rebuilds its property editor and recomputes the column suggestions
            // in OnSelectedDataField.
            set { SetValue(value, nameof(DataFiled)); OnSelectedDataField(value); }
        }
        public WorkDriverManager WorkDriverManager
        {
            get => workDriverManager;
            set => workDriverManager = value;
        }
        public TTable Table
        {
            get => (TTable)GetValue(nameof(Table));
            // Resetting SearchColumnKey to an empty string refills ShowTableColumns from the new
            // table and empties ShowTableSelectionColumns.
            set { SetValue(value, nameof(Table)); SearchColumnKey = ""; }
        }
        public TTableColumn Column
        {
            get => (TTableColumn)GetValue(nameof(Column));
            set => SetValue(value, nameof(Column));
        }

        public TTableColumnBinding BindingColumn
        {
            get => (TTableColumnBinding)GetValue(nameof(BindingColumn));
            set => SetValue(value, nameof(BindingColumn));
        }
        public TDbDataFieldTable InnerTable
        {
            get => (TDbDataFieldTable)GetValue(nameof(InnerTable));
            set => SetValue(value, nameof(InnerTable));
        }
        public TDbDataFieldTable RightTable
        {
            get => (TDbDataFieldTable)GetValue(nameof(RightTable));
            set => SetValue(value, nameof(RightTable));
        }
        public TDbDataFieldTableER TableER
        {
            get => (TDbDataFieldTableER)GetValue(nameof(TableER));
            set => SetValue(value, nameof(TableER));
        }
        public TTableER TableERColumn
        {
            get => (TTableER)GetValue(nameof(TableERColumn));
            set => SetValue(value, nameof(TableERColumn));
        }

        public TQueryCondition Condition
        {
            get => (TQueryCondition)GetValue(nameof(Condition));
            set
            {
                SetValue(value, nameof(Condition));
                if (value != null)
                {
                    // Resolves the condition's left and right tables by comparing each project
                    // table's full name with LeftName and RightName. Project must be non-null
                    // here, and an unmatched name leaves the side null.
                    value.TableLeft = Project.Tables.Find(tb => TTable.GetFullTableName(tb.Database, tb.Name).Equals(value.LeftName));
                    value.TableRight = Project.Tables.Find(tb => TTable.GetFullTableName(tb.Database, tb.Name).Equals(value.RightName));
                }
            }
        }
        public ICommand LoadDatabaseCommand
        {
            get => (ICommand)GetValue(nameof(LoadDatabaseCommand));
            set => SetValue(value, nameof(LoadDatabaseCommand));
        }
        public LocalConfigUtil ConfigUtil
        {
            get => configUtil;
            set => configUtil = value;
        }
        public ICommand FindERColumnCommand
        {
            get => (ICommand)GetValue(nameof(FindERColumnCommand));
            set => SetValue(value, nameof(FindERColumnCommand));
        }
        public ICommand EditCommand
        {
            get => (ICommand)GetValue(nameof(EditCommand));
            set => SetValue(value, nameof(EditCommand));
        }
        public bool IsEditCommand
        {
            get => GetBool(nameof(IsEditCommand));
            set => SetValue(value, nameof(IsEditCommand));
        }
        public ICommand SaveCommand
        {
            get => (ICommand)GetValue(nameof(SaveCommand));
            set => SetValue(value, nameof(SaveCommand));
        }
        public string ProjectFile { get; set; }

        /// <summary>
        /// Sets up the lookup lists, empty collections and the command bindings. State that comes
        /// from files (ConfigUtil, DatabaseList, the last project file and the caches) is loaded
        /// only by Init, which has to be called separately after construction.
        /// </summary>
        public TSqlBuilderMgrFgmVM() : base()
        {
            NullableTypeMap = new Dictionary<string, string> {
                { "", "无" },
                { TssConstant.CommonBool ,"是"},
                { TssConstant.CommonDateTime, "是" }
            };
            TableColumnBindings = new List<TTableColumnBindingKey>();
            // Copies TDataField.Properties so that inserting the empty-code entry at index 0
            // leaves the shared list unchanged. OnApplyBatchOpCommand searches that shared list by
            // Code.
            SearchFieldList = new List<TDataField>(TDataField.Properties);
            SearchFieldList.Insert(0, new TDataField()
            {
                Name = "无",
                Code = "",
            });
            Projects = new List<TSqlBuilderProject>();
            ShowTableColumns = new List<TTableColumn>();
            SelectionTableList = new List<TKeyValue<string, int>>();
            ShowTableSelectionColumns = new List<TTableColumn>();
            DataFields = new ObservableCollection<TDbDataFieldBinding>();
            AddProjectCommand = new ActionCommand(OnAddProjectCommand);
            DeleteProjectCommand = new ActionCommand(OnDeleteProjectCommand);
            AddTableColumnCommand = new ActionCommand(OnAddTableColumnCommand);
            DeleteTableColumnCommand = new ActionCommand(OnDeleteTableColumnCommand);
            MoveTableCommand = new ActionCommand(OnMoveTableCommand);
            AddERCommand = new ActionCommand(OnAddERCommand);
            DeleteERCommand = new ActionCommand(OnDeleteERCommand);
            AddERColumnCommand = new ActionCommand(OnAddERColumnCommand);
            DeleteERColumnCommand = new ActionCommand(OnDeleteERColumnCommand);
            ExportProjectFileCommand = new ActionCommand(OnExportProjectCommand);
            ImportProjectFileCommand = new ActionCommand(OnImportProjectCommand);
            LoadDatabaseCommand = new ActionCommand(OnLoadDatabaseCommand);
            FindERColumnCommand = new ActionCommand(OnFindERColumnCommand);
            EditCommand = new ActionCommand(OnEditCommand);
            SaveCommand = new ActionCommand(OnSaveCommand);
            CopyNoBindingFieldsCommand = new ActionCommand(OnCopyNoBindingFieldsCommand);
            PasteFieldsCommand = new ActionCommand(OnPasteFieldsCommand);
            CopyCommand = new ActionCommand(OnCopyCommand);
            PasteCommand = new ActionCommand(OnPasteCommand);
            MoveCommand = new ActionCommand(OnMoveCommand, 5);
            AddProjectFileCommand = new ActionCommand(OnAddProjectFileCommand);
            ApplyBatchOpCommand = new ActionCommand(OnApplyBatchOpCommand);
            RebuildBindingCacheCommand = new ActionCommand(OnRebuildBindingCacheCommand);
            AutoSearchBindingCacheCommand = new ActionCommand(OnAutoSearchBindingCacheCommand);
            ClearBindingCommand = new ActionCommand(OnClearBindingCommand);
            UpdateProjectFileCommand = new ActionCommand(OnUpdateProjectFileCommand);
        }

        public ICommand CopyNoBindingFieldsCommand
        {
            get => (ICommand)GetValue(nameof(CopyNoBindingFieldsCommand));
            set => SetValue(value, nameof(CopyNoBindingFieldsCommand));
        }
        public List<TTableColumn> ShowTableColumns
        {
            get => (List<TTableColumn>)GetValue(nameof(ShowTableColumns));
            set => SetValue(value, nameof(ShowTableColumns));
        }
        public string SearchColumnKey
        {
            get => (string)GetValue(nameof(SearchColumnKey));
            set
            {
                SetValue(value, nameof(SearchColumnKey));
                // Matches the key case-insensitively against either the column name or its remark,
                // then orders the result by "remark-name". When Table is null, ShowTableColumns
                // becomes null.
                var list = string.IsNullOrEmpty(value) ? Table?.Columns : Table?.Columns.FindAll(c => c.Name.ToUpper().Contains(value.ToUpper())
            || c.Remark.ToUpper().Contains(value.ToUpper()));
                ShowTableColumns = list == null ? null : new List<TTableColumn>(list.OrderBy(c => c.Remark + "-" + c.Name));
                if (!string.IsNullOrEmpty(value))
                {
                    // Also offers cached bindings whose Keys text contains the trimmed key. Keys
                    // holds "Code,Name," tokens, so partial text matches too: "user" matches the
                    // Keys "userId,User Id,". The cache entries are added directly as TTableColumn
                    // items.
                    var tbList = TableColumnBindings.FindAll(tcb => tcb.Keys.Contains(value.Trim()));
                    ShowTableSelectionColumns = new List<TTableColumn>(tbList);
                }
                else
                {
                    ShowTableSelectionColumns = new List<TTableColumn>();
                }
            }
        }
        public ICommand PasteFieldsCommand
        {
            get => (ICommand)GetValue(nameof(PasteFieldsCommand));
            set => SetValue(value, nameof(PasteFieldsCommand));
        }
        public ICommand CopyCommand
        {
            get => (ICommand)GetValue(nameof(CopyCommand));
            set => SetValue(value, nameof(CopyCommand));
        }
        public ICommand PasteCommand
        {
            get => (ICommand)GetValue(nameof(PasteCommand));
            set => SetValue(value, nameof(PasteCommand));
        }
        public ICommand MoveCommand
        {
            get => (ICommand)GetValue(nameof(MoveCommand));
            set => SetValue(value, nameof(MoveCommand));
        }
        public Dictionary<string, string> NullableTypeMap
        {
            get => nullableTypeMap;
            set => nullableTypeMap = value;
        }
        private void OnCopyCommand(object obj)
        {
            // The command parameter selects the source. A binding request copies only the selected
            // DataFields, while a project request copies the whole selected project, both into
            // TDataClipboardUtil rather than the system clipboard.
            if (nameof(TDbDataFieldBinding).Equals(obj))
            {
                if (DataFields == null || DataFields.Count == 0)
                {
                    ShowErrorMsg("暂无映射列（先选中表列）", IconType.Warning);
                    return;
                }
                TDataClipboardUtil.CopyData(TDataClipboardUtil.Key.TDbDataFieldBindings, DataFields);
                ShowErrorMsg($"有{DataFields.Count}列映射列已复制至剪切版", IconType.Success);
            }
            else if (nameof(TSqlBuilderProject).Equals(obj))
            {
                if (Project == null)
                {
                    return;
                }
                TDataClipboardUtil.CopyData(TDataClipboardUtil.Key.TSqlBuilderProject, Project);
                ShowErrorMsg($"查询设置模型复制完成", IconType.Success);
            }
        }
        private void OnPasteCommand(object obj)
        {
            // The command parameter names the control that received the paste. Binding pastes keep
            // each pasted field's column bindings; field pastes read the DataFields clipboard slot
            // and drop bindings. The same name later chooses where the pasted fields go.
            bool isBindingPaste = nameof(TDbDataFieldBinding).Equals(obj)
                || "TDbDataFieldBindings".Equals(obj)
                || "BindingDataGrid".Equals(obj);
            bool isFieldPaste = nameof(DataFields).Equals(obj)
                || "DataField".Equals(obj)
                || "DataGrid".Equals(obj)
                || "ListBoxItem".Equals(obj);
            if (isBindingPaste || isFieldPaste)
            {
                if (Project == null)
                {
                    return;
                }
                List<object> copyData = null;
                if (isFieldPaste)
                {
                    copyData = TDataClipboardUtil.GetCopyData<List<object>>(TDataClipboardUtil.Key.DataFields);
                }
                else
                {
                    copyData = TDataClipboardUtil.GetCopyData<List<object>>(TDataClipboardUtil.Key.TDbDataFieldBindings);
                }
                if (copyData == null || copyData.Count == 0)
                {
                    ShowErrorMsg($"剪切板中暂无字段格式可粘贴", IconType.Warning);
                    return;
                }
                if (WdWinUtils.AskYesNo("该操作会更改当前表列顺序及表列绑定关系，是否确认进行该操作") != System.Windows.MessageBoxResult.Yes)
                {
                    return;
                }
                //深度克隆至模型
                var list = JsonConvert.DeserializeObject<List<TDbDataFieldBinding>>(JsonConvert.SerializeObject(copyData, TypeOnlyContractResolver<TDbDataFieldBinding>.Settings()));

                if (isFieldPaste)
                {
                    //将字段ListBox粘贴至模型
                    list.ForEach(f => f.TableColumnBindings = new List<TTableColumnBinding>());
                }
                else
                {
                    //将模型映射粘贴
                    if (nameof(TDbDataFieldBinding).Equals(obj))
                    {
                        // Pasting onto the binding grid itself first removes every existing field
                        // and its bindings, which also prunes the tables those bindings had added
                        // to the join tree.
                        DeleteTableColumn(Project.DataFieldList.ToArray());
                    }
                    foreach (var f in list)
                    {
                        foreach (var cb in f.TableColumnBindings)
                        {
                            var tb = FindTableByFullName(cb.Database, cb.TableName);
                            // The bindings already sit inside each pasted field, so isAdded is
                            // true. AddTableColumnBinding then only updates the usage counter and
                            // keyword cache and adds the table to the join tree if needed.
                            AddTableColumnBinding(tb, f, cb, true);
                        }
                    }
                }

                // Reorders instead of adding: existing fields whose Code matches a pasted field
                // move to the front in pasted order, and the rest follow. For example, [A,B,C]
                // with pasted [C,A] becomes [C,A,B]. Pasted codes not already present are
                // discarded.
                if ("ListBoxItem".Equals(obj))
                {
                    List<TDbDataFieldBinding> selection = new List<TDbDataFieldBinding>();
                    foreach (var f in list)
                    {
                        var oldF = Project.DataFieldList.Find(df => f.Code.Equals(df.Code));
                        if (oldF != null)
                        {
                            selection.Add(oldF);
                            Project.DataFieldList.Remove(oldF);
                        }
                    }
                    selection.AddRange(Project.DataFieldList);
                    Project.DataFieldList = new List<TDbDataFieldBinding>(selection);
                }
                else if ("DataGrid".Equals(obj) || "BindingDataGrid".Equals(obj))
                {
                    // Merges by Code. Existing fields without a pasted counterpart are marked with
                    // Tag "wu", pasted entries matching an existing field are dropped, and the
                    // remaining pasted fields are appended. For example, [A,B] with pasted [B,D]
                    // gives [A,B,D] with A tagged.
                    foreach (var f in Project.DataFieldList)
                    {
                        var field = list.Find(df => df.Code.Equals(f.Code));
                        if (field == null)
                        {
                            f.Tag = "wu";
                            continue;
                        }
                        list.Remove(field);
                    }
                    Project.DataFieldList.AddRange(list);
                    Project.DataFieldList = new List<TDbDataFieldBinding>(Project.DataFieldList);
                }
                else if ("TDbDataFieldBindings".Equals(obj) || "DataField".Equals(obj))
                {
                    // Inserts just after the selected field, or at the end when none is selected.
                    // With the selection at index 1 the paste lands at index 2. A selected field
                    // that is no longer in the list gives IndexOf -1, so the paste goes to index
                    // 0.
                    int index = Project.DataFieldList.Count;
                    if (DataFiled != null)
                    {
                        index = Project.DataFieldList.IndexOf(DataFiled) + 1;
                    }
                    Project.DataFieldList.InsertRange(index, list);
                    Project.DataFieldList = new List<TDbDataFieldBinding>(Project.DataFieldList);
                }
                else
                {
                    // Reached for the "DataFields" and "TDbDataFieldBinding" parameters. The list
                    // is replaced wholesale; for the binding case the earlier deletion has already
                    // emptied it, so this second delete removes nothing.
                    DeleteTableColumn(Project.DataFieldList.ToArray());
                    Project.DataFieldList = list;
                }
            }
            else if (nameof(TSqlBuilderProject).Equals(obj))
            {
                var rProject = TDataClipboardUtil.GetCopyData<TSqlBuilderProject>(TDataClipboardUtil.Key.TSqlBuilderProject);
                if (rProject == null)
                {
                    ShowErrorMsg($"剪切板无查询设置模型可复制", IconType.Warning);
                    return;
                }
                // A pasted project is renamed from the current count and then reloaded against
                // DatabaseList by AddProject.
                rProject.Name = "新建查询" + (Projects.Count + 1);
                rProject.Code = "new-query" + (Projects.Count + 1);
                AddProject(rProject, true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Init()
        {
            // Any exception aborts the remaining steps and is shown as one warning. For example, a
            // failure while reading the database file means the last project file and both caches
            // are not loaded.
            try
            {
                string fileConfig = AppDomain.CurrentDomain.BaseDirectory + "data/t-sql-builder-config.json";
                ConfigUtil = new LocalConfigUtil(fileConfig);

                ColumnSelectorTypeMap = new Dictionary<string, string> {
                    { "" ,"无"},
                    { nameof(TDbProjectSelector) ,"DB导入器-仅适用非组合查询(UNION)(关联到其它设置模块选择器)"},
                    { nameof(TStringFormatColumnSelector) ,"字符串格式化-难用"}
                };
                ConditionCodeList = new List<string>() {
                    "初始条件" ,"自定义并列条件"
                };
                OpCodeList = TQueryCondition.OpTypes;
                ParamTypeList = new List<string>() {
                    TssConstant.CommonString ,TssConstant.CommonDateTime, "数字"
                    , "一栏列表\n(英文下划线+参数;多组英文分号分隔)"
                };

                workDriverManager = new WorkDriverManager();
                workDriverManager.LoadWork("data/view_data_xml.json", typeof(TSqlBuilderMgrFgmVM), "", Encoding.UTF8);
                // The schema list comes from the path stored under local-file-database, which
                // OnLoadDatabaseCommand records. Empty content leaves DatabaseList unset.
                string databaseContent = ProjectUtil.ReadFile(ConfigUtil.Value("local-file-database", ""));
                if (!string.IsNullOrEmpty(databaseContent))
                {
                    DatabaseList = JsonConvert.DeserializeObject<List<TDatabase>>(databaseContent);
                }
                string localProjectFile = ConfigUtil.Value("last-sql-builder-file", "");
                // Reopens the last saved project file only if it still exists. ProjectFile is set
                // only after a successful load.
                if (File.Exists(localProjectFile))
                {
                    LoadFileProjects(localProjectFile);
                    ProjectFile = localProjectFile;
                }
                // Loads the table usage counts and the keyword cache, with empty lists when the
                // keys are absent. AddTableColumnBinding and the rebuild command keep both
                // current.
                SelectionTableList = ConfigUtil.Value("last-select-table", new List<TKeyValue<string, int>>());
                TableColumnBindings = ConfigUtil.Value("table-column-bindings-cache", new List<TTableColumnBindingKey>());
            }
            catch (Exception ex)
            {
                ShowErrorMsg("加载处理失败！" + ex.Message, IconType.Warning);
            }
        }
        private void OnAddProjectCommand(object obj)
        {
            var project = new TSqlBuilderProject();
            // The suffix is the project count plus one, so after deletions it can repeat an
            // existing code. For example, with new-query1 to new-query3 and the second one
            // deleted, the next new project is new-query3 again.
            project.Name = "新建查询" + (Projects.Count + 1);
            project.Code = "new-query" + (Projects.Count + 1);
            AddProject(project);
        }
        /// <summary>
        /// Projects is grown in place and then assigned again as a new list. Assigning Project then
        /// resets its SearchField and clears DataFields; isReload is used only for pasted projects,
        /// which first re-resolve against DatabaseList.
        /// </summary>
        private void AddProject(TSqlBuilderProject project, bool isReload = false)
        {
            if (isReload)
            {
                project.ReloadData(DatabaseList);
            }
            Projects.Add(project);
            Projects = new List<TSqlBuilderProject>(Projects);
            Project = project;
        }
        private void OnDeleteProjectCommand(object obj)
        {
            if (Project == null)
            {
                return;
            }
            if (WdWinUtils.AskYesNo($"是否确认删除：{Project.Name}({Project.Code})?") != System.Windows.MessageBoxResult.Yes)
            {
                return;
            }
            Projects.Remove(Project);
            Projects = new List<TSqlBuilderProject>(Projects);
            Project = null;
        }
        private void OnAddTableColumnCommand(object obj)
        {
            if (Project == null)
            {
                return;
            }
            // Adds a nullable string field with length 100 and no bindings. Selecting it through
            // DataFiled immediately opens its property editor.
            TDbDataFieldBinding dataField = new TDbDataFieldBinding();
            dataField.Name = "新字段名";
            dataField.Code = "AddFieldName";
            dataField.Type = TssConstant.CommonString;
            dataField.Length = 100;
            dataField.IsNullable = true;
            dataField.TableColumnBindings = new List<TTableColumnBinding>();
            Project.DataFieldList.Add(dataField);
            Project.DataFieldList = new List<TDbDataFieldBinding>(Project.DataFieldList);
            DataFiled = dataField;
        }
        private void OnSelectedDataField(TDbDataFieldBinding field)
        {
            // Clears the editor first so that no editor for the previous field remains when the
            // new field is null.
            mgrFgm.ccDataFieldProp.Content = null;
            if (field == null)
            {
                return;
            }
            // Driving ColumnSelectorType from the field's own selector rebuilds the selector
            // editor. OnSelectedColumnSelectorType keeps an existing selector of the same type, so
            // the field's selector settings are not lost.
            ColumnSelectorType = field.TableColumnSelector?.Type;
            //绑定字段属性
            var nodeId = "DataFieldProp";
            var work = workDriverManager.GetWork("projects-drivers");
            // Refreshes the code-to-name map of all projects that the property editor offers. Two
            // projects with the same Code make ToDictionary throw.
            work.DataDriver.DictMap["projectMap"] = Projects.ToDictionary(k => k.Code, v => (object)v.Name);
            work.BindingView(nodeId, mgrFgm.ccDataFieldProp).InitDataDriver(node =>
            {
                node.BindingData(field);
            }, node => nodeId.Equals(node.Id));

            //搜索到匹配的字段
            var upperFieldName = TDataFieldNameUtil.CamelCaseSplit(field.Code, "-", true);
            ShowTableSelectionColumns = ShowTableColumns?.FindAll(c => c.Name.Equals(field.Name) || c.Name.Equals(field.Code) || c.Name.Equals(upperFieldName));
            // The trailing comma anchors only the end of a token in Keys. Code "orderNo" matches
            // the Keys "orderNo,Order number,", but Code "No" would match as well.
            var tbList = TableColumnBindings.FindAll(tcb => tcb.Keys.Contains(field.Code + ",") || tcb.Keys.Contains(field.Name + ","));
            if (tbList?.Count > 0)
            {
                if (ShowTableSelectionColumns == null)
                {
                    ShowTableSelectionColumns = new List<TTableColumn>(tbList.Select(tcb => tcb));
                }
                else
                {
                    ShowTableSelectionColumns.AddRange(new List<TTableColumn>(tbList.Select(tcb => tcb)));
                }
                // AddRange changes the suggestion list in place, so it is assigned again as a new
                // list.
                ShowTableSelectionColumns = new List<TTableColumn>(ShowTableSelectionColumns);
            }
        }
        private void OnDeleteTableColumnCommand(object obj)
        {
            if (DataFields == null || DataFields.Count == 0)
            {
                return;
            }
            if (WdWinUtils.AskYesNo($"是否确认删除选中的{DataFields.Count}个映射列?") != System.Windows.MessageBoxResult.Yes)
            {
                return;
            }
            DeleteTableColumn(DataFields.ToArray());
        }
        /// <summary>
        /// Bindings are removed before the fields themselves so that DeleteTableColumnBinding can
        /// prune tables no other field still uses. ToArray is needed because that method removes
        /// from the list being iterated. Fields are then removed by reference.
        /// </summary>
        private void DeleteTableColumn(TDbDataFieldBinding[] delList)
        {
            foreach (var df in delList)
            {
                foreach (var cb in df.TableColumnBindings.ToArray())
                {
                    DeleteTableColumnBinding(df, cb);
                }
            }
            var list = new List<TDbDataFieldBinding>(delList);
            Project.DataFieldList.RemoveAll(df => list.IndexOf(df) > -1);
            Project.DataFieldList = new List<TDbDataFieldBinding>(Project.DataFieldList);
        }
        //添加表列和字段配置绑定
        public void OnAddTableColumnBinding()
        {
            // Binds the column chosen in the table browser. The binding is built from Table, which
            // is assumed to be the table that Column was picked from.
            if (DataFiled == null || Column == null)
            {
                return;
            }
            var columnBinding = new TTableColumnBinding()
            {
                Database = Table.Database,
                TableName = Table.Name,
                TableColumn = Column.Name,
            };
            AddTableColumnBinding(Table, DataFiled, columnBinding);
        }
        /// <summary>
        /// 复制的映射实体，需深度克隆后才能赋到表属性里
        /// </summary>
        /// <param name="table"></param>
        /// <param name="dataField"></param>
        /// <param name="columnBinding"></param>
        private void AddTableColumnBinding(TTable table, TDbDataFieldBinding dataField, TTableColumnBinding columnBinding, bool isAdded = false)
        {
            if (!isAdded)
            {
                if (dataField.TableColumnBindings.Exists(b =>
                b.Database.Equals(columnBinding.Database)
                && b.TableName.Equals(columnBinding.TableName)
                && b.TableColumn.Equals(columnBinding.TableColumn)))
                {
                    return;
                }
                dataField.TableColumnBindings.Add(columnBinding);
                dataField.TableColumnBindings = new List<TTableColumnBinding>(dataField.TableColumnBindings);
            }
            var tableName = table.GetFullTableName();
            // Counts how often each table is bound and keeps the list sorted by count, highest
            // first. OrderByDescending is stable, so [db.b:3, db.a:2] becomes [db.b:3, db.a:3]
            // after binding db.a, with db.a still second.
            var selectionTable = SelectionTableList.Find(t => t.Key.Equals(tableName));
            if (selectionTable == null)
            {
                selectionTable = new TKeyValue<string, int>(tableName, 1);
                SelectionTableList.Add(selectionTable);
            }
            else
            {
                selectionTable.Value++;
            }
            SelectionTableList = new List<TKeyValue<string, int>>(SelectionTableList.OrderByDescending(t => t.Value));
            ConfigUtil.SetValue("last-select-table", SelectionTableList);
            //若关键词未含该词则加入,方便全局检索
            GetOrAddTableColumnBindingKey(columnBinding, dataField.Code + "," + dataField.Name);
            ConfigUtil.SetValue("table-column-bindings-cache", TableColumnBindings);
            // Presence in the project is tested by table name alone, so a table of the same name
            // from another database counts as already present and is not added.
            if (Project.Tables.Exists(t => t.Name.Equals(columnBinding.TableName)))
            {
                return;
            }
            // The project receives its own JSON copy of the schema table as a TDbDataFieldTable,
            // so later join-tree edits do not touch the TTable held in DatabaseList.
            var rightTable = JsonConvert.DeserializeObject<TDbDataFieldTable>(JsonConvert.SerializeObject(table));
            //由于binding.DataBase为简名有可能为不同库同名表导致报错
            string btbName = TTable.GetFullTableName(columnBinding.Database, columnBinding.TableName);
            Project.Tables.Add(rightTable);
            Project.Tables = new List<TDbDataFieldTable>(Project.Tables);
            // The first table joined becomes the left table. Later tables go to the right tables
            // unless one with the same full name is already there; this method never adds to the
            // inner tables.
            if (Project.LeftTable == null)
            {
                Project.LeftTable = rightTable;
            }
            else
            {
                if (!Project.RightTables.Exists(tb => TTable.GetFullTableName(tb.Database, tb.Name).Equals(btbName)))
                {
                    Project.RightTables.Add(rightTable);
                    Project.RightTables = new List<TDbDataFieldTable>(Project.RightTables);
                }
            }
        }

        public void OnDeleteTableColumnBinding()
        {
            if (BindingColumn == null)
            {
                return;
            }
            if (WdWinUtils.AskYesNo("是否确认删除该映射列?") != System.Windows.MessageBoxResult.Yes)
            {
                return;
            }
            DeleteTableColumnBinding(DataFiled, BindingColumn);
        }
        /// <summary>
        /// Removes one binding and prunes its table from the join tree only if no field in the
        /// project, including this one, still binds a column of that table. For example, deleting
        /// the last binding into db.a removes db.a from Tables, InnerTables and RightTables, and
        /// clears LeftTable if it was db.a.
        /// </summary>
        public void DeleteTableColumnBinding(TDbDataFieldBinding dfb, TTableColumnBinding cb)
        {
            var dfdbH = cb;
            dfb.TableColumnBindings.Remove(cb);
            dfb.TableColumnBindings = new List<TTableColumnBinding>(dfb.TableColumnBindings);
            string btbName = TTable.GetFullTableName(dfdbH.Database, dfdbH.TableName);
            //判断其它字段是否还绑定该表的列
            foreach (var f in Project.DataFieldList)
            {
                if (f.TableColumnBindings.Exists(tc => TTable.GetFullTableName(tc.Database, tc.TableName).Equals(btbName)))
                {
                    return;
                }
            }
            //不属于右方最后1个表则离开连接树
            Project.Tables.Remove(Project.Tables.Find(tb => TTable.GetFullTableName(tb.Database, tb.Name).Equals(btbName)));
            Project.Tables = new List<TDbDataFieldTable>(Project.Tables);
            Project.InnerTables.Remove(Project.InnerTables.Find(tb => TTable.GetFullTableName(tb.Database, tb.Name).Equals(btbName)));
            Project.InnerTables = new List<TDbDataFieldTable>(Project.InnerTables);
            Project.RightTables.Remove(Project.RightTables.Find(tb => TTable.GetFullTableName(tb.Database, tb.Name).Equals(btbName)));
            Project.RightTables = new List<TDbDataFieldTable>(Project.RightTables);
            if (Project.LeftTable != null && TTable.GetFullTableName(Project.LeftTable.Database, Project.LeftTable.Name).Equals(btbName))
            {
                Project.LeftTable = null;
            }
        }
        /// <summary>
        /// Runs when the selector type changes. An empty or unrecognized type removes the field's
        /// selector and shows no editor. A recognized type keeps the field's existing selector
        /// instance when it already has that type, or creates a fresh one otherwise. The editor
        /// node id equals the type name.
        /// </summary>
        private void OnSelectedColumnSelectorType(string value)
        {
            mgrFgm.ccColumnSelectorProp.Content = null;
            if (DataFiled == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(value))
            {
                DataFiled.TableColumnSelector = null;
                return;
            }
            else if (nameof(TDbProjectSelector).Equals(value))
            {
                if (!(DataFiled.TableColumnSelector is TDbProjectSelector))
                {
                    DataFiled.TableColumnSelector = new TDbProjectSelector() { Type = value };
                }
            }
            else if (nameof(TStringFormatColumnSelector).Equals(value))
            {
                if (!(DataFiled.TableColumnSelector is TStringFormatColumnSelector))
                {
                    DataFiled.TableColumnSelector = new TStringFormatColumnSelector() { Type = value };
                }
            }
            else
            {
                DataFiled.TableColumnSelector = null;
                return;
            }
            var nodeId = value;
            workDriverManager.GetWork("projects-drivers").BindingView(nodeId, mgrFgm.ccColumnSelectorProp).InitDataDriver(node =>
            {
                node.BindingData(DataFiled.TableColumnSelector);
            }, node => nodeId.Equals(node.Id));
        }

        /// <summary>
        /// The command parameter names the join-tree move. "InnerTable" swaps the selected inner
        /// table with the left table, and "LeftTable" moves the selected inner table to the right
        /// tables. "RightTable" swaps the selected right table with the left table, and
        /// "InnerLeftTable" moves it into the inner tables.
        /// </summary>
        private void OnMoveTableCommand(object obj)
        {
            if (nameof(InnerTable).Equals(obj))
            {
                if (InnerTable == null)
                {
                    return;
                }
                // The old left table, if any, takes the promoted table's place in the inner list.
                // For example, left A with inner [B,C] and B selected becomes left B with inner
                // [C,A].
                var leftT = Project.LeftTable;
                Project.LeftTable = InnerTable;
                Project.InnerTables.Remove(InnerTable);
                if (leftT != null)
                {
                    Project.InnerTables.Add(leftT);
                }
                Project.InnerTables = new List<TDbDataFieldTable>(Project.InnerTables);
            }
            else if ("LeftTable".Equals(obj))
            {
                if (InnerTable == null)
                {
                    return;
                }
                Project.RightTables.Add(InnerTable);
                Project.InnerTables.Remove(InnerTable);

                Project.InnerTables = new List<TDbDataFieldTable>(Project.InnerTables);
                Project.RightTables = new List<TDbDataFieldTable>(Project.RightTables);
            }
            else if (nameof(RightTable).Equals(obj))
            {
                if (RightTable == null)
                {
                    return;
                }
                var leftT = Project.LeftTable;
                Project.LeftTable = RightTable;
                Project.RightTables.Remove(RightTable);
                if (leftT != null)
                {
                    Project.RightTables.Add(leftT);
                }
                Project.RightTables = new List<TDbDataFieldTable>(Project.RightTables);
            }
            else if ("InnerLeftTable".Equals(obj))
            {
                if (RightTable == null)
                {
                    return;
                }
                Project.InnerTables.Add(RightTable);
                Project.RightTables.Remove(RightTable);

                Project.InnerTables = new List<TDbDataFieldTable>(Project.InnerTables);
                Project.RightTables = new List<TDbDataFieldTable>(Project.RightTables);
            }

        }

        /// <summary>
        /// Appends an empty relationship and selects it. Its tables and column pairs are filled in
        /// through the editor and OnAddERColumnCommand.
        /// </summary>
        private void OnAddERCommand(object obj)
        {
            var er = new TDbDataFieldTableER();
            Project.TableERList.Add(er);
            Project.TableERList = new List<TDbDataFieldTableER>(Project.TableERList);
            TableER = er;
        }

        private void OnDeleteERCommand(object obj)
        {
            if (TableER == null)
            {
                return;
            }
            if (WdWinUtils.AskYesNo("是否确认删除该关系连接策略?") != System.Windows.MessageBoxResult.Yes)
            {
                return;
            }
            Project.TableERList.Remove(TableER);
            Project.TableERList = new List<TDbDataFieldTableER>(Project.TableERList);
        }

        private void OnAddERColumnCommand(object obj)
        {
            // A column pair needs both sides of the relationship. The new pair is prefilled with
            // the two table names, and the column names are left for the user.
            if (TableER?.Left == null || TableER?.Right == null)
            {
                return;
            }
            var column = new TTableER()
            {
                Left = TableER.Left.Name,
                Right = TableER.Right.Name,
            };
            TableER.ColumnList.Add(column);
            TableER.ColumnList = new List<TTableER>(TableER.ColumnList);
            TableERColumn = column;
        }

        private void OnDeleteERColumnCommand(object obj)
        {
            if (TableERColumn == null)
            {
                return;
            }
            if (WdWinUtils.AskYesNo("是否确认删除该列连接关系?") != System.Windows.MessageBoxResult.Yes)
            {
                return;
            }
            TableER.ColumnList.Remove(TableERColumn);
            TableER.ColumnList = new List<TTableER>(TableER.ColumnList);
        }
        /// <summary>
        /// A null parameter adds a sibling of the selected condition, at top level when nothing is
        /// selected or the selection has no parent. Any other parameter adds a child of the
        /// selected condition, or a top-level condition when nothing is selected.
        /// </summary>
        private void OnAddConditionCommand(object obj)
        {
            if (Project == null)
            {
                return;
            }
            var qc = new TQueryCondition();
            if (obj == null)
            {
                if (Condition == null || Condition.Parent == null)
                {
                    Project.QueryConditions.Add(qc);
                }
                else
                {
                    qc.Parent = Condition.Parent;
                    Condition.Parent.Children.Add(qc);
                }
            }
            else
            {
                if (Condition != null)
                {
                    qc.Parent = Condition;
                    Condition.Children.Add(qc);
                }
                else
                {
                    Project.QueryConditions.Add(qc);
                }
            }
            // Children lists are changed in place, so only the top-level list is assigned again as
            // a new instance.
            Project.QueryConditions = new List<TQueryCondition>(Project.QueryConditions);
        }
        private void OnDeleteConditionCommand(object obj)
        {
            if (Condition == null || Project == null)
            {
                return;
            }
            if (WdWinUtils.AskYesNo("是否确认删除该查询条件?") != System.Windows.MessageBoxResult.Yes)
            {
                return;
            }
            // A top-level condition leaves the project's list; a nested one leaves its parent's
            // Children, together with its own subtree.
            if (Condition.Parent == null)
            {
                Project.QueryConditions.Remove(Condition);
            }
            else
            {
                Condition.Parent.Children.Remove(Condition);
            }
            Project.QueryConditions = new List<TQueryCondition>(Project.QueryConditions);
        }
        /// <summary>
        /// Picks the target file and routes the write through OnSaveCommand. All later saves go to
        /// this file, and the save also records it as the file Init reopens.
        /// </summary>
        private void OnExportProjectCommand(object obj)
        {
            var dialog = new System.Windows.Forms.SaveFileDialog();
            dialog.Title = "导出查询设置文件";
            //设置文件过滤
            dialog.RestoreDirectory = true;
            dialog.Filter = "查询设置文件|*.sql-builder";
            dialog.FileName = "t_sql_builder";
            var dialogRes = dialog.ShowDialog();
            string rFile = "";
            if (dialogRes == System.Windows.Forms.DialogResult.OK)
            {
                rFile = dialog.FileName;
            }
            if (string.IsNullOrEmpty(rFile))
            {
                return;
            }
            ProjectFile = rFile;
            OnSaveCommand(null);
        }
        private void OnImportProjectCommand(object obj)
        {
            var dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Title = "导入查询设置文件";
            //设置文件过滤
            dialog.RestoreDirectory = true;
            dialog.Filter = "查询设置文件|*.sql-builder";
            var dialogRes = dialog.ShowDialog();
            string rFile = "";
            if (dialogRes == System.Windows.Forms.DialogResult.OK)
            {
                rFile = dialog.FileName;
            }
            if (string.IsNullOrEmpty(rFile))
            {
                return;
            }
            // Replaces all projects with the file's contents. ProjectFile changes only after the
            // load returns, and last-sql-builder-file is updated only by a save.
            LoadFileProjects(rFile);

            ProjectFile = rFile;
        }
        public void LoadFileProjects(string file)
        {
            // Hands the path and the loaded schema list to TSqlBuilderProject.FromFile; the result
            // replaces Projects. The selected Project is not reset here.
            Projects = TSqlBuilderProject.FromFile(file, DatabaseList);
        }

        public void BuildSql()
        {
            // Builds the SQL for the selected project only, passing every project as ExtraProjects
            // in the context. Nothing happens when no project is selected.
            Project?.BuildSql(new TDbDataFieldSqlBuilderContext()
            {
                ExtraProjects = Projects,
            });
        }

        /// <summary>
        /// Expects a folder whose subfolders each hold one JSON file per table; files directly in
        /// the chosen folder are not read. Tables are grouped by their Database value into
        /// databases.json in that folder, and the path is stored under local-file-database so Init
        /// reloads it.
        /// </summary>
        private void OnLoadDatabaseCommand(object obj)
        {
            var path = FileUtils.OpenFolder("When");
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            string dbFile = path + "/databases.json";
            // Re-parsing is skipped only when databases.json already exists and the user declines.
            // DatabaseList is always read back from that file afterwards.
            if (!File.Exists(dbFile) || WdWinUtils.AskYesNo("检测到目录下已有处理后同名文件，是否要重新读取目录表结构信息？") == System.Windows.MessageBoxResult.Yes)
            {
                var dirs = Directory.GetDirectories(path);
                var map = new Dictionary<string, TDatabase>();
                foreach (var dir in dirs)
                {
                    var files = Directory.GetFiles(dir);
                    foreach (var file in files)
                    {
                        var content = File.ReadAllText(file);
                        //去除多余的结尾符
                        int rIndex = content.LastIndexOf("}");
                        // Keeps everything up to the last "}" and drops the single character right
                        // after it, so at least one character must follow the brace. For example,
                        // the five characters {a},\n become {a}\n.
                        content = content.Substring(0, rIndex + 1) + content.Substring(rIndex + 2, content.Length - rIndex - 2);
                        var table = JsonConvert.DeserializeObject<TTable>(content);
                        if (!map.ContainsKey(table.Database))
                        {
                            map[table.Database] = new TDatabase()
                            {
                                Name = table.Database
                            };
                        }
                        map[table.Database].Tables.Add(table);
                    }
                }
                File.WriteAllText(dbFile, JsonConvert.SerializeObject(map.Select(m => m.Value), Formatting.Indented));
            }
            DatabaseList = JsonConvert.DeserializeObject<List<TDatabase>>(File.ReadAllText(dbFile));
            ConfigUtil.SetValue("local-file-database", dbFile);
        }

        private void OnFindERColumnCommand(object obj)
        {
            if (TableER == null)
            {
                return;
            }
            if (TableER.ColumnList.Count > 0)
            {
                if (WdWinUtils.AskYesNo($"该操作会清空当前上溯列关系表格数据，是否继续？") != System.Windows.MessageBoxResult.Yes)
                {
                    return;
                }
            }
            var er = TableER;
            var erList = ConfigUtil.Value("table-er-config-list", new List<TDbDataFieldTableER>());
            //从历史记录中查找关系
            var rErList = erList.Find(cer =>
            object.Equals(cer.LeftTable, er.LeftTable) && object.Equals(cer.RightTable, er.RightTable)
            || (object.Equals(cer.LeftTable, er.RightTable) && object.Equals(cer.RightTable, er.LeftTable)));
            // Copies the cached column pairs into a new list. When no cached relationship matches,
            // the existing pairs stay even though the user agreed to clear them.
            if (rErList != null)
            {
                TableER.ColumnList = new List<TTableER>(rErList.ColumnList);
            }
        }
        /// <summary>
        /// Opens edit mode for fields handed in by a caller: a single project built from a JSON
        /// copy of the fields, with null treated as an empty list. IsEditCommand makes
        /// OnSaveCommand refuse to write, and nothing here turns it back off.
        /// </summary>
        public void EditDataFields(List<TDataField> fields, Action<List<TDataField>> onEditSave)
        {
            IsEditCommand = true;
            OnEditSave = onEditSave;
            var project = new TSqlBuilderProject()
            {
                Name = "从代码/界面构造提取",
                Code = "data-building"
            };
            project.DataFieldList = JsonConvert.DeserializeObject<List<TDbDataFieldBinding>>(JsonConvert.SerializeObject(fields ?? new List<TDataField>()));
            Projects = new List<TSqlBuilderProject>() { project };
            Project = project;
        }
        private void OnEditCommand(object obj)
        {
            if (OnEditSave != null && Project != null)
            {
                // Hands the project's field objects back to the caller as TDataField. The window
                // closes even when no callback or project is set.
                OnEditSave(new List<TDataField>(Project.DataFieldList.Select(f => f)));
            }
            MgrFgm.Close();
        }
        /// <summary>
        /// Saves in order: the project file, the remembered path, the relationship cache, then the
        /// keyword cache. Edit mode and an empty ProjectFile both stop it before anything is
        /// written.
        /// </summary>
        private void OnSaveCommand(object obj)
        {
            if (IsEditCommand)
            {
                ShowErrorMsg("当前为代码生成工具窗口，禁止保存小组件配置", IconType.Warning);
                return;
            }
            if (string.IsNullOrEmpty(ProjectFile))
            {
                return;
            }
            //1.序列化Root
            var content = BuildProjectsSaveData();
            var rFile = ProjectFile;
            FileUtils.Save(rFile, content);
            ConfigUtil.SetValue("last-sql-builder-file", rFile);
            //处理表连接关系
            var erList = ConfigUtil.Value("table-er-config-list", new List<TDbDataFieldTableER>());
            foreach (var project in Projects)
            {
                //查找表关联列集合是否已缓存，有则移除更新，没有则添加
                foreach (var er in project.TableERList)
                {
                    // Each relationship replaces any cached one with the same table pair in either
                    // direction, otherwise it is added. For example, a cached (a,b) is replaced by
                    // a project's (b,a). When several projects define the same pair, the one
                    // processed last is kept.
                    var cer = erList.Find(c =>
                    object.Equals(c.LeftTable, er.LeftTable) && object.Equals(c.RightTable, er.RightTable)
                    || (object.Equals(c.LeftTable, er.RightTable) && object.Equals(c.RightTable, er.LeftTable)));
                    if (cer != null)
                    {
                        erList.Remove(cer);
                    }
                    erList.Add(er);
                }
            }
            ConfigUtil.SetValue("table-er-config-list", erList);
            ConfigUtil.SetValue("table-column-bindings-cache", TableColumnBindings);
            ShowErrorMsg("设置保存成功：" + rFile, IconType.Success);
        }
        /// <summary>
        /// Prepares every project through its SaveData call and stamps each relationship column
        /// pair with the types of its left and right columns, looked up by name. A missing table or
        /// column leaves the type null. The projects are changed in place before serialization.
        /// </summary>
        private string BuildProjectsSaveData()
        {
            foreach (var project in Projects)
            {
                project.SaveData();
                foreach (var er in project.TableERList)
                {
                    foreach (var tableEr in er.ColumnList)
                    {
                        //左列类型
                        var lc = er.Left?.Columns.Find(c => c.Name.Equals(tableEr.LeftColumn));
                        tableEr.LeftColumnType = lc?.Type;
                        //右列类型
                        var rc = er.Right?.Columns.Find(c => c.Name.Equals(tableEr.RightColumn));
                        tableEr.RightColumnType = rc?.Type;
                    }
                }
            }
            return JsonConvert.SerializeObject(Projects, Formatting.Indented);
        }
        private void OnCopyNoBindingFieldsCommand(object obj)
        {
            if (Project == null)
            {
                return;
            }
            //查找未绑定列的字段
            var list = Project.DataFieldList.FindAll(df => df.TableColumnBindings.Count == 0).Select(df => (TDataField)df);
            if (!list.Any())
            {
                ShowErrorMsg("复制范围内不含未绑定表列的数据字段", IconType.Warning);
                return;
            }
            try
            {
                Clipboard.SetText(JsonConvert.SerializeObject(list, TypeOnlyContractResolver<TDataField>.Settings()));
                ShowErrorMsg("已复制未绑定表列的数据字段至剪切板（共" + list.Count().ToString() + "条）", IconType.Warning);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        private void OnPasteFieldsCommand(object obj)
        {
            try
            {
                var text = Clipboard.GetText();
                if (string.IsNullOrEmpty(text))
                {
                    ShowErrorMsg("剪切板为空", IconType.Warning);
                    return;
                }
                // The clipboard text must be a JSON array of fields; their bindings are dropped.
                // Replacing DataFieldList does not go through DeleteTableColumn, so tables added
                // by the old bindings stay in the project's table lists. Parse errors are shown as
                // a warning.
                var fieldList = JsonConvert.DeserializeObject<List<TDbDataFieldBinding>>(text);
                foreach (var f in fieldList)
                {
                    f.TableColumnBindings = new List<TTableColumnBinding>();
                }

                if (WdWinUtils.AskYesNo($"是否使用剪切板中的{fieldList.Count()}条数据新建/覆盖当前查询设置，并覆盖左连接表？") != System.Windows.MessageBoxResult.Yes)
                {
                    return;
                }
                Project.DataFieldList = fieldList;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("剪切板复制解析失败：" + ex.Message, IconType.Warning);
            }
        }

        internal void OnSelectionTable()
        {
            if (SelectionTable == null)
            {
                return;
            }
            // The key is split at '.' into a database name and a table name. Clearing
            // SearchTableKey first lets the Database setter show the full table list, and setting
            // Table then resets the column search.
            SearchTableKey = null;
            var split = SelectionTable.Key.Split('.');
            Database = DatabaseList.Find(db => db.Name.Equals(split[0]));
            Table = Database?.Tables.Find(tb => tb.Name.Equals(split[1]));
        }

        internal void OnSelectionTableColumn(TDbDataFieldBinding field = null, TTableColumn column = null)
        {
            // Falls back to the suggested column and the selected field. A column that is a
            // keyword-cache entry is located by its own database and table in DatabaseList; any
            // other column is taken from the current Table.
            column = column ?? SelectionColumn;
            field = field ?? DataFiled;
            if (column == null || field == null)
            {
                return;
            }
            TTable table = null;
            if (column is TTableColumnBindingKey bindingKey)
            {
                table = DatabaseList.Find(db => db.Name.Equals(bindingKey.Database))?.Tables.Find(tb => tb.Name.Equals(column.Table));
            }
            else
            {
                table = Table;
            }
            if (field == null || table == null)
            {
                return;
            }
            var columnBinding = new TTableColumnBinding()
            {
                Database = table.Database,
                TableName = table.Name,
                TableColumn = column.Name,
            };
            // Binds with isAdded false, so a binding the field already has is skipped.
            AddTableColumnBinding(table, field, columnBinding);
        }

        private void OnMoveCommand(object obj)
        {
            //处理上下移动
            if ("ProjectUp".Equals(obj) || "TordaVioown".Equals(obj))
            {
                if (Project == null)
                {
                    return;
                }
                var project = Project;
                ListUtil.Move(Projects, project, "ProjectUp".Equals(obj) ? -1 : 1);
                Projects = new List<TSqlBuilderProject>(Projects);
                // Assigning the project again also resets its SearchField and clears the
                // DataFields selection, as the Project setter does for any selection.
                Project = project;
            }
            else if ("DataFieldUp".Equals(obj) || "DataFieldDown".Equals(obj))
            {
                if (DataFiled == null)
                {
                    return;
                }
                var field = DataFiled;
                ListUtil.Move(Project.DataFieldList, field, "DataFieldUp".Equals(obj) ? -1 : 1);
                Project.DataFieldList = new List<TDbDataFieldBinding>(Project.DataFieldList);
                // Assigning the field again rebuilds its property editor and suggestions.
                DataFiled = field;
            }
            else if ("TableERUp".Equals(obj) || "TableERDown".Equals(obj))
            {
                if (TableER == null)
                {
                    return;
                }
                var tableER = TableER;
                ListUtil.Move(Project.TableERList, tableER, "TableERUp".Equals(obj) ? -1 : 1);
                Project.TableERList = new List<TDbDataFieldTableER>(Project.TableERList);
                TableER = tableER;
            }
            else if ("InnerTableUp".Equals(obj) || "InnerTableDown".Equals(obj))
            {
                if (InnerTable == null)
                {
                    return;
                }
                var innerTable = InnerTable;
                ListUtil.Move(Project.InnerTables, innerTable, "InnerTableUp".Equals(obj) ? -1 : 1);
                Project.InnerTables = new List<TDbDataFieldTable>(Project.InnerTables);
                InnerTable = innerTable;
            }
            else if ("RightTableUp".Equals(obj) || "RightTableDown".Equals(obj))
            {
                if (RightTable == null)
                {
                    return;
                }
                var innerTable = RightTable;
                ListUtil.Move(Project.RightTables, innerTable, "RightTableUp".Equals(obj) ? -1 : 1);
                Project.RightTables = new List<TDbDataFieldTable>(Project.RightTables);
                RightTable = innerTable;
            }
        }

        private void OnAddProjectFileCommand(object obj)
        {
            //清空当前工作空间
            Projects = new List<TSqlBuilderProject>();
            OnExportProjectCommand(null);
        }
        public ICommand ApplyBatchOpCommand
        {
            get => (ICommand)GetValue(nameof(ApplyBatchOpCommand));
            set => SetValue(value, nameof(ApplyBatchOpCommand));
        }
        public object BatchOpFieldValue
        {
            get => GetValue(nameof(BatchOpFieldValue));
            set => SetValue(value, nameof(BatchOpFieldValue));
        }
        public TDataField BatchOpField
        {
            get => (TDataField)GetValue(nameof(BatchOpField));
            set => SetValue(value, nameof(BatchOpField));
        }


        /// <summary>
        /// Sets one field property on every selected mapping column, not on every field in the
        /// project. The property definition is looked up in TDataField.Properties by Code, and the
        /// value is converted by DataDriver.BuildDataValue once for each column.
        /// </summary>
        private void OnApplyBatchOpCommand(object obj)
        {
            if (BatchOpField == null)
            {
                return;
            }
            if (DataFields == null || DataFields.Count == 0)
            {
                return;
            }
            if (WdWinUtils.AskYesNo("是否确认要将所有映射列的该属性设置为指定值?") != System.Windows.MessageBoxResult.Yes)
            {
                return;
            }
            //构造数据节点
            var node = TDataConvert.ToDataNodeFields(new List<TDataField> {
            TDataField.Properties.Find(df=>df.Code.Equals(BatchOpField.Code))
        })[0];
            for (int i = 0; i < DataFields.Count; i++)
            {
                DataFields[i].SetValue(BatchOpField.Code, DataDriver.BuildDataValue(node, false, BatchOpFieldValue));
            }
        }

        /// <summary>
        /// Backed by a plain field rather than GetValue and SetValue. The Project setter reads its
        /// first entry.
        /// </summary>
        public List<TDataField> SearchFieldList
        {
            get => searchFieldList;
            set => searchFieldList = value;
        }

        public ICommand RebuildBindingCacheCommand
        {
            get => (ICommand)GetValue(nameof(RebuildBindingCacheCommand));
            set => SetValue(value, nameof(RebuildBindingCacheCommand));
        }

        /// <summary>
        /// One entry per bound database, table and column. Its Keys holds comma-terminated
        /// "Code,Name" pairs from every field that has bound the column, and it is persisted under
        /// table-column-bindings-cache.
        /// </summary>
        public List<TTableColumnBindingKey> TableColumnBindings
        {
            get => tableColumnBindings;
            set => tableColumnBindings = value;
        }

        public ICommand AutoSearchBindingCacheCommand
        {
            get => (ICommand)GetValue(nameof(AutoSearchBindingCacheCommand));
            set => SetValue(value, nameof(AutoSearchBindingCacheCommand));
        }
        public ICommand ClearBindingCommand
        {
            get => (ICommand)GetValue(nameof(ClearBindingCommand));
            set => SetValue(value, nameof(ClearBindingCommand));
        }
        public ICommand UpdateProjectFileCommand
        {
            get => (ICommand)GetValue(nameof(UpdateProjectFileCommand));
            set => SetValue(value, nameof(UpdateProjectFileCommand));
        }

        //重建表-列集缓存
        private void OnRebuildBindingCacheCommand(object obj)
        {
            // The cache is cleared once the user picks a folder, even if that folder holds no
            // project files. Only files directly in the folder whose names end in .sql-builder are
            // read, and files that fail to load are skipped silently.
            if (WdWinUtils.AskYesNo("检测指定设置目录下的*.sql-builder文件，【会覆盖】当前缓存中的表-列集信息，是否确认重建缓存？", WdWinUtils.YesOrNo) != System.Windows.MessageBoxResult.Yes)
            {
                return;
            }
            var folder = FileUtils.OpenFolder("");
            if (string.IsNullOrEmpty(folder))
            {
                return;
            }
            var files = Directory.GetFiles(folder);
            TableColumnBindings.Clear();
            foreach (var file in files)
            {
                if (!file.EndsWith(".sql-builder"))
                {
                    continue;
                }
                try
                {
                    foreach (var p in TSqlBuilderProject.FromFile(file, DatabaseList))
                    {
                        foreach (var df in p.DataFieldList.Where(fb => fb.TableColumnBindings.Count > 0))
                        {
                            foreach (var cb in df.TableColumnBindings)
                            {
                                GetOrAddTableColumnBindingKey(cb, df.Code + "," + df.Name);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            ConfigUtil.SetValue("table-column-bindings-cache", TableColumnBindings);
        }

        /// <summary>
        /// Finds or creates the cache entry for the binding's column and appends key plus ","
        /// unless that text already occurs in Keys. For example, "orderNo,Order number" gives Keys
        /// "orderNo,Order number,", and repeating it changes nothing.
        /// </summary>
        private TTableColumnBindingKey GetOrAddTableColumnBindingKey(TTableColumnBinding bd, string key)
        {
            var selectColumn = TableColumnBindings.Find(cb => object.Equals(cb.Database, bd.Database) && object.Equals(cb.Table, bd.TableName) && object.Equals(cb.Name, bd.TableColumn));
            if (selectColumn == null)
            {
                //添加映射关系到处理中
                selectColumn = new TTableColumnBindingKey()
                {
                    Database = bd.Database,
                    Table = bd.TableName,
                    Name = bd.TableColumn,
                    Keys = "",
                };
                TableColumnBindings.Add(selectColumn);
            }
            //添加关联关键字
            key += ",";
            if (!selectColumn.Keys.Contains(key))
            {
                selectColumn.Keys += key;
            }
            return selectColumn;
        }


        /// <summary>
        /// 自动查找字段关联的列
        /// </summary>
        /// <param name="obj"></param>
        private void OnAutoSearchBindingCacheCommand(object obj)
        {
            if (WdWinUtils.AskYesNo("该功能根据当前查询设置中的映射记录，以名称相同作为匹配条件进行批量映射，是匹配前会清空当前设置中的映射记录，是否确认执行该操作？", WdWinUtils.YesOrNo) != System.Windows.MessageBoxResult.Yes)
            {
                return;
            }
            // Only fields without any binding are matched: all such fields in the project, or only
            // those among the selected DataFields when there is a selection.
            var fieldList = new List<TDbDataFieldBinding>(Project.DataFieldList.Where(df => df.TableColumnBindings.Count == 0));
            if (DataFields?.Count > 0)
            {
                fieldList = new List<TDbDataFieldBinding>(DataFields.Where(df => df.TableColumnBindings.Count == 0));
            }
            if (fieldList.Count == 0)
            {
                return;
            }
            int searchCount = 0;
            foreach (var dfb in fieldList)
            {
                // Every cache entry whose Keys contains the field's "Code," or "Name," is bound
                // through OnSelectionTableColumn. The reported count is the number of fields with
                // at least one match, not the number of bindings added.
                var selList = TableColumnBindings.FindAll(tcb => tcb.Keys.Contains(dfb.Code + ",") || tcb.Keys.Contains(dfb.Name + ","));

                foreach (var sel in selList)
                {
                    OnSelectionTableColumn(dfb, sel);
                }
                if (selList.Count > 0)
                {
                    searchCount++;
                }
            }
            ShowSuccessMsg($"成功为{searchCount}条数据字段匹配到最近的表列关系");
        }
        private void OnClearBindingCommand(object obj)
        {
            //若绑定了表列则提示清除
            if (DataFiled == null || DataFiled.TableColumnBindings.Count == 0)
            {
                return;
            }
            if (WdWinUtils.AskYesNo("是否确认全部清除该数据字段的映射关系?", WdWinUtils.YesOrNo) != System.Windows.MessageBoxResult.Yes)
            {
                return;
            }
            //清除指定或全部
            var bdList = new List<TTableColumnBinding>(DataFiled.TableColumnBindings);
            if (nameof(TTableColumnBinding).Equals(obj))
            {
                if (BindingColumn == null)
                {
                    return;
                }
                bdList.Remove(BindingColumn);
            }
            foreach (var bd in bdList)
            {
                DeleteTableColumnBinding(DataFiled, bd);
            }
        }
        /// <summary>
        /// Migrates project references using table-column-mapping.json, read from the folder of the
        /// current database file. The current projects are first written to a newly chosen file and
        /// read back as separate objects, so only that file is rewritten; the projects being edited
        /// keep their names.
        /// </summary>
        private void OnUpdateProjectFileCommand(object obj)
        {
            //查找当前路径下是否有映射关系初始化
            var configFile = new FileInfo(ConfigUtil.Value("local-file-database", ""));
            Dictionary<string, List<Dictionary<string, TTableColumnBinding>>> mappings = null;
            if (configFile.Exists && File.Exists(Path.Combine(configFile.Directory.FullName, "table-column-mapping.json")))
            {
                mappings = JsonConvert.DeserializeObject<Dictionary<string, List<Dictionary<string, TTableColumnBinding>>>>(File.ReadAllText(Path.Combine(configFile.Directory.FullName, "table-column-mapping.json")));
            }
            if (mappings == null)
            {
                return;
            }
            //mappings:{迁移前数据库:[ {表名,{列名,迁移后配置项}} ]}
            var file = FileUtils.SaveFile("", "迁移查询项目文件", "查询设置文件|*.sql-builder");
            if (string.IsNullOrEmpty(file))
            {
                return;
            }
            //保存数据，读取数据
            FileUtils.Save(file, BuildProjectsSaveData());

            var projects = TSqlBuilderProject.FromFile(file, DatabaseList);
            //遍历绑定关系
            foreach (var project in projects)
            {
                foreach (var df in project.DataFieldList)
                {
                    foreach (var cb in df.TableColumnBindings)
                    {
                        //未迁移字段跳过
                        var mapping = FindTTableColumnBinding(mappings, cb.Database, cb.TableName, cb.TableColumn, true);
                        if (mapping != null)
                        {
                            cb.Database = mapping.Database;
                            cb.TableName = mapping.TableName;
                            cb.TableColumn = mapping.TableColumn;
                        }
                    }
                }
                foreach (var er in project.TableERList)
                {
                    //左侧表列
                    var leftTable = er.LeftTable.Split('.');
                    string lb = leftTable[0];
                    string lt = leftTable[1];
                    var mapping = FindTTableColumnBinding(mappings, lb, lt);
                    if (mapping != null)
                    {
                        er.LeftTable = mapping.Database + "." + mapping.TableName;
                    }
                    //右侧表列
                    var rightTable = er.RightTable.Split('.');
                    string rb = rightTable[0];
                    string rt = rightTable[1];

                    mapping = FindTTableColumnBinding(mappings, rb, rt);
                    if (mapping != null)
                    {
                        er.RightTable = mapping.Database + "." + mapping.TableName;
                    }

                    foreach (var tableEr in er.ColumnList)
                    {
                        // Column pairs are looked up under lb and rb, the database names taken
                        // before the relationship's tables were rewritten, so they still match the
                        // keys in the mapping file.
                        var mp = FindTTableColumnBinding(mappings, lb, tableEr.Left, tableEr.LeftColumn, true);
                        if (mp != null)
                        {
                            tableEr.Left = mp.TableName;
                            tableEr.LeftColumn = mp.TableColumn;
                        }
                        mp = FindTTableColumnBinding(mappings, rb, tableEr.Right, tableEr.RightColumn, true);
                        if (mp != null)
                        {
                            tableEr.Right = mp.TableName;
                            tableEr.RightColumn = mp.TableColumn;
                        }
                    }
                    foreach (var qc in er.QueryConditions)
                    {
                        UpdateQc(qc, mappings);
                    }
                }
                foreach (var qc in project.QueryConditions)
                {
                    UpdateQc(qc, mappings);
                }
                if (!string.IsNullOrEmpty(project.LeftTableName))
                {
                    var leftTable = project.LeftTableName.Split('.');
                    var lb = leftTable[0];
                    var lt = leftTable[1];
                    var mapping = FindTTableColumnBinding(mappings, lb, lt);
                    if (mapping != null)
                    {
                        project.LeftTableName = mapping.Database + "." + mapping.TableName;
                    }
                }
                // A set is used, so two old tables mapped to the same new table end up as one
                // entry. Unmapped names are kept unchanged.
                HashSet<string> tSet = new HashSet<string>();
                foreach (string tbStr in project.InnerTableNames)
                {
                    var leftTable = tbStr.Split('.');
                    var b = leftTable[0];
                    var t = leftTable[1];
                    var mapping = FindTTableColumnBinding(mappings, b, t);
                    if (mapping != null)
                    {
                        tSet.Add(mapping.Database + "." + mapping.TableName);
                    }
                    else
                    {
                        tSet.Add(tbStr);
                    }
                }
                project.InnerTableNames = tSet;
                HashSet<string> rSet = new HashSet<string>();
                foreach (string tbStr in project.RightTableNames)
                {
                    var leftTable = tbStr.Split('.');
                    var b = leftTable[0];
                    var t = leftTable[1];
                    var mapping = FindTTableColumnBinding(mappings, b, t);
                    if (mapping != null)
                    {
                        rSet.Add(mapping.Database + "." + mapping.TableName);
                    }
                    else
                    {
                        rSet.Add(tbStr);
                    }
                }
                project.RightTableNames = rSet;
            }
            //保存
            FileUtils.Save(file, JsonConvert.SerializeObject(projects, Formatting.Indented));
        }
        /// <summary>
        /// Rewrites the left and right table and column of one condition, then recurses into all of
        /// its children so nested conditions are migrated as well.
        /// </summary>
        private void UpdateQc(TQueryCondition qc, Dictionary<string, List<Dictionary<string, TTableColumnBinding>>> mappings)
        {
            if (!string.IsNullOrEmpty(qc.LeftName))
            {
                string[] leftOrg = qc.LeftName.Split('.');
                string lb = leftOrg[0];
                string lt = leftOrg[1];
                var mp = FindTTableColumnBinding(mappings, lb, lt, qc.LeftColumn, true);
                if (mp != null)
                {
                    qc.LeftName = mp.Database + "." + mp.TableName;
                    qc.LeftColumn = mp.TableColumn;
                }
            }
            if (!string.IsNullOrEmpty(qc.RightName))
            {
                string[] rightOrg = qc.RightName.Split('.');
                string rb = rightOrg[0];
                string rt = rightOrg[1];
                var mp = FindTTableColumnBinding(mappings, rb, rt, qc.RightColumn, true);
                if (mp != null)
                {
                    qc.RightName = mp.Database + "." + mp.TableName;
                    qc.RightColumn = mp.TableColumn;
                }
            }
            foreach (var child in qc.Children)
            {
                UpdateQc(child, mappings);
            }
        }

        private TTable FindTableByFullName(string databaseName, string tableName)
        {
            // Returns null when either the database or the table is not found.
            return DatabaseList.Find(db => db.Name.Equals(databaseName))?.Tables.Find(tb => tb.Name.Equals(tableName));
        }

        /// <summary>
        /// mappings[database] is a list of rows. Each row holds the source location under
        /// ExcelHelper.KeyName and the target under TssConstant.CommonColumn. The target of the
        /// first row matching database, table and column (or only database and table when no column
        /// is given) is returned.
        /// </summary>
        private TTableColumnBinding FindTTableColumnBinding(Dictionary<string, List<Dictionary<string, TTableColumnBinding>>> mappings, string database, string lTable, string lColumn = null, bool ignoreColumnOnNotFound = false)
        {
            if (database == null || !mappings.TryGetValue(database, out var tableMappings))
            {
                return null;
            }
            var mapping = tableMappings.Find(mp =>
            {
                var bd = mp[ExcelHelper.KeyName];
                return object.Equals(bd.Database, database) && object.Equals(bd.TableName, lTable)
                && (string.IsNullOrEmpty(lColumn) || object.Equals(bd.TableColumn, lColumn));
            })?[TssConstant.CommonColumn];
            if (mapping == null && ignoreColumnOnNotFound)
            {
                // Falls back to the first row for the table and returns a JSON copy of its target
                // with the column replaced by lColumn, leaving the shared mapping unchanged. For
                // example, an unmapped db1.t_a.c_x with a row mapping t_a to db2.t_b.c_y yields
                // db2.t_b.c_x.
                mapping = FindTTableColumnBinding(mappings, database, lTable, null);
                if (mapping != null)
                {
                    mapping = JsonConvert.DeserializeObject<TTableColumnBinding>(JsonConvert.SerializeObject(mapping));
                    mapping.TableColumn = lColumn;
                    Console.WriteLine("忽略错误字段" + database + "." + lTable + "." + lColumn);
                }
            }
            return mapping;
        }

        private Dictionary<string, string> nullableTypeMap;
        private List<TDataField> searchFieldList;
        private List<TTableColumnBindingKey> tableColumnBindings;

        /// <summary>
        /// Tables ordered by how often they were bound, each with its count. It is persisted under
        /// last-select-table, and each entry key is split into database and table by
        /// OnSelectionTable.
        /// </summary>
        public List<TKeyValue<string, int>> SelectionTableList
        {
            get => (List<TKeyValue<string, int>>)GetValue(nameof(SelectionTableList));
            set => SetValue(value, nameof(SelectionTableList));
        }

        public TKeyValue<string, int> SelectionTable
        {
            get => (TKeyValue<string, int>)GetValue(nameof(SelectionTable));
            set => SetValue(value, nameof(SelectionTable));
        }

        /// <summary>
        /// Column suggestions for the selected field or the column search. Entries can be
        /// keyword-cache objects, which OnSelectionTableColumn resolves through their own database
        /// and table.
        /// </summary>
        public List<TTableColumn> ShowTableSelectionColumns
        {
            get => (List<TTableColumn>)GetValue(nameof(ShowTableSelectionColumns));
            set => SetValue(value, nameof(ShowTableSelectionColumns));
        }

        public TTableColumn SelectionColumn
        {
            get => (TTableColumn)GetValue(nameof(SelectionColumn));
            set => SetValue(value, nameof(SelectionColumn));
        }

        /// <summary>
        /// The multi-selection of fields in the binding grid, cleared whenever another project is
        /// selected. Copy, delete, batch-set and auto-match act on it.
        /// </summary>
        public ObservableCollection<TDbDataFieldBinding> DataFields
        {
            get => (ObservableCollection<TDbDataFieldBinding>)GetValue(nameof(DataFields));
            set => SetValue(value, nameof(DataFields));
        }
    }
}

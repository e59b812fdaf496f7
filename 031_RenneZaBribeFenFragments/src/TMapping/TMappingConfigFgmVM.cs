/*
 * Backs a modal editor for a list of mapping interfaces. Each interface holds base tables, and
 * each table holds field rows seeded from TMappingModel.FIELDS. Bindable values live in the base
 * class's keyed store through GetValue/SetValue, and most list edits assign a fresh copy of the
 * list so the stored reference changes. Init must run before the commands, because it creates
 * InterfaceList and loads the WDEditFragments work that the dialog commands fetch by name.
 * Changing the selected interface moves dictionary and extra-list state between that interface and
 * the shared DictVM/ExtraListVM. Saving writes that state back first, then serializes every
 * interface's Export() to ProjectFile.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BribeFen.Model;
using BribeFen.TDataDriver;
using BribeFen.TMapping;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.WDDriver.Fragments;
using RenneZa.His.Common;
using RenneZa.BribeFen.Fragments.TDataWork;
using RenneZa.BribeFen.Fragments.TWpfView;
using RenneZa.BribeFen.Utils;
using static BribeFen.TDataDriver.WorkDriver;

namespace RenneZa.BribeFen.Fragments.TMapping
{
    /// <summary>
    /// 字段映射配置
    /// </summary>
    public class TMappingConfigFgmVM : ModalViewModel
    {
        public const int BASE_TABLE_FIELDS_SIZE = 40;

        public string ExportRoot { get => GetString("ExportRoot"); set => SetValue(value, "ExportRoot"); }
        public ICommand OpenFileCommand { get => (ICommand)GetValue("OpenFileCommand"); set => SetValue(value, "OpenFileCommand"); }

        public Dictionary<string, string> DataTypeMap { get => (Dictionary<string, string>)GetValue("DataTypeMap"); set => SetValue(value, "DataTypeMap"); }
        public ICommand ImportProjectCommand { get => (ICommand)GetValue("ImportProjectCommand"); set => SetValue(value, "ImportProjectCommand"); }
        public ICommand ExportProjectCommand { get => (ICommand)GetValue("ExportProjectCommand"); set => SetValue(value, "ExportProjectCommand"); }
        public ICommand SaveCommand { get => (ICommand)GetValue("SaveCommand"); set => SetValue(value, "SaveCommand"); }
        public ICommand BuildCodeCommand { get => (ICommand)GetValue("BuildCodeCommand"); set => SetValue(value, "BuildCodeCommand"); }
        public List<TMappingInterface> InterfaceList { get => (List<TMappingInterface>)GetValue("InterfaceList"); set => SetValue(value, "InterfaceList"); }
        /// <summary>
        /// The old value is read before SetValue so that OnSelectedInterface can store the editor
        /// state into the outgoing interface. The hook runs on every assignment, even when the same
        /// interface is set again.
        /// </summary>
        public TMappingInterface SelectedInterface { get => (TMappingInterface)GetValue("SelectedInterface"); set { var old = GetValue("SelectedInterface");  SetValue(value, "SelectedInterface");  OnSelectedInterface((TMappingInterface)old, value); } }
        public TMappingBaseTable SelectedBaseTable { get => (TMappingBaseTable)GetValue("SelectedBaseTable"); set => SetValue(value, "SelectedBaseTable"); }
        public ICommand AddInterfaceCommand { get => (ICommand)GetValue("AddInterfaceCommand"); set => SetValue(value, "AddInterfaceCommand"); }
        public ICommand AddBaseTableCommand { get => (ICommand)GetValue("AddBaseTableCommand"); set => SetValue(value, "AddBaseTableCommand"); }
        public ICommand DeleteInterfaceCommand { get => (ICommand)GetValue("DeleteInterfaceCommand"); set => SetValue(value, "DeleteInterfaceCommand"); }
        public ICommand DeleteBaseTableCommand { get => (ICommand)GetValue("DeleteBaseTableCommand"); set => SetValue(value, "DeleteBaseTableCommand"); }
        public MappingFieldObject SelectedMappingField { get => (MappingFieldObject)GetValue("SelectedMappingField"); set => SetValue(value, "SelectedMappingField"); }
        public ICommand RebuildBaseTableCommand { get => (ICommand)GetValue("RebuildBaseTableCommand"); set => SetValue(value, "RebuildBaseTableCommand"); }
        public ICommand EditCtrlCommand { get => (ICommand)GetValue("EditCtrlCommand"); set => SetValue(value, "EditCtrlCommand"); }
        /// <summary>
        /// Kept in a plain field rather than the keyed GetValue/SetValue store. It is null until
        /// Init creates it.
        /// </summary>
        public WorkDriverManager WorkDriverManager { get => workDriverManager; set => workDriverManager = value; }
        private WorkDriverManager workDriverManager;
        public ICommand DeleteCtrlCommand { get => (ICommand)GetValue("DeleteCtrlCommand"); set => SetValue(value, "DeleteCtrlCommand"); }
        public Dictionary<string, string> CtrlTypeMap { get => (Dictionary<string, string>)GetValue("CtrlTypeMap"); set => SetValue(value, "CtrlTypeMap"); }
        public TMappingDictVM DictVM { get => (TMappingDictVM)GetValue("DictVM"); set => SetValue(value, "DictVM"); }
        public TMappingExtraListVM ExtraListVM { get => (TMappingExtraListVM)GetValue("ExtraListVM"); set => SetValue(value, "ExtraListVM"); }
        public HashSet<string> DictMap { get => (HashSet<string>)GetValue("DictMap"); set => SetValue(value, "DictMap"); }
        public ICommand EditViewConfigCommand { get => (ICommand)GetValue("EditViewConfigCommand"); set => SetValue(value, "EditViewConfigCommand"); }
        public ICommand EditCommand { get => (ICommand)GetValue("EditCommand"); set => SetValue(value, "EditCommand"); }
        /// <summary>
        /// Set to true only by EditInterface, which switches the editor into single-interface
        /// editing.
        /// </summary>
        public bool IsEditCommand { get => GetBool("IsEditCommand"); set => SetValue(value, "IsEditCommand"); }

        public TMappingConfigFgm Fgm { get => fgm; set => fgm = value; }
        private TMappingConfigFgm fgm;
        public ICommand MoveCommand { get => (ICommand)GetValue("MoveCommand"); set => SetValue(value, "MoveCommand"); }
        /// <summary>
        /// OnMoveCommand reads this as the row to move. A negative value makes a move do nothing.
        /// </summary>
        public int SelectedMappingFieldIndex { get => GetInt("SelectedMappingFieldIndex"); set => SetValue(value, "SelectedMappingFieldIndex"); }
        /// <summary>
        /// An empty path makes OnSaveCommand return without writing. Export and import both set it,
        /// so later saves go to the last chosen file.
        /// </summary>
        public string ProjectFile { get => projectFile; set => projectFile = value; }
        public ICommand PasteFieldsCommand { get => (ICommand)GetValue("PasteFieldsCommand"); set => SetValue(value, "PasteFieldsCommand"); }
        public ICommand ExportBaseTableCommand { get => (ICommand)GetValue("ExportBaseTableCommand"); set => SetValue(value, "ExportBaseTableCommand"); }
        public ICommand CopyFieldsCommand { get => (ICommand)GetValue("CopyFieldsCommand"); set => SetValue(value, "CopyFieldsCommand"); }
        public ICommand CopyCommand { get => (ICommand)GetValue("CopyCommand"); set => SetValue(value, "CopyCommand"); }
        public ICommand PasteCommand { get => (ICommand)GetValue("PasteCommand"); set => SetValue(value, "PasteCommand"); }
        public ICommand TransferFiledNameCommand { get => (ICommand)GetValue("TransferFiledNameCommand"); set => SetValue(value, "TransferFiledNameCommand"); }

        private string projectFile;
        /// <summary>
        /// Only wires commands and the two child view models here; the data maps, interface list
        /// and work manager come from Init. DictVM and ExtraListVM must exist before any interface
        /// is selected, because OnSelectedInterface uses them.
        /// </summary>
        public TMappingConfigFgmVM()
        {
            AddInterfaceCommand = new ActionCommand(OnAddInterfaceCommand);
            AddBaseTableCommand = new ActionCommand(OnAddBaseTableCommand);
            ExportProjectCommand = new ActionCommand(OnExportProjectCommand);
            ImportProjectCommand = new ActionCommand(OnImportProjectCommand);
            DeleteInterfaceCommand = new ActionCommand(OnDeleteInterfaceCommand);
            DeleteBaseTableCommand = new ActionCommand(OnDeleteBaseTableCommand);
            RebuildBaseTableCommand = new ActionCommand(OnRebuildBaseTableCommand);
            EditCtrlCommand = new ActionCommand(OnEditCtrlCommand);
            DeleteCtrlCommand = new ActionCommand(OnDeleteCtrlCommand);
            EditViewConfigCommand = new ActionCommand(OnEditViewConfigCommand);
            DictVM = new TMappingDictVM();
            ExtraListVM = new TMappingExtraListVM();
            EditCommand = new ActionCommand(OnEditCommand);
            MoveCommand = new ActionCommand(OnMoveCommand, 5);
            SaveCommand = new ActionCommand(OnSaveCommand);
            PasteFieldsCommand = new ActionCommand(OnPasteFieldsCommand);
            ExportBaseTableCommand = new ActionCommand(OnExportBaseTableCommand);
            CopyFieldsCommand = new ActionCommand(OnCopyFieldsCommand);
            CopyCommand = new ActionCommand(OnCopyCommand);
            PasteCommand = new ActionCommand(OnPasteCommand);
            TransferFiledNameCommand = new ActionCommand(OnTransferFiledNameCommand);
        }

        /// <summary>
        /// Resets InterfaceList to empty and replaces the work manager. Calling it again therefore
        /// discards every loaded interface.
        /// </summary>
        public void Init()
        {
            DataTypeMap = new Dictionary<string, string>
            {
                { "S型", "TMappingDataTypeString" },
                { "I型", "TMappingDataTypeInt" },
                { "N型", "TMappingDataTypeDecimal" },
                { "B型", "TMappingDataTypBool" },
                { "T型", "TMappingDataTypeTime" },
                { "O型", "TMappingDataTypeObject" },
                { "Enum型", "TMappingDataTypeEnum" },
                { "Pic型", "TMappingDataTypePic" }
            };

            // The empty entry lets a field carry no control type. This is the same empty value
            // that OnDeleteCtrlCommand writes back, and OnEditCtrlCommand refuses to open on it.
            CtrlTypeMap = new Dictionary<string, string>
            {
                { "", "" },
                { "TEditNode", "简单输入框" },
                { "TIntNode", "数字输入框" },
                { "TTimeNode", "时间" }
            };
            InterfaceList = new List<TMappingInterface>();
            WorkDriverManager = new WorkDriverManager();
            WorkDriverManager.LoadWork("WDEditFragments", typeof(TMappingConfigFgmVM));
        }

        /// <summary>
        /// Each new interface starts with exactly one fresh base table, and both the interface and
        /// that table become selected.
        /// </summary>
        private void OnAddInterfaceCommand(object obj)
        {
            var baseTable = this.NewBaseTable();
            var mi = new TMappingInterface()
            {
                Name = "新接口",
                Code = "NewInterface",
                BaseTableList = new List<TMappingBaseTable>() { baseTable },
                BaseDictJson = "",
                ItemsSourceCacheMap = new HashSet<string>()
            };
            InterfaceList.Add(mi);
            // The in-place Add leaves the stored reference unchanged, so a copy is assigned to
            // give the property a new list.
            InterfaceList = new List<TMappingInterface>(InterfaceList);
            SelectedInterface = mi;
            SelectedBaseTable = baseTable;
        }

        private void OnAddBaseTableCommand(object obj)
        {
            if (SelectedInterface is null)
                return;
            // A TMappingBaseTable passed as the command parameter is added as that same instance;
            // any other parameter adds a freshly seeded table.
            var addNewOne = (obj as TMappingBaseTable) ?? this.NewBaseTable();
            SelectedInterface.BaseTableList.Add(addNewOne);
            SelectedInterface.BaseTableList = new List<TMappingBaseTable>(SelectedInterface.BaseTableList);
            SelectedBaseTable = addNewOne;
        }

        /// <summary>
        /// Builds one string-typed row per entry of TMappingModel.FIELDS, in the same order.
        /// AddFieldsBatch relies on this positional order when it skips rows 8 to 15.
        /// </summary>
        private TMappingBaseTable NewBaseTable()
        {
            var mfs = new List<MappingFieldObject>();
            foreach (var item in TMappingModel.FIELDS)
                mfs.Add(MappingFieldObject.NewStringObject(item));
            var mbt = new TMappingBaseTable()
            {
                TableCode = "NewTable",
                TableName = "新表单",
                MappingTableCode = "",
                MappingTableName = "",
                MappingList = mfs
            };
            return mbt;
        }

        /// <summary>
        /// Only picks the target path; the file itself is written by OnSaveCommand. Cancelling the
        /// dialog leaves ProjectFile and the data untouched.
        /// </summary>
        private void OnExportProjectCommand(object obj)
        {
            var openFileDialog = new System.Windows.Forms.SaveFileDialog
            {
                Title = "请选择导出文件夹 /TProject.tPro",
                RestoreDirectory = true,
                Filter = TMappingInterface.FileFilter,
                FileName = "TProject.tPro"
            };
            var result = openFileDialog.ShowDialog();
            string path = "";
            if (result == System.Windows.Forms.DialogResult.OK)
                path = openFileDialog.FileName;
            if (string.IsNullOrEmpty(path))
                return;
            ProjectFile = path;
            this.OnSaveCommand(null);
        }

        /// <summary>
        /// Replaces InterfaceList wholesale with what TMappingInterface.FromFile reads. The current
        /// selection is not cleared here.
        /// </summary>
        private void OnImportProjectCommand(object obj)
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog
            {
                Title = "请选择导入文件夹 /TProject.tPro",
                RestoreDirectory = true,
                Filter = TMappingInterface.FileFilter
            };
            var result = openFileDialog.ShowDialog();
            string path = "";
            if (result == System.Windows.Forms.DialogResult.OK)
                path = openFileDialog.FileName;
            if (string.IsNullOrEmpty(path))
                return;
            InterfaceList = TMappingInterface.FromFile(path);
            ProjectFile = path;
        }

        /// <summary>
        /// Asks for confirmation, removes the selected table from the selected interface, reassigns
        /// a copied list and clears the table selection.
        /// </summary>
        private void OnDeleteBaseTableCommand(object obj)
        {
            if (SelectedBaseTable is null)
                return;
            if (WdWinUtils.AskYesNo("是否删除当前表单配置", "提示") != MessageBoxResult.Yes)
                return;
            SelectedInterface.BaseTableList.Remove(SelectedBaseTable);
            SelectedInterface.BaseTableList = new List<TMappingBaseTable>(SelectedInterface.BaseTableList);
            SelectedBaseTable = null;
        }

        /// <summary>
        /// Setting SelectedInterface to null runs OnSelectedInterface. That stores the dictionary
        /// state into the removed interface and resets DictVM to an empty "{}" dictionary.
        /// </summary>
        private void OnDeleteInterfaceCommand(object obj)
        {
            if (SelectedInterface is null)
                return;
            if (WdWinUtils.AskYesNo("是否删除当前接口配置", "提示") != MessageBoxResult.Yes)
                return;
            InterfaceList.Remove(SelectedInterface);
            InterfaceList = new List<TMappingInterface>(InterfaceList);
            SelectedInterface = null;
            SelectedBaseTable = null;
        }

        /// <summary>
        /// Appends only the base codes that no row already has in BaseCode. Existing rows keep
        /// their order and content. For example, if only the first three base codes are present,
        /// the remaining ones are added after those three.
        /// </summary>
        private void OnRebuildBaseTableCommand(object obj)
        {
            if (SelectedBaseTable is null)
                return;
            foreach (var item in TMappingModel.FIELDS)
            {
                if (!SelectedBaseTable.MappingList.Exists(m => m.BaseCode.Equals(item)))
                    SelectedBaseTable.MappingList.Add(MappingFieldObject.NewStringObject(item));
            }
            SelectedBaseTable.MappingList = new List<MappingFieldObject>(SelectedBaseTable.MappingList);
        }

        /// <summary>
        /// Opens the configuration dialog for the node whose Id equals the field's CtrlType. The
        /// second delegate selects that node, and the first delegate titles the fragment and fills
        /// the node from the stored CtrlConf.
        /// </summary>
        private void OnEditCtrlCommand(object obj)
        {
            if (SelectedMappingField is null)
                return;
            if (string.IsNullOrEmpty(SelectedMappingField.CtrlType))
            {
                ShowErrorMsg("请先选择控件", IconType.Error);
                return;
            }

            var fgm = new EditFragment();
            var dialog = new RenneZa.Common.Fragments.FragmentDialogWindow(fgm);
            string nodeId = SelectedMappingField.CtrlType;
            var work = WorkDriverManager.GetWork("WDEditFragments");
            work.BindingView(nodeId, fgm.ContentPanel).InitDataDriver((node) =>
            {
                fgm.Model.Title = node.Name;
                if (SelectedMappingField.CtrlConf != null)
                {
                    // The JSON round trip turns whatever CtrlConf holds, such as the JSON object
                    // stored by an earlier submit, into the Dictionary<string, object> that
                    // FillData takes.
                    var comfDic = JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonConvert.SerializeObject(SelectedMappingField.CtrlConf));
                    node.FillData(comfDic);
                }
            }, node =>
            {
                return nodeId.Equals(node.Id);
            });
            // Assigning the handler replaces whatever handler the work held. The submitted values
            // for this node are stored as an untyped Json.NET object, and a success closes the
            // dialog with ResultOk.
            work.OnSubmitEvent = input =>
            {
                try
                {
                    // The input is keyed by node id. A missing key or a value of another type
                    // throws, and the catch below reports it inside the fragment instead of
                    // closing it.
                    var result = (IDictionary<string, object>)input[nodeId];
                    SelectedMappingField.CtrlConf = JsonConvert.DeserializeObject(JsonConvert.SerializeObject(result));
                    this.ShowMessage("保存成功！");
                    dialog.ResultOk();
                }
                catch (Exception e)
                {
                    fgm.Model.ShowErrorMsg("保存失败！" + e.Message, IconType.Error);
                }

            };
            // Exceptions thrown by ExcuteWork are shown in an alert. Failures while storing the
            // result are handled in OnSubmitEvent instead.
            fgm.ActionSubmited = (model) =>
            {
                try
                {
                    work.ExcuteWork(false);
                }
                catch (Exception e)
                {
                    WdWinUtils.Alert(e.Message, "提示");
                }
            };
            dialog.ShowDialog();
        }

        /// <summary>
        /// Does nothing when no field or no control type is selected. After confirmation it clears
        /// both the type and its configuration.
        /// </summary>
        private void OnDeleteCtrlCommand(object obj)
        {
            if (SelectedMappingField is null || string.IsNullOrEmpty(SelectedMappingField.CtrlType))
                return;
            if (WdWinUtils.AskYesNo("是否删除控件配置？", "提示") != MessageBoxResult.Yes)
                return;
            SelectedMappingField.CtrlType = "";
            SelectedMappingField.CtrlConf = null;
        }
        /// <summary>
        /// First stores the editor state into the outgoing interface, then loads the incoming one.
        /// A null incoming interface loads an empty dictionary "{}" and an empty extra set.
        /// </summary>
        private void OnSelectedInterface(TMappingInterface old, TMappingInterface value)
        {
            if (old != null)
            {
                old.BaseDictJson = JsonConvert.SerializeObject(DictVM.GetDict());
                old.ItemsSourceCacheMap = ExtraListVM.GetExtra();
            }

            DictVM.SetDict(string.IsNullOrEmpty(value?.BaseDictJson) ? "{}" : value.BaseDictJson);
            ExtraListVM.SetExtra(value?.ItemsSourceCacheMap ?? new HashSet<string>());
            // 生成传输字典
            List<string> keyList = new List<string>() { "" };
            // DictMap holds the empty string plus every dictionary key, once each. For example,
            // keys "sex", "sex" and "level" give a set of "", "sex" and "level".
            keyList.AddRange(new HashSet<string>(DictVM.DictList.Select(d => d.Key)));
            DictMap = new HashSet<string>(keyList);
        }

        /// <summary>
        /// The parameter picks the mode: "Excel" opens the grid-style editor, "预览表单" previews the
        /// form, and anything else opens the TEditViewConf node dialog.
        /// </summary>
        private void OnEditViewConfigCommand(object obj)
        {
            if (SelectedBaseTable is null)
                return;
            if ("Excel".Equals(obj))
            {
                this.EditExcelStyleViewConfig();
                return;
            }
            else if ("预览表单".Equals(obj))
            {
                this.PreviewEditView(SelectedBaseTable);
                return;
            }
            var fgm = new EditFragment();
            var dialog = new RenneZa.Common.Fragments.FragmentDialogWindow(fgm);
            string nodeId = "TEditViewConf";
            var work = WorkDriverManager.GetWork("WDEditFragments");
            work.BindingView(nodeId, fgm.ContentPanel).InitDataDriver(node =>
            {
                fgm.Model.Title = node.Name;
                if (SelectedBaseTable.ViewConfig != null)
                {
                    node.FillData(SelectedBaseTable.ViewConfig);
                }
            }, node =>
            {
                return nodeId.Equals(node.Id);
            });
            work.OnSubmitEvent = input =>
            {
                try
                {
                    var result = (IDictionary<string, object>)input[nodeId];
                    // The submitted values are round-tripped into a plain Dictionary<string,
                    // object>, which is the shape FillData receives when the dialog opens again.
                    SelectedBaseTable.ViewConfig = JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonConvert.SerializeObject(result));
                    this.ShowMessage("保存成功！");
                    dialog.ResultOk();
                }
                catch (Exception e)
                {
                    fgm.Model.ShowErrorMsg("保存失败！" + e.Message, IconType.Error);
                }

            };
            fgm.ActionSubmited = (model) =>
            {
                try
                {
                    work.ExcuteWork(false);
                }
                catch (Exception e)
                {
                    WdWinUtils.Alert(e.Message, "提示");
                }
            };
            dialog.ShowDialog();
        }

        /// <summary>
        /// Wraps the table in a one-form work description containing tableCode, tableName and
        /// forms, then loads it through WorkDriver.LoadFromJson. The grid XAML is copied to the
        /// clipboard before the preview dialog opens. The success message shows only after the
        /// dialog closes, and any exception along the way becomes an error message.
        /// </summary>
        private void PreviewEditView(TMappingBaseTable mbt)
        {
            try
            {
                var mapFrom = new Dictionary<string, object> { { "tableCode", mbt.TableCode }, { "tableName", mbt.TableName }, { "forms", new List<dynamic> { SelectedInterface.SaveToNodeData(mbt) } } };
                var work = global::BribeFen.TDataDriver.WorkDriver.LoadFromJson(JsonConvert.SerializeObject(mapFrom));
                // The description holds a single form, so the first node is the one built from
                // this table.
                var dataNode = work.DataDriver.Nodes[0];
                dataNode.Init();
                Clipboard.SetText(work.BuildGridXaml(dataNode));
                var fgm = new EditFragment();
                var dialog = new RenneZa.Common.Fragments.FragmentDialogWindow(fgm);
                work.BindingView(mbt.TableCode, fgm.ContentPanel).InitDataDriver(n =>
                {
                    fgm.Model.Title = n.Name;
                }, n => n.Id.Equals(mbt.TableCode));
                dialog.ShowDialog();
                ShowSuccessMsg("表单已生成至粘贴板！");
            }
            catch (Exception e)
            {
                ShowErrorMsg("生成失败！" + e.Message, IconType.Error);
            }
        }

        private void EditExcelStyleViewConfig()
        {
            var excelViewConfigFgm = new ExcelViewConfigFgm();
            // Only rows with a non-empty Code are offered to the grid editor.
            excelViewConfigFgm.Model.FieldList = SelectedBaseTable.MappingList.FindAll(f => !string.IsNullOrEmpty(f.Code));
            excelViewConfigFgm.Model.SetViewConfig(SelectedBaseTable.ViewConfig);
            var dialog = new RenneZa.Common.Fragments.FragmentDialogWindow(excelViewConfigFgm)
            {
                ResizeMode = ResizeMode.CanResize
            };
            // ViewConfig is replaced only when the dialog returns true; cancelling keeps the old
            // configuration.
            if (dialog.ShowDialog() == true)
            {
                SelectedBaseTable.ViewConfig = excelViewConfigFgm.Model.BuildViewConfig();
            }
        }

        /// <summary>
        /// Limits the list to the given interface and selects its first table. An empty
        /// BaseTableList makes the index access throw.
        /// </summary>
        public void EditInterface(TMappingInterface editModel)
        {
            IsEditCommand = true;
            InterfaceList = new List<TMappingInterface>() { editModel };
            SelectedInterface = editModel;
            SelectedBaseTable = editModel.BaseTableList[0];
        }

        /// <summary>
        /// Writes the dictionary state back into the edited interface and closes the fragment,
        /// without writing any file.
        /// </summary>
        private void OnEditCommand(object obj)
        {
            this.SaveSelectedInterface();
            Fgm.Close();
        }

        /// <summary>
        /// "Move_Pre" moves a row up one place, and any other parameter moves it down. For example,
        /// index 2 with "Move_Pre" exchanges with row 1, while index 4 moving down in a five-row
        /// list gives 5, which fails the bounds check so nothing happens.
        /// </summary>
        private void OnMoveCommand(object obj)
        {
            if (SelectedBaseTable is null)
                return;
            var offset = "Move_Pre".Equals(obj) ? -1 : 1;
            var index = SelectedMappingFieldIndex;
            var newIndex = index + offset;
            // 越界检查
            if (index < 0 || newIndex < 0 || newIndex >= SelectedBaseTable.MappingList.Count)
                return;
            var oldOne = SelectedBaseTable.MappingList[index];
            var newOne = SelectedBaseTable.MappingList[newIndex];
            // 实例克隆，批量赋值
            var cloneOldOne = JsonConvert.DeserializeObject<MappingFieldObject>(JsonConvert.SerializeObject(oldOne));
            var cloneNewOne = JsonConvert.DeserializeObject<MappingFieldObject>(JsonConvert.SerializeObject(newOne));
            foreach (var item in cloneOldOne.KeyValues)
            {
                newOne.SetValue(item.Key, item.Value);
            }
            foreach (var item in cloneNewOne.KeyValues)
            {
                oldOne.SetValue(item.Key, item.Value);
            }
            // Selects the row that now holds the moved values, so repeating the command keeps
            // moving the same content.
            SelectedMappingField = newOne;
        }

        /// <summary>
        /// Stores the editor state into the selected interface first; otherwise unsaved dictionary
        /// edits would be missing from the file. The success notice goes through ShowErrorMsg with
        /// IconType.Success.
        /// </summary>
        private void OnSaveCommand(object obj)
        {
            if (string.IsNullOrEmpty(ProjectFile))
                return;
            var savePath = ProjectFile;
            this.SaveSelectedInterface();
            var works = new List<object>();
            InterfaceList.ForEach(mf => works.Add(mf.Export()));
            FileUtils.Save(savePath, JsonConvert.SerializeObject(works, Formatting.Indented));
            this.ShowErrorMsg("保存成功！" + savePath, IconType.Success);
        }

        /// <summary>
        /// Unlike OnSelectedInterface, which replaces ItemsSourceCacheMap outright, this only adds
        /// ExtraListVM entries into the existing set. Entries absent from ExtraListVM stay in the
        /// set.
        /// </summary>
        private void SaveSelectedInterface()
        {
            if (SelectedInterface != null)
            {
                SelectedInterface.BaseDictJson = JsonConvert.SerializeObject(DictVM.GetDict());
                if (SelectedInterface.ItemsSourceCacheMap is null)
                    SelectedInterface.ItemsSourceCacheMap = new HashSet<string>();
                foreach (var item in ExtraListVM.GetExtra())
                {
                    SelectedInterface.ItemsSourceCacheMap.Add(item);
                }
            }
        }

        /// <summary>
        /// Expects the clipboard to hold a JSON array of field objects, the format
        /// OnCopyFieldsCommand writes. Parse errors and exceptions from AddFieldsBatch both end in
        /// the error message.
        /// </summary>
        private void OnPasteFieldsCommand(object obj)
        {
            try
            {
                var copyText = Clipboard.GetText();
                if (string.IsNullOrEmpty(copyText))
                {
                    this.ShowErrorMsg("粘贴板内无可解析的字段！", IconType.Error);
                    return;
                }

                var fields = JsonConvert.DeserializeObject<List<MappingFieldObject>>(copyText);
                AddFieldsBatch(fields);
            }
            catch (Exception e)
            {
                this.ShowErrorMsg("解析失败！" + e.Message, IconType.Error);
            }
        }


        /// <summary>
        /// 批量添加字段配置
        /// </summary>
        /// <param name="fields"></param>
        private void AddFieldsBatch(List<MappingFieldObject> fields)
        {
            // 是否追加
            var appendResult = MessageBox.Show("是否追加至末尾？选否则从头开始添加，选取消则不处理！", "提示", MessageBoxButton.YesNoCancel);
            // Cancel leaves the table untouched. Yes and No choose between the two branches below,
            // and a second question decides whether pasted codes also become upload fields.
            if (appendResult == MessageBoxResult.Cancel)
                return;
            // 是否同步上报结构
            var isUploadFields = WdWinUtils.AskYesNo("复制字段后是否同时同步结构？", "提示") == MessageBoxResult.Yes;
            // Choosing "Yes" fills empty rows in the existing list. Choosing "No" rebuilds the
            // list from the base fields.
            bool isAppend = appendResult == MessageBoxResult.Yes;
            // 从后方末尾开始添加
            if (isAppend)
            {
                // Walks the existing rows in order, filling each row that has no Code and lies
                // outside positions 8 to 15 with the next pasted field. Pasted fields left over
                // once the rows run out are not added. For example, with rows 0 to 2 coded and
                // three fields pasted, rows 3, 4 and 5 are filled.
                var mapList = SelectedBaseTable.MappingList;
                var count = fields.Count;
                for (int i = 0; i < mapList.Count; i++)
                {
                    var oldOne = mapList[i];
                    if (count == 0)
                        break;
                    // 默认8个保留字段跳过
                    if (i >= 8 && i < 16)
                        continue;
                    // 存在字段编码则跳过
                    if (!string.IsNullOrEmpty(oldOne.Code))
                        continue;
                    // 替换字段，批量赋值
                    var newOne = fields[fields.Count - count];
                    foreach (var item in newOne.KeyValues)
                    {
                        // The Id key is skipped so the row keeps its own identity while taking
                        // every other value.
                        if ("Id".Equals(item.Key))
                            continue;
                        oldOne.SetValue(item.Key, item.Value);
                    }
                    if (isUploadFields)
                    {
                        // The pasted code is kept as UploadFieldCode, and the row's Code becomes
                        // TDataFieldNameUtil.CamelCaseSplit of it.
                        string baseCode = newOne.Code;
                        oldOne.Code = TDataFieldNameUtil.CamelCaseSplit(baseCode);
                        oldOne.UploadFieldCode = baseCode;
                        oldOne.IsUploadField = true;
                    }
                    count--;
                }
                return;
            }
            // 从头开始
            var newList = new List<MappingFieldObject>();
            // Rebuilds one row per base code. Positions 8 to 15, and every position after the
            // pasted fields run out, get fresh string rows. The other positions take the pasted
            // object itself, not a copy, with its BaseCode set to that position's base code.
            var baseList = new List<string>(TMappingModel.FIELDS); // copy
            var fillCount = fields.Count;
            for (int i = 0; i < baseList.Count; i++)
            {
                var item = baseList[i];
                if (fillCount == 0 || (i > 7 && i < 16))
                {
                    newList.Add(MappingFieldObject.NewStringObject(item));
                    continue;
                }
                var newOne = fields[fields.Count - fillCount];
                if (isUploadFields)
                {
                    string baseCode = newOne.Code;
                    newOne.Code = TDataFieldNameUtil.CamelCaseSplit(baseCode);
                    newOne.UploadFieldCode = baseCode;
                    newOne.IsUploadField = true;
                }
                newOne.BaseCode = item;
                newList.Add(newOne);
                fillCount--;
            }
            // 添加低于8个的字段
            if (fillCount > 0)
                newList.AddRange(fields.GetRange(fields.Count - fillCount, fillCount));
            // The new list replaces the old one, so nothing from the previous rows survives in
            // this branch.
            SelectedBaseTable.MappingList = newList;
        }


        /// <summary>
        /// Reads the chosen JSON list of databases, adds or replaces this table's structure under
        /// the database named in MappingTableCode, and rewrites the whole list to the same file.
        /// JSON text "null" is read as an empty list.
        /// </summary>
        private void OnExportBaseTableCommand(object obj)
        {
            if (SelectedBaseTable is null)
                return;
            var openFileDialog = new System.Windows.Forms.OpenFileDialog
            {
                Title = "请选择数据库配置文件，用于追加表结构，非追加文件则新建文件",
                RestoreDirectory = true,
                Filter = "json文件|*.json"
            };
            var result = openFileDialog.ShowDialog();
            string path = "";
            if (result == System.Windows.Forms.DialogResult.OK)
                path = openFileDialog.FileName;
            if (string.IsNullOrEmpty(path))
                return;
            var dbList = JsonConvert.DeserializeObject<List<global::BribeFen.TDataWork.Model.TDatabase>>(System.IO.File.ReadAllText(path)) ?? new List<global::BribeFen.TDataWork.Model.TDatabase>();
            // A null code is treated as empty and fails the length check. Only the first two parts
            // are used, so "db.tbl.x" gives database "db" and table "tbl".
            var arr = (SelectedBaseTable.MappingTableCode ?? "").Split('.');
            if (arr.Length < 2)
            {
                this.ShowErrorMsg("映射表编码格式应为：数据库.表名", IconType.Error);
                return;
            }
            string databaseName = arr[0], tableName = arr[1];
            var db = dbList.Find(d => d.Name.Equals(databaseName));
            if (db is null)
            {
                db = new global::BribeFen.TDataWork.Model.TDatabase()
                {
                    Name = databaseName,
                    Tables = new List<global::BribeFen.TDataWork.Model.TTable>()
                };
                dbList.Add(db);
            }

            // An existing table with the same name is removed only after confirmation; answering
            // no aborts before anything is written.
            var targetTable = db.Tables.Find(tb => tb.Name.Equals(tableName));
            if (targetTable != null)
            {
                if (WdWinUtils.AskYesNo("数据库表结构已存在！是否覆盖？选否将终止操作！", "提示") == MessageBoxResult.Yes)
                    db.Tables.Remove(targetTable);
                else
                    return;
            }
            var mbt = SelectedBaseTable;
            var cols = new List<global::BribeFen.TDataWork.Model.TTableColumn>();
            // Only rows with a Code become columns. Each row passes through OracleDbField, whose
            // Code, Nullable, Name and Dbtype fill the column.
            foreach (var item in mbt.MappingList.FindAll(mf => !string.IsNullOrEmpty(mf.Code)))
            {
                var dbField = new global::BribeFen.TDb.OracleDbField(new DataNodeField()
                {
                    Code = item.Code,
                    Name = item.Name,
                    IsNullable = item.IsNullable,
                    Remark = item.Remark,
                    Type = item.Type
                });
                cols.Add(new global::BribeFen.TDataWork.Model.TTableColumn()
                {
                    Name = dbField.Code,
                    IsNullable = dbField.Nullable,
                    Remark = dbField.Name,
                    Type = dbField.Dbtype,
                    Table = tableName
                });
            }
            db.Tables.Add(new global::BribeFen.TDataWork.Model.TTable()
            {
                Database = databaseName,
                Name = tableName,
                Remark = mbt.MappingTableName,
                Columns = cols
            });
            System.IO.File.WriteAllText(path, JsonConvert.SerializeObject(dbList, Formatting.Indented));
        }

        /// <summary>
        /// Puts the rows that have a Code on the clipboard as JSON, serialized with the TDataField
        /// contract settings, which is the format OnPasteFieldsCommand reads back. Clipboard
        /// failures are only written to the console.
        /// </summary>
        private void OnCopyFieldsCommand(object obj)
        {
            if (SelectedBaseTable is null || SelectedBaseTable.MappingList.Count == 0)
                return;
            var dataList = SelectedBaseTable.MappingList.FindAll(mf => !string.IsNullOrEmpty(mf.Code));
            try
            {
                Clipboard.SetText(JsonConvert.SerializeObject(dataList, TypeOnlyContractResolver<global::BribeFen.TDataWork.Model.TDataField>.Settings()));
                this.ShowErrorMsg($"已复制{dataList.Count()}个非空字段！", IconType.Error);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// "一个字段" copies the selected row, "全部字段" copies the coded rows converted to TDataField,
        /// and "表结构" copies the whole table. The two field modes store under the DataFields key
        /// that the "字段" paste mode reads.
        /// </summary>
        private void OnCopyCommand(object obj)
        {
            if ("一个字段".Equals(obj))
            {
                if (SelectedMappingField is null)
                    return;
                TDataClipboardUtil.CopyData(TDataClipboardUtil.Key.DataFields, new List<dynamic>() { SelectedMappingField });
            }
            else if ("全部字段".Equals(obj))
            {
                var dataFields = JsonConvert.DeserializeObject<List<global::BribeFen.TDataWork.Model.TDataField>>(
                            JsonConvert.SerializeObject(SelectedBaseTable.MappingList.FindAll(
                                                        mf => !string.IsNullOrEmpty(mf.Code)),
                                                        TypeOnlyContractResolver<global::BribeFen.TDataWork.Model.TDataField>.Settings()));
                TDataClipboardUtil.CopyData(TDataClipboardUtil.Key.DataFields, dataFields);
            }
            else if ("表结构".Equals(obj))
            {
                if (SelectedBaseTable is null)
                    return;
                TDataClipboardUtil.CopyData(TDataClipboardUtil.Key.TMappingBaseTable, SelectedBaseTable);
            }
        }

        /// <summary>
        /// "字段" and "表单字段" both go through AddFieldsBatch. "表结构" adds the copied table under a name
        /// with the "_copy" suffix and selects it. "字典" reads tab-separated lines from the
        /// clipboard into the selected dictionary.
        /// </summary>
        private void OnPasteCommand(object obj)
        {
            if ("字段".Equals(obj))
            {
                var dataList = TDataClipboardUtil.GetCopyData<List<MappingFieldObject>>(TDataClipboardUtil.Key.DataFields);
                if (dataList == null || dataList.Count == 0)
                {
                    this.ShowErrorMsg("无可解析数据", IconType.Error);
                    return;
                }
                AddFieldsBatch(dataList);
            }
            else if ("表单字段".Equals(obj))
            {
                var dataFieldBindings = TDataClipboardUtil.GetCopyData<List<global::BribeFen.TSqlBuilder.TDbDataFieldBinding>>(TDataClipboardUtil.Key.TDbDataFieldBindings);
                if (dataFieldBindings == null || dataFieldBindings.Count == 0)
                {
                    this.ShowErrorMsg("无可解析数据", IconType.Error);
                    return;
                }
                // 实例拷贝
                var dataList = JsonConvert.DeserializeObject<List<MappingFieldObject>>(
                            JsonConvert.SerializeObject(dataFieldBindings,
                                                        TypeOnlyContractResolver<MappingFieldObject>.Settings()));
                AddFieldsBatch(dataList);
            }
            else if ("表结构".Equals(obj))
            {
                if (SelectedInterface is null)
                    return;
                var baseTable = TDataClipboardUtil.GetCopyData<TMappingBaseTable>(TDataClipboardUtil.Key.TMappingBaseTable);
                if (baseTable is null)
                {
                    this.ShowErrorMsg("无可解析数据", IconType.Error);
                    return;
                }
                baseTable.TableCode += "_copy";
                baseTable.TableName += "_copy";
                SelectedInterface.BaseTableList.Add(baseTable);
                SelectedInterface.BaseTableList = new List<TMappingBaseTable>(SelectedInterface.BaseTableList);
                SelectedBaseTable = baseTable;
            }
            else if ("字典".Equals(obj))
            {
                // 追加动指定字典
                if (DictVM.SelectedDict is null)
                    return;
                var copyText = Clipboard.GetText();
                if (string.IsNullOrEmpty(copyText))
                    return;
                // Answering no writes into the existing dictionary instance; answering yes starts
                // from an empty one, so all current entries are lost.
                var dict = WdWinUtils.AskYesNo("是否清空当前字典？", "提示") == MessageBoxResult.Yes
                ? new Dictionary<string, string>() : DictVM.SelectedDict.Dict;
                // For example, "M\tMale\r\nF\tFemale" gives M=Male and F=Female. Lines without a
                // tab are skipped, extra columns are ignored, and a repeated key keeps its last
                // value.
                foreach (var item in copyText.Replace("\r", "").Split('\n'))
                {
                    var arr = item.Split('\t');
                    if (arr.Length >= 2)
                        dict[arr[0]] = arr[1];
                }
                DictVM.SelectedDict.Dict = dict;
            }
        }

        /// <summary>
        /// Exchanges Code and Name on every row for "全部字段", or otherwise only on the selected row.
        /// With "全部字段", rows without a Code get their Name as Code. Running the command twice
        /// restores the original values.
        /// </summary>
        private void OnTransferFiledNameCommand(object obj)
        {
            if (SelectedBaseTable?.MappingList is null)
            {
                this.ShowErrorMsg("请先进入某表单的字段配置选项卡", IconType.Error);
                return;
            }
            if ("全部字段".Equals(obj))
            {
                foreach (var item in SelectedBaseTable.MappingList)
                {
                    var baseName = item.Code;
                    item.Code = item.Name;
                    item.Name = baseName;
                }
            }
            else if (SelectedMappingField != null)
            {
                var baseName = SelectedMappingField.Code;
                SelectedMappingField.Code = SelectedMappingField.Name;
                SelectedMappingField.Name = baseName;
            }
        }
    }
}

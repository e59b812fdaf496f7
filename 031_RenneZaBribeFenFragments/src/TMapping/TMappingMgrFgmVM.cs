/*
 * Runs a paged list of mapping records for a chosen interface and base table, with edit, delete,
 * upload, delete-upload and search functions. Init reads the embedded work config once into two
 * separate WorkDriverManager instances and builds InterfaceList from the config entries that carry
 * a "Mapping" object. Setting SelectedBaseTable does the heavy work: it picks an
 * ITMappingInterface by reflection or falls back to the generic one, builds the optional search
 * panel, sets up the grid columns and loads the first page. Each command first runs the search
 * work (InputWork), when there is one, and then calls the interface and reloads the current page.
 * The edit dialog's dropdown sources come from Excel sheets; their file paths are kept in a JSON
 * file in the application folder and edited through the extra-file dialog.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.WDDriver;
using RenneZa.Common.WDDriver.Fragments;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using RenneZa.BribeFen.Utils;
using BribeFen.TDataDriver;
using BribeFen.TMapping;
using BribeFen.Utils;

namespace RenneZa.BribeFen.Fragments.TMapping
{
    /// <summary>
    /// Items, SelectedItem, PageSize, PageIndex, PageTotal and ShowErrorMsg are not declared here,
    /// so they come from ListViewModel.
    /// </summary>
    public class TMappingMgrFgmVM : ListViewModel<TMappingModelItem>
    {
        /// <summary>
        /// The hosting view. OnSelectedBaseTable writes into its ccSearchPanel, so this must be set
        /// before any base table is selected.
        /// </summary>
        private TMappingMgrFgm mgrFgm;
        private ITMappingInterface mappingInterface;
        /// <summary>
        /// Supplies the work objects for the edit dialog. One work object is reused per interface
        /// code on every edit.
        /// </summary>
        private WorkDriverManager workDriverManager;
        /// <summary>
        /// Maps each items-source key to its Excel file settings. It is loaded in Init and replaced
        /// after the extra-file dialog closes.
        /// </summary>
        private Dictionary<string, TMappingExtraFileInfo> itemsSourceCacheFileMap = new Dictionary<string, TMappingExtraFileInfo>();
        /// <summary>
        /// Maps each items-source key to rows already read from Excel. It is filled lazily on edit,
        /// and an entry, once present, is never reloaded by this class, even if its file mapping
        /// later changes.
        /// </summary>
        private Dictionary<string, List<dynamic>> itemsSourceCache = new Dictionary<string, List<dynamic>>();
        /// <summary>
        /// Loaded from the same config as workDriverManager but as its own instance, so the search
        /// panel and the edit dialog are bound to different work objects.
        /// </summary>
        private WorkDriverManager inputWorkDriverManager;
        /// <summary>
        /// MappingTableCode of the first base table tagged "search" that Init finds. It is the id
        /// of the node shown as the search panel.
        /// </summary>
        private string inputWorkId;
        /// <summary>
        /// Work bound to the search panel for the current base table. It stays null when no base
        /// table is selected or when every search field is disabled for it.
        /// </summary>
        private WorkDriver inputWork;

        /// <summary>
        /// Creates the empty Items collection and wires each command property to its handler.
        /// </summary>
        public TMappingMgrFgmVM()
        {
            Items = new ObservableCollection<TMappingModelItem>();
            this.SearchCommand = new ActionCommand(this.OnSearchCommand, 500, null);
            this.CommandPage = new ActionCommand(this.OnCommandPage, 500, null);
            this.EditCommand = new ActionCommand(this.OnEditCommand, 500, null);
            this.DeleteCommand = new ActionCommand(this.OnDeleteCommand, 500, null);
            this.UploadCommand = new ActionCommand(this.OnUploadCommand, 500, null);
            this.DeleteUploadCommand = new ActionCommand(this.OnDeleteUploadCommand, 500, null);
            this.ExtraFileOpenCommand = new ActionCommand(this.OnExtraFileOpenCommand, 500, null);
        }

        public List<TMappingInterface> InterfaceList
        {
            get { return (List<TMappingInterface>)this.GetValue("InterfaceList"); }
            set { this.SetValue(value, "InterfaceList"); }
        }

        /// <summary>
        /// The setter stores the value before calling the handler. SelectedInterface must be set
        /// before SelectedBaseTable, because OnSelectedBaseTable reads it.
        /// </summary>
        public TMappingInterface SelectedInterface
        {
            get { return (TMappingInterface)this.GetValue("SelectedInterface"); }
            set { 
                this.SetValue(value, "SelectedInterface");
                this.OnSelectedInterface(value);
            }
        }

        /// <summary>
        /// The handler runs after the value is stored, so OnSelectedBaseTable can read
        /// SelectedBaseTable as well as its parameter.
        /// </summary>
        public TMappingBaseTable SelectedBaseTable
        {
            get { return (TMappingBaseTable)this.GetValue("SelectedBaseTable"); }
            set { 
                this.SetValue(value, "SelectedBaseTable");
                this.OnSelectedBaseTable(value);
            }
        }

        /// <summary>
        /// Search text passed unchanged to MappingInterface.List on every page load.
        /// </summary>
        public string Key
        {
            get { return this.GetString("Key"); }
            set { this.SetValue(value, "Key"); }
        }

        public ICommand SearchCommand
        {
            get { return (ICommand)this.GetValue("SearchCommand"); }
            set { this.SetValue(value, "SearchCommand"); }
        }

        /// <summary>
        /// Paging command. It acts only when its parameter is an int page index; any other
        /// parameter is ignored.
        /// </summary>
        public ICommand CommandPage
        {
            get { return (ICommand)this.GetValue("CommandPage"); }
            set { this.SetValue(value, "CommandPage"); }
        }

        public ICommand EditCommand
        {
            get { return (ICommand)this.GetValue("EditCommand"); }
            set { this.SetValue(value, "EditCommand"); }
        }

        public ICommand DeleteCommand
        {
            get { return (ICommand)this.GetValue("DeleteCommand"); }
            set { this.SetValue(value, "DeleteCommand"); }
        }

        public ICommand UploadCommand
        {
            get { return (ICommand)this.GetValue("UploadCommand"); }
            set { this.SetValue(value, "UploadCommand"); }
        }

        public ICommand DeleteUploadCommand
        {
            get { return (ICommand)this.GetValue("DeleteUploadCommand"); }
            set { this.SetValue(value, "DeleteUploadCommand"); }
        }

        public TMappingMgrFgm MgrFgm { get => mgrFgm; set => mgrFgm = value; }
        public ITMappingInterface MappingInterface { get => mappingInterface; set => mappingInterface = value; }

        /// <summary>
        /// Column headers for the grid. A fresh object is assigned on each base-table change and
        /// then filled in from the mapping list, and DgShow does the same for column visibility.
        /// </summary>
        public TMappingModelTitle DgTitle { 
            get { return (TMappingModelTitle)this.GetValue("DgTitle"); }
            set { this.SetValue(value, "DgTitle"); }
        }

        public TMappingModelVisibility DgShow
        {
            get { return (TMappingModelVisibility)this.GetValue("DgShow"); }
            set { this.SetValue(value, "DgShow"); }
        }

        public WorkDriverManager WorkDriverManager { get => workDriverManager; set => workDriverManager = value; }

        public ICommand ExtraFileOpenCommand
        {
            get { return (ICommand)this.GetValue("ExtraFileOpenCommand"); }
            set { this.SetValue(value, "ExtraFileOpenCommand"); }
        }

        private Dictionary<string, TMappingExtraFileInfo> ItemsSourceCacheFileMap { get => itemsSourceCacheFileMap; set => itemsSourceCacheFileMap = value; }
        private Dictionary<string, List<dynamic>> ItemsSourceCache { get => itemsSourceCache; set => itemsSourceCache = value; }
        public WorkDriverManager InputWorkDriverManager { get => inputWorkDriverManager; set => inputWorkDriverManager = value; }
        private string InputWorkId { get => inputWorkId; set => inputWorkId = value; }
        private WorkDriver InputWork { get => inputWork; set => inputWork = value; }

        /// <summary>
        /// Must run before any selection. An exception stops the remaining steps, so the data set
        /// later in the method (InterfaceList, for example) is not assigned, and the message is
        /// shown.
        /// </summary>
        public void Init()
        {
            try
            {
                // Page size used by every List call that follows.
                this.PageSize = 50;
                // In debug mode only, the global session data is filled from system parameters. A
                // missing key or a non-numeric USERID throws and aborts Init.
                if (BribeFenSystem.BRIBEFEN_DEBUG)
                {
                    var systemParams = SystemParams.GetSystemParams();
                    RenneZa.His.Common.His.his.HospitalCode = systemParams["hospital_code"].ToString();
                    RenneZa.His.Common.His.his.HospitalName = systemParams["hospital_name"].ToString();
                    RenneZa.His.Common.His.his.WsjCode = systemParams["wsj_code"].ToString();
                    RenneZa.His.Common.His.his.UserId = long.Parse(systemParams["USERID"].ToString());
                    RenneZa.His.Common.His.his.UserName = systemParams["USERNAME"].ToString();
                }

                // The same config text feeds both managers and the interface list below.
                string cfgFile = ProjectUtil.ReadFile("Mapping/TMappingWork.json", typeof(TMappingMgrFgmVM), "BribeFen");
                // Reads any saved Excel file mappings. A missing settings file gives an empty map.
                ItemsSourceCacheFileMap = LoadLocalItemsSourceCache();

                WorkDriverManager = new WorkDriverManager();
                WorkDriverManager.LoadWork(cfgFile);

                InputWorkDriverManager = new WorkDriverManager();
                InputWorkDriverManager.LoadWork(cfgFile);

                List<TMappingInterface> mappingInterfaceList = new List<TMappingInterface>();
                // The config is a JSON array. Entries without a "Mapping" key are used only by the
                // work managers. For example, an array of three entries where only the first and
                // third carry "Mapping" gives two interfaces.
                var cfgArray = JsonConvert.DeserializeObject<JArray>(cfgFile);
                for (int i = 0; i < cfgArray.Count; i++)
                {
                    JObject workItem = (JObject)cfgArray[i];
                    if (workItem.ContainsKey("Mapping"))
                    {
                        mappingInterfaceList.Add(workItem.GetValue("Mapping").ToObject<TMappingInterface>());
                    }
                }
                // Only the first interface whose base tables include one tagged "search" sets
                // InputWorkId. Search tables are then removed from every interface, so they never
                // show up as selectable base tables. For example, given [A(search, code S1), B]
                // and [C(search, code S2)], InputWorkId becomes S1 and the lists become [B] and
                // [].
                mappingInterfaceList.ForEach(mi => 
                {
                    if (string.IsNullOrEmpty(InputWorkId))
                    {
                        InputWorkId = mi.BaseTableList.Find(bt => "search".Equals(bt.Tag))?.MappingTableCode;
                    }
                    mi.BaseTableList = mi.BaseTableList.FindAll(bt => !"search".Equals(bt.Tag)); 
                });
                this.InterfaceList = mappingInterfaceList;
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg("初始化异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Async void, so failures never reach the caller. Every exception, including the one
        /// thrown while no MappingInterface is set yet, is caught and shown as a message.
        /// </summary>
        private async void LoadData(int index)
        {
            try
            {
                // Runs the search work first, so its submit handler can put the panel's current
                // values into the query context before List is called.
                InputWork?.ExcuteWork();
                var result = await this.MappingInterface.List(this.Key, this.PageSize, index);
                // PageIndex and PageTotal change only after List returns, so a failed query keeps
                // the old paging state.
                this.PageIndex = index;
                this.PageTotal = result.Total;
                // Each row is converted against the base table that is selected when the results
                // arrive. The grid is cleared only after conversion is set up, so an exception
                // thrown by List leaves the old rows in place.
                var models = result.DataList.Select(data => TMappingModel.FromDbData<TMappingModelItem>(this.SelectedBaseTable, data));
                this.Items.Clear();
                foreach (var m in models)
                {
                    this.Items.Add(m);
                }
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg("查询数据异常：" + ex.Message);
            }
        }

        private void OnSearchCommand(object obj)
        {
            this.LoadData(0);
        }

        private void OnCommandPage(object parameter)
        {
            if (parameter is int index)
            {
                this.LoadData(index);
            }
        }

        /// <summary>
        /// Does nothing unless a row is selected. Unlike the list commands, this method is not
        /// wrapped in a try block.
        /// </summary>
        private void OnEditCommand(object obj)
        {
            if (this.SelectedItem == null)
            {
                return;
            }
            // The items-source rows must be loaded before the work is bound, because they are
            // handed to the data driver just below.
            InitItemsSourceCache(this.SelectedInterface);
            if (InputWork != null)
            {
                InputWork.ExcuteWork();
            }
            EditFragment fgm = new EditFragment();
            FragmentDialogWindow dialog = new FragmentDialogWindow(fgm);
            string nodeId = this.SelectedBaseTable.MappingTableCode;
            // The work is looked up by interface code, while nodeId picks which of its nodes is
            // shown and filled, here the selected base table's node.
            var work = this.workDriverManager.GetWork(this.SelectedInterface.Code);
            // Gives the data driver the shared cache, which holds whatever keys loaded
            // successfully.
            work.DataDriver.ItemsSourceCache = ItemsSourceCache ?? new Dictionary<string, List<dynamic>>();
            // Binds the node into the dialog's panel. The init callback sets the dialog title from
            // the node name and fills the fields from the selected row's database data.
            work.BindingView(nodeId, fgm.ContentPanel)
                .InitDataDriver(node =>
                {
                    fgm.Model.Title = node.Name;
                    IDictionary<string, object> dbData = this.MappingInterface.GetDbData(this.SelectedItem);
                    node.FillData(dbData);
                }, n => n.Id.Equals(nodeId));
            // Plain assignment replaces any handler left from an earlier edit on this reused work,
            // so only the current node and dialog are involved. The submitted input is keyed by
            // node id.
            work.OnSubmitEvent = async input =>
            {
                try
                {
                    IDictionary<string, object> data = (IDictionary<string, object>)input[nodeId];
                    await this.MappingInterface.Save(new List<IDictionary<string, object>>() { data });
                    // After a successful save, the current page is reloaded and the dialog is
                    // closed as OK. If the save fails, the error is shown inside the dialog and
                    // the dialog stays open.
                    this.LoadData(this.PageIndex);
                    dialog.ResultOk();
                }
                catch (Exception e)
                {
                    fgm.Model.ShowErrorMsg("保存数据发送异常：" + e.Message);
                }
            };
            // The dialog's submit action runs the work, which leads to the save above. Exceptions
            // thrown while running it are shown in an alert box instead of being propagated.
            fgm.ActionSubmited = model =>
            {
                try
                {
                    work.ExcuteWork();
                }
                catch (Exception e)
                {
                    WdWinUtils.Alert(e.Message, "暂存处方异常");
                }
            };
            dialog.ShowDialog();
        }

        /// <summary>
        /// Prefers the rows whose checkbox is set. If none is checked, it falls back to the single
        /// highlighted row. The result is empty when neither exists, and every caller returns early
        /// in that case.
        /// </summary>
        private List<TMappingModelItem> SelectedItems()
        {
            List<TMappingModelItem> result = this.Items.ToList().FindAll(item => item.IsSelected);
            if (result.Count == 0)
            {
                if (this.SelectedItem == null)
                {
                    return result;
                }
                result.Add(this.SelectedItem);
            }
            return result;
        }

        /// <summary>
        /// Async void. Confirmation is asked before the search work runs, so declining changes
        /// nothing.
        /// </summary>
        private async void OnDeleteCommand(object obj)
        {
            var selectItems = this.SelectedItems();
            if (selectItems.Count == 0)
            {
                return;
            }
            if (WdWinUtils.AskYesNo($"确认删除选中的 {selectItems.Count} 个条目吗？") != MessageBoxResult.Yes)
            {
                return;
            }
            InputWork?.ExcuteWork();
            try
            {
                // Each item is converted to database data against the selected base table before
                // the interface deletes it.
                await this.MappingInterface.Delete(new List<IDictionary<string, object>>(
                    selectItems.Select(item=> item.ToDbData(this.SelectedBaseTable))
                ));
                this.LoadData(this.PageIndex);
            }
            catch (Exception e)
            {
                this.ShowErrorMsg("删除数据发送异常：" + e.Message);
            }
        }

        /// <summary>
        /// Uploads without asking for confirmation and then reloads the current page. Failures are
        /// shown as a message.
        /// </summary>
        private async void OnUploadCommand(object obj)
        {
            var selectItems = this.SelectedItems();
            if (selectItems.Count == 0)
            {
                return;
            }
            InputWork?.ExcuteWork();
            try
            {
                // Each item is passed on as a TMappingModel.
                await this.MappingInterface.Upload(new List<TMappingModel>(selectItems.Select(item => item)));
                this.LoadData(this.PageIndex);
            }
            catch (Exception e)
            {
                this.ShowErrorMsg("上传数据发送异常：" + e.Message);
            }
        }

        /// <summary>
        /// Unlike OnDeleteCommand, the search work runs before the confirmation, so it runs even
        /// when the user answers No.
        /// </summary>
        private async void OnDeleteUploadCommand(object obj)
        {
            var selectItems = this.SelectedItems();
            if (selectItems.Count == 0)
            {
                return;
            }
            InputWork?.ExcuteWork();
            if (WdWinUtils.AskYesNo($"确认删除选中的 {selectItems.Count} 个条目吗？") != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                await this.MappingInterface.DeleteUpload(new List<TMappingModel>(selectItems.Select(item => item)));
                this.LoadData(this.PageIndex);
            }
            catch (Exception e)
            {
                this.ShowErrorMsg("删除数据发送异常：" + e.Message);
            }
        }

        /// <summary>
        /// Lets the user attach an Excel file to each items-source key of the selected interface.
        /// The map is re-read from disk here rather than taken from memory.
        /// </summary>
        private void OnExtraFileOpenCommand(object obj)
        {
            if (this.SelectedInterface == null)
            {
                return;
            }
            Dictionary<string, TMappingExtraFileInfo> localItemsSourceCacheFileMap = LoadLocalItemsSourceCache();
            Dictionary<string, TMappingExtraFileInfo> newMap = new Dictionary<string, TMappingExtraFileInfo>();
            // The dialog lists only this interface's keys. Keys with no saved file get defaults:
            // no path, headers on row 1, data from row 2, and two columns. Duplicate keys collapse
            // into one entry.
            foreach (var key in this.SelectedInterface.ItemsSourceCacheMap)
            {
                if (localItemsSourceCacheFileMap.ContainsKey(key))
                {
                    newMap[key] = localItemsSourceCacheFileMap[key];
                }
                else
                {
                    newMap[key] = new TMappingExtraFileInfo()
                    {
                        Key = key,
                        Value = "",
                        HeaderRow = 1,
                        StartRow = 2,
                        ColumnCount = 2
                    };
                }
            }
            TMappingExtraFileFgm fileFgm = new TMappingExtraFileFgm();
            fileFgm.Model.Items = new List<TMappingExtraFileInfo>(newMap.Select(kv => kv.Value));
            FragmentDialogWindow dialog = new FragmentDialogWindow(fileFgm);
            // The dialog is modal, and its Items are merged back whatever way it closed. Keys that
            // belong to other interfaces keep their saved entries.
            dialog.ShowDialog();
            try
            {
                foreach (var fileInfo in fileFgm.Model.Items)
                {
                    localItemsSourceCacheFileMap[fileInfo.Key] = fileInfo;
                }
                // The new map is used on the next edit, but keys already in ItemsSourceCache keep
                // their old rows.
                this.ItemsSourceCacheFileMap = localItemsSourceCacheFileMap;
                SaveLocalItemsSourceCache(localItemsSourceCacheFileMap);
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg("保存参数文件映射异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Returns an empty map when the settings file is missing or has no ItemsSourceCacheFileMap
        /// object. Invalid JSON throws to the caller.
        /// </summary>
        private Dictionary<string, TMappingExtraFileInfo> LoadLocalItemsSourceCache()
        {
            string cfgFile = AppDomain.CurrentDomain.BaseDirectory + "TMappingMgrFgmVM.json";
            JObject jObject = null;
            if (File.Exists(cfgFile))
            {
                jObject = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(cfgFile));
            };
            Dictionary<string, TMappingExtraFileInfo> result = jObject?.Value<JObject>("ItemsSourceCacheFileMap")?.ToObject<Dictionary<string, TMappingExtraFileInfo>>();
            if (result == null)
            {
                result = new Dictionary<string, TMappingExtraFileInfo>();
            }
            return result;
        }

        /// <summary>
        /// Read-modify-write: all other top-level properties in the settings file are kept, and
        /// only ItemsSourceCacheFileMap is replaced. The file is written indented.
        /// </summary>
        private void SaveLocalItemsSourceCache(Dictionary<string, TMappingExtraFileInfo> itemsSourceCache)
        {
            string cfgFile = AppDomain.CurrentDomain.BaseDirectory + "TMappingMgrFgmVM.json";
            JObject jObject = null;
            if (File.Exists(cfgFile))
            {
                jObject = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(cfgFile));
            }
            Dictionary<string, dynamic> data = jObject?.ToObject<Dictionary<string, dynamic>>() ?? new Dictionary<string, dynamic>();
            data["ItemsSourceCacheFileMap"] = itemsSourceCache;
            File.WriteAllText(cfgFile, JsonConvert.SerializeObject(data, Formatting.Indented));
        }

        private void OnSelectedInterface(TMappingInterface value)
        {
        }

        /// <summary>
        /// Every per-table state is reset first, so a null selection leaves an empty grid, hidden
        /// columns, no interface and no search panel.
        /// </summary>
        private void OnSelectedBaseTable(TMappingBaseTable baseTable)
        {
            Items.Clear();
            MappingInterface = null;
            DgTitle = new TMappingModelTitle();
            DgShow = new TMappingModelVisibility();
            InputWork = null;
            MgrFgm.ccSearchPanel.Content = null;
            if (baseTable == null)
            {
                return;
            }
            try
            {
                // A base table without a class name uses the generic interface directly.
                if (!string.IsNullOrEmpty(baseTable?.ITMappingInterfaceClass))
                {
                    try
                    {
                        // The class is looked up only in the BribeFen.TMapping assembly. An unknown
                        // name makes GetType return null, CreateInstance then throws, and the
                        // generic interface is used instead.
                        var type = Assembly.Load("BribeFen.TMapping")
                            .GetType(baseTable.ITMappingInterfaceClass);
                        MappingInterface = (ITMappingInterface)Activator.CreateInstance(type);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        MappingInterface = new GenericTMappingInterface();
                    }
                }
                else
                {
                    MappingInterface = new GenericTMappingInterface();
                }
                // The context comes from the chosen interface, and the search panel's submit
                // handler below writes into it.
                var context = MappingInterface.GetContext(this.SelectedInterface, this.SelectedBaseTable);
                // A search panel is built only if Init found a search table. Its node is looked up
                // in the separate input manager's work for the selected interface.
                if (!string.IsNullOrEmpty(InputWorkId))
                {
                    string nodeId = InputWorkId;
                    var work = InputWorkDriverManager.GetWork(this.SelectedInterface.Code);
                    var node = work.DataDriver.Nodes.Find(n => n.Id.Equals(nodeId));
                    int length = 0;
                    // A field is disabled when it has a Remark that does not contain "<table
                    // code>:". Each enabled field adds 2 to the span length. For example, with
                    // remarks "", "T1:a" and "T2:b" and table T1, the first two stay enabled,
                    // giving a length of 4.
                    foreach (var f in node.Children)
                    {
                        bool disable = !string.IsNullOrEmpty(f.Remark) && !f.Remark.Contains(this.SelectedBaseTable.MappingTableCode + ":");
                        f["disable"] = disable;
                        if (!disable)
                        {
                            length = length + 2;
                        }
                    }
                    // When every field is disabled, no panel is bound and InputWork stays null, so
                    // the commands skip the search step.
                    if (length > 0)
                    {
                        // The computed span length is written into the node's wd:JSON settings
                        // before binding, so the panel is laid out with that value.
                        JObject props = JsonConvert.DeserializeObject<JObject>(node["wd:JSON"].ToString());
                        props["wd:DefaultSpanLength"] = JToken.FromObject(length);
                        node["wd:JSON"] = props;
                        work.BindingView(nodeId, MgrFgm.ccSearchPanel)
                            .InitDataDriver(n => { }, n => n.Id.Equals(nodeId));
                        // The search work's submit handler only copies the panel's input for this
                        // node into context.SearchParams. It does not query anything itself.
                        work.OnSubmitEvent = input =>
                        {
                            try
                            {
                                IDictionary<string, object> data = (IDictionary<string, object>)input[nodeId];
                                context.SearchParams = data;
                            }
                            catch (Exception e)
                            {
                                this.ShowErrorMsg("保存数据发送异常：" + e.Message);
                            }
                        };
                        InputWork = work;
                    }
                }
                // Mapping entries with an empty Code are skipped. The header text is Name, or
                // BaseCode when Name is empty. For example, BaseCode "F3" with no Name sets
                // ExtraField3 to "F3" and Flag3 to true.
                baseTable.MappingList.ForEach(mf =>
                {
                    if (string.IsNullOrEmpty(mf.Code))
                    {
                        return;
                    }
                    var title = !string.IsNullOrEmpty(mf.Name) ? mf.Name : mf.BaseCode;
                    var code = mf.BaseCode;
                    // BaseCode picks the grid column. Codes not listed here are ignored and leave
                    // their column hidden.
                    switch (code)
                    {
                        case "BaseId": DgTitle.BaseId = title; DgShow.BaseId = true; break;
                        case "BaseId1": DgTitle.BaseId1 = title; DgShow.BaseId1 = true; break;
                        case "BaseId2": DgTitle.BaseId2 = title; DgShow.BaseId2 = true; break;
                        case "BaseName": DgTitle.BaseName = title; DgShow.BaseName = true; break;
                        case "Id": DgTitle.Id = title; DgShow.Id = true; break;
                        case "Id1": DgTitle.SecondaryId = title; DgShow.IdFlag1 = true; break;
                        case "Id2": DgTitle.TertiaryId = title; DgShow.IdFlag2 = true; break;
                        case "Name": DgTitle.Name = title; DgShow.Name = true; break;
                        case "UserId": DgTitle.UserId = title; DgShow.UserId = true; break;
                        case "UserName": DgTitle.UserName = title; DgShow.UserName = true; break;
                        case "OpDate": DgTitle.OpDate = title; DgShow.OpDate = true; break;
                        case "UploadUserId": DgTitle.UploadUserId = title; DgShow.UploadUserId = true; break;
                        case "UploadUserName": DgTitle.UploadUserName = title; DgShow.UploadUserName = true; break;
                        case "UploadDate": DgTitle.UploadDate = title; DgShow.UploadDate = true; break;
                        case "UploadStatus": DgTitle.UploadStatus = title; DgShow.UploadStatus = true; break;
                        case "UploadId": DgTitle.UploadId = title; DgShow.UploadId = true; break;
                        case "F0": DgTitle.ExtraField0 = title; DgShow.Flag0 = true; break;
                        case "F1": DgTitle.ExtraField1 = title; DgShow.Flag1 = true; break;
                        case "F2": DgTitle.ExtraField2 = title; DgShow.Flag2 = true; break;
                        case "F3": DgTitle.ExtraField3 = title; DgShow.Flag3 = true; break;
                        case "F4": DgTitle.ExtraField4 = title; DgShow.Flag4 = true; break;
                        case "F5": DgTitle.ExtraField5 = title; DgShow.Flag5 = true; break;
                        case "F6": DgTitle.ExtraField6 = title; DgShow.Flag6 = true; break;
                        case "F7": DgTitle.ExtraField7 = title; DgShow.Flag7 = true; break;
                        case "F8": DgTitle.ExtraField8 = title; DgShow.Flag8 = true; break;
                        case "F9": DgTitle.ExtraField9 = title; DgShow.Flag9 = true; break;
                        case "F10": DgTitle.ExtraField10 = title; DgShow.Flag10 = true; break;
                        case "F11": DgTitle.ExtraField11 = title; DgShow.Flag11 = true; break;
                        case "F12": DgTitle.ExtraField12 = title; DgShow.Flag12 = true; break;
                        case "F13": DgTitle.ExtraField13 = title; DgShow.Flag13 = true; break;
                        case "F14": DgTitle.ExtraField14 = title; DgShow.Flag14 = true; break;
                        case "F15": DgTitle.ExtraField15 = title; DgShow.Flag15 = true; break;
                        case "F16": DgTitle.ExtraField16 = title; DgShow.Flag16 = true; break;
                        case "F17": DgTitle.ExtraField17 = title; DgShow.Flag17 = true; break;
                        case "F18": DgTitle.ExtraField18 = title; DgShow.Flag18 = true; break;
                        case "F19": DgTitle.ExtraField19 = title; DgShow.Flag19 = true; break;
                        default: break;
                    };
                });
                // The first page is loaded only after the interface, the search panel and the
                // columns are all in place.
                this.LoadData(0);
            }
            catch (Exception e)
            {
                base.ShowErrorMsg(e.Message);
            }
        }

        /// <summary>
        /// Reads the first worksheet of the file into a list of dynamic rows stored under file.Key.
        /// Any failure is shown as a message and leaves the key uncached.
        /// </summary>
        private void LoadExcelFileCache(TMappingExtraFileInfo file)
        {
            try
            {
                // The file is opened for reading only and shared, so a read-only file or one held
                // open elsewhere still loads.
                using (
                    FileStream fileStream = File.Open(file.Value, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)
                )
                {
                    NPOI.SS.UserModel.ISheet sheet = null;
                    // The extension test is case-sensitive: ".xls" uses HSSF, and every other
                    // extension that reaches this point is read as XLSX.
                    if (Path.GetExtension(file.Value) == ".xls")
                    {

                        NPOI.HSSF.UserModel.HSSFWorkbook workbook = new NPOI.HSSF.UserModel.HSSFWorkbook(fileStream);
                        sheet = workbook.GetSheetAt(0);
                    }
                    else
                    {
                        NPOI.XSSF.UserModel.XSSFWorkbook workbook = new NPOI.XSSF.UserModel.XSSFWorkbook(fileStream);
                        sheet = workbook.GetSheetAt(0);
                    }
                    // HeaderRow and StartRow are 1-based and are converted here to NPOI's 0-based
                    // rows. With the defaults, headers come from index 0 and data starts at index
                    // 1.
                    NPOI.SS.UserModel.IRow headerRow = sheet.GetRow(file.HeaderRow - 1);
                    Dictionary<int, string> columnMap = new Dictionary<int, string>();
                    // Only the first ColumnCount columns are read. Header text with spaces removed
                    // becomes the property name. A missing or non-text header cell throws. Two
                    // headers with the same name share one property, so the later column wins.
                    for (int i = 0; i < file.ColumnCount; i++)
                    {
                        columnMap[i] = headerRow.GetCell(i).StringCellValue.Replace(" ", "");
                    }
                    List<dynamic> rows = new List<dynamic>();
                    var formatter = new NPOI.SS.UserModel.DataFormatter() { UseCachedValuesForFormulaCells = true };
                    // Reads through LastRowNum inclusive, so blank rows inside that range still
                    // produce entries.
                    for (int i = file.StartRow - 1; i <= sheet.LastRowNum; i++)
                    {
                        NPOI.SS.UserModel.IRow dataRow = sheet.GetRow(i);
                        IDictionary<string, dynamic> rowData = new System.Dynamic.ExpandoObject();
                        for (int j = 0; j < file.ColumnCount; j++)
                        {
                            // A cell is read as shown (a formula gives its stored result) and a
                            // missing cell as "". A missing row throws here; the key then stays
                            // uncached and is tried again on the next edit.
                            rowData[columnMap[j]] = formatter.FormatCellValue(dataRow.GetCell(j));
                        }
                        rows.Add(rowData);
                    }
                    // The key is cached only after the whole sheet has been read, so partial data
                    // is never stored.
                    this.ItemsSourceCache[file.Key] = rows;
                }
            }
            catch (Exception e)
            {
                this.ShowErrorMsg("加载参数缓存异常 " + file.Key + ": " + e.Message);
            }
        }

        /// <summary>
        /// Loads, for each items-source key of the interface that is not cached yet, the Excel file
        /// mapped to it.
        /// </summary>
        private void InitItemsSourceCache(TMappingInterface mInterface)
        {
            string keyMsg = "";
            foreach (var key in mInterface.ItemsSourceCacheMap)
            {
                if (!ItemsSourceCache.ContainsKey(key))
                {
                    if (!ItemsSourceCache.ContainsKey(key) && !ItemsSourceCacheFileMap.ContainsKey(key))
                    {
                        // Keys with neither cached rows nor a file mapping are collected into one
                        // message with one line per key.
                        keyMsg += "\r\n" + key + ":没有参数源缓存数据或者没有定义任何关联文件";
                        continue;
                    }
                    TMappingExtraFileInfo file = ItemsSourceCacheFileMap[key];
                    // A mapped file with no path, a path that does not exist, or an extension
                    // other than exactly ".xls" or ".xlsx" is skipped silently. Such a key stays
                    // uncached and is checked again on the next edit.
                    if (!string.IsNullOrEmpty(file.Value) && File.Exists(file.Value))
                    {
                        if (Path.GetExtension(file.Value) == ".xls" || Path.GetExtension(file.Value) == ".xlsx")
                        {
                            LoadExcelFileCache(file);
                        }
                    }
                }
            }
            // The collected message is passed to ShowErrorMsg after all keys have been processed.
            this.ShowErrorMsg(keyMsg);
        }

    }
}

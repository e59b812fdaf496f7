/*
 * Runs a configurable data-management screen. It loads a project list from a JSON file or embedded
 * resource, picks one project, and can select one of its interfaces. The selected interface's
 * workers then fill a search panel, a paged grid and a row of command buttons. Assigning Interface
 * clears the old screen and rebuilds it. Searches and paging write row-range keys into
 * SearchData.KeyValues, run the list worker on a background task with a context from NewContext,
 * and pass results back through the dispatcher. Interface commands resolve a command and its start
 * worker, may require a selection or a confirmation, then run the worker and can reload the
 * current page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Dynamic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Scriban;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.BribeFen.Fragments.TDataWork;
using RenneZa.BribeFen.Fragments.TDataWork.Command;
using RenneZa.BribeFen.Fragments.TDataWork.Loader;
using RenneZa.BribeFen.Fragments.TDataWork.Worker;
using RenneZa.BribeFen.Utils;
using Renneza.Service.Client.Network;
using BribeFen.Model;
using BribeFen.TDataDriver;
using BribeFen.TDataWork;
using BribeFen.Utils;

namespace RenneZa.BribeFen.Fragments
{
    /// <summary>
    /// View model behind TDataMgrFgm. Items is the grid source. Paging state, Loading, SelectedItem
    /// and ShowErrorMsg are used here without being declared in this class.
    /// </summary>
    public class TDataMgrFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// Fragment whose command panel, search panel and grid are cleared and rebuilt here. It
        /// must be assigned before Init or any interface selection, because both dereference it
        /// directly.
        /// </summary>
        private TDataMgrFgm _mgrFgm;

        /// <summary>
        /// Built from the search loader's exported parameter config on every interface selection;
        /// it drives the controls placed in the search panel.
        /// </summary>
        private WorkDriverManager _workDriverManager;
        /// <summary>
        /// Loaded from the interface's InterfaceMgrFile, or null when that file is not set.
        /// NewContext hands it to workers under that file name as the key.
        /// </summary>
        private WorkDriverManager _interfaceWorkDriverManager;
        private TDataWorker _listWorker;
        private TRequestServiceLoader _searchLoader;
        private string _listDataId;
        private Type _resourceAssembly;
        private string _resourceFilePrefix;
        /// <summary>
        /// When true, interface selection stops after the init worker. ListWorker then stays null,
        /// so a later search only reports an error.
        /// </summary>
        private bool _isIgnoreSearch = false;

        public TDataMgrFgmVM() : base()
        {
            Items = new ObservableCollection<object>();
            // Each command is created with the same minInterval of 500.
            SearchCommand = new ActionCommand(this.OnSearchCommand, minInterval: 500);
            CommandPage = new ActionCommand(this.OnCommandPage, minInterval: 500);
            ReloadCommand = new ActionCommand(this.OnReloadCommand, minInterval: 500);
            InterfaceCommand = new ActionCommand(this.OnInterfaceCommand, minInterval: 500);
            ReloadProjectCommand = new ActionCommand(this.OnReloadProjectCommand, minInterval: 500);
            NetworkConfigCommand = new ActionCommand(this.OnNetworkConfigCommand, minInterval: 500);
            DebugCommand = new ActionCommand(this.OnDebugCommand, minInterval: 500);
        }

        /// <summary>
        /// 查询
        /// </summary>
        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 翻页点击
        /// </summary>
        public ICommand CommandPage
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public TDataMgrFgm MgrFgm
        {
            get => _mgrFgm;
            set => _mgrFgm = value;
        }

        public TDataWorkProject Project
        {
            get => (TDataWorkProject)GetValue();
            set => SetValue(value);
        }


        public TDataMgrInterface Interface
        {
            get => (TDataMgrInterface)GetValue();
            // Storing before calling OnSelectedInterface matters, because that method reads
            // this.Interface. Any assignment, including null or the same value, clears and
            // rebuilds the screen.
            set
            {
                SetValue(value);
                this.OnSelectedInterface(value);
            }
        }

        public WorkDriverManager WorkDriverManager
        {
            get => _workDriverManager;
            set => _workDriverManager = value;
        }

        public WorkDriverManager InterfaceWorkDriverManager
        {
            get => _interfaceWorkDriverManager;
            set => _interfaceWorkDriverManager = value;
        }

        public TSearchData SearchData
        {
            get => (TSearchData)GetValue();
            set => SetValue(value);
        }

        public TDataWorker ListWorker
        {
            get => _listWorker;
            set => _listWorker = value;
        }

        public TRequestServiceLoader SearchLoader
        {
            get => _searchLoader;
            set => _searchLoader = value;
        }

        public ICommand ReloadCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        public string ListDataId
        {
            get => _listDataId;
            set => _listDataId = value;
        }

        public bool IsShowReload
        {
            // Follows the debug flag; OnDebugCommand sets it each time it toggles that flag.
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public ICommand InterfaceCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        public ICommand ReloadProjectCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// 文件资源集合
        /// </summary>
        public Type ResourceAssembly { get => _resourceAssembly; set => _resourceAssembly = value; }

        /// <summary>
        /// 资源文件前缀
        /// </summary>
        public string ResourceFilePrefix { get => _resourceFilePrefix; set => _resourceFilePrefix = value; }
        public ICommand NetworkConfigCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        public ICommand DebugCommand
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }

        public bool IsIgnoreSearch {
            get { return _isIgnoreSearch; }
            set { _isIgnoreSearch = value; }
        }

        /// <summary>
        /// Needs a ProjectId entry and always reads "Projects.json" with no resource assembly or
        /// prefix. No interface id is passed, so the project loads but no interface is selected.
        /// </summary>
        public void Init(NameValueCollection param)
        {
            string projectId = param["ProjectId"];
            if (string.IsNullOrEmpty(projectId))
            {
                MessageBox.Show("参数不完整");
                return;
            }

            string projectFile = "Projects.json";
            Init(projectFile, projectId);
        }

        /// <summary>
        /// Resets the page size to 50 and the shared work context, clears the command panel, loads
        /// the project list and picks the project whose Code equals projectId. An interface is
        /// selected only when interfaceId is non-empty. Any exception becomes an error message
        /// instead of escaping.
        /// </summary>
        public void Init(string projectFile, string projectId, string interfaceId = "",
                         Type resourceAssembly = null, string resourceFilePrefix = null)
        {
            try
            {
                base.PageSize = 50;
                TDataWorkContext.Reset();
                //清除组件
                this.MgrFgm.ccCommandPanel.Children.Clear();
                this.ResourceAssembly = resourceAssembly;
                this.ResourceFilePrefix = resourceFilePrefix;
                // The resource name is the prefix joined to the file name. A null prefix joins as
                // an empty string, so the name is then just "Projects.json".
                List<TDataWorkProject> projects = TDataWorkProject.FromFile(projectFile, this.ResourceAssembly,
                                                     this.ResourceFilePrefix + projectFile);
                this.Project = projects.Find(p => p.Code.Equals(projectId));
                if (Project == null)
                {
                    MessageBox.Show("项目加载异常:找不到指定的项目信息->" + projectId + ",请检查资源文件是否配置正确!");
                    return;
                }

                if (!string.IsNullOrEmpty(interfaceId))
                {
                    // The result is null when the project has no Interfaces list, no code matches,
                    // or the match is not a TDataMgrInterface. It is still assigned below, which
                    // clears the screen.
                    TDataMgrInterface itf = this.Project.Interfaces?.Find(itf => itf.Code.Equals(interfaceId)) as TDataMgrInterface;
                    // In debug mode only, a SystemParams object inside the interface's DebugConfig
                    // JSON replaces the system-parameter source. The delegate returns the same
                    // dictionary each time, refreshing CurTime, ApplyId (a new GUID) and ApplyCode
                    // (a new snowflake id) first.
                    if (BribeFenSystem.BRIBEFEN_DEBUG)
                    {
                        if (!string.IsNullOrEmpty(itf?.DebugConfig))
                        {
                            // The cast throws if DebugConfig is a JSON array or scalar; the outer
                            // catch turns that into a load error message.
                            JObject cfgObj = (JObject)JsonConvert.DeserializeObject(itf.DebugConfig);
                            if(cfgObj.ContainsKey("SystemParams")){
                                Dictionary<string, object> sysParams = cfgObj.GetValue("SystemParams").ToObject<Dictionary<string, object>>();                                
                                SystemParams.InitSystemParamsEvent = delegate {
                                    sysParams["CurTime"] = DateTime.Now;
                                    sysParams["ApplyId"] = Guid.NewGuid().ToString();
                                    sysParams["ApplyCode"] = SnowflakeTool.NextId().ToString();
                                    return sysParams;
                                }; 
                            }
                        }
                    }
                    this.Interface = itf;
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg("项目加载异常:" + e.Message, IconType.Error);
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="index">页码</param>
        private void LoadData(int index)
        {
            // ListWorker is null until an interface selection completes, or when IsIgnoreSearch
            // cut it short.
            if (ListWorker == null)
            {
                ShowErrorMsg("数据管理对象错误", IconType.Error);
                return;
            }

            int pageSize = PageSize;
            // Page indexes are zero-based and the row range is 1-based and inclusive. For example,
            // index 2 with page size 50 gives RnStart 101 and RnEnd 150.
            int rnStart = pageSize * index + 1;
            int rnEnd = pageSize * (index + 1);
            // The paging keys go straight into SearchData's own dictionary, so they stay there and
            // are overwritten by the next load.
            Dictionary<string, object> keyValues = SearchData.KeyValues;
            keyValues["RnStart"] = rnStart;
            keyValues["RnEnd"] = rnEnd;
            keyValues["PageSize"] = pageSize;
            keyValues["PageIndex"] = index;
            // The context is seeded with the search values under the loader's ParamDataId, which
            // is where the list worker reads its query parameters.
            TDataWorkContext context = this.NewContext(this.SearchLoader.ParamDataId, keyValues);
            // The worker runs on a thread-pool thread. Every UI change, including the loading
            // indicator, goes through Dispatcher.Invoke.
            Task.Run(() =>
            {
                try
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        this.Loading?.Show("数据加载中...");
                    });
                    ListWorker.Run(context);
                    // The list worker must leave a TPaged<object> under the loader's DataId; a
                    // missing or different value throws and is reported by the catch.
                    TPaged<object> paged = (TPaged<object>)context[SearchLoader.DataId];
                    this.PageIndex = index;
                    this.PageTotal = paged.Total;

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        this.Items.Clear();
                        // Rows are handled as dynamic, and IsChecked is reset to false on each
                        // one, so row objects must accept that member. A null DataList leaves the
                        // grid empty.
                        paged.DataList?.ForEach((dynamic data) =>
                        {
                            data.IsChecked = false;
                            this.Items.Add(data);
                        });
                        ShowErrorMsg(string.Format("共查询到{0}条记录", paged.Total), IconType.Info);
                    });
                }
                catch (Exception ee)
                {
                    ShowErrorMsg("数据查询异常:" + ee.Message, IconType.Error);
                }
                finally
                {
                    // Runs whether the load succeeded or failed, so the indicator never stays up
                    // after an exception.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        this.Loading?.Hide();
                    });
                }
            });
        }

        /// <summary>
        /// A new search always restarts at the first page.
        /// </summary>
        private void OnSearchCommand(object obj)
        {
            this.LoadData(0);
        }

        /// <summary>
        /// Only int parameters trigger a load; anything else is ignored.
        /// </summary>
        private void OnCommandPage(object parameter)
        {
            if (parameter is int page)
            {
                this.LoadData(page);
            }
        }

        /// <summary>
        /// Rebuilds the screen for one interface. The old search panel, list worker, columns and
        /// items are cleared first, so a setup that fails part-way leaves an empty screen rather
        /// than stale data.
        /// </summary>
        private void OnSelectedInterface(TDataMgrInterface workInterface)
        {
            this.MgrFgm.ccSearchPanel.Content = null;
            this.ListWorker = null;
            this.MgrFgm.dgDataList.Columns.Clear();
            this.Items.Clear();
            if (workInterface == null)
            {
                return;
            }

            // Checked before anything is loaded, so a bad configuration costs no file reads.
            if (string.IsNullOrEmpty(workInterface.ListWorkId))
            {
                ShowErrorMsg("界面配置的列表工作节点无效", IconType.Error);
                return;
            }

            try
            {
                // Everything below runs on the calling thread. The finally block hides the
                // indicator on every path, including the early returns.
                this.Loading?.Show("正在执行...");
                // The converter list is loaded only when a config file is set and is not the
                // project file itself. Its "ConfigList" entry comes from the work registered under
                // "_".
                if (this.Interface.ConfigMgrFile is not null && !"".Equals(this.Interface.ConfigMgrFile) 
                    && !this.Interface.ConfigMgrFile.EndsWith("Projects.json")) {
                    //读取配置驱动文件
                    string configMgrFileContent = ProjectUtil.ReadFile(this.Interface.ConfigMgrFile, ResourceAssembly,
                    ResourceFilePrefix + this.Interface.ConfigMgrFile);
                    WorkDriverManager driverManager = new WorkDriverManager();
                    driverManager.LoadWork(configMgrFileContent);
                    var configMap = driverManager.GetWork("_").DataDriver.DictMap;
                    TConverterTypeList.Load(configMap["ConfigList"], false);
                }

                //加载界面驱动文件
                if (!string.IsNullOrEmpty(this.Interface.InterfaceMgrFile))
                {
                    // A fresh manager is made for each selection, so nothing carries over from the
                    // previous interface.
                    this.InterfaceWorkDriverManager = new WorkDriverManager();
                    string interfaceMgrFileContent = ProjectUtil.ReadFile(this.Interface.InterfaceMgrFile, ResourceAssembly,
                    ResourceFilePrefix + this.Interface.InterfaceMgrFile);
                    this.InterfaceWorkDriverManager.LoadWork(interfaceMgrFileContent);
                }
                else
                {
                    this.InterfaceWorkDriverManager = null;
                }

                //界面初始化事件
                if (!string.IsNullOrEmpty(workInterface.InitedWorkId))
                {
                    // The init worker runs synchronously with a fresh context before the list and
                    // search setup. If its id matches no worker, selection stops with ListWorker
                    // still null.
                    TDataWorker initdataWork = Interface.Works.Find(w => w.Code.Equals(workInterface.InitedWorkId));
                    if (initdataWork == null)
                    {
                        ShowErrorMsg("数据管理器界面中配置的初始化工作节点无效", IconType.Error);
                        return;
                    }

                    initdataWork.Run(this.NewContext());
                }

				if (IsIgnoreSearch) {
					return;
				}

                //加载列表工作节点
                ListWorker = Interface.Works.Find(w => w.Code.Equals(workInterface.ListWorkId));
                if (ListWorker == null)
                {
                    ShowErrorMsg("界面配置的列表工作节点无效", IconType.Error);
                    return;
                }

                //构建搜索组件
                TDataWorker searchWork = this.Interface.Works.Find(w => w.Code.Equals(workInterface.ListSearchWorkId));
                // A missing search worker makes this null through the null-conditional, and the
                // check below reports it. A loader that is not a TRequestServiceLoader throws on
                // the cast instead.
                this.SearchLoader = (TRequestServiceLoader)searchWork?.Loaders.Find(l => l.Code.Equals(workInterface.ListSearchLoaderId));
                if (this.SearchLoader == null)
                {
                    ShowErrorMsg("界面配置的列表搜索工作节点或装载器无效", IconType.Error);
                    return;
                }

                this.ListDataId = this.SearchLoader.DataId;

                // The loader's parameter config is exported, wrapped in a one-item list and
                // serialized. That gives LoadWork the same JSON form it reads from driver files.
                string lsrViewConfig = JsonConvert.SerializeObject(new List<object>
                    {
                        this.SearchLoader.ParamConfig.Export()
                    });

                this.WorkDriverManager = new WorkDriverManager();
                this.WorkDriverManager.LoadWork(lsrViewConfig);

				// A new TSearchData per selection stops search values from the previous interface
				// leaking into this one.
				TSearchData searchData = new TSearchData() { };
                this.SearchData = searchData;
                string nodeId = workInterface.ListSearchLoaderId;
                // Puts the view for the search loader's node into the search panel. SearchData is
                // bound only to the node whose Id equals that loader id.
                this.WorkDriverManager.GetWork(searchWork.Code)
                                      .BindingView(nodeId, this.MgrFgm.ccSearchPanel)
                                      .InitDataDriver((DataNode node) => node.BindingData(this.SearchData),
                                                      (DataNode node) => nodeId.Equals(node.Id));
                // Buttons and columns are built last, only after the list worker and search loader
                // are known to be valid.
                this.MgrFgm.BuildCommands(this.Interface.Commands);
                this.MgrFgm.BuildColumns(this.SearchLoader);
            }
            catch (Exception e)
            {
                ShowErrorMsg("数据管理器界面加载异常:" + e.Message, IconType.Error);
            }
            finally
            {
                this.Loading?.Hide();
            }
        }

        /// <summary>
        /// Reinitialises through the parameter overload with a fixed project id, so the default
        /// project file is read and no interface is selected.
        /// </summary>
        private void OnReloadCommand(object obj)
        {
            NameValueCollection param = new NameValueCollection()
            {
                {"ProjectId", "WuPower"}
            };
            this.Init(param);
        }

        /// <summary>
        /// 构建TSoft数据工作节点数据上下文
        /// </summary>
        /// <param name="paramId">第一个参数Key</param>
        /// <param name="param">第一个参数</param>
        public TDataWorkContext NewContext(String paramId = null, Object param = null)
        {
            // Adds the interface driver manager under the interface's InterfaceMgrFile path as the
            // key, so workers can reach it by the file name they were configured with.
            TDataWorkContext context = ContextUtil.NewContext(this.Interface, paramId, param);
            if (this.Interface is not null && !string.IsNullOrEmpty(this.Interface.InterfaceMgrFile))
            {
                context[this.Interface.InterfaceMgrFile] = this.InterfaceWorkDriverManager;
            }
            return context;
        }

        /// <summary>
        /// Validation and prompts run on the UI thread, and only the worker runs on a background
        /// task. The three lookup failures (empty code, unknown command, unknown start worker) all
        /// show the same message.
        /// </summary>
        private async void OnInterfaceCommand(object obj)
        {
            string commandCode = obj?.ToString();
            if (this.Interface is not null)
            {
                if (string.IsNullOrEmpty(commandCode))
                {
                    ShowErrorMsg("处理功能配置无效", IconType.Error);
                    return;
                }

                var command = this.Interface.Commands.Find(c => c.Code.Equals(commandCode));
                if (command == null)
                {
                    ShowErrorMsg("处理功能配置无效", IconType.Error);
                    return;
                }

                var work = this.Interface.Works.Find(w => w.Code.Equals(command.StartWorkId));
                if (work == null)
                {
                    ShowErrorMsg("处理功能配置无效", IconType.Error);
                    return;
                }

                // Only TDataMgrCommand carries the selection check, the confirmation text and the
                // reload flag. Other command types run with no checks and no reload.
                var mgrCommand = command as TDataMgrCommand;
                //执行前询问功能
                if (mgrCommand is not null)
                {
                    //检查是否已选择元素
                    if (mgrCommand.IsCheckSelectedItemNotNull)
                    {
                        if (this.SelectedItem == null)
                        {
                            ShowErrorMsg("请先选择要执行的对象", IconType.Error);
                            return;
                        }
                    }

                    if (!string.IsNullOrEmpty(mgrCommand.Ask))
                    {
                        // Any answer other than Yes cancels the command.
                        if (WdWinUtils.AskYesNo(mgrCommand.Ask) != MessageBoxResult.Yes)
                        {
                            return;
                        }

                    }
                }

                this.Loading?.Show("正在执行...");
                await Task.Run(() =>
                {
                    // The current selection, possibly null, is placed in the context under the
                    // interface's SelectedItemDataId.
                    TDataWorkContext context = this.NewContext(this.Interface.SelectedItemDataId, this.SelectedItem);
                    try
                    {
                        //执行命令操作
                        work.Run(context);
                        //如果被工作节点终止了，则不再进行后续操作
                        if (context.IsCancel)
                        {
                            // A worker that cancels the context suppresses both the success
                            // message and the reload.
                            return;
                        }

                        this.ShowErrorMsg("执行成功", IconType.Info);

                        //成功后刷新
                        if (mgrCommand?.IsReloadData??false)
                        {
                            // LoadData starts its own task, so this returns before the reload
                            // finishes.
                            this.LoadData(this.PageIndex);
                        }
                    }
                    catch (Exception ex)
                    {
                        ShowErrorMsg("处理功能执行异常:" + ex.Message, IconType.Error);
                    }
                });
                // After the await, execution resumes on the UI thread, so the indicator is hidden
                // there once the worker has finished or failed.
                this.Loading?.Hide();
            }
        }
        
        /// <summary>
        /// Opens the project picker dialog and reinitialises only when it returns true with a
        /// project chosen. The resource assembly and prefix go back to null, so the chosen path is
        /// read as given.
        /// </summary>
        private void OnReloadProjectCommand(object obj)
        {
            TOpenDataWorkProjectFgm fgm = new TOpenDataWorkProjectFgm();
            var dlg = new FragmentDialogWindow(fgm);

            var bool_result = dlg.ShowDialog();
            if (bool_result == true)
            {
                TOpenDataWorkProjectFgmVM model = fgm.Model;
                if (model.Project == null)
                {
                    return;
                }

                this.Init(model.FilePath, model.Project.Code, model.Interface?.Code);
            }
        }
        private void OnNetworkConfigCommand(object obj)
        {
            // Builds one entry per API, keyed by name, with the value host, slash, name, slash.
            // For example, host H and name N give "H/N/".
            List<ExpandoObject> apis = NetUtils.AddreeSettings();
            Dictionary<string, object> config = new Dictionary<string, object>();
            foreach(dynamic api in apis){
                config[api.Name] = api.Host + "/" + api.Name + "/";
            }
            WorkDriverManager wk = new WorkDriverManager();
            // Reads the project file from this assembly's embedded resources under a fixed prefix;
            // its works supply the editor view used below.
            string file = ProjectUtil.ReadFile("Projects.json", typeof(TDataMgrFgmVM), "BribeFen.Client.WPF.Resources.Projects.");
            wk.LoadWork(file);
            dynamic hisApi = new ExpandoObject();
            hisApi.Host = NetUtils.GetApiUrl();
            // The manager key matches InterfaceFile below. The same config dictionary is exposed
            // under both the RuntimeSystemParams and "_" keys.
            TDataWorkContext context = new TDataWorkContext(SystemParams.GetSystemParams) {
                    ["Projects.json"] = wk,
                    ["Api"] = hisApi,
                    ["SystemParams"] = new Dictionary<string, Dictionary<string, object>>() { { "RuntimeSystemParams", config }, { "_", config } }
            };           
            // DataId and TargetDataId are both "Api", so the editor writes its result back into
            // the hisApi object held in the context.
            new TObjectEditorWorker() {
                InterfaceFile = "Projects.json",
                ViewWorkId = "WD.Sep.Behaviors.Widget/WorkViewer",
                ViewNodeId = "J02.WD.Sep.Behaviors.Host.Config",
                DataId = "Api",
                TargetDataId = "Api",
                DictDataId = "SystemParams"
            }.Run(context);
            // A cancelled editor leaves the API address unchanged.
            if(context.IsCancel){
                return;
            }
            // The edited host is read back through the ExpandoObject's dictionary view. A missing
            // or null value passes null.
            NetUtils.SetApiUrl(((IDictionary<string, object>)context["Api"])["Host"]?.ToString());
        }

        /// <summary>
        /// Flips the global debug flag. The next interface loaded by Init reads this flag to decide
        /// whether to apply its DebugConfig.
        /// </summary>
        private void OnDebugCommand(object obj){
            BribeFenSystem.BRIBEFEN_DEBUG = !BribeFenSystem.BRIBEFEN_DEBUG;
            this.IsShowReload = BribeFenSystem.BRIBEFEN_DEBUG;
        }
    }
}

/*
 * Backs an editor for data-work projects. The data forms a tree: a project holds interfaces, an
 * interface holds works, and each work keeps ordered lists of loaders, workers and pushers.
 * Commands add, delete, reorder, copy and paste items at each level, and the whole Projects list
 * is imported, exported, saved or published as JSON. Setting Interface, Loader, Worker, Pusher or
 * Command clears the matching content control on MgrFgm, refreshes the shared "Work" driver's
 * dictionaries through InitWorkDriver, and binds a property view chosen by the item's Type.
 * ConfigWorkDriverManager and the loader, worker and pusher type lists stay null until
 * LoadConfigMgr runs, from Init or from choosing a config file, so that call must come before any
 * add command or selection. MgrFgm must also be assigned first. Once a worker or pusher is
 * selected, its PropertyChanged events push data-field lists back into the bound view's
 * "workerContext" dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.BribeFen.Fragments.TDataWork.Loader;
using RenneZa.BribeFen.Fragments.TDataWork.Pusher;
using RenneZa.BribeFen.Fragments.TMapping;
using RenneZa.BribeFen.Fragments.TDataWork.Command;
using RenneZa.BribeFen.Fragments.TDataWork.Worker;
using RenneZa.BribeFen.Utils;
using BribeFen.Model;
using BribeFen.TDataDriver;
using BribeFen.TDataWork;
using BribeFen.TDataWork.Loader;
using BribeFen.TDataWork.Model;
using BribeFen.TDataWork.Worker;
using BribeFen.TMapping;
using BribeFen.TSqlBuilder;
using Newtonsoft.Json;

namespace RenneZa.BribeFen.Fragments.TDataWork
{
    /// <summary>
    /// The view model for the manager fragment. It stores every bindable value in the base class's
    /// keyed store through GetValue and SetValue under the property's own name, so the setters that
    /// call a handler run that handler after the value is stored.
    /// </summary>
    public class TDataWorkMgrFgmVM : ModalViewModel
    {
        /// <summary>
        /// Builds the empty starting state. The match-mode map gives display labels for the three
        /// keys, with the empty key labeled as the default. No configuration is loaded here, so
        /// Init must still be called.
        /// </summary>
        public TDataWorkMgrFgmVM()
        {
            // 数据选择框mapping的匹配方式枚举
            this.WorkerDataFieldFillMappingMatchModeMap = new Dictionary<string, string>
            {
                { "", "默认" },
                { "uks", "枚举更新(插入被拒时更新)" },
                { "iks", "枚举插入(更新被拒时插入)" }
            };

            // Both lists start empty rather than null, so Count in the add commands and Find in
            // the data-field lookups work before any file is imported or any SQL manager file is
            // loaded.
            this.Projects = new List<TDataWorkProject>();
            this.SqlProjects = new List<TSqlBuilderProject>();

            // Every command wraps the private handler of the same name. The handlers receive the
            // command parameter as obj, which is either a string selecting a branch or an object
            // being pasted.
            this.AddProjectCommand = new ActionCommand(this.OnAddProjectCommand, 500);
            this.DeleteProjectCommand = new ActionCommand(this.OnDeleteProjectCommand, 500);
            this.AddWorkCommand = new ActionCommand(this.OnAddWorkCommand, 500);
            this.DeleteWorkCommand = new ActionCommand(this.OnDeleteWorkCommand, 500);
            this.AddLoaderCommand = new ActionCommand(this.OnAddLoaderCommand, 500);
            this.DeleteLoaderCommand = new ActionCommand(this.OnDeleteLoaderCommand, 500);
            this.SetParamsConfigCommand = new ActionCommand(this.OnSetParamsConfigCommand, 500);
            this.SetDataFieldsCommand = new ActionCommand(this.OnSetDataFieldsCommand, 500);
            this.AddWorkerCommand = new ActionCommand(this.OnAddWorkerCommand, 500);
            this.DeleteWorkerCommand = new ActionCommand(this.OnDeleteWorkerCommand, 500);
            this.AddCachedDFMCommand = new ActionCommand(this.OnAddCachedDFMCommand, 500);
            this.DeleteCachedDFMCommand = new ActionCommand(this.OnDeleteCachedDFMCommand, 500);
            this.AddPusherCommand = new ActionCommand(this.OnAddPusherCommand, 500);
            this.ExportProjectCommand = new ActionCommand(this.OnExportProjectCommand, 500);
            this.ImportProjectCommand = new ActionCommand(this.OnImportProjectCommand, 500);
            this.OpenFileCommand = new ActionCommand(this.OnOpenFileCommand, 500);
            this.ResetDataFieldsCommand = new ActionCommand(this.OnResetDataFieldsCommand, 500);
            this.ResetParamsConfigCommand = new ActionCommand(this.OnResetParamsConfigCommand, 500);
            this.DeletePusherCommand = new ActionCommand(this.OnDeletePusherCommand, 500);
            this.AddCachedDFFMCommand = new ActionCommand(this.OnAddCachedDFFMCommand, 500);
            this.DeleteCachedDFFMCommand = new ActionCommand(this.OnDeleteCachedDFFMCommand, 500);
            this.SaveCommand = new ActionCommand(this.OnSaveCommand, 500);
            this.AddGSMCommand = new ActionCommand(this.OnAddGSMCommand, 500);
            this.DeleteGSMCommand = new ActionCommand(this.OnDeleteGSMCommand, 500);
            this.AddInterfaceCommand = new ActionCommand(this.OnAddInterfaceCommand, 500);
            this.DeleteInterfaceCommand = new ActionCommand(this.OnDeleteInterfaceCommand, 500);
            this.CopyCommand = new ActionCommand(this.OnCopyCommand, 500);
            this.PasteCommand = new ActionCommand(this.OnPasteCommand, 500);
            this.MoveCommand = new ActionCommand(this.OnMoveCommand, 5);
            this.AddCommandCommand = new ActionCommand(this.OnAddCommandCommand, 500);
            this.DeleteCommandCommand = new ActionCommand(this.OnDeleteCommandCommand, 500);
            this.AddWMCommand = new ActionCommand(this.OnAddWMCommand, 500);
            this.DeleteWMCommand = new ActionCommand(this.OnDeleteWMCommand, 500);
        }

        #region Commands

        /// <summary>
        /// These command properties only hold the ActionCommand instances built in the constructor.
        /// The view binds to them by name, and nothing else reads or replaces them in this class.
        /// </summary>
        public ICommand ImportProjectCommand { get => (ICommand)this.GetValue("ImportProjectCommand"); set => SetValue(value, "ImportProjectCommand"); }
        public ICommand ExportProjectCommand { get => (ICommand)this.GetValue("ExportProjectCommand"); set => SetValue(value, "ExportProjectCommand"); }
        public ICommand AddProjectCommand { get => (ICommand)this.GetValue("AddProjectCommand"); set => SetValue(value, "AddProjectCommand"); }
        public ICommand DeleteProjectCommand { get => (ICommand)this.GetValue("DeleteProjectCommand"); set => SetValue(value, "DeleteProjectCommand"); }

        public ICommand AddWorkCommand { get => (ICommand)this.GetValue("AddWorkCommand"); set => SetValue(value, "AddWorkCommand"); }
        public ICommand DeleteWorkCommand { get => (ICommand)this.GetValue("DeleteWorkCommand"); set => SetValue(value, "DeleteWorkCommand"); }

        public ICommand AddLoaderCommand { get => (ICommand)this.GetValue("AddLoaderCommand"); set => SetValue(value, "AddLoaderCommand"); }
        public ICommand DeleteLoaderCommand { get => (ICommand)this.GetValue("DeleteLoaderCommand"); set => SetValue(value, "DeleteLoaderCommand"); }
        public ICommand SetParamsConfigCommand { get => (ICommand)this.GetValue("SetParamsConfigCommand"); set => SetValue(value, "SetParamsConfigCommand"); }

        public ICommand AddWorkerCommand { get => (ICommand)this.GetValue("AddWorkerCommand"); set => SetValue(value, "AddWorkerCommand"); }
        public ICommand DeleteWorkerCommand { get => (ICommand)this.GetValue("DeleteWorkerCommand"); set => SetValue(value, "DeleteWorkerCommand"); }

        public ICommand AddCachedDFMCommand { get => (ICommand)this.GetValue("AddCachedDFMCommand"); set => SetValue(value, "AddCachedDFMCommand"); }
        public ICommand DeleteCachedDFMCommand { get => (ICommand)this.GetValue("DeleteCachedDFMCommand"); set => SetValue(value, "DeleteCachedDFMCommand"); }

        public ICommand AddPusherCommand { get => (ICommand)this.GetValue("AddPusherCommand"); set => SetValue(value, "AddPusherCommand"); }
        public ICommand DeletePusherCommand { get => (ICommand)this.GetValue("DeletePusherCommand"); set => SetValue(value, "DeletePusherCommand"); }

        public ICommand OpenFileCommand { get => (ICommand)this.GetValue("OpenFileCommand"); set => SetValue(value, "OpenFileCommand"); }

        public ICommand ResetParamsConfigCommand { get => (ICommand)this.GetValue("ResetParamsConfigCommand"); set => SetValue(value, "ResetParamsConfigCommand"); }
        public ICommand ResetDataFieldsCommand { get => (ICommand)this.GetValue("ResetDataFieldsCommand"); set => SetValue(value, "ResetDataFieldsCommand"); }
        public ICommand AddCachedDFFMCommand { get => (ICommand)this.GetValue("AddCachedDFFMCommand"); set => SetValue(value, "AddCachedDFFMCommand"); }
        public ICommand DeleteCachedDFFMCommand { get => (ICommand)this.GetValue("DeleteCachedDFFMCommand"); set => SetValue(value, "DeleteCachedDFFMCommand"); }
        public ICommand SaveCommand { get => (ICommand)this.GetValue("SaveCommand"); set => SetValue(value, "SaveCommand"); }

        public ICommand AddGSMCommand { get => (ICommand)this.GetValue("AddGSMCommand"); set => SetValue(value, "AddGSMCommand"); }
        public ICommand DeleteGSMCommand { get => (ICommand)this.GetValue("DeleteGSMCommand"); set => SetValue(value, "DeleteGSMCommand"); }

        public ICommand AddInterfaceCommand { get => (ICommand)this.GetValue("AddInterfaceCommand"); set => SetValue(value, "AddInterfaceCommand"); }
        public ICommand DeleteInterfaceCommand { get => (ICommand)this.GetValue("DeleteInterfaceCommand"); set => SetValue(value, "DeleteInterfaceCommand"); }
        public ICommand CopyCommand { get => (ICommand)this.GetValue("CopyCommand"); set => SetValue(value, "CopyCommand"); }
        public ICommand PasteCommand { get => (ICommand)this.GetValue("PasteCommand"); set => SetValue(value, "PasteCommand"); }

        public ICommand MoveCommand { get => (ICommand)this.GetValue("MoveCommand"); set => SetValue(value, "MoveCommand"); }

        public ICommand AddCommandCommand { get => (ICommand)this.GetValue("AddCommandCommand"); set => SetValue(value, "AddCommandCommand"); }
        public ICommand DeleteCommandCommand { get => (ICommand)this.GetValue("DeleteCommandCommand"); set => SetValue(value, "DeleteCommandCommand"); }

        public ICommand AddWMCommand { get => (ICommand)this.GetValue("AddWMCommand"); set => SetValue(value, "AddWMCommand"); }
        public ICommand DeleteWMCommand { get => (ICommand)this.GetValue("DeleteWMCommand"); set => SetValue(value, "DeleteWMCommand"); }

        #endregion Commands

        #region Projects

        /// <summary>
        /// 源数据加载中间件项目集列表。
        /// </summary>
        public List<TDataWorkProject> Projects { get => (List<TDataWorkProject>)this.GetValue("Projects"); set => SetValue(value, "Projects"); }
        /// <summary>
        /// 选中的源数据加载中间件项目。
        /// </summary>
        public TDataWorkProject Project { get => (TDataWorkProject)this.GetValue("Project"); set => SetValue(value, "Project"); }

        /// <summary>
        /// 选中的交互模型。
        /// </summary>
        public TDataWorkInterface Interface { get => (TDataWorkInterface)this.GetValue("Interface"); set { this.SetValue(value, "Interface"); this.OnSelectedInterface(value); } }

        /// <summary>
        /// 选中的源数据加载处理工作者。
        /// </summary>
        public TDataWorker Work { get => (TDataWorker)this.GetValue("Work"); set => SetValue(value, "Work"); }

        /// <summary>
        /// 选中的动作项目。
        /// </summary>
        public TDataCommand Command { get => (TDataCommand)this.GetValue("Command"); set { this.SetValue(value, "Command"); this.OnCommandChanged(value); } }

        #endregion Projects

        #region Loader

        /// <summary>
        /// 可选源数据加载器类型。
        /// </summary>
        public Dictionary<string, string> LoaderTypeList { get => (Dictionary<string, string>)this.GetValue("LoaderTypeList"); set => SetValue(value, "LoaderTypeList"); }

        /// <summary>
        /// 可选源数据加载器类型的key。
        /// </summary>
        public string LoaderType { get => this.GetString("LoaderType"); set => SetValue(value, "LoaderType"); }

        /// <summary>
        /// 选中的源数据加载器对象。
        /// </summary>
        public ITDataLoader Loader { get => (ITDataLoader)this.GetValue("Loader"); set { this.SetValue(value, "Loader"); this.OnSelectedLoader(value); } }

        #endregion Loader

        #region Worker

        /// <summary>
        /// 可选源数据处理器类型。
        /// </summary>
        public Dictionary<string, string> WorkerTypeList { get => (Dictionary<string, string>)this.GetValue("WorkerTypeList"); set => SetValue(value, "WorkerTypeList"); }

        /// <summary>
        /// 可选源数据处理器类型的key。
        /// </summary>
        public string WorkerType { get => this.GetString("WorkerType"); set => SetValue(value, "WorkerType"); }

        /// <summary>
        /// 选中的源数据处理器对象。
        /// </summary>
        public ITDataWorker Worker { get => (ITDataWorker)this.GetValue("Worker"); set { this.SetValue(value, "Worker"); this.OnSelectedWorker(value); } }

        /// <summary>
        /// Holds the data fields available for the selected worker's result id.
        /// OnWorkerPropertyChanged fills it when "Result" changes and sets it to null when no
        /// result id can be found for the worker's type.
        /// </summary>
        public List<TDataField> WorkerDataFieldMappingFields { get => (List<TDataField>)this.GetValue("WorkerDataFieldMappingFields"); set => SetValue(value, "WorkerDataFieldMappingFields"); }
        /// <summary>
        /// The entry currently selected in a TSystemParamFillWorker's DataFieldMappings list.
        /// OnDeleteCachedDFMCommand removes exactly this instance, and OnAddCachedDFMCommand points
        /// it at the entry it creates.
        /// </summary>
        public TKeyValue<string, string> WorkerDataFieldMapping { get => (TKeyValue<string, string>)this.GetValue("WorkerDataFieldMapping"); set => SetValue(value, "WorkerDataFieldMapping"); }
        /// <summary>
        /// Unlike the neighbouring properties, this one is a plain auto-property outside the keyed
        /// store. It is filled once in the constructor, so replacing it later raises no change
        /// through SetValue.
        /// </summary>
        public Dictionary<string, string> WorkerDataFieldFillMappingMatchModeMap { get; set; }

        /// <summary>
        /// 可缓存的系统参数名列表。
        /// </summary>
        public List<string> CachedSystemParams { get => (List<string>)this.GetValue("CachedSystemParams"); set => SetValue(value, "CachedSystemParams"); }

        #endregion Worker

        #region Pusher

        /// <summary>
        /// 可选源数据传输器类型。
        /// </summary>
        public Dictionary<string, string> PusherTypeList { get => (Dictionary<string, string>)this.GetValue("PusherTypeList"); set => SetValue(value, "PusherTypeList"); }

        /// <summary>
        /// 可选源数据传输器类型的key。
        /// </summary>
        public string PusherType { get => this.GetString("PusherType"); set => SetValue(value, "PusherType"); }

        /// <summary>
        /// 选中的源数据传输器对象。
        /// </summary>
        public ITDataPusher Pusher { get => (ITDataPusher)this.GetValue("Pusher"); set { this.SetValue(value, "Pusher"); this.OnSelectedPusher(value); } }


        #endregion Pusher

        #region WorkDriver
        /// <summary>
        /// The owning fragment. The selection handlers write to its ccInterfaceProp, ccLoaderProp,
        /// ccWorkerProp, ccPusherProp and ccCommandProp controls, and the params-config command
        /// pushes a fragment onto its stack, so it must be set before any selection or command
        /// runs.
        /// </summary>
        public TDataWorkMgrFgm MgrFgm { get; set; }
        /// <summary>
        /// Rebuilt from scratch by every LoadConfigMgr call. Each selection handler asks it for the
        /// "Work" driver, so all property panels share that single driver and its DictMap.
        /// </summary>
        public WorkDriverManager ConfigWorkDriverManager { get => (WorkDriverManager)this.GetValue("ConfigWorkDriverManager"); set => SetValue(value, "ConfigWorkDriverManager"); }
        #endregion WorkDriver


        /// <summary>
        /// The path of the project JSON. Import and export set it; save returns silently while it
        /// is empty; publish builds a FileInfo from it and opens the folder derived from it for
        /// "workFile".
        /// </summary>
        public string ProjectFile { get; set; }
        public ICommand SetDataFieldsCommand { get => (ICommand)this.GetValue("SetDataFieldsCommand"); set => SetValue(value, "SetDataFieldsCommand"); }

        private string SqlMgrFile { get; set; }

        /// <summary>
        /// Loads the configuration from a relative path. File.Exists therefore resolves it against
        /// the process's current directory, and when it is absent LoadConfigMgr falls back to the
        /// LoadWork overload.
        /// </summary>
        public void Init()
        {
            this.LoadConfigMgr("Resources\\data-work-config-mgr.json");
        }

        /// <summary>
        /// sql构造器工程管理类。
        /// </summary>
        public List<TSqlBuilderProject> SqlProjects { get => (List<TSqlBuilderProject>)this.GetValue("SqlProjects"); set => SetValue(value, "SqlProjects"); }
        /// <summary>
        /// The TDbObjectFillMapping selected in the current TDbObjectFillWorker's FillMappings. The
        /// add and delete fill-mapping commands set it and read it.
        /// </summary>
        public TDbObjectFillMapping WorkerDataFieldFillMapping { get => (TDbObjectFillMapping)this.GetValue("WorkerDataFieldFillMapping"); set => SetValue(value, "WorkerDataFieldFillMapping"); }
        /// <summary>
        /// Filled from SystemDict.Ids each time LoadConfigMgr runs.
        /// </summary>
        public Dictionary<string, string> SystemDictIds { get => (Dictionary<string, string>)this.GetValue("SystemDictIds"); set => SetValue(value, "SystemDictIds"); }


        #region 增、删等相关的command命令的响应
        /// <summary>
        /// 增加一个源数据加载中间件项目。
        /// </summary>
        /// <param name="obj"></param>
        private void OnAddProjectCommand(object obj)
        {
            // obj is a project when the paste command calls in, and a fresh project otherwise. In
            // both cases Name and Code are overwritten from the current count: with two projects
            // the new one becomes 项目3 / Project3. Because the number comes from the count, it can
            // repeat an existing code after a deletion.
            TDataWorkProject newPjt = obj as TDataWorkProject ?? new TDataWorkProject();
            newPjt.Name = "项目" + (this.Projects.Count + 1);
            newPjt.Code = "Project" + (this.Projects.Count + 1);
            this.Projects.Add(newPjt);
            // Add only mutates the existing list. Assigning a new list gives the setter a
            // different reference, so views bound to Projects see the change.
            this.Projects = new List<TDataWorkProject>(this.Projects);
            // Selects the new project so the editor switches to it straight away.
            this.Project = newPjt;
        }

        /// <summary>
        /// 删除一个源数据加载中间件项目。
        /// </summary>
        /// <param name="obj"></param>
        private void OnDeleteProjectCommand(object obj)
        {
            if (this.Project == null)
            {
                return;
            }
            // Any answer other than Yes, including closing the dialog, cancels the deletion.
            if (WdWinUtils.AskYesNo("确定要删除此项目？", "提示") != MessageBoxResult.Yes)
            {
                return;
            }
            // Removes the selected instance by reference, then republishes the list as a new
            // instance for the same rebinding reason as in the add command.
            this.Projects.Remove(this.Project);
            this.Projects = new List<TDataWorkProject>(this.Projects);
        }

        /// <summary>
        /// 增加数据处理工作者。
        /// </summary>
        /// <param name="obj"></param>
        private void OnAddWorkCommand(object obj)
        {
            // A work lives in Interface.Works, so both a project and an interface must be selected
            // before one can be added.
            if (this.Project == null || this.Interface == null)
            {
                return;
            }
            // A non-null obj comes from a paste. It keeps all its configuration and only gets
            // "-复制" appended, so "Work1" becomes "Work1-复制".
            TDataWorker newWork = obj as TDataWorker;
            if (newWork != null)
            {
                newWork.Name += "-复制";
                newWork.Code += "-复制";
            }
            else
            {
                // A new work is numbered from the interface's current work count: with one
                // existing work it becomes 数据处理2 / Work2.
                newWork = new TDataWorker
                {
                    Name = "数据处理" + (this.Interface.Works.Count + 1),
                    Code = "Work" + (this.Interface.Works.Count + 1),
                };
            }

            // Appends the work, republishes Works as a new list, then selects the work. Setting
            // Work has no change handler, so no property panel is rebound here.
            this.Interface.Works.Add(newWork);
            this.Interface.Works = new List<TDataWorker>(this.Interface.Works);
            this.Work = newWork;
        }

        /// <summary>
        /// 删除数据处理工作者。
        /// </summary>
        /// <param name="obj"></param>
        private void OnDeleteWorkCommand(object obj)
        {
            if (this.Work == null)
            {
                return;
            }
            if (WdWinUtils.AskYesNo("确定要删除此数据处理者？", "提示") != MessageBoxResult.Yes)
            {
                return;
            }
            // Removes the selected work from the current interface's list by reference, and the
            // new list instance lets bound views refresh.
            this.Interface.Works.Remove(this.Work);
            this.Interface.Works = new List<TDataWorker>(this.Interface.Works);
        }

        /// <summary>
        /// 增加源数据加载器。
        /// </summary>
        /// <param name="obj"></param>
        private void OnAddLoaderCommand(object obj)
        {
            // LoaderType must hold one of the keys from LoaderTypeList, chosen in the view, and a
            // work must be selected to receive the loader.
            if (this.Work == null || string.IsNullOrEmpty(this.LoaderType))
            {
                return;
            }

            // TConverterTypeList maps the key to a Type registered from the "AssemblyType"
            // dictionary in LoadConfigMgr, and Activator then calls its parameterless constructor.
            // Type is set to the key because OnSelectedLoader later uses it as the view node id.
            ITDataLoader newLoader = (ITDataLoader)Activator.CreateInstance(TConverterTypeList.Get(this.LoaderType));
            newLoader.Type = this.LoaderType;
            // Names are numbered from the work's loader count, so with two loaders the new one is
            // 加载3 / loader3.
            newLoader.Name = "加载" + (this.Work.Loaders.Count + 1);
            newLoader.Code = "loader" + (this.Work.Loaders.Count + 1);

            this.Work.Loaders.Add(newLoader);
            this.Work.Loaders = new List<ITDataLoader>(this.Work.Loaders);
            // Setting Loader runs OnSelectedLoader, which binds the new loader's property panel
            // right away.
            this.Loader = newLoader;
        }

        /// <summary>
        /// 删除源数据加载器。
        /// </summary>
        /// <param name="obj"></param>
        private void OnDeleteLoaderCommand(object obj)
        {
            if (this.Loader == null)
            {
                return;
            }
            if (WdWinUtils.AskYesNo("确定要删除此源数据加载器？", "提示") != MessageBoxResult.Yes)
            {
                return;
            }
            // Removes the selected loader from the selected work and republishes the list.
            this.Work.Loaders.Remove(this.Loader);
            this.Work.Loaders = new List<ITDataLoader>(this.Work.Loaders);
        }

        /// <summary>
        /// 设置源数据加载器的数据字段集。
        /// </summary>
        /// <param name="obj"></param>
        private void OnSetDataFieldsCommand(object obj)
        {
            // Fills a loader's DataFields according to its concrete class. The request-service,
            // local-cache and runtime cases are exclusive, while the method-invoke case is checked
            // separately afterwards. obj is the loader passed from the view, and a null obj does
            // nothing.
            if (obj == null)
            {
                return;
            }

            ITDataLoader loader = null;

            // A request-service loader is only filled while DataFields is null, so an existing
            // list is kept even when it is empty. Reset sets it to null, which lets the next call
            // regenerate it.
            TRequestServiceLoader rsLoader = obj as TRequestServiceLoader;
            if (rsLoader != null)
            {
                loader = rsLoader;
                if (loader.DataFields == null)
                {
                    if (!string.IsNullOrEmpty(rsLoader.SqlId))
                    {
                        // 如果数据字段为空，根据已经参数配置了的加载类型和sqlId自动配置数据字段。
                        // 根据sqlId，查询相对应的sql语句。
                        TSqlBuilderProject sqlPjt = this.SqlProjects.Find(sp => sp.Code.Equals(rsLoader.SqlId));
                        // 从sql语句获取参数列表。
                        loader.DataFields = JsonConvert.DeserializeObject<List<TDataField>>(
                            JsonConvert.SerializeObject(sqlPjt?.DataFieldList, TypeOnlyContractResolver<TDataField>.Settings()));
                    }
                }
            }
            else
            {
                TLocalCacheLoader cacheLoader = obj as TLocalCacheLoader;
                if (cacheLoader != null)
                {
                    loader = cacheLoader;
                    // A local-cache loader gets its default fields when DataFields is null or has
                    // no items. Otherwise the current list is assigned back unchanged.
                    loader.DataFields = loader.DataFields == null || loader.DataFields.Count == 0 ? cacheLoader.NewDefaultDataFields() : loader.DataFields;
                }
                else
                {
                    TRuntimeDataLoader rtLoader = obj as TRuntimeDataLoader;
                    if (rtLoader != null)
                    {
                        // Runtime loaders are only filled inside a TDataMgrInterface and only when
                        // they name a DataId. Otherwise the method returns before the
                        // method-invoke check.
                        TDataMgrInterface mgrInterface = this.Interface as TDataMgrInterface;
                        if (mgrInterface == null)
                        {
                            return;
                        }
                        if (string.IsNullOrEmpty(rtLoader.DataId))
                        {
                            return;
                        }

                        // 判断当前的搜索接口是动态生成的
                        if (rtLoader.DataId.Equals(mgrInterface.SelectedItemDataId)
                            && !string.IsNullOrEmpty(mgrInterface.ListSearchWorkId)
                            && !string.IsNullOrEmpty(mgrInterface.ListSearchLoaderId))
                        {
                            // This follows ListSearchWorkId to a work and ListSearchLoaderId to
                            // one of its loaders, which is then treated as a request-service
                            // loader. Its fields are deep-copied through JSON, so later edits on
                            // either side stay separate.
                            TRequestServiceLoader lder = (TRequestServiceLoader)mgrInterface.Works.Find(w => w.Code.Equals(mgrInterface.ListSearchWorkId)).Loaders.Find(l => l.Code.Equals(mgrInterface.ListSearchLoaderId));
                            rtLoader.DataFields = JsonConvert.DeserializeObject<List<TDataField>>(
                                JsonConvert.SerializeObject(lder.DataFields));
                        }
                        else if (Work != null)
                        {
                            // Otherwise the selected work is asked for the fields available by
                            // data id, passing this loader's Code in the stop-loader slot. If the
                            // DataId is not among the returned keys, DataFields is left untouched.
                            Dictionary<string, List<TDataField>> dataFieldsDict = Work.GetDataFieldsList(this.Interface, rtLoader.Code, null, null);
                            if (dataFieldsDict.ContainsKey(rtLoader.DataId))
                            {
                                rtLoader.DataFields = JsonConvert.DeserializeObject<List<TDataField>>(
                                JsonConvert.SerializeObject(dataFieldsDict[rtLoader.DataId]));
                            }
                        }
                    }
                }
            }

            // Runs independently of the chain above and uses MethodName as the SQL project code.
            // Like the request-service case, it only fills DataFields while they are null.
            TObjectMethodInvokeLoader invokerLoader = obj as TObjectMethodInvokeLoader;
            if (invokerLoader != null)
            {
                loader = invokerLoader;
                if (loader.DataFields == null)
                {
                    if (!string.IsNullOrEmpty(invokerLoader.MethodName))
                    {
                        TSqlBuilderProject sqlPjt = this.SqlProjects.Find(sp => sp.Code.Equals(invokerLoader.MethodName));
                        // 从sql语句获取参数列表。
                        loader.DataFields = JsonConvert.DeserializeObject<List<TDataField>>(
                            JsonConvert.SerializeObject(sqlPjt?.DataFieldList, TypeOnlyContractResolver<TDataField>.Settings()));
                    }
                }
            }
        }
        /// <summary>
        /// Reset works with OnSetDataFieldsCommand. Request-service and method-invoke loaders are
        /// set to null because they only regenerate from null. The runtime loader gets an empty
        /// list, which is fine because its fill step overwrites whenever a matching data id is
        /// found.
        /// </summary>
        private void OnResetDataFieldsCommand(object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (WdWinUtils.AskYesNo("确定要重置字段配置信息", "提示") != MessageBoxResult.Yes)
            {
                return;
            }

            TRequestServiceLoader rsLoader = obj as TRequestServiceLoader;
            if (rsLoader != null)
            {
                rsLoader.DataFields = null;
            }
            else
            {
                TRuntimeDataLoader rtLoader = obj as TRuntimeDataLoader;
                if (rtLoader != null)
                {
                    rtLoader.DataFields = new List<TDataField>();
                }
            }

            TObjectMethodInvokeLoader invokerLoader = obj as TObjectMethodInvokeLoader;
            if (invokerLoader != null)
            {
                invokerLoader.DataFields = null;
            }
        }

        /// <summary>
        /// 配置源数据加载器的数据参数集。
        /// </summary>
        /// <param name="obj"></param>
        private void OnSetParamsConfigCommand(object obj)
        {
            // Only a TRequestServiceLoader produces a mapping config. For any other object, result
            // stays null and the method returns before opening the editor.
            if (obj == null)
            {
                return;
            }

            TMappingInterface result = null;
            TRequestServiceLoader loader = obj as TRequestServiceLoader;
            if (loader != null)
            {
                List<TParamsField> paramsList = new List<TParamsField>();
                // 如果配置为空，则根据已经参数配置了的加载类型和sqlId自动配置参数集。
                if (loader.ParamConfig == null || loader.ParamConfig.BaseTableList.Count == 0 || loader.ParamConfig.BaseTableList[0].MappingList.Count == 0)
                {
                    // The generated interface takes its Name and Code from the selected Work, so a
                    // work must be selected. It has a single base table whose table and mapping
                    // codes are both the loader's Code.
                    result = new TMappingInterface
                    {
                        Name = Work.Name,
                        Code = Work.Code,
                        BaseTableList = new List<TMappingBaseTable>
                        {
                            new TMappingBaseTable
                            {
                                TableName = "请求参数",
                                TableCode = loader.Code,
                                MappingTableCode = loader.Code,
                                MappingTableName = "请求参数",
                            }
                        },
                    };
                    // Without a SqlId, the new interface keeps its single table with no generated
                    // mappings, and loader.Params is left as it was.
                    if (!string.IsNullOrEmpty(loader.SqlId))
                    {
                        // 根据sqlId，查询相对应的sql语句。
                        paramsList = SqlProjects.Find(sp => sp.Code.Equals(loader.SqlId))?.FindAllQueryParams() ?? new List<TParamsField>();
                        // 从sql语句获取参数列表，并且按Code去掉重复的项目。
                        paramsList = new List<TParamsField>(paramsList.GroupBy(pf => pf.Code).Select(g => g.First()));
                        // The normalisation runs in order on each parameter. Because Type is
                        // converted first, a "double" parameter becomes "float" and then gets
                        // Length 0. Every non-string type has its previous Length overwritten with
                        // 0.
                        paramsList.ForEach(pf =>
                        {
                            // 转换双精度为单精度浮点数，以便数据库中识别该字段。
                            pf.Type = "double".Equals(pf.Type) ? "float" : pf.Type;
                            // 对于字符串类型的sql参数，将默认长度定为最长。
                            pf.Length = "string".Equals(pf.Type) ? 100 : 0;
                            // 如果是sql语句则自动隐藏
                            pf.IsHidden = "sql".Equals(pf.ParamType);
                            // 添加可以为空的特性
                            pf.IsNullable = true;
                        });
                        // The parameters are converted to MappingFieldObject through JSON, which
                        // matches properties by name, and become the first table's mappings.
                        result.BaseTableList[0].MappingList = JsonConvert.DeserializeObject<List<MappingFieldObject>>(
                            JsonConvert.SerializeObject(paramsList, TypeOnlyContractResolver<MappingFieldObject>.Settings()));
                        // Params receives the same normalised TParamsField instances that were
                        // just serialized into the mappings.
                        loader.Params = paramsList;
                    }
                }
                else
                {
                    // A config that already has mappings is reused as it is, so the user's earlier
                    // edits are kept.
                    result = loader.ParamConfig;
                }

                // The loader always ends up holding the config that is about to be opened, whether
                // generated or reused.
                loader.ParamConfig = result;
            }

            if (result == null)
            {
                return;
            }
            // Opens the mapping editor on result and shows it by pushing it onto the owning
            // fragment's stack, which is why MgrFgm must be set.
            TMappingConfigFgm modal = new TMappingConfigFgm();
            modal.Model.EditInterface(result);

            this.MgrFgm.FragmentStackPush(new FragmentHolder(modal));
        }

        /// <summary>
        /// 重置源数据加载器的数据参数集。
        /// </summary>
        /// <param name="obj"></param>
        private void OnResetParamsConfigCommand(object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (WdWinUtils.AskYesNo("确定要重置参数配置信息", "提示") != MessageBoxResult.Yes)
            {
                return;
            }
            TRequestServiceLoader loader = obj as TRequestServiceLoader;
            if (loader != null)
            {
                // Clearing ParamConfig makes the next params-config command regenerate the
                // mappings from the SQL parameters.
                loader.ParamConfig = null;
            }
        }

        /// <summary>
        /// 增加源数据处理器。
        /// </summary>
        /// <param name="obj"></param>
        private void OnAddWorkerCommand(object obj)
        {

            // Needs both a selected work and a worker type key from WorkerTypeList.
            if (string.IsNullOrEmpty(this.WorkerType) || this.Work == null)
            {
                return;
            }

            // Creates the worker the same way as loaders: key to Type through TConverterTypeList,
            // then a parameterless constructor. Type keeps the key for later view binding and for
            // the type checks in OnSelectedWorker.
            ITDataWorker newWorker = (ITDataWorker)Activator.CreateInstance(TConverterTypeList.Get(this.WorkerType));
            newWorker.Type = this.WorkerType;
            // Numbered from the work's worker count, so the third worker added to an empty list is
            // 处理3 / worker3.
            newWorker.Name = "处理" + (this.Work.Workers.Count + 1);
            newWorker.Code = "worker" + (this.Work.Workers.Count + 1);

            this.Work.Workers.Add(newWorker);
            this.Work.Workers = new List<ITDataWorker>(this.Work.Workers);
            // Setting Worker runs OnSelectedWorker, which subscribes to the worker's changes and
            // pre-fills its field lists.
            this.Worker = newWorker;
        }

        /// <summary>
        /// 删除源数据处理器。
        /// </summary>
        /// <param name="obj"></param>
        private void OnDeleteWorkerCommand(object obj)
        {
            if (this.Worker == null)
            {
                return;
            }
            if (WdWinUtils.AskYesNo("确定要删除此源数据处理器？", "提示") != MessageBoxResult.Yes)
            {
                return;
            }
            // Removes the selected worker from the selected work and republishes the list for
            // binding.
            this.Work.Workers.Remove(this.Worker);
            this.Work.Workers = new List<ITDataWorker>(this.Work.Workers);
        }

        /// <summary>
        /// 增加源数据传输器。
        /// </summary>
        /// <param name="obj"></param>
        private void OnAddPusherCommand(object obj)
        {

            // Needs both a selected work and a pusher type key from PusherTypeList.
            if (string.IsNullOrEmpty(this.PusherType) || this.Work == null)
            {
                return;
            }

            // Created from the registered type like loaders and workers, and numbered from the
            // work's current pusher count.
            ITDataPusher newPusher = (ITDataPusher)Activator.CreateInstance(TConverterTypeList.Get(this.PusherType));
            newPusher.Type = this.PusherType;
            newPusher.Name = "处理" + (this.Work.Pushers.Count + 1);
            newPusher.Code = "worker" + (this.Work.Pushers.Count + 1);

            // An object-editor pusher is given the current interface's InterfaceMgrFile when it is
            // created, so an interface must be selected.
            TObjectEditorPusher objPusher = newPusher as TObjectEditorPusher;
            if (objPusher != null)
            {
                objPusher.InterfaceFile = this.Interface.InterfaceMgrFile;
            }

            this.Work.Pushers.Add(newPusher);
            this.Work.Pushers = new List<ITDataPusher>(this.Work.Pushers);
            this.Work.Pushers = this.Work.Pushers;
            // Setting Pusher runs OnSelectedPusher to bind the new pusher's property panel.
            this.Pusher = newPusher;
        }

        /// <summary>
        /// 删除源数据传输器。
        /// </summary>
        /// <param name="obj"></param>
        private void OnDeletePusherCommand(object obj)
        {
            if (this.Pusher == null)
            {
                return;
            }
            if (WdWinUtils.AskYesNo("确定要删除此源数据传输器？", "提示") != MessageBoxResult.Yes)
            {
                return;
            }
            // Removes the selected pusher from the selected work and republishes the list.
            this.Work.Pushers.Remove(this.Pusher);
            this.Work.Pushers = new List<ITDataPusher>(this.Work.Pushers);
        }

        /// <summary>
        /// 导出成中间件管理配置文件。
        /// </summary>
        /// <param name="obj"></param>
        private void OnExportProjectCommand(object obj)
        {
            // The parameter "publish" switches to PublishProject. Any other value runs a save-as
            // dialog and then saves.
            if ("publish".Equals(obj))
            {
                this.PublishProject();
                return;
            }

            // A WinForms save dialog. The filter only lists files named data-work-config-mgr.json,
            // and the suggested name is the current ProjectFile or that default name.
            System.Windows.Forms.SaveFileDialog s = new System.Windows.Forms.SaveFileDialog();
            s.Title = "导出中间件管理配置文件";
            s.RestoreDirectory = true;
            s.Filter = "JSON文件|data-work-config-mgr.json";
            s.FileName = this.ProjectFile ?? "data-work-config-mgr.json";
            System.Windows.Forms.DialogResult result = s.ShowDialog();
            string file = "";
            // Cancelling leaves file empty, so nothing changes and nothing is written.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                file = s.FileName;
            }
            if (string.IsNullOrEmpty(file))
            {
                return;
            }
            // ProjectFile must be updated first, because OnSaveCommand writes to ProjectFile and
            // ignores its argument.
            this.ProjectFile = file;

            // 保存数据
            this.OnSaveCommand(null);
        }

        /// <summary>
        /// Resolves configFile through ProjectUtil.GetFilePath. When it resolves, the file is
        /// copied into publishRoot, overwriting any file with the same name, and only the bare file
        /// name is returned, so the published JSON refers to its neighbour by name. An empty or
        /// unresolvable path is returned unchanged.
        /// </summary>
        private string BuildPublishFile(string publishRoot, string configFile)
        {
            if (!string.IsNullOrEmpty(configFile))
            {
                string mappingFilePath = global::BribeFen.Utils.ProjectUtil.GetFilePath(configFile);
                if (!string.IsNullOrEmpty(mappingFilePath))
                {
                    FileInfo mappingFile = new FileInfo(mappingFilePath);
                    File.Copy(mappingFilePath, publishRoot + "\\" + mappingFile.Name, true);
                    return mappingFile.Name;
                }
            }
            return configFile;
        }

        /// <summary>
        /// Publishing writes the project JSON into a chosen folder next to copies of the files it
        /// references. Cancelling the folder picker does nothing, and ProjectFile must already be
        /// set because its file name is reused for the output.
        /// </summary>
        private void PublishProject()
        {
            string folder = FileUtils.OpenFolder("");
            if (string.IsNullOrEmpty(folder))
            {
                return;
            }

            FileInfo interfaceMgrFile = new FileInfo(this.ProjectFile);
            string file = folder + "\\" + interfaceMgrFile.Name;

            // The first save writes the current projects unchanged. The path rewriting below is
            // then done on the objects read back from that file, not on this.Projects.
            var fileContent = JsonConvert.SerializeObject(this.Projects);
            FileUtils.Save(file, fileContent);

            List<TDataWorkProject> publish = TDataWorkProject.FromFile(file);
            foreach (TDataWorkProject pjt in publish)
            {
                foreach (TDataWorkInterface itf in pjt.Interfaces)
                {
                    // A ConfigMgrFile ending in ".json" is left as it is, and a null one is
                    // skipped because the null-conditional comparison yields null rather than
                    // false. So "x.xml" is copied while "x.json" is not.
                    if (itf.ConfigMgrFile?.EndsWith(".json") == false)
                    {
                        itf.ConfigMgrFile = BuildPublishFile(folder, itf.ConfigMgrFile);
                    }
                    // InterfaceMgrFile always goes through BuildPublishFile, which copies it when
                    // it resolves and otherwise leaves the value as it was.
                    itf.InterfaceMgrFile = BuildPublishFile(folder, itf.InterfaceMgrFile);
                }
            }
            // Overwrites the file written above with the rewritten paths.
            fileContent = JsonConvert.SerializeObject(publish);
            FileUtils.Save(file, fileContent);

            this.ShowErrorMsg("发布成功", IconType.Info);
        }

        /// <summary>
        /// 导入中间件管理配置文件。
        /// </summary>
        /// <param name="obj"></param>
        private void OnImportProjectCommand(object obj)
        {
            // Import replaces Projects with everything read from the chosen JSON file. Cancelling
            // leaves both the projects and ProjectFile unchanged.
            System.Windows.Forms.OpenFileDialog s = new System.Windows.Forms.OpenFileDialog();
            s.Title = "导出中间件管理配置文件";
            s.RestoreDirectory = true;
            s.Filter = "JSON文件|*.json";
            s.FileName = this.ProjectFile;
            System.Windows.Forms.DialogResult result = s.ShowDialog();
            string file = "";
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                file = s.FileName;
            }
            if (string.IsNullOrEmpty(file))
            {
                return;
            }
            // Selections such as Project and Interface are not cleared here and may still refer to
            // objects from the previous list.
            this.Projects = TDataWorkProject.FromFile(file);
            this.ProjectFile = file;
        }

        /// <summary>
        /// 选择文件进行操作。
        /// </summary>
        /// <param name="obj"></param>
        private void OnOpenFileCommand(object obj)
        {
            // obj selects the mode. "sqlMgrFile" and "configMgrFile" pick a file for the current
            // interface and reload it. "workFile" opens the folder holding ProjectFile. Any other
            // value, or "workFile" without a ProjectFile, shows a JSON dialog whose result is not
            // stored.
            string title = "选择文件";
            string filter = "Json文件|*.json";
            string fileName = "";
            if ("sqlMgrFile".Equals(obj))
            {
                if (this.Interface == null)
                {
                    return;
                }
                filter = "Xml文件|sql-mgr-file.xml";
                fileName = this.Interface.SqlMgrFile;
            }
            else if ("configMgrFile".Equals(obj))
            {
                if (this.Interface == null)
                {
                    return;
                }
                filter = "Json文件|data-work-config-mgr.json";
                fileName = this.Interface.ConfigMgrFile;
            }
            else if ("workFile".Equals(obj) && !string.IsNullOrEmpty(this.ProjectFile))
            {
                // Process.Start on a directory path opens that folder in the system shell, so no
                // dialog is shown.
                System.Diagnostics.Process.Start(new FileInfo(this.ProjectFile).Directory.FullName);
                return;
            }
            System.Windows.Forms.OpenFileDialog s = new System.Windows.Forms.OpenFileDialog();
            s.Title = title;
            s.RestoreDirectory = true;
            s.Filter = filter;
            s.FileName = fileName;
            System.Windows.Forms.DialogResult result = s.ShowDialog();
            string file = "";
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                file = s.FileName;
            }
            if (string.IsNullOrEmpty(file))
            {
                return;
            }

            // Stores the chosen path on the interface and reloads right away, so SqlProjects
            // reflects the new file without selecting the interface again.
            if ("sqlMgrFile".Equals(obj))
            {
                this.Interface.SqlMgrFile = file;

                // 加载相应的配置文件
                this.LoadSqlMgr(file);
            }
            else if ("configMgrFile".Equals(obj))
            {
                // The chosen path is stored on the interface, but LoadConfigMgr replaces
                // ConfigWorkDriverManager and all the type lists for the whole editor, not just
                // this interface.
                this.Interface.ConfigMgrFile = file;

                // 加载相应的配置文件
                this.LoadConfigMgr(file);
            }
        }

        /// <summary>
        /// 保存。
        /// </summary>
        /// <param name="obj"></param>
        private void OnSaveCommand(object obj)
        {
            // Saving needs a known path and returns silently otherwise, which is why export sets
            // ProjectFile before calling here.
            if (string.IsNullOrEmpty(this.ProjectFile))
            {
                return;
            }
            string file = this.ProjectFile;
            // The whole Projects list is written as JSON with the default serializer settings,
            // replacing the file's content.
            FileUtils.Save(file, JsonConvert.SerializeObject(this.Projects));
            this.ProjectFile = file;
            this.ShowErrorMsg("保存成功。保存的文件名为：" + file, IconType.Info);
        }


        /// <summary>
        ///  增加交互信息命令。
        /// </summary>
        /// <param name="obj"></param>
        private void OnAddInterfaceCommand(object obj)
        {
            // obj is either an interface being pasted, which is renamed with "-复制", or a type key
            // string used to create a new interface. A null or empty key does nothing.
            if (this.Project == null)
            {
                return;
            }
            TDataWorkInterface newInterface;
            if (obj is TDataWorkInterface && obj != null)
            {
                newInterface = obj as TDataWorkInterface;
                newInterface.Name += "-复制";
                newInterface.Code += "-复制";
            }
            else
            {
                if (string.IsNullOrEmpty(obj?.ToString()))
                {
                    return;
                }
                // The key is resolved through TConverterTypeList the same way as loaders, and the
                // new interface is numbered from the project's interface count, e.g. inter4 when
                // three exist.
                newInterface = (TDataWorkInterface)Activator.CreateInstance(TConverterTypeList.Get(obj.ToString()));
                newInterface.Name = "交互模型" + (this.Project.Interfaces.Count + 1);
                newInterface.Code = "inter" + (this.Project.Interfaces.Count + 1);
            }

            this.Project.Interfaces.Add(newInterface);
            this.Project.Interfaces = new List<TDataWorkInterface>(this.Project.Interfaces);
            // Setting Interface runs OnSelectedInterface, which may reload SQL projects and binds
            // the interface panel.
            this.Interface = newInterface;
        }

        /// <summary>
        /// 删除交互信息命令。
        /// </summary>
        /// <param name="obj"></param>
        private void OnDeleteInterfaceCommand(object obj)
        {
            if (this.Interface == null)
            {
                return;
            }
            if (WdWinUtils.AskYesNo("确定要删除此交互模型？", "提示") != MessageBoxResult.Yes)
            {
                return;
            }
            // Removes the selected interface from the selected project and republishes the list
            // for binding.
            this.Project.Interfaces.Remove(this.Interface);
            this.Project.Interfaces = new List<TDataWorkInterface>(this.Project.Interfaces);
        }

        /// <summary>
        /// 调整列表选中值的位置。
        /// </summary>
        /// <param name="obj"></param>
        private void OnMoveCommand(object obj)
        {
            // Up and Down move the selected worker, FUp and FDown move the selected loader, and
            // PUp and PDown move the selected pusher. -1 moves toward the start and +1 toward the
            // end, and other values are ignored.
            if ("Up".Equals(obj) || "Down".Equals(obj))
            {
                if (this.Worker == null)
                {
                    return;
                }
                // ListUtil.Move works on the list in place. The following reassignment then hands
                // the setter a new instance so the view reorders.
                ListUtil.Move(this.Work.Workers, this.Worker, "Up".Equals(obj) ? -1 : 1);
                this.Work.Workers = new List<ITDataWorker>(this.Work.Workers);
            }
            else if ("FUp".Equals(obj) || "FDown".Equals(obj))
            {
                if (this.Loader == null)
                {
                    return;
                }
                ListUtil.Move(this.Work.Loaders, this.Loader, "FUp".Equals(obj) ? -1 : 1);
                this.Work.Loaders = new List<ITDataLoader>(this.Work.Loaders);
            }
            else if ("PUp".Equals(obj) || "PDown".Equals(obj))
            {
                if (this.Pusher == null)
                {
                    return;
                }
                ListUtil.Move(this.Work.Pushers, this.Pusher, "PUp".Equals(obj) ? -1 : 1);
                this.Work.Pushers = new List<ITDataPusher>(this.Work.Pushers);
            }
        }

        /// <summary>
        /// 增加动作项目。
        /// </summary>
        /// <param name="obj"></param>
        private void OnAddCommandCommand(object obj)
        {
            // Commands only exist on TDataMgrInterface, so other interfaces ignore the add.
            if (this.Interface is TDataMgrInterface mi)
            {
                // A null command list is created first. The name is then numbered from the count,
                // so the first button is 按钮1.
                mi.Commands = mi.Commands ?? new List<TDataCommand>();
                TDataMgrCommand newCommand = new TDataMgrCommand
                {
                    Name = "按钮" + (mi.Commands?.Count + 1),
                    Type = "0"
                };
                mi.Commands.Add(newCommand);
                mi.Commands = new List<TDataCommand>(mi.Commands);
                // Setting Command runs OnCommandChanged to bind the new command's panel.
                this.Command = newCommand;
            }
        }

        /// <summary>
        /// 删除动作项目。
        /// </summary>
        /// <param name="obj"></param>
        private void OnDeleteCommandCommand(object obj)
        {
            if (this.Interface is TDataMgrInterface mi)
            {
                if (WdWinUtils.AskYesNo("确定要删除此按钮？", "提示") != MessageBoxResult.Yes)
                {
                    return;
                }
                // Removes the selected command from the interface's list and republishes it.
                mi.Commands.Remove(this.Command);
                mi.Commands = new List<TDataCommand>(mi.Commands);
            }
        }

        /// <summary>
        /// 追加。
        /// </summary>
        /// <param name="obj"></param>
        private void OnPasteCommand(object obj)
        {
            // Each branch reads its own clipboard key through TDataClipboardUtil. Clipboard text
            // that does not parse as a JSON object throws here, before any branch runs, and the
            // catch below only logs it, so nothing is pasted.
            try
            {
                var json = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(Clipboard.GetText());
                if ("Project".Equals(obj))
                {
                    // A pasted project goes through OnAddProjectCommand, so it is renamed from the
                    // project count like a new one.
                    TDataWorkProject copyData = TDataClipboardUtil.GetCopyData<TDataWorkProject>(TDataClipboardUtil.Key.TDataWorkProject);
                    if (copyData == null)
                    {
                        return;
                    }
                    this.OnAddProjectCommand(copyData);
                }
                else if ("Interface".Equals(obj))
                {
                    // 这几个地方不能用GetCopyData及GetData方法，防止类型被转换，导致后续类型判断出错。
                    TDataWorkInterface copyData = TDataClipboardUtil.GetObjectData(TDataClipboardUtil.Key.TDataWorkInterface) as TDataWorkInterface;
                    if (copyData == null)
                    {
                        return;
                    }
                    // Reuses the add command, which appends "-复制" to the pasted interface's Name
                    // and Code and selects it.
                    this.OnAddInterfaceCommand(copyData);
                }
                else if ("Work".Equals(obj))
                {
                    TDataWorker copyData = TDataClipboardUtil.GetCopyData<TDataWorker>(TDataClipboardUtil.Key.TDataWorker);
                    if (copyData == null)
                    {
                        return;
                    }
                    // Reuses the add command, so a work needs a selected project and interface,
                    // and it is renamed with "-复制".
                    this.OnAddWorkCommand(copyData);
                }
                else if ("DataFields".Equals(obj))
                {
                    if (!json.ContainsKey("DataFields"))
                    {
                        return;
                    }
                }
                else if ("Loader".Equals(obj))
                {
                    if (this.Work == null)
                    {
                        return;
                    }
                    // A pasted loader is appended with its original name and code and is not
                    // selected, unlike pasted works and interfaces.
                    ITDataLoader copyData = TDataClipboardUtil.GetCopyData<ITDataLoader>(TDataClipboardUtil.Key.ITDataLoader);
                    if (copyData != null)
                    {
                        this.Work.Loaders.Add(copyData);
                        // 以下重新赋值，以便列表控件重新绑定值
                        this.Work.Loaders = new List<ITDataLoader>(this.Work.Loaders);
                    }
                }
                else if ("Worker".Equals(obj))
                {
                    if (this.Work == null)
                    {
                        return;
                    }
                    // A pasted worker is appended unchanged to the selected work and is not
                    // selected.
                    ITDataWorker copyData = TDataClipboardUtil.GetCopyData<ITDataWorker>(TDataClipboardUtil.Key.ITDataWorker);
                    if (copyData != null)
                    {
                        this.Work.Workers.Add(copyData);
                        // 以下重新赋值，以便列表控件重新绑定值
                        this.Work.Workers = new List<ITDataWorker>(this.Work.Workers);
                    }
                }
                else if ("Commands".Equals(obj))
                {
                    if (this.Interface is TDataMgrInterface mi)
                    {
                        // An empty clipboard or an empty list shows a warning instead of changing
                        // anything.
                        List<TDataMgrCommand> copyData = TDataClipboardUtil.GetCopyData<List<TDataMgrCommand>>(TDataClipboardUtil.Key.TDataCommands);
                        if (copyData == null || copyData.Count < 1)
                        {
                            this.ShowErrorMsg("剪贴板中没有数据", IconType.Warning);
                            return;
                        }
                        // Overwriting is only offered when more than one command was copied. With
                        // three copied and the answer No, all three are appended. A single command
                        // is always appended without asking.
                        if (copyData.Count > 1 && WdWinUtils.AskYesNo("执行覆盖操作", "提示") == MessageBoxResult.Yes)
                        {
                            // The copied TDataMgrCommand items are upcast so the list matches the
                            // TDataCommand type of Commands.
                            mi.Commands = new List<TDataCommand>(copyData.Select(c => (TDataCommand)c));
                        }
                        else
                        {
                            mi.Commands.AddRange(copyData);
                        }
                        // Republishes the list so views rebind in both the overwrite and the
                        // append case.
                        mi.Commands = new List<TDataCommand>(mi.Commands);
                    }
                }
                else if ("Pusher".Equals(obj))
                {
                    if (this.Work == null)
                    {
                        return;
                    }
                    // A pasted pusher is appended unchanged to the selected work and is not
                    // selected.
                    ITDataPusher copyData = TDataClipboardUtil.GetCopyData<ITDataPusher>(TDataClipboardUtil.Key.ITDataPusher);
                    if (copyData != null)
                    {
                        this.Work.Pushers.Add(copyData);
                        // 以下重新赋值，以便列表控件重新绑定值
                        this.Work.Pushers = new List<ITDataPusher>(this.Work.Pushers);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure in the branches above is only written to the console, so the user
                // gets no message.
                Console.WriteLine(e.Message);
            }

        }

        /// <summary>
        /// 复制管理对象。
        /// </summary>
        /// <param name="obj"></param>
        private void OnCopyCommand(object obj)
        {
            // Each branch stores the current selection under its own clipboard key. Nothing is
            // copied when the relevant selection is missing.
            try
            {
                if ("Project".Equals(obj))
                {
                    if (this.Project == null)
                    {
                        return;
                    }
                    TDataClipboardUtil.CopyData(TDataClipboardUtil.Key.TDataWorkProject, this.Project);
                }
                else if ("Interface".Equals(obj))
                {
                    if (this.Interface == null)
                    {
                        return;
                    }
                    TDataClipboardUtil.CopyData(TDataClipboardUtil.Key.TDataWorkInterface, this.Interface);
                }
                else if ("Work".Equals(obj))
                {
                    if (this.Work == null)
                    {
                        return;
                    }
                    TDataClipboardUtil.CopyData(TDataClipboardUtil.Key.TDataWorker, this.Work);
                }
                else if ("DataFields".Equals(obj))
                {
                    if (this.Loader == null)
                    {
                        return;
                    }
                    // Copies only the selected loader's DataFields list rather than the loader
                    // itself.
                    TDataClipboardUtil.CopyData(TDataClipboardUtil.Key.DataFields, this.Loader.DataFields);
                }
                else if ("Loader".Equals(obj))
                {
                    if (this.Loader == null)
                    {
                        return;
                    }
                    TDataClipboardUtil.CopyData(TDataClipboardUtil.Key.ITDataLoader, this.Loader);
                }
                else if ("Worker".Equals(obj))
                {
                    if (this.Worker == null)
                    {
                        return;
                    }
                    TDataClipboardUtil.CopyData(TDataClipboardUtil.Key.ITDataWorker, this.Worker);
                }
                else if ("Commands".Equals(obj))
                {
                    if (this.Interface is TDataMgrInterface mi)
                    {
                        // A command list with no entries is not copied, so the clipboard keeps its
                        // previous commands.
                        if (mi.Commands.Count < 1)
                        {
                            return;
                        }
                        TDataClipboardUtil.CopyData(TDataClipboardUtil.Key.TDataCommands, mi.Commands);
                    }
                }
                else if ("Pusher".Equals(obj))
                {
                    if (this.Pusher == null)
                    {
                        return;
                    }
                    TDataClipboardUtil.CopyData(TDataClipboardUtil.Key.ITDataPusher, this.Pusher);
                }
            }
            catch (Exception e)
            {
                // As with paste, failures only reach the console.
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// 动作项目改变响应。
        /// </summary>
        /// <param name="value"></param>
        private void OnCommandChanged(TDataCommand value)
        {
            // The panel is cleared first, so a null selection leaves it empty instead of showing
            // the previous command.
            this.MgrFgm.ccCommandProp.Content = null;
            if (value == null)
            {
                return;
            }
            // The command's Type string is the node id that picks the view and matches the driver
            // node.
            string nodeId = value.Type;
            WorkDriver work = this.ConfigWorkDriverManager.GetWork("Work");
            // Refreshes the shared driver's dictionaries from the current selections before the
            // view is bound.
            this.InitWorkDriver(work);
            // Binds the view for nodeId into the command panel. The callbacks bind the command
            // object to a node and match only nodes whose Id equals nodeId.
            work.BindingView(nodeId, this.MgrFgm.ccCommandProp)
                .InitDataDriver((node) =>
                {
                    node.BindingData(value);
                }, (node) =>
                {
                    return nodeId.Equals(node.Id);
                });
        }

        #endregion

        #region 监听变化

        /// <summary>
        /// 交互信息改变响应。
        /// </summary>
        /// <param name="value"></param>
        private void OnSelectedInterface(TDataWorkInterface value)
        {
            // Clears the interface panel, so a null selection leaves it empty.
            this.MgrFgm.ccInterfaceProp.Content = null;
            if (value == null)
            {
                return;
            }

            // 加载动作配置项
            if (!string.IsNullOrEmpty(value.SqlMgrFile))
            {
                // Loaded before InitWorkDriver so "sqlTordaVioict" lists this interface's SQL
                // projects.
                this.LoadSqlMgr(value.SqlMgrFile);
            }

            // From here on the binding follows the same pattern as commands, using the interface's
            // Type as the node id. An interface with no SqlMgrFile keeps the SQL projects loaded
            // for the previously selected one.
            string nodeId = value.Type;
            WorkDriver work = this.ConfigWorkDriverManager.GetWork("Work");
            this.InitWorkDriver(work);
            work.BindingView(nodeId, this.MgrFgm.ccInterfaceProp)
                .InitDataDriver((node) =>
                {
                    node.BindingData(value);
                }, (node) =>
                {
                    return nodeId.Equals(node.Id);
                });
        }

        /// <summary>
        /// 数据源加载器改变响应。
        /// </summary>
        /// <param name="value"></param>
        private void OnSelectedLoader(ITDataLoader value)
        {
            // Clears the loader panel, so a null selection leaves it empty.
            this.MgrFgm.ccLoaderProp.Content = null;
            if (value == null)
            {
                return;
            }
            string nodeId = value.Type;
            WorkDriver work = this.ConfigWorkDriverManager.GetWork("Work");
            // Passes the loader's Code as the stop-loader code, which only affects the data-id
            // dictionary that InitWorkDriver builds.
            this.InitWorkDriver(work, value.Code);
            work.BindingView(nodeId, this.MgrFgm.ccLoaderProp)
                .InitDataDriver((node) =>
                {
                    node.BindingData(value);
                }, (node) =>
                {
                    return nodeId.Equals(node.Id);
                });
        }

        /// <summary>
        /// 数据处理者改变响应。
        /// </summary>
        /// <param name="value"></param>
        private void OnSelectedWorker(ITDataWorker value)
        {
            // The edit context is cleared first, so RefreshWorkerContextDict does nothing until
            // the new view binds and captures a fresh context.
            this.WorkerEditDataContext = null;
            this.MgrFgm.ccWorkerProp.Content = null;
            if (value == null)
            {
                return;
            }
            // Removing the handler before adding it keeps a worker that is selected again from
            // being subscribed twice. Removing a handler that was never added is a no-op.
            value.PropertyChanged -= this.OnWorkerPropertyChanged;
            // 监听选中后的属性的变化
            value.PropertyChanged += this.OnWorkerPropertyChanged;
            string nodeId = value.Type;
            WorkDriver work = this.ConfigWorkDriverManager.GetWork("Work");
            // Passes the worker's Code as the stop-worker code for the data-id dictionary. The
            // Worker property is already stored at this point, so BuildDataFieldsOfDataId sees the
            // new worker.
            this.InitWorkDriver(work, "", value.Code);
            work.BindingView(nodeId, this.MgrFgm.ccWorkerProp)
                .InitDataDriver((node) =>
                {
                    node.BindingData(value);
                    // The node's data context is captured inside the binding callback. It is the
                    // dictionary that later property-change refreshes write into.
                    this.WorkerEditDataContext = work.GetNodeDataContext(nodeId);
                }, (node) =>
                {
                    return nodeId.Equals(node.Id);
                });

            // 选择数据源的时候，列出相应的DataField相关的配置列表
            if ("SysparamFiller".Equals(value.Type))
            {
                this.OnWorkerPropertyChanged(value, new System.ComponentModel.PropertyChangedEventArgs("Result"));
                return;
            }
            // A DB object filler needs both its result fields and its fill-mapping fields.
            if ("DbObjectFiller".Equals(value.Type))
            {
                this.OnWorkerPropertyChanged(value, new System.ComponentModel.PropertyChangedEventArgs("Result"));
                this.OnWorkerPropertyChanged(value, new System.ComponentModel.PropertyChangedEventArgs("FillMappingFields"));
                return;
            }
            // Group select-to-list only fills its selectable fields and has no result list.
            if ("GroupSelecttolist".Equals(value.Type))
            {
                this.OnWorkerPropertyChanged(value, new System.ComponentModel.PropertyChangedEventArgs("SelectMappingFields"));
                return;
            }
            if ("GroupSelectfiller".Equals(value.Type))
            {
                this.OnWorkerPropertyChanged(value, new System.ComponentModel.PropertyChangedEventArgs("Result"));
                this.OnWorkerPropertyChanged(value, new System.ComponentModel.PropertyChangedEventArgs("SelectMappingFields"));
                return;
            }
            if ("AddressSelectfiller".Equals(value.Type))
            {
                this.OnWorkerPropertyChanged(value, new System.ComponentModel.PropertyChangedEventArgs("Result"));
                this.OnWorkerPropertyChanged(value, new System.ComponentModel.PropertyChangedEventArgs("AddressFields"));
                return;
            }
            // These select fillers need their result fields plus the target fields used for their
            // options.
            if ("AnchorSelectFiller".Equals(value.Type)
                || "CheckboxSelectFiller".Equals(value.Type)
                || "TimebarSelectFiller".Equals(value.Type)
                || "RadioSelectFiller".Equals(value.Type)
                || "TreeSelectFiller".Equals(value.Type)
                )
            {
                this.OnWorkerPropertyChanged(value, new System.ComponentModel.PropertyChangedEventArgs("Result"));
                this.OnWorkerPropertyChanged(value, new System.ComponentModel.PropertyChangedEventArgs("TargetFields"));
                return;
            }

            if ("Datatypeconv".Equals(value.Type))
            {
                this.OnWorkerPropertyChanged(value, new System.ComponentModel.PropertyChangedEventArgs("Result"));
                return;
            }
            if ("Stringconv".Equals(value.Type))
            {
                this.OnWorkerPropertyChanged(value, new System.ComponentModel.PropertyChangedEventArgs("Result"));
                return;
            }
            if ("DataSet".Equals(value.Type))
            {
                this.OnWorkerPropertyChanged(value, new System.ComponentModel.PropertyChangedEventArgs("Result"));
                return;
            }
        }

        /// <summary>
        /// 数据处理者的属性值改变响应。
        /// </summary>
        /// <param name="value"></param>
        private void OnWorkerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Handles changes on the selected worker. Each property name rebuilds the field list
            // it depends on from the selected work's data ids.
            ITDataWorker value = sender as ITDataWorker;

            // 组装相关的DataField相关的配置数据
            if ("Result".Equals(e.PropertyName))
            {
                // For "Result", the DataId is read from whichever of the listed worker classes the
                // sender is, checked in order, and the first match wins. Any other class leaves
                // resultId empty.
                string resultId = "";
                TSystemParamFillWorker sfWorker = sender as TSystemParamFillWorker;
                if (sfWorker != null)
                {
                    resultId = sfWorker.DataId;
                }
                else
                {
                    TDbObjectFillWorker dofWorker = sender as TDbObjectFillWorker;
                    if (dofWorker != null)
                    {
                        resultId = dofWorker.DataId;
                    }
                    else
                    {
                        TStringToAddressWorker stringToAddressWorker = sender as TStringToAddressWorker;
                        if (stringToAddressWorker != null)
                        {
                            resultId = stringToAddressWorker.DataId;
                        }
                        else
                        {
                            TGroupSelectFillWorker gsfWorker = sender as TGroupSelectFillWorker;
                            if (gsfWorker != null)
                            {
                                resultId = gsfWorker.DataId;
                            }
                            else
                            {
                                TJsonToObjectWorker json2objWorker = sender as TJsonToObjectWorker;
                                if (json2objWorker != null)
                                {
                                    resultId = json2objWorker.DataId;
                                }
                                else
                                {
                                    TObjectToJsonWorker obj2jsonWorker = sender as TObjectToJsonWorker;
                                    if (obj2jsonWorker != null)
                                    {
                                        resultId = obj2jsonWorker.DataId;
                                    }
                                    else
                                    {
                                        TObjectEditorWorker objEditerWorker = sender as TObjectEditorWorker;
                                        if (objEditerWorker != null)
                                        {
                                            resultId = objEditerWorker.DataId;
                                        }
                                        else
                                        {
                                            TJsonToListWorker json2LstWorker = sender as TJsonToListWorker;
                                            if (json2LstWorker != null)
                                            {
                                                resultId = json2LstWorker.DataId;
                                            }
                                            else
                                            {
                                                TBase64Worker b64Worker = sender as TBase64Worker;
                                                if (b64Worker != null)
                                                {
                                                    resultId = b64Worker.DataId;
                                                }
                                                else
                                                {
                                                    TDataConvertWorker dtpConWorker = sender as TDataConvertWorker;
                                                    if (dtpConWorker != null)
                                                    {
                                                        resultId = dtpConWorker.DataId;
                                                    }
                                                    else
                                                    {
                                                        TStringWorker stringWorker = sender as TStringWorker;
                                                        if (stringWorker != null)
                                                        {
                                                            resultId = stringWorker.DataId;
                                                        }
                                                        else
                                                        {
                                                            TDataSetWorker dsWorker = sender as TDataSetWorker;
                                                            if (dsWorker != null)
                                                            {
                                                                resultId = dsWorker.DataId;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (!string.IsNullOrEmpty(resultId))
                {
                    // Fields are taken as seen up to this worker, with its Code as the stop-worker
                    // code. An unknown id gives an empty list rather than null.
                    List<TDataField> dataFields = GetWorkDataFields(resultId, "", value?.Code, "");
                    this.WorkerDataFieldMappingFields = dataFields;
                    // The field list is also pushed into the view context as a code-to-name map.
                    // ToDictionary throws on duplicate field codes.
                    this.RefreshWorkerContextDict("fills", dataFields != null ? dataFields.ToDictionary(df => df.Code, df => df.Name) : null);
                }
                else
                {
                    // Without a result id the mapping field list is cleared, so the view shows
                    // none.
                    this.WorkerDataFieldMappingFields = null;
                }
                return;
            }
            if ("FillMappingFields".Equals(e.PropertyName))
            {
                // Only DB object fillers with a DbObjectDataId get fill-mapping fields. The list
                // is written onto the worker itself, not into the view context.
                TDbObjectFillWorker dofWorker = sender as TDbObjectFillWorker;
                if (dofWorker != null && !string.IsNullOrEmpty(dofWorker.DbObjectDataId))
                {
                    List<TDataField> FillMappingFields = GetWorkDataFields(dofWorker.DbObjectDataId, "", dofWorker.Code, "");
                    dofWorker.FillMappingFields = FillMappingFields;
                }
            }
            else if ("SelectMappingFields".Equals(e.PropertyName))
            {
                // Group select-to-list only writes SelectMappingFields on the worker. Group
                // select-fill also pushes them into the view's "selects" entry.
                TGroupSelectToListWorker gstlWorker = sender as TGroupSelectToListWorker;
                if (gstlWorker != null)
                {
                    if (!string.IsNullOrEmpty(gstlWorker.ListDataId))
                    {
                        List<TDataField> SelectMappingFields = GetWorkDataFields(gstlWorker.ListDataId, "", gstlWorker.Code, "");
                        gstlWorker.SelectMappingFields = SelectMappingFields;
                    }
                }
                else
                {
                    TGroupSelectFillWorker gsfWorker = sender as TGroupSelectFillWorker;
                    if (gsfWorker != null && !string.IsNullOrEmpty(gsfWorker.ListDataId))
                    {
                        List<TDataField> SelectMappingFields = GetWorkDataFields(gsfWorker.ListDataId, "", gsfWorker.Code, "");
                        gsfWorker.SelectMappingFields = SelectMappingFields;
                        this.RefreshWorkerContextDict("selects", SelectMappingFields != null ? SelectMappingFields.ToDictionary(df => df.Code, df => df.Name) : null);
                    }
                }
            }
            else if ("AddressFields".Equals(e.PropertyName))
            {
                // The address fields replace the view's "selects" entry, and an empty
                // AddressDataId leaves it unchanged.
                TStringToAddressWorker stringToAddressWorker = sender as TStringToAddressWorker;
                if (!string.IsNullOrEmpty(stringToAddressWorker?.AddressDataId))
                {
                    List<TDataField> AddressMappingFields = GetWorkDataFields(stringToAddressWorker.AddressDataId, "", stringToAddressWorker.Code, "");
                    this.RefreshWorkerContextDict("selects", AddressMappingFields != null ? AddressMappingFields.ToDictionary(df => df.Code, df => df.Name) : null);
                }
            }
            else if ("TargetFields".Equals(e.PropertyName))
            {
                // For target fields, TargetDataId is read from the first matching worker class.
                // Its fields then replace "selects", and an empty id leaves it unchanged.
                string resultId = "";
                TJsonToObjectWorker json2ObjWorker = sender as TJsonToObjectWorker;
                if (json2ObjWorker != null)
                {
                    resultId = json2ObjWorker.TargetDataId;
                }
                else
                {
                    TObjectToJsonWorker obj2jnoWorker = sender as TObjectToJsonWorker;
                    if (obj2jnoWorker != null)
                    {
                        resultId = obj2jnoWorker.TargetDataId;
                    }
                    else
                    {
                        TObjectEditorWorker objEditerWorker = sender as TObjectEditorWorker;
                        if (objEditerWorker != null)
                        {
                            resultId = objEditerWorker.TargetDataId;
                        }
                        else
                        {
                            TJsonToListWorker json2LstWorker = sender as TJsonToListWorker;
                            if (json2LstWorker != null)
                            {
                                resultId = json2LstWorker.TargetDataId;
                            }
                            else
                            {
                                TBase64Worker b64Worker = sender as TBase64Worker;
                                if (b64Worker != null)
                                {
                                    resultId = b64Worker.TargetDataId;
                                }
                            }
                        }
                    }
                }
                if (!string.IsNullOrEmpty(resultId))
                {
                    List<TDataField> targetFields = GetWorkDataFields(resultId, "", value?.Code, "");
                    this.RefreshWorkerContextDict("selects", targetFields != null ? targetFields.ToDictionary(df => df.Code, df => df.Name) : null);
                }
            }
        }
        /// <summary>
        /// Does nothing until a worker view has been bound. Otherwise it writes the value under
        /// dictId inside the context's "workerContext" dictionary, replacing any earlier value.
        /// </summary>
        private void RefreshWorkerContextDict(string dictId, object value)
        {
            if (this.WorkerEditDataContext == null)
            {
                return;
            }
            (this.WorkerEditDataContext["workerContext"] as IDictionary<String, System.Object>)[dictId] = value;
        }

        /// <summary>
        /// Looks a data id up in the selected work's field lists up to the given stop codes. With
        /// no selected work or an unknown id it returns a new empty list: asking for "x" when only
        /// "a" and "b" exist gives an empty list.
        /// </summary>
        private List<TDataField> GetWorkDataFields(string dataId, string stopLoaderCode, string stopWorkerCode, string stopPusherCode)
        {
            Dictionary<string, List<TDataField>> dataFielsDist = this.Work?.GetDataFieldsList(Interface, stopLoaderCode, stopWorkerCode, stopPusherCode);
            if (!(dataFielsDist?.ContainsKey(dataId) == true))
            {
                return new List<TDataField>();
            }
            return dataFielsDist[dataId];
        }

        private void OnSelectedPusher(ITDataPusher value)
        {
            // Pusher selection mirrors worker selection: the context and panel are cleared first,
            // the handler is resubscribed once, and the view is bound with the pusher's Code as
            // the stop-pusher code.
            this.PusherEditDataContext = null;
            this.MgrFgm.ccPusherProp.Content = null;
            if (value == null)
            {
                return;
            }
            string nodeId = value.Type;
            value.PropertyChanged -= this.OnPusherPropertyChanged;
            // 监听选中后的属性的变化
            value.PropertyChanged += this.OnPusherPropertyChanged;
            WorkDriver work = this.ConfigWorkDriverManager.GetWork("Work");
            this.InitWorkDriver(work, "", "", value.Code);
            work.BindingView(nodeId, this.MgrFgm.ccPusherProp)
                .InitDataDriver((node) =>
                {
                    node.BindingData(value);
                    this.PusherEditDataContext = work.GetNodeDataContext(nodeId);
                }, (node) =>
                {
                    return nodeId.Equals(node.Id);
                });
            // Only the "datatransferswitch" type is pre-filled after binding.
            if ("datatransferswitch".Equals(value.Type))
            {
                this.OnPusherPropertyChanged(value, new System.ComponentModel.PropertyChangedEventArgs("Result"));
            }
        }

        private void OnPusherPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only TDataWorkSwitchPusher contributes a DataId. Unlike the worker path, a missing
            // id passes null rather than an empty map into "fills".
            if ("Result".Equals(e.PropertyName))
            {
                string resultId = "";
                string workCode = "";
                TDataWorkSwitchPusher dofPusher = sender as TDataWorkSwitchPusher;
                if (dofPusher != null)
                {
                    resultId = dofPusher.DataId;
                    workCode = dofPusher.Code;
                }
                if (!string.IsNullOrEmpty(resultId))
                {
                    Dictionary<string, List<TDataField>> dataFielsDist = this.Work?.GetDataFieldsList(this.Interface, "", "", workCode);
                    List<TDataField> result = dataFielsDist?.ContainsKey(resultId) == true ? dataFielsDist[resultId] : null;
                    this.RefreshPusherContextDict("fills", result != null ? result.ToDictionary(df => df.Code, df => df.Name) : null);
                }
            }
        }

        /// <summary>
        /// The pusher counterpart of RefreshWorkerContextDict. It also writes into a
        /// "workerContext" entry, but of the pusher's own context.
        /// </summary>
        private void RefreshPusherContextDict(string dictId, object value)
        {
            if (this.PusherEditDataContext == null)
            {
                return;
            }
            (this.PusherEditDataContext["workerContext"] as IDictionary<String, System.Object>)[dictId] = value;
        }
        #endregion 监听变化


        /// <summary>
        /// 数据加载器编辑属性数据上下文。
        /// </summary>
        public IDictionary<string, object> WorkerEditDataContext { get => (IDictionary<string, object>)this.GetValue("WorkerEditDataContext"); set => SetValue(value, "WorkerEditDataContext"); }

        /// <summary>
        /// 数据传输器编辑属性数据上下文。
        /// </summary>
        private TExpandoObject PusherEditDataContext { get; set; }

        /// <summary>
        /// 增加缓存字段映射信息命令。
        /// </summary>
        /// <param name="obj"></param>
        private void OnAddCachedDFMCommand(object obj)
        {
            // Only TSystemParamFillWorker has DataFieldMappings, so other workers ignore the
            // command.
            if (this.Worker == null)
            {
                return;
            }
            TSystemParamFillWorker sfWorker = this.Worker as TSystemParamFillWorker;
            if (sfWorker == null)
            {
                return;
            }
            // Appends an empty key/value, republishes the list, and selects the new entry so it
            // can be edited straight away.
            TKeyValue<string, string> newfieldMapping = new TKeyValue<string, string>();
            sfWorker.DataFieldMappings.Add(newfieldMapping);
            // 触发列表信息改変
            sfWorker.DataFieldMappings = new List<TKeyValue<string, string>>(sfWorker.DataFieldMappings);
            this.WorkerDataFieldMapping = newfieldMapping;
        }

        /// <summary>
        /// 删除缓存字段映射信息命令。
        /// </summary>
        /// <param name="obj"></param>
        private void OnDeleteCachedDFMCommand(object obj)
        {
            // Needs a selected mapping and a system-param fill worker, and removes that mapping
            // instance after confirmation.
            if (this.WorkerDataFieldMapping == null)
            {
                return;
            }

            TSystemParamFillWorker sfWorker = this.Worker as TSystemParamFillWorker;
            if (sfWorker == null)
            {
                return;
            }

            if (WdWinUtils.AskYesNo("确定要删除选中的缓存字段映射吗？", "提示") != MessageBoxResult.Yes)
            {
                return;
            }
            sfWorker.DataFieldMappings.Remove(this.WorkerDataFieldMapping);
            // 触发列表信息改変
            sfWorker.DataFieldMappings = new List<TKeyValue<string, string>>(sfWorker.DataFieldMappings);
        }

        /// <summary>
        /// 增加数据字段填充信息命令。
        /// </summary>
        /// <param name="obj"></param>
        private void OnAddCachedDFFMCommand(object obj)
        {
            if (this.Worker == null)
            {
                return;
            }
            // Only TDbObjectFillWorker has FillMappings. A new empty mapping is appended and
            // selected in the same way as the system-param case.
            TDbObjectFillWorker dofWorker = this.Worker as TDbObjectFillWorker;
            if (dofWorker == null)
            {
                return;
            }
            TDbObjectFillMapping newfieldMapping = new TDbObjectFillMapping();
            dofWorker.FillMappings.Add(newfieldMapping);
            // 触发列表信息改変
            dofWorker.FillMappings = new List<TDbObjectFillMapping>(dofWorker.FillMappings);
            this.WorkerDataFieldFillMapping = newfieldMapping;
        }

        /// <summary>
        /// 删除数据字段填充信息命令。
        /// </summary>
        /// <param name="obj"></param>
        private void OnDeleteCachedDFFMCommand(object obj)
        {
            if (this.WorkerDataFieldFillMapping == null)
            {
                return;
            }

            // Removes the selected fill mapping from the DB object filler after confirmation.
            TDbObjectFillWorker dofWorker = this.Worker as TDbObjectFillWorker;
            if (dofWorker == null)
            {
                return;
            }

            if (WdWinUtils.AskYesNo("确定要删除选中的字段映射吗？", "提示") != MessageBoxResult.Yes)
            {
                return;
            }
            dofWorker.FillMappings.Remove(this.WorkerDataFieldFillMapping);
            // 触发列表信息改変
            dofWorker.FillMappings = new List<TDbObjectFillMapping>(dofWorker.FillMappings);
        }

        /// <summary>
        ///  选择类型的主键
        /// </summary>
        public string WorkerSelectMappingKey
        {
            // Choosing a key shows that key's mapping list on the selected group-select worker.
            get => this.GetString("WorkerSelectMappingKey");
            // On a non-empty key the setter makes sure SelectMappings holds a list for it,
            // creating an empty one the first time, and exposes it as WorkerSelectMappings. An
            // empty key is only stored.
            set
            {
                this.SetValue(value, "WorkerSelectMappingKey");
                if (!string.IsNullOrEmpty(value))
                {
                    TGroupSelectToListWorker gstlWorker = this.Worker as TGroupSelectToListWorker;
                    if (gstlWorker != null)
                    {
                        if (!gstlWorker.SelectMappings.ContainsKey(value))
                        {
                            gstlWorker.SelectMappings[value] = new List<TKeyValue<string, string>>();
                        }
                        gstlWorker.WorkerSelectMappings = gstlWorker.SelectMappings[value];
                    }
                    else
                    {
                        TGroupSelectFillWorker gsfWorker = this.Worker as TGroupSelectFillWorker;
                        if (gsfWorker != null)
                        {
                            if (!gsfWorker.SelectMappings.ContainsKey(value))
                            {
                                gsfWorker.SelectMappings[value] = new List<TKeyValue<string, string>>();
                            }
                            gsfWorker.WorkerSelectMappings = gsfWorker.SelectMappings[value];
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The entry selected within the current key's mapping list, which is the target of the
        /// delete command.
        /// </summary>
        public TKeyValue<string, string> WorkerSelectMapping { get => (TKeyValue<string, string>)this.GetValue("WorkerSelectMapping"); set => SetValue(value, "WorkerSelectMapping"); }

        /// <summary>
        /// 增加数据选项映射信息命令。
        /// </summary>
        /// <param name="obj"></param>
        private void OnAddGSMCommand(object obj)
        {
            // Needs a selected key. Dictionary lookups throw on a null key, and both worker types
            // index SelectMappings by WorkerSelectMappingKey.
            if (this.Worker == null)
            {
                return;
            }
            TGroupSelectToListWorker gstlWorker = this.Worker as TGroupSelectToListWorker;
            if (gstlWorker != null)
            {
                if (!gstlWorker.SelectMappings.ContainsKey(this.WorkerSelectMappingKey))
                {
                    gstlWorker.SelectMappings[this.WorkerSelectMappingKey] = new List<TKeyValue<string, string>>();
                }
                var list = gstlWorker.SelectMappings[this.WorkerSelectMappingKey];
                TKeyValue<string, string> newfieldMapping = new TKeyValue<string, string>();
                list.Add(newfieldMapping);
                // The key's entry is replaced with a new list containing the added item, and
                // WorkerSelectMappings is pointed at that same new list so the view rebinds.
                gstlWorker.SelectMappings[this.WorkerSelectMappingKey] = new List<TKeyValue<string, string>>(list);
                gstlWorker.WorkerSelectMappings = gstlWorker.SelectMappings[this.WorkerSelectMappingKey];
                // 以下重新赋值，以便列表控件重新绑定值
                this.WorkerSelectMapping = newfieldMapping;
                return;
            }

            TGroupSelectFillWorker gsfWorker = this.Worker as TGroupSelectFillWorker;
            if (gsfWorker != null)
            {
                if (!gsfWorker.SelectMappings.ContainsKey(this.WorkerSelectMappingKey))
                {
                    gsfWorker.SelectMappings[this.WorkerSelectMappingKey] = new List<TKeyValue<string, string>>();
                }
                var list = gsfWorker.SelectMappings[this.WorkerSelectMappingKey];
                TKeyValue<string, string> newfieldMapping = new TKeyValue<string, string>();
                list.Add(newfieldMapping);
                // Same steps as the select-to-list branch, for group select-fill workers.
                gsfWorker.SelectMappings[this.WorkerSelectMappingKey] = new List<TKeyValue<string, string>>(list);

                gsfWorker.WorkerSelectMappings = gsfWorker.SelectMappings[this.WorkerSelectMappingKey];
                // 以下重新赋值，以便列表控件重新绑定值
                this.WorkerSelectMapping = newfieldMapping;
            }
        }

        /// <summary>
        /// 删除数据选项映射信息命令。
        /// </summary>
        /// <param name="obj"></param>
        private void OnDeleteGSMCommand(object obj)
        {
            // Removes the selected mapping from the current key's list. The key setter created
            // that list when the key was chosen, so the lookup finds it.
            if (this.WorkerSelectMapping == null)
            {
                return;
            }

            if (WdWinUtils.AskYesNo("确定要删除选中的字段映射吗？", "提示") != MessageBoxResult.Yes)
            {
                return;
            }

            TGroupSelectToListWorker gstlWorker = this.Worker as TGroupSelectToListWorker;
            if (gstlWorker != null)
            {
                // After removal the key's entry is again replaced with a copy, and
                // WorkerSelectMappings is pointed at it.
                gstlWorker.SelectMappings[this.WorkerSelectMappingKey].Remove(this.WorkerSelectMapping);
                gstlWorker.SelectMappings[this.WorkerSelectMappingKey] = new List<TKeyValue<string, string>>(gstlWorker.SelectMappings[this.WorkerSelectMappingKey]);
                gstlWorker.WorkerSelectMappings = gstlWorker.SelectMappings[this.WorkerSelectMappingKey];
                return;
            }

            TGroupSelectFillWorker gsfWorker = this.Worker as TGroupSelectFillWorker;
            if (gsfWorker != null)
            {
                gsfWorker.SelectMappings[this.WorkerSelectMappingKey].Remove(this.WorkerSelectMapping);
                gsfWorker.SelectMappings[this.WorkerSelectMappingKey] = new List<TKeyValue<string, string>>(gsfWorker.SelectMappings[this.WorkerSelectMappingKey]);
                gsfWorker.WorkerSelectMappings = gsfWorker.SelectMappings[this.WorkerSelectMappingKey];
            }
        }

        /// <summary>
        /// The mapping selected in the current switch pusher's WorkMappings list.
        /// </summary>
        public TKeyValue<string, string> WorkMapping { get => (TKeyValue<string, string>)this.GetValue("WorkMapping"); set => SetValue(value, "WorkMapping"); }

        /// <summary>
        /// 增加数据交互映射信息命令。
        /// </summary>
        /// <param name="obj"></param>
        private void OnAddWMCommand(object obj)
        {
            // Only TDataWorkSwitchPusher has WorkMappings. A new empty key/value is appended, the
            // list is republished, and the entry is selected.
            if (this.Pusher == null)
            {
                return;
            }
            TDataWorkSwitchPusher pusher = this.Pusher as TDataWorkSwitchPusher;
            if (pusher == null)
            {
                return;
            }
            TKeyValue<string, string> newfieldMapping = new TKeyValue<string, string>();
            pusher.WorkMappings.Add(newfieldMapping);
            pusher.WorkMappings = new List<TKeyValue<string, string>>(pusher.WorkMappings);
            // 以下重新赋值，以便列表控件重新绑定值
            this.WorkMapping = newfieldMapping;
        }

        /// <summary>
        /// 删除数据交互映射信息命令。
        /// </summary>
        /// <param name="obj"></param>
        private void OnDeleteWMCommand(object obj)
        {
            if (this.WorkMapping == null)
            {
                return;
            }
            // Removes the selected work mapping from the switch pusher and republishes the list.
            TDataWorkSwitchPusher pusher = this.Pusher as TDataWorkSwitchPusher;
            if (pusher == null)
            {
                return;
            }
            pusher.WorkMappings.Remove(this.WorkMapping);
            pusher.WorkMappings = new List<TKeyValue<string, string>>(pusher.WorkMappings);
        }

        /// <summary>
        /// Rebuilds all eight DictMap entries of the shared driver from the current selections on
        /// every call, so each panel sees lists for the selection in effect when it was bound. The
        /// stop codes only affect the data-id list, which is limited to the selected Work's code
        /// when one is selected.
        /// </summary>
        private void InitWorkDriver(WorkDriver work, string stopLoaderCode = "", string stopWorkerCode = "", string stopPusherCode = "")
        {
            // 构造数据id列表
            work.DataDriver.DictMap["workDataIdDict"] = this.BuildDataIdList(this.Work?.Code, stopLoaderCode, stopWorkerCode, stopPusherCode);
            // 构造数据源加载器id列表
            work.DataDriver.DictMap["workLoaderCodeDict"] = this.BuildLoaderCodeList();
            // 构造sql构造器列表
            work.DataDriver.DictMap["sqlTordaVioict"] = this.SqlProjects.ToDictionary(v => v.Code, v => (object)v.Name);
            // 构造交互信息id列表
            work.DataDriver.DictMap["interfaceWorkIdDict"] = this.BuildInterfaceWorkIdList();
            // 构造系统参数列表map
            work.DataDriver.DictMap["fills"] = this.BuildDataFieldsOfDataId("Result");
            // 构造数据选项类型的数据字段列表map
            work.DataDriver.DictMap["selects"] = this.BuildDataFieldsOfDataId("SelectMappingFields");
            // 构造所有加载器id列表
            work.DataDriver.DictMap["searchLoaderIdDict"] = this.BuildSearchLoaderIdList();
            // 构造所有交互id列表
            work.DataDriver.DictMap["interfaceCodeDict"] = this.BuildInterfaceIdList();
        }

        /// <summary>
        /// 构造交互id列表。
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, object> BuildInterfaceIdList()
        {
            // Maps each interface code to its name in the selected project. A later interface with
            // the same code overwrites an earlier one.
            if (this.Project == null)
            {
                return new Dictionary<string, object>();
            }
            Dictionary<string, object> dict = new Dictionary<string, object>();
            foreach (TDataWorkInterface itf in this.Project.Interfaces)
            {
                dict[itf.Code] = itf.Name;
            }
            return dict;
        }

        /// <summary>
        /// 构造交互搜索加载器列表。
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, object> BuildSearchLoaderIdList()
        {
            // The work id comes from a TDataMgrInterface's ListSearchWorkId, or else from a
            // TListObjectMgrInterface's FieldsWorkId. Without either, or if no work has that code,
            // the result is empty.
            string workId = "";
            if (this.Interface == null)
            {
                return new Dictionary<string, object>();
            }
            // 只在动态生成的列表类型时添加相应的动态加载
            bool filterLoaderV1 = true;
            TDataMgrInterface mgrInf = this.Interface as TDataMgrInterface;
            if (mgrInf != null && !string.IsNullOrEmpty(mgrInf.ListSearchWorkId))
            {
                workId = mgrInf.ListSearchWorkId;
            }
            else
            {
                TListObjectMgrInterface loInf = this.Interface as TListObjectMgrInterface;
                if (loInf != null && !string.IsNullOrEmpty(loInf.FieldsWorkId))
                {
                    // List-object interfaces list every loader of the work. Manager interfaces
                    // keep only TRequestServiceLoader entries.
                    filterLoaderV1 = false;
                    workId = loInf.FieldsWorkId;
                }
            }
            if (string.IsNullOrEmpty(workId))
            {
                return new Dictionary<string, object>();
            }
            TDataWorker work = this.Interface.Works.Find(w => w.Code.Equals(workId));
            if (work == null)
            {
                return new Dictionary<string, object>();
            }
            Dictionary<string, object> dict = new Dictionary<string, object>();
            foreach (ITDataLoader l in work.Loaders.Where(l => !filterLoaderV1 || l is TRequestServiceLoader))
            {
                dict[l.Code] = l.Name;
            }
            return dict;
        }

        /// <summary>
        /// Only group select-fill workers produce a map. "Result" matches the loader whose DataId
        /// equals the worker's DataId, and "SelectMappingFields" matches its ListDataId. The
        /// default "DataId" matches neither branch and returns null.
        /// </summary>
        private Dictionary<string, object> BuildDataFieldsOfDataId(string id = "DataId")
        {
            if (this.Worker == null)
            {
                return null;
            }
            TGroupSelectFillWorker gsfWorker = this.Worker as TGroupSelectFillWorker;
            if (gsfWorker != null)
            {
                ITDataLoader lder = null;
                if ("Result".Equals(id))
                {
                    // object.Equals treats two nulls as equal, so a worker without a DataId
                    // matches the first loader that also has none.
                    lder = this.Work?.Loaders.Find(l => object.Equals(gsfWorker.DataId, l.DataId));
                }
                else if ("SelectMappingFields".Equals(id))
                {
                    lder = this.Work?.Loaders.Find(l => object.Equals(gsfWorker.ListDataId, l.DataId));
                }
                if (lder == null)
                {
                    return null;
                }
                // A loader with null DataFields gives null. Duplicate field codes make
                // ToDictionary throw.
                return lder.DataFields?.ToDictionary(df => df.Code, df => (object)df.Name);
            }
            return null;
        }

        /// <summary>
        /// Collects every data id offered by the interface's works, or only by works with the given
        /// code. Each id maps to itself, so works offering a and b, and b and c, give the keys a,
        /// b, c.
        /// </summary>
        private Dictionary<string, object> BuildDataIdList(string workCode = null, string stopLoaderCode = "", string stopWorkerCode = "", string stopPusherCode = "")
        {
            if (this.Interface == null)
            {
                return new Dictionary<string, object>();
            }
            Dictionary<string, object> dict = new Dictionary<string, object>();
            foreach (TDataWorker dw in string.IsNullOrEmpty(workCode) ? this.Interface.Works : new List<TDataWorker>(this.Interface.Works.FindAll(w => w.Code.Equals(workCode))))
            {
                // A null result from GetDataFieldsList is treated as an empty dictionary, so that
                // work adds nothing.
                foreach (KeyValuePair<string, List<TDataField>> kv in dw.GetDataFieldsList(this.Interface, stopLoaderCode, stopWorkerCode, stopPusherCode) ?? new Dictionary<string, List<TDataField>>())
                {
                    dict[kv.Key] = kv.Key;
                }
            }
            return dict;
        }

        /// <summary>
        /// Lists loader codes across every work of the interface, skipping empty codes. When codes
        /// repeat, the last loader's name wins.
        /// </summary>
        private Dictionary<string, object> BuildLoaderCodeList()
        {
            if (this.Interface == null)
            {
                return new Dictionary<string, object>();
            }
            Dictionary<string, object> dict = new Dictionary<string, object>();
            foreach (TDataWorker dw in Interface.Works)
            {
                foreach (ITDataLoader dl in dw.Loaders)
                {
                    if (string.IsNullOrEmpty(dl.Code))
                    {
                        continue;
                    }
                    dict[dl.Code] = dl.Name;
                }
            }
            return dict;
        }

        /// <summary>
        /// Lists work codes of the current interface with their names, skipping empty codes. A
        /// later duplicate overwrites an earlier one.
        /// </summary>
        private Dictionary<string, object> BuildInterfaceWorkIdList()
        {
            if (this.Interface == null)
            {
                return new Dictionary<string, object>();
            }
            Dictionary<string, object> dict = new Dictionary<string, object>();
            foreach (TDataWorker work in this.Interface.Works)
            {
                if (string.IsNullOrEmpty(work.Code))
                {
                    continue;
                }
                dict[work.Code] = work.Name;
            }
            return dict;
        }

        /// <summary>
        /// Loads the SQL file through a separate TSqlBuilderMgrFgmVM, which is initialised before
        /// loading. Its Projects list then replaces SqlProjects wholesale.
        /// </summary>
        private void LoadSqlMgr(string sqlMgrFile)
        {
            TSqlBuilderMgrFgmVM sqlMgr = new TSqlBuilderMgrFgmVM();
            sqlMgr.Init();
            sqlMgr.LoadFileProjects(sqlMgrFile);
            this.SqlProjects = sqlMgr.Projects;
        }


        /// <summary>
        /// Each call starts a new WorkDriverManager. An existing file is read with LoadWorkFile,
        /// and otherwise the path goes to the LoadWork overload together with TSqlBuilderMgrFgmVM's
        /// type and UTF-8.
        /// </summary>
        private void LoadConfigMgr(string file)
        {
            this.ConfigWorkDriverManager = new WorkDriverManager();
            if (File.Exists(file))
            {
                this.ConfigWorkDriverManager.LoadWorkFile(file);
            }
            else
            {
                this.ConfigWorkDriverManager.LoadWork(file, typeof(TSqlBuilderMgrFgmVM), "", Encoding.UTF8);
            }

            // The loader, worker and pusher type lists come from the "DataLoader", "DataWorker"
            // and "DataPusher" dictionaries. Each value is cast to string, so a non-string value
            // throws.
            this.LoaderTypeList = this.ConfigWorkDriverManager.FindDict("DataLoader").ToDictionary(k => k.Key, k => (string)k.Value);
            this.CachedSystemParams = new List<string>(SystemParams.SystemParamsNameList);
            SystemDictIds = SystemDict.Ids;
            this.WorkerTypeList = this.ConfigWorkDriverManager.FindDict("DataWorker").ToDictionary(k => k.Key, k => (string)k.Value);
            this.PusherTypeList = this.ConfigWorkDriverManager.FindDict("DataPusher").ToDictionary(k => k.Key, k => (string)k.Value);
            // Registers the "AssemblyType" dictionary in TConverterTypeList. The add commands
            // resolve their type keys through this registry, so it must be loaded before any of
            // them runs.
            TConverterTypeList.Load(this.ConfigWorkDriverManager.FindDict("AssemblyType"), true);
        }
    }
}

/*
 * Synchronizes report definitions between a report service and a local folder tree, with a folder
 * of hash-named cache files that carries local edits across re-exports. Export pulls reports from
 * the selected service address and writes each one into Root\<address name>\<name>@<code> as
 * Report.json plus ReportContent.json, Script.js and QueryConf.json. Reload reads those folders
 * back into ReportList, import pushes the selected entries to the server, and cache commands save
 * or re-apply edited parts under keys taken from the original text. Init must run and an Address
 * must be chosen first, since most handlers build paths from Root, CacheRoot and Address.Name.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Forms;
using RenneZa.Common.Command;
using RenneZa.Common.Extension;
using RenneZa.Common.Constant;
using Newtonsoft.Json.Linq;
using RenneZa.His.Models.Db;
using RenneZa.His.Common.Api;
using RenneZa.His.Common.Util;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using Renneza.Service.Client.Network;
using RenneZa.His.Common.Api.Auto;
using Newtonsoft.Json;
using System.Linq;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.Common;
using MessageBox = System.Windows.MessageBox;
using Clipboard = System.Windows.Clipboard;

namespace RenneZa.His.Common.Fragments.Report{
    /// <summary>
    /// Every property reads and writes the base class's named value store through GetValue and
    /// SetValue, using its own name as the key. Setters with side effects (Address, Status, Key,
    /// ReportList, Report, ContainsChildren) drive the filtering and menu logic.
    /// </summary>
    public class ReportImportExportMgrFgmVM :ModalViewModel
    {
        /// <summary>
        /// Each command wraps its handler in an ActionCommand with the same second argument.
        /// ContainsChildren is set here, before Init, and its setter reassigns ReportList; if
        /// ReportList is still null at that point, ShowReportList becomes an empty list.
        /// </summary>
        public ReportImportExportMgrFgmVM() : base()
        {
            this.Title = "报表批量导入导出";

            this.OpenFileCommand = new ActionCommand(OnOpenFileCommand, 500);
            this.ImportCommand = new ActionCommand(OnBatchImportCommand, 500);
            this.ExportCommand = new ActionCommand(OnBatchExportCommand, 500);
            this.RebuildCacheCommand = new ActionCommand(OnRebuildCacheCommand, 500);
            this.OpenCacheCommand = new ActionCommand(OnOpenCacheCommand, 500);
            this.ReloadFileCommand = new ActionCommand(OnReloadFileCommand, 500);
            this.ResetCacheCommand = new ActionCommand(OnResetCacheCommand, 500);
            this.FindCacheCommand = new ActionCommand(OnFindCacheCommand, 500);
            this.CopyCommand = new ActionCommand(OnCopyCommand, 500);
            this.ResetCommand = new ActionCommand(OnResetCommand, 500);
            this.OpenCommand = new ActionCommand(OnOpenCommand, 500);

            this.SelectCommand = new ActionCommand(OnSelectCommand, 500);
            this.QueryDesignCommand = new ActionCommand(OnQueryDesignCommand, 500);
            this.FindOtherAreaCommand = new ActionCommand(OnFindOtherAreaCommand, 500);
            this.PasteCommand = new ActionCommand(OnPasteCommand, 500);
            this.ToolCommand = new ActionCommand(OnToolCommand, 500);
            this.ContainsChildren = true;
            this.CopyFromCommand = new ActionCommand(OnCopyFromCommand, 500);
        }

        public List<ServiceAddress> AddressList { get => (List<ServiceAddress>)GetValue("AddressList"); set => SetValue(value, "AddressList"); }
        /// <summary>
        /// Besides storing the choice, the setter pushes its ApiUrl into NetUtils, so later
        /// BaseReportApi and BaseReportAutoApi calls go to this address. Clearing the selection
        /// passes a null URL.
        /// </summary>
        public ServiceAddress Address { get => (ServiceAddress)GetValue("Address"); set { SetValue(value, "Address"); NetUtils.SetApiUrl(value?.ApiUrl); } }
        public ICommand OpenFileCommand { get => (ICommand)GetValue("OpenFileCommand"); set => SetValue(value, "OpenFileCommand"); }
        public ICommand ExportCommand { get => (ICommand)GetValue("ExportCommand"); set => SetValue(value, "ExportCommand"); }
        public Dictionary<object, object> StatusMap { get => (Dictionary<object, object>)GetValue("StatusMap"); set => SetValue(value, "StatusMap"); }
        /// <summary>
        /// Reassigning ReportList to itself reruns the filter in its setter, so the visible list
        /// follows the new Status.
        /// </summary>
        public string Status { get => GetString("Status"); set { SetValue(value, "Status"); ReportList = ReportList; } }
        /// <summary>
        /// Reassigns ReportList in the same way, so the visible list follows the new search key.
        /// </summary>
        public string Key { get => GetString("Key"); set { SetValue(value, "Key"); ReportList = ReportList; } }
        public ICommand ImportCommand { get => (ICommand)GetValue("ImportCommand"); set => SetValue(value, "ImportCommand"); }
        /// <summary>
        /// The full list is kept as given, and ShowReportList is rebuilt from it on every
        /// assignment. Filters run in order: Status must equal DealStatus exactly; Key matches Code
        /// or Name case-insensitively, or equals the Id text; then children (entries with a Pid)
        /// are dropped unless ContainsChildren is set. For example, Key "d0" keeps a report with
        /// code "RD01", and Key "42" also keeps the report whose Id is 42.
        /// </summary>
        public List<ReportModel> ReportList
        {
            get => (List<ReportModel>)GetValue("ReportList");
            set
            {
                SetValue(value, "ReportList");
                // Filtering works on a copy, so ReportList itself never shrinks. A null list
                // yields an empty visible list.
                ShowReportList =  value == null ? new List<ReportModel>() : new List<ReportModel>(value);
                if (!string.IsNullOrEmpty(Status))ShowReportList = this.ShowReportList?.FindAll(r => r.DealStatus.Equals(Status));
                if (!string.IsNullOrEmpty(Key))ShowReportList = this.ShowReportList?.FindAll(r => r.Code.ToUpper().Contains(Key.ToUpper()) || r.Name.ToUpper().Contains(Key.ToUpper()) || Key.Equals(r.Id.ToString()));
                ShowReportList = this.ShowReportList?.FindAll(r => this.ContainsChildren || !r.Pid.HasValue);
            } 
        }
        public List<ReportModel> ShowReportList { get => (List<ReportModel>)GetValue("ShowReportList"); set => SetValue(value, "ShowReportList"); }
        /// <summary>
        /// Selecting a report rebuilds the "copy from another address" menu for it.
        /// </summary>
        public ReportModel Report { get => (ReportModel)GetValue("Report"); set { SetValue(value, "Report"); BuildCopyMenuItems(value); } }

        public string Root { get => GetString("Root"); set => SetValue(value, "Root"); }
        public ICommand RebuildCacheCommand { get => (ICommand)GetValue("RebuildCacheCommand"); set => SetValue(value, "RebuildCacheCommand"); }
        public string CacheRoot { get => GetString("CacheRoot"); set => SetValue(value, "CacheRoot"); }
        public ICommand OpenCacheCommand { get => (ICommand)GetValue("OpenCacheCommand"); set => SetValue(value, "OpenCacheCommand"); }
        public ICommand ReloadFileCommand { get => (ICommand)GetValue("ReloadFileCommand"); set => SetValue(value, "ReloadFileCommand"); }
        public ICommand ResetCacheCommand { get => (ICommand)GetValue("ResetCacheCommand"); set => SetValue(value, "ResetCacheCommand"); }
        public ICommand FindCacheCommand { get => (ICommand)GetValue("FindCacheCommand"); set => SetValue(value, "FindCacheCommand"); }
        public ICommand CopyCommand { get => (ICommand)GetValue("CopyCommand"); set => SetValue(value, "CopyCommand"); }
        public ICommand CopyFromCommand { get => (ICommand)GetValue("CopyFromCommand"); set => SetValue(value, "CopyFromCommand"); }
        public Dictionary<object, object> EnableMap { get => (Dictionary<object, object>)GetValue("EnableMap"); set => SetValue(value, "EnableMap"); }
        public ICommand ResetCommand { get => (ICommand)GetValue("ResetCommand"); set => SetValue(value, "ResetCommand"); }
        public ICommand OpenCommand { get => (ICommand)GetValue("OpenCommand"); set => SetValue(value, "OpenCommand"); }
        public ICommand SelectCommand { get => (ICommand)GetValue("SelectCommand"); set => SetValue(value, "SelectCommand"); }
        public bool IsReport { get => GetBool("IsReport"); set => SetValue(value, "IsReport"); }
        public bool IsReportContent { get => GetBool("IsReportContent"); set => SetValue(value, "IsReportContent"); }
        public bool IsReportScript { get => GetBool("IsReportScript"); set => SetValue(value, "IsReportScript"); }
        public bool IsReportQuery { get => GetBool("IsReportQuery"); set => SetValue(value, "IsReportQuery"); }
        public ICommand QueryDesignCommand { get => (ICommand)GetValue("QueryDesignCommand"); set => SetValue(value, "QueryDesignCommand"); }
        public ICommand FindOtherAreaCommand { get => (ICommand)GetValue("FindOtherAreaCommand"); set => SetValue(value, "FindOtherAreaCommand"); }
        public ICommand PasteCommand { get => (ICommand)GetValue("PasteCommand"); set => SetValue(value, "PasteCommand"); }
        public ICommand ToolCommand { get => (ICommand)GetValue("ToolCommand"); set => SetValue(value, "ToolCommand"); }
        /// <summary>
        /// Reassigning ReportList refilters, so children appear or vanish at once.
        /// </summary>
        public bool ContainsChildren { get => GetBool("ContainsChildren"); set { SetValue(value, "ContainsChildren"); ReportList = ReportList; } } 
        public List<CopyFromModel> CopyItems { get => (List<CopyFromModel>)GetValue("CopyItems"); set => SetValue(value, "CopyItems"); }

        /// <summary>
        /// Sets the fixed cache folder and a desktop working folder, and marks only the
        /// whole-report cache as the target for cache reset. It then loads the service addresses.
        /// Any exception here is reported as an error message instead of being thrown.
        /// </summary>
        public void Init()
        {
            try
            {
                CacheRoot = @"C:\LocalData\Webview2\Report";
                Root = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory)+ @"\批量导入导出报表缓存";
                IsReport = true; IsReportContent = false; IsReportScript = false;
                this.EnableMap = new Dictionary<object, object> { { "0", "启用" }, { "1", "禁用" } };

                // The keys follow the DealStatus values set elsewhere: "1", "2" and "4" are the
                // bits for content, script and query, so "3" and "5" are their sums. "8" means a
                // whole-report cache was found. The empty key shows everything, because an empty
                // Status skips the status filter.
                this.StatusMap = new Dictionary<object, object> { { "", "仅查看" }, { "0", "仅目标" }, { "1", "仅缓存" }, { "2", "仅报表设计" }, { "4", "仅脚本" }, { "6", "仅查询" }, { "3", "设计+脚本" }, { "5", "设计+查询" }, { "8", "已全部缓存" } };
                this.Status = "";
                var list = Renneza.Service.Client.Network.NetUtils.AddreeSettings();
                // The JSON round trip turns whatever AddreeSettings returns into ServiceAddress
                // objects. Only properties whose names match survive the conversion.
                this.AddressList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ServiceAddress>>(Newtonsoft.Json.JsonConvert.SerializeObject(list));
            }
            catch (Exception e)
            {
                this.ShowErrorMsg("初始环境错误：" + e.Message);
            }
        }

        /// <summary>
        /// Requires a chosen address. Cancelling the folder dialog leaves Root null and skips the
        /// reload.
        /// </summary>
        private void OnOpenFileCommand(object obj)
        {
            if (this.Address == null) return;
            this.Root = this.OpenFolder(this.Root);
            if (string.IsNullOrEmpty(this.Root)) return;
            this.OnReloadFileCommand(null);
        }
        /// <summary>
        /// Returns Root\&lt;Address.Name&gt; and creates it if needed, so every path built from it
        /// exists. Address must be non-null. For example, Root "D:\R" and address name "Test" give
        /// "D:\R\Test".
        /// </summary>
        private string GetRootPath()
        {
            string addressPath = this.Root + "\\" + Address.Name; 
            if (!Directory.Exists(addressPath)) Directory.CreateDirectory(addressPath);
            return addressPath;
        }
        /// <summary>
        /// Imports are awaited one after another, so the overwrite prompts in Import appear one at
        /// a time, in list order. The loop runs over the full ReportList, so selected rows hidden
        /// by the filter are imported too.
        /// </summary>
        private async void OnBatchImportCommand(object obj)
        {

            if (this.ReportList == null || this.ReportList.Count == 0) return;
            foreach (var r in this.ReportList.Where(r => r.IsSelected))
            {
                await Import(r);
            }
        }
        /// <summary>
        /// The command parameter picks the mode. "Local" imports a single JSON file. "IsSelect"
        /// asks for confirmation, then refreshes only reports that already have a local folder.
        /// "IsSelected" does the same for the current Report alone. Any other value exports every
        /// report the server returns for Key. Both Root and Address must be set.
        /// </summary>
        private async void OnBatchExportCommand(object obj)
        {
            if (!string.IsNullOrEmpty(Root) && this.Address != null)
            {
                if ("Local".Equals(obj))
                {
                    ExportFromLocal();
                    return;
                }
                else if ("IsSelect".Equals(obj) && WdWinUtils.AskYesNo("真实覆盖选中的报告") != MessageBoxResult.Yes) return;
                var isOverride = WdWinUtils.AskYesNo("是否覆盖已生成的报表资料") == MessageBoxResult.Yes;
                var isSelect = "IsSelected".Equals(obj);
                if (isSelect && this.Report == null) return;

                // A numeric Key also becomes an id filter; otherwise the id filter is null. For
                // example, Key "1024" sends id 1024 and name "1024", while Key "daily" sends a
                // null id and name "daily". In "IsSelected" mode the current Report's Id replaces
                // the parsed value.
                long? rId = 0;
                rId = long.TryParse(Key, out long key) ? key : null;
                if (isSelect) rId = Report.Id;
                // The list call only identifies the matching reports; each one is then fetched in
                // full by id before it is written.
                List<BaseReport> rList = await BaseReportApi.List(new Dictionary<string, object> { { "id", rId }, { "name", Key } });
                // From here on, both selection modes use the "existing folders only" behavior of
                // BuildReport.
                isSelect = isSelect || "IsSelect".Equals(obj);
                string root = GetRootPath();
                var reportList = new List<ReportModel>();
                foreach (var i in rList)
                {
                    var r = await BaseReportAutoApi.Get(i.Id);
                    var rModel = BuildReport(r, root, isOverride, isSelect);
                    if (rModel == null) continue;
                    this.ShowSuccessMsg("报表同步完成：" + rModel.Name);
                    reportList.Add(rModel);
                }
                // The list is replaced by the reports just built, so reports skipped by
                // BuildReport drop out of view until the next reload.
                this.ReportList = reportList;
            }
        }
        /// <summary>
        /// Writes one report into root\&lt;name&gt;@&lt;code&gt;, with "[地市]" removed from the
        /// name; for example, "[地市]Daily" with code "D01" goes to root\Daily@D01. With isExcludeOri
        /// set, it returns null when that folder has no Report.json, and it keeps the existing
        /// Report.json. If a cache file exists and isOverride is false, the cached report replaces
        /// the server parts (DealStatus "1"). If isOverride is true, the cache file is deleted and
        /// the server parts are written (DealStatus "0").
        /// </summary>
        private ReportModel BuildReport(BaseReport r, string root, bool isOverride, bool isExcludeOri = false)
        {
            var name = r.Name.Replace("[地市]", "");
            var dPath = root + "\\" + name + "@" + r.Code;
            if (isExcludeOri && !File.Exists(dPath + "\\Report.json"))return null;
            Directory.CreateDirectory(dPath);
            var rJson = JsonConvert.SerializeObject(r, Formatting.Indented);
            if (!isExcludeOri)File.WriteAllText(dPath + "\\Report.json", rJson);
            ReportModel rModel = JsonConvert.DeserializeObject<ReportModel>(rJson);
            // The cache file name is the whitespace-insensitive GetCacheHash of the whole indented
            // report JSON, the same key CacheFile writes and FindCache tries first, so both can
            // locate the file.
            string cachePath = CacheRoot + "\\" + GetCacheHash(rJson).ToString() + ".json";
            // "0" stands unless an existing cache is used below.
            rModel.DealStatus = "0";
            if (File.Exists(cachePath))
            {
                if (!isOverride)
                {
                    // The cache file holds a whole serialized report with edited parts, as written
                    // by the rebuild command. Loading it replaces the server content in the three
                    // part files written below.
                    rModel = JsonConvert.DeserializeObject<ReportModel>(File.ReadAllText(cachePath));
                    rModel.DealStatus = "1";
                    rModel.CachePath = cachePath;
                }
                else File.Delete(cachePath);
            }
            // Path is set after the possible reload from cache, so it always points to this export
            // folder.
            rModel.Path = dPath;
            File.WriteAllText(dPath + "\\ReportContent.json", rModel.ReportContent);
            File.WriteAllText(dPath + "\\Script.js", rModel.Script);
            File.WriteAllText(dPath + "\\QueryConf.json", rModel.QueryConf);
            return rModel;
        }
        /// <summary>
        /// Reads a report exported as camelCase JSON, such as a server response saved to disk, and
        /// writes it into the current address folder. An isEnabled value of "1" maps to IsEnable 1;
        /// anything else maps to 0. Existing caches are applied (no override), and the whole
        /// address folder is then reloaded.
        /// </summary>
        private void ExportFromLocal()
        {
            var path = OpenFile();
            if (string.IsNullOrEmpty(path))return;
            JObject r = JsonConvert.DeserializeObject(File.ReadAllText(path)) as JObject;
            var report = new BaseReport
            {
                Name = r.Value<string>("name"),
                Code = r.Value<string>("code"),
                Id = r.Value<long>("id"),
                ReportContent = r.Value<string>("reportContent"),
                CreateTime = r.Value<DateTime>("createTime"),
                Type = r.Value<string>("type"),
                Remark = r.Value<string>("remark"),
                CreateUserId = r.Value<string>("createUserId"),
                IsEnable = "1".Equals(r.Value<string>("isEnabled")) ? 1 : 0,
                Script = r.Value<string>("script"),
                QueryConf = r.Value<string>("queryConf")
            };
            this.BuildReport(report, GetRootPath(), false);
            this.OnReloadFileCommand(null);
        }
        /// <summary>
        /// Returns the chosen file path, or null if the dialog is cancelled.
        /// </summary>
        public static string OpenFile()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                return openFileDialog.FileName;
            }
            return null;
        }
        /// <summary>
        /// Starts browsing at the given path and returns the chosen folder, or null on cancel.
        /// </summary>
        private string OpenFolder(string path)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.Description = "请选择文件夹";
            dialog.SelectedPath = path;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                return dialog.SelectedPath;
            }
            return null;
        }
        /// <summary>
        /// Stamps creation and update time and user onto the report, then looks it up on the server
        /// by id and code. If a match exists, Yes updates it, No inserts a copy, and Cancel skips
        /// this report. If there is no match, the report is inserted with its current Id.
        /// </summary>
        private async Task Import(BaseReport report)
        {
            if (string.IsNullOrEmpty(report.Code) || string.IsNullOrEmpty(report.Id.ToString())) WdWinUtils.Alert("Code和id不能为空！");
            else
            {
                var onlyOne = true;
                report.CreateTime = DateTime.Now;
                report.CreateUserId = His.his.UserId.ToString();
                report.UpdateTime = DateTime.Now;
                report.UpdateUserId = His.his.UserId;
                // Only the first match is shown in the prompt and used for the decision.
                var reports = await BaseReportApi.ListByIdCode(report.Id, report.Code);
                if (reports.Count > 0)
                {
                    var r = reports.FirstOrDefault();
                    var w = MessageBox.Show("报表设计配置数据库存在，是否覆盖服务器【" + r.Name + "@" + r.Code + "】与本地【" + report.Name + "@" + report.Code + "】?\n否=新增", "", MessageBoxButton.YesNoCancel);
                    if (w == MessageBoxResult.Cancel) return;
                    if (w == MessageBoxResult.No)
                    {
                        onlyOne = false;
                        // The Id is reset to 0 so that the insert below does not reuse the
                        // existing record's id.
                        report.Id = 0;
                    }
                }
                else onlyOne = false;
                if (!onlyOne) await BaseReportAutoApi.Insert(report);
                else await BaseReportAutoApi.Update(report);
                // ShowErrorMsg with the success icon serves here as the completion notice.
                this.ShowErrorMsg(report.Name + "报表编码:" + report.Code + "导入完成", IconType.Success);
            }
        }
        /// <summary>
        /// For each selected report, saves its edited parts under keys taken from its original
        /// text. The whole edited report goes under the hash of the original Report.json, and each
        /// edited part goes under the hash of its original part. Because BuildReport writes
        /// Report.json from the same serialization, re-exporting an unchanged server report
        /// produces the same key and brings the edits back.
        /// </summary>
        private void OnRebuildCacheCommand(object obj)
        {
            if (this.ReportList == null || string.IsNullOrEmpty(this.CacheRoot)) return;
            List<ReportModel> list = new List<ReportModel>(this.ReportList.Where(r => r.IsSelected));
            foreach (var r in list)
            {
                // Every selected report folder must contain all four files, or the read fails and
                // stops the loop.
                var oriReportJson = File.ReadAllText(r.Path + "\\Report.json");
                var oriReport = JsonConvert.DeserializeObject<BaseReport>(oriReportJson);
                r.ReportContent = File.ReadAllText(r.Path + "\\ReportContent.json");
                r.Script = File.ReadAllText(r.Path + "\\Script.js");
                r.QueryConf = File.ReadAllText(r.Path + "\\QueryConf.json");
                // The round trip through BaseReport drops any property BaseReport does not
                // declare, so the cached report carries only report data.
                var cacheReport = JsonConvert.DeserializeObject<BaseReport>(JsonConvert.SerializeObject(r));
                var cacheRJson = JsonConvert.SerializeObject(cacheReport, Formatting.Indented);
                // CacheFile returns null for an empty original, so parts that were empty on the
                // server get no cache path.
                r.CachePath = CacheFile(oriReportJson, cacheRJson);
                r.CacheContentPath = CacheFile(oriReport.ReportContent, cacheReport.ReportContent);
                r.CacheScriptPath = CacheFile(oriReport.Script, cacheReport.Script);
                r.CacheQueryPath = CacheFile(oriReport.QueryConf, cacheReport.QueryConf);
                // All selected entries are marked "8" whether or not each part produced a cache
                // file.
                r.DealStatus = "8";
            }
            this.ShowInfoMsg("重建已选"+ list.Count +"个报表缓存");
        }
        /// <summary>
        /// Cancelling the dialog leaves CacheRoot null, after which the rebuild command does
        /// nothing.
        /// </summary>
        private void OnOpenCacheCommand(object obj)
        {
            this.CacheRoot = this.OpenFolder(this.CacheRoot);
        }

        /// <summary>
        /// Rebuilds ReportList from every subfolder of the current address folder; each subfolder
        /// must hold all four files. The model takes the edited part files, while the original
        /// parts from Report.json are kept for the cache lookup. DealStatus becomes "8" when a
        /// whole-report cache exists. Otherwise it is the sum of 1, 2 and 4 for content, script and
        /// query caches whose text equals the current file; for example, matching content and query
        /// give "5".
        /// </summary>
        private void OnReloadFileCommand(object obj)
        {
            string[] filePathList = Directory.GetDirectories(this.GetRootPath());
            List<ReportModel> reportList = new List<ReportModel>();
            foreach (var filePath in filePathList)
            {
                string oriRJson = File.ReadAllText(filePath + "\\Report.json");
                string oriContent = File.ReadAllText(filePath + "\\ReportContent.json");
                string oriScript = File.ReadAllText(filePath + "\\Script.js");
                string oriQuery = File.ReadAllText(filePath + "\\QueryConf.json");
                // An empty Report.json is skipped, so that folder does not appear in the list.
                if (!string.IsNullOrEmpty(oriRJson))
                {
                    ReportModel rModel = JsonConvert.DeserializeObject<ReportModel>(oriRJson);
                    var content = rModel.ReportContent;
                    var script = rModel.Script ?? "";
                    var query = rModel.QueryConf ?? "";
                    rModel.ReportContent = oriContent;
                    rModel.Script = oriScript;
                    rModel.QueryConf = oriQuery;
                    rModel.DealStatus = "0";
                    rModel.Path = filePath;
                    var cacheContentJson = FindCache(oriRJson,out var cFile);
                    if (!string.IsNullOrEmpty(cacheContentJson)) rModel.CachePath = cFile;
                    var dealContentStatus = 0;
                    // Static Equals compares the strings by value. A missing cache (null) never
                    // equals a file's text, even an empty one.
                    if (Equals(FindCache(content, out var cachePath), oriContent)) { dealContentStatus += 1; rModel.CacheContentPath = cachePath; }
                    if (Equals(FindCache(script, out cachePath), oriScript)) { dealContentStatus += 2; rModel.CacheScriptPath = cachePath; }
                    if (Equals(FindCache(query, out cachePath), oriQuery)) { dealContentStatus += 4; rModel.CacheQueryPath = cachePath; }
                    rModel.DealStatus = !string.IsNullOrEmpty(cacheContentJson) ? "8" : dealContentStatus.ToString();
                    reportList.Add(rModel);
                }
            }
            this.ReportList = reportList;
        }
        /// <summary>
        /// Deletes the cache files of the selected reports, but only for the parts whose Is* flag
        /// is set; Init enables the whole-report cache only. The path fields are cleared, but
        /// DealStatus is left unchanged.
        /// </summary>
        private void OnResetCacheCommand(object obj)
        {
            if (this.ReportList == null || WdWinUtils.AskYesNo("重置已选中缓存?") != MessageBoxResult.Yes) return;
            var list = this.ReportList.Where(r => r.IsSelected);
            foreach (var r in list)
            {
                if (IsReport)
                {
                    if (!string.IsNullOrEmpty(r.CachePath) && File.Exists(r.CachePath))File.Delete(r.CachePath);
                    r.CachePath = "";
                }
                if (IsReportContent)
                {
                    if (!string.IsNullOrEmpty(r.CacheContentPath) && File.Exists(r.CacheContentPath)) File.Delete(r.CacheContentPath);
                    r.CacheContentPath = "";
                }
                if (IsReportScript)
                {
                    if (!string.IsNullOrEmpty(r.CacheScriptPath) && File.Exists(r.CacheScriptPath)) File.Delete(r.CacheScriptPath);
                    r.CacheScriptPath = "";
                }
                if (IsReportQuery)
                {
                    if (!string.IsNullOrEmpty(r.CacheQueryPath) && File.Exists(r.CacheQueryPath)) File.Delete(r.CacheQueryPath);
                    r.CacheQueryPath = "";
                }
            }
        }
        /// <summary>
        /// Applies cached parts to the selected reports, or to the current Report when none is
        /// selected. With a selection, one prompt decides the mode: Yes replaces every found part
        /// without asking again, and any other answer asks once per found part. Lookups use the
        /// original parts from Report.json. Replacements are written to the folder rebuilt from
        /// name and code under the current address.
        /// </summary>
        private void OnFindCacheCommand(object obj)
        {
            bool doAll = false;
            List<ReportModel> rlist = this.ReportList?.FindAll(r=>r.IsSelected) ?? new List<ReportModel>();
            if (rlist.Count == 0)
            {
                if (this.Report == null) return;
                rlist.Add(this.Report);
            }else
            {
                doAll = WdWinUtils.AskYesNo("根据选中的报表进行缓存查找匹配更新？\n全部=全部覆盖原内容\n否=确认替换") == MessageBoxResult.Yes;
            }
            if (rlist.Count == 0) return;
            foreach(var ori in rlist)
            {
                var root = this.GetRootPath();
                var name = ori.Name.Replace("[地市]", "");
                var dPath = root + "\\" + name + "@" + ori.Code; 
                var baseReport = JsonConvert.DeserializeObject<BaseReport>(File.ReadAllText(ori.Path + "\\Report.json"));
                // The status restarts at 0, so only the parts replaced in this run are counted;
                // earlier matches are not kept.
                var cacheContentNum = 0;
                var cContent = this.FindCache(baseReport.ReportContent, out var cachePath);
                if (!string.IsNullOrEmpty(cContent))
                {
                    if (doAll || WdWinUtils.AskYesNo("已找到缓存报表设计配置，是否忽略目标内容并强制替换?") == MessageBoxResult.Yes)
                    {
                        ori.ReportContent = cContent;
                        ori.CacheContentPath = cachePath;
                        File.WriteAllText(dPath + "\\ReportContent.json", ori.ReportContent);
                        cacheContentNum += 1;
                    }
                }
                var cScript = this.FindCache(baseReport.Script, out cachePath);
                if (!string.IsNullOrEmpty(cScript))
                {
                    if(doAll || WdWinUtils.AskYesNo("已找到缓存脚本配置，是否忽略目标内容并强制替换?") == MessageBoxResult.Yes)
                    {
                        ori.Script = cScript;
                        ori.CacheScriptPath = cachePath;
                        cacheContentNum += 2;
                        File.WriteAllText(dPath + "\\Script.js", ori.Script);
                    }
                }
                // A null original query is passed as an empty string; the other two parts are
                // passed as they are.
                var cQuery= this.FindCache(baseReport.QueryConf ?? "", out cachePath);
                if (!string.IsNullOrEmpty(cQuery))
                {
                    if (doAll || WdWinUtils.AskYesNo("已找到缓存查询配置，是否忽略目标内容并强制替换?") == MessageBoxResult.Yes)
                    {
                        ori.QueryConf = cQuery;
                        ori.CacheQueryPath = cachePath;
                        cacheContentNum += 4;
                        File.WriteAllText(dPath + "\\QueryConf.json", ori.QueryConf);
                    }
                }
                ori.DealStatus = cacheContentNum.ToString();
            } 
        }

        /// <summary>
        /// Writes the edited content under a key derived from the original, overwriting any file
        /// with that key. Originals that differ only in whitespace share one file. An empty or null
        /// original writes nothing and returns null.
        /// </summary>
        private string CacheFile(string oriContent, string content)
        {
            if (string.IsNullOrEmpty(oriContent)) return null;
            var cachePath = this.CacheRoot + "\\" + GetCacheHash(oriContent).ToString() + ".json";
            File.WriteAllText(cachePath, content);
            return cachePath;
        }
        /// <summary>
        /// Tries three file names in turn: the whitespace-insensitive GetCacheHash, then the hash
        /// with only '\r' removed, then the raw hash. For "a b\r\n" these are the hashes of "ab",
        /// "a b\n" and "a b\r\n". Null content is treated as "". When no file exists, it returns
        /// null, and cacheFile holds the last name it tried.
        /// </summary>
        private string FindCache(string content, out string cacheFile)
        {
            content = content ?? "";
            cacheFile = this.CacheRoot + "\\" + GetCacheHash(content).ToString() + ".json";
            if (File.Exists(cacheFile))
            {
                return File.ReadAllText(cacheFile);
            }
            cacheFile = this.CacheRoot + "\\" + content.Replace("\r", "").GetHashCode().ToString() + ".json";
            if (File.Exists(cacheFile))
            {
                return File.ReadAllText(cacheFile);
            }
            cacheFile = this.CacheRoot + "\\" + content.GetHashCode().ToString() + ".json";
            if (File.Exists(cacheFile))
            {
                return File.ReadAllText(cacheFile);
            }
            return null;
        }
        /// <summary>
        /// Removes '\r', spaces, tabs and '\n' before hashing. For example, "{ \"a\": 1 }" and
        /// "{\"a\":1}" give the same key, as do values that differ only in the spaces inside
        /// strings.
        /// </summary>
        private int GetCacheHash(string str)
        {
            str = str ?? "";
            return str.Replace("\r", "").Replace(" ", "").Replace("\t", "").Replace("\n", "").GetHashCode();
        }
        /// <summary>
        /// The parameter picks what to copy. "json" and "jsonScript" copy file paths; "path" and
        /// "jsonPath" copy the folder path. "reportScript" and "reportContent" copy the original
        /// parts from Report.json, and "jsonReport*" copy the edited files. An unknown parameter or
        /// an empty result leaves the clipboard as it was. Errors are only written to the console.
        /// </summary>
        private void OnCopyCommand(object obj)
        {
            if (this.Report == null) return;
            try
            {
                string copyString = "";
                if ("code".Equals(obj)) copyString = this.Report.Code;
                else if ("path".Equals(obj)) copyString = this.Report.Path;
                else if ("json".Equals(obj)) copyString = this.Report.Path + "\\ReportContent.json";
                else if ("jsonScript".Equals(obj)) copyString = this.Report.Path + "\\Script.js";
                else if ("reportScript".Equals(obj)) copyString = JsonConvert.DeserializeObject<BaseReport>(File.ReadAllText(this.Report.Path + "\\Report.json")).Script ?? "";
                else if ("reportContent".Equals(obj)) copyString = JsonConvert.DeserializeObject<BaseReport>(File.ReadAllText(this.Report.Path + "\\Report.json")).ReportContent ?? "";
                else if ("jsonReportContent".Equals(obj)) copyString = File.ReadAllText(this.Report.Path + "\\ReportContent.json");
                else if ("jsonReportScript".Equals(obj)) copyString = File.ReadAllText(this.Report.Path + "\\Script.js");
                else if ("jsonPath".Equals(obj)) copyString = this.Report.Path;
                if (string.IsNullOrEmpty(copyString)) return;
                Clipboard.SetText(copyString);
                this.ShowErrorMsg(copyString, IconType.Success);
            }catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Restores the current report's three part files, and the matching model fields, from the
        /// original Report.json. Status goes back to "0" and the listed cache paths are cleared,
        /// but the cache files themselves stay on disk.
        /// </summary>
        private void OnResetCommand(object obj)
        {
            if (this.Report == null||WdWinUtils.AskYesNo("重置这个报表?") != MessageBoxResult.Yes)return;
            BaseReport oriR;
            oriR = JsonConvert.DeserializeObject<BaseReport>(File.ReadAllText(this.Report.Path + "\\Report.json"));
            this.Report.ReportContent = oriR.ReportContent;
            this.Report.Script = oriR.Script;
            this.Report.QueryConf = oriR.QueryConf;
            this.Report.DealStatus = "0";
            this.Report.CachePath = "";
            this.Report.CacheContentPath = "";
            this.Report.CacheScriptPath = "";
            File.WriteAllText(this.Report.Path + "\\ReportContent.json", this.Report.ReportContent);
            File.WriteAllText(this.Report.Path + "\\Script.js", this.Report.Script);
            File.WriteAllText(this.Report.Path + "\\QueryConf.json", this.Report.QueryConf);
        }
        /// <summary>
        /// "folder" and "open" hand the folder or ReportContent.json to the shell, and "code" and
        /// "codeCache" open a script in SciTE at its fixed install path. "codeCache" does nothing
        /// unless the cached script file exists. Failures are only written to the console.
        /// </summary>
        private void OnOpenCommand(object obj)
        {
            if (this.Report == null) return;
            try
            {
                if ("folder".Equals(obj)) System.Diagnostics.Process.Start(this.Report.Path);
                else if ("open".Equals(obj)) System.Diagnostics.Process.Start(this.Report.Path + "\\ReportContent.json");
                else if ("code".Equals(obj)) System.Diagnostics.Process.Start(@"C:\Program Files (x86)\SciTE\Scite.exe", Report.Path + "\\Script.js");
                else if ("codeCache".Equals(obj) && File.Exists(this.Report.CacheScriptPath)) System.Diagnostics.Process.Start(@"C:\Program Files (x86)\SciTE\Scite.exe", this.Report.CacheScriptPath);
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }


        /// <summary>
        /// Acts only on the visible rows, so rows hidden by the filter keep their selection, and
        /// the batch commands, which read ReportList, still include them. "cancel" deselects; any
        /// other parameter selects.
        /// </summary>
        private void OnSelectCommand(object obj)
        {
            if (this.ShowReportList == null) return;
            foreach (var r in this.ShowReportList)
            {
                r.IsSelected = !"cancel".Equals(obj);
            }
        }
        /// <summary>
        /// Edits the report's current QueryConf.json in the query designer, opened maximized. Only
        /// a dialog result of true writes the rebuilt text back to the file and to the model; write
        /// errors are reported instead of thrown.
        /// </summary>
        private void OnQueryDesignCommand(object obj)
        {
            if (this.Report == null) return;
            var queryStr = File.ReadAllText(this.Report.Path + "\\QueryConf.json");
            if (string.IsNullOrEmpty(queryStr))
            {
                this.ShowSuccessMsg("暂无查询配置");
                return;
            }
            ReportQueryDesignFgm fgm = new ReportQueryDesignFgm();
            fgm.Model.Init(queryStr);
            var window = new FragmentDialogWindow(fgm);
            window.ResizeMode = ResizeMode.CanResize;
            window.ShowInTaskbar = true;
            window.WindowState = WindowState.Maximized;
            if (window.ShowDialog() == true)
            {
                var str = fgm.Model.BuildData();
                try
                {
                    File.WriteAllText(this.Report.Path + "\\QueryConf.json", str);
                    this.Report.QueryConf = str;
                    this.ShowErrorMsg("查询设计写入完成！",IconType.Success);
                }
                catch (Exception e)
                {
                    this.ShowErrorMsg("写入报表“查询设计”错误："+e.Message);
                }
            }
        }
        /// <summary>
        /// Copies Script.js and QueryConf.json, overwriting the existing files, from another
        /// address folder chosen by the user into the current address folder. This applies to each
        /// selected report that has a matching &lt;name&gt;@&lt;code&gt; folder there.
        /// ReportContent and the in-memory Script and QueryConf are left unchanged until a reload.
        /// Copied reports get DealStatus "9".
        /// </summary>
        private void OnFindOtherAreaCommand(object obj)
        {
            List<ReportModel> reportList = ReportList.FindAll(r => r.IsSelected);
            if (reportList.Count <= 0) return;
            string path = this.OpenFolder("");
            if (string.IsNullOrEmpty(path)) return;
            if (WdWinUtils.AskYesNo("批量覆盖当前选中的报表设计和脚本") != MessageBoxResult.Yes) return;
            foreach (var r in reportList)
            {
                var oriPath = path + "\\" + r.Name.Replace("[地市]", "") + "@" + r.Code;
                if (Directory.Exists(oriPath))
                {
                    string addressPath = this.GetRootPath() + "\\" + r.Name.Replace("[地市]", "")+"@"+r.Code;
                    File.Copy(oriPath+"\\Script.js",addressPath + "\\Script.js", true);
                    File.Copy(oriPath + "\\QueryConf.json", addressPath + "\\QueryConf.json", true);
                    r.DealStatus = "9";
                    this.ShowSuccessMsg("覆盖成功："+r.Name+"@"+r.Code);
                }
            }
        }

        /// <summary>
        /// Replaces parts of the current report with clipboard text. "jsonPath" instead treats the
        /// clipboard as a report folder path, such as one copied by the copy command's "path" or
        /// "jsonPath" option, and takes all three part files from it.
        /// </summary>
        private void OnPasteCommand(object obj)
        {
            if (this.Report == null) return;
            string pasteString = Clipboard.GetText();
            if (string.IsNullOrEmpty(pasteString)) return;
            if ("jsonReportContent".Equals(obj))
            {
                this.Report.ReportContent = pasteString;
                File.WriteAllText(this.Report.Path + "\\ReportContent.json", pasteString);
                this.ShowSuccessMsg("粘贴替换成功！"); 
            }
            else if ("jsonReportScript".Equals(obj))
            {
                this.Report.Script = pasteString;
                File.WriteAllText(this.Report.Path + "\\Script.js", pasteString);
                this.ShowSuccessMsg("粘贴替换成功！");
            }else if ("jsonPath".Equals(obj))
            {
                string reportContent = File.ReadAllText(pasteString + "\\ReportContent.json");
                this.Report.ReportContent = reportContent;
                File.WriteAllText(this.Report.Path + "\\ReportContent.json", reportContent);

                string scriptText = File.ReadAllText(pasteString + "\\Script.js");
                this.Report.Script = scriptText;
                File.WriteAllText(this.Report.Path+ "\\Script.js",scriptText);

                string queryConf = File.ReadAllText(pasteString + "\\QueryConf.json");
                this.Report.QueryConf = queryConf;
                File.WriteAllText(this.Report.Path + "\\QueryConf.json", queryConf);
                this.ShowSuccessMsg("粘贴替换成功！");
            }
        }

        /// <summary>
        /// "clear" removes report folders that lack Report.json and reports how many it removed;
        /// Directory.Delete without recursion succeeds only on empty folders. "ColumnConf" links
        /// child reports to their parent, so the ContainsChildren filter can hide them.
        /// </summary>
        private void OnToolCommand(object obj)
        {
            if("clear".Equals(obj))
            {
                int num = 0;
                foreach (var r in this.ReportList)
                {
                    if(!File.Exists(r.Path+"\\Report.json"))
                    {
                        Directory.Delete(r.Path);
                        num++;
                    }
                }
                WdWinUtils.Alert("删除空文件夹"+num+"个");
            }else if("ColumnConf".Equals(obj))
            {
                foreach (var r in this.ReportList)
                {
                    if (!r.Pid.HasValue)
                    {
                        var code = r.Code;
                        if (code.Length > 9)
                        {
                            // A child code ends in '_' plus eight digits. For example,
                            // "RPT01_12345678" has '_' at index 5 and the digits "12345678", so
                            // its parent is the report coded "RPT01". The new Pid takes effect in
                            // ShowReportList only after ReportList is reassigned.
                            if ('_' .Equals(code[code.Length - 9]) && int.TryParse(code.Substring(code.Length - 8), out int port))
                            {
                                var pCode = code.Substring(0, code.Length - 9);
                                var p = this.ReportList.Find(item => item.Code.Equals(pCode));
                                if (p != null)
                                {
                                    r.Pid = p.Id;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Offers a copy source for each other address (compared by reference) that already has a
        /// folder for this report under Root. A null report clears the menu. AddressList must be
        /// loaded before a report is selected.
        /// </summary>
        private void BuildCopyMenuItems(ReportModel report)
        {
            if (report == null)
            {
                CopyItems = new List<CopyFromModel>();
                return;
            }
            List<CopyFromModel> list = new List<CopyFromModel>();
            foreach (var addr in this.AddressList.Where(addr => addr != Address))
            {
                string path = Root + "\\" + addr.Name + "\\" + report.Name.Replace("[地市]", "") + "@" + report.Code;
                if (Directory.Exists(path))
                {
                    list.Add(new CopyFromModel { Header = addr.Name, CopyFrom = path, CopyFromCommand = this.CopyFromCommand });
                }
            }
            CopyItems = list;
        }
        /// <summary>
        /// Copies all three part files from the chosen address's folder into the current report's
        /// folder and model. It relies on Report being the report the menu was built for.
        /// </summary>
        private void OnCopyFromCommand(object obj)
        {
            if (!(obj is CopyFromModel item) || item == null) return;
            string path = item.CopyFrom; 

            string reportContent = File.ReadAllText(path + "\\ReportContent.json");
            this.Report.ReportContent = reportContent;
            File.WriteAllText(this.Report.Path + "\\ReportContent.json", reportContent);

            string scriptText = File.ReadAllText(path + "\\Script.js");
            this.Report.Script = scriptText;
            File.WriteAllText(this.Report.Path + "\\Script.js", scriptText);

            string queryConf = File.ReadAllText(path + "\\QueryConf.json");
            this.Report.QueryConf = queryConf;
            File.WriteAllText(this.Report.Path + "\\QueryConf.json", queryConf);
            this.ShowSuccessMsg("报表复制成功：" + path+"!");
        }
    }
}

/*
 * Prints, previews and exports reports through a COM report engine, using templates and
 * data-source scripts fetched by template id. The static entry points create a helper bound to a
 * print window, set its template id and copy count, and pass it to a shared Print overload. Each
 * instance holds the report object, optional display and print viewer controls, a parameter
 * dictionary and a _TemplateLoaded flag; the fill and print methods poll that flag before acting.
 * Report data comes from an XML description whose items run SQL, which JScript may generate, then
 * fill parameters or detail rows and may run a processing script; the result is data XML loaded
 * into the report. Per-template printer settings are saved as JSON in HisConfiguration, reapplied
 * on each template load and toggled from custom toolbar buttons.
 */
using Axgregn6Lib;
using gregn6Lib;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Xml.Linq;
using RenneZa.His.Common.Api;
using RenneZa.His.Models.Db;
using RenneZa.His.Common.Util;
using RenneZa.Controls;

namespace RenneZa.His.Common.Helper
{
    public partial class ReportHelper
    {
        /// <summary>
        /// Prefix joined to a template id to form the config key for that template's saved printer
        /// settings; template id 42 gives "printerSetting_42". OnPrintEnd writes under this key and
        /// LoadPrinterConf reads and deletes under it, so both must build it the same way.
        /// </summary>
        private static readonly string PrinterConfigKeyPrefix = "printerSetting_";

        /// <summary>
        /// 检验项目单报表模板
        /// </summary>
        public const string LAB_CHECK_ITEM_REPORT = "LIS-CheckItem";

        /// <summary>
        /// Runs once, before the first use of any member of this class, including New.
        /// </summary>
        static ReportHelper()
        {
            // Register runs before RegisterReport, so the engine's DLLs are set up before
            // RegisterReport tries to create the report COM object.
            Register();
            RegisterReport();
        }

        public static void Register(bool useMainifest = true)
        {
            // With useMainifest true, RegisterMainifest is called; with false, both engine DLLs
            // are registered through regsvr32.
            try
            {
                if (useMainifest)
                {
                    //使用无注册部署
                    RegisterMainifest();
                }
                else
                {
                    //使用注册方式
                    ReportRegsvr32();
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace goes to the console; callers get no exception and no return
                // value showing that registration failed.
                Console.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// 自动初始化注册
        /// </summary>
        public static void AutoRegister()
        {
            // When a "<ApplicationName>.grdeswrapper" file is in the base directory, creating a
            // helper is tried first and the method returns if that works. Without the file, or if
            // that first New throws, it falls back to regsvr32 registration and creates the helper
            // again.
            try
            {
                // ApplicationName comes from the AppDomain setup information; the wrapper file
                // name is that value with ".grdeswrapper" appended.
                var appName = AppDomain.CurrentDomain.SetupInformation.ApplicationName;
                //使用无注册方式：*.grdeswrapper
                if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, appName + ".grdeswrapper")))
                {
                    try
                    {
                        New();
                        // Returning here skips regsvr32 entirely, so the registry is left alone
                        // whenever the registration-free path can build a helper.
                        return;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
                // Reached when the wrapper file is missing or the first New threw; an exception
                // from this second New is caught by the outer catch and only its message is
                // printed.
                Register(false);
                New();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 标准注册方式
        /// </summary>
        private static void ReportRegsvr32()
        {
            // Registers gregn6.dll and then grdes6.dll from the application base directory, one
            // regsvr32 process each. Each call blocks until its process exits. The exit code and
            // the redirected output are never read, so a failed registration is not reported.
            using (Process proc = new Process())
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = "regsvr32";
                startInfo.UseShellExecute = false;
                startInfo.RedirectStandardInput = true;
                startInfo.RedirectStandardOutput = true;
                startInfo.RedirectStandardError = true;
                startInfo.CreateNoWindow = true;
                startInfo.Verb = "runas";
                // The DLL is expected next to the application, not on the system path; regsvr32 is
                // found through the normal executable search.
                string fPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "gregn6.dll");
                // The path is quoted so that spaces in the base directory stay in one argument,
                // and /s keeps regsvr32 from showing its result dialogs; for example
                // "C:\App\gregn6.dll" /s.
                startInfo.Arguments = string.Format("\"{0}\" {1}", fPath, "/s");
                proc.StartInfo = startInfo;
                proc.Start();
                proc.StandardInput.AutoFlush = true;
                // Waiting here makes the first DLL finish registering before the second regsvr32
                // starts.
                proc.WaitForExit();
            }

            // Same steps as above for the second DLL, grdes6.dll.
            using (Process proc = new Process())
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = "regsvr32";
                startInfo.UseShellExecute = false;
                startInfo.RedirectStandardInput = true;
                startInfo.RedirectStandardOutput = true;
                startInfo.RedirectStandardError = true;
                startInfo.CreateNoWindow = true;
                startInfo.Verb = "runas";
                string fPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "grdes6.dll");
                startInfo.Arguments = string.Format("\"{0}\" {1}", fPath, "/s");
                proc.StartInfo = startInfo;
                proc.Start();
                proc.StandardInput.AutoFlush = true;
                proc.WaitForExit();
            }

        }

        /// <summary>
        /// Mainifest无注册方式
        /// </summary>
        private static void RegisterMainifest()
        {
 
        }


        /// <summary>
        /// 注册报表控件
        /// </summary>
        private static void RegisterReport()
        {
            // Creates a report object from a fixed class id and calls its Register method with a
            // serial string. A false result is written to the console and shown in an alert. Any
            // exception, such as the class not being registered so activation fails, is swallowed
            // with no message.
            try
            {
                // GetTypeFromCLSID gives a COM type for the class id; the cast to GridppReport
                // below works only if the class really implements that interface.
                Type type = Type.GetTypeFromCLSID(new Guid("9D3E7FB5-D4BB-4805-B0DD-940C7C6D83BB"));
                GridppReport report = (GridppReport)Activator.CreateInstance(type);
                // Register returns false when the engine rejects the serial; the report keeps
                // working, but the failure is made visible to the user.
                if (!report.Register("YOUR_GRIDPP_SERIAL"))
                {
                    Console.WriteLine("水晶报表报表打印控件注册失败！");
                    WdWinUtils.Alert("水晶报表报表打印控件注册失败！", "警告");
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The report this helper drives. Loading, filling, printing and export all dereference it,
        /// so it must be set before any of them run. Its setter is private.
        /// </summary>
        public GridppReport Report { get; private set; }

        /// <summary>
        /// Used as the template key for BaseReportApi.GetContent, parsed with long.Parse by
        /// FillDataByTemplate, and appended to PrinterConfigKeyPrefix. A non-numeric id therefore
        /// fails only in the data-script path.
        /// </summary>
        public String TemplateId { get; set; }

        public bool IsCache { get; set; }

        /// <summary>
        /// Name/value pairs pushed into the report's parameters each time a template is loaded.
        /// Adding or changing an entry has no effect on the report until the next LoadTemplate
        /// call.
        /// </summary>
        public Dictionary<String, object> Params { get; private set; }

        /// <summary>
        /// Every Start, Stop, Refresh and toolbar step checks this viewer and AxGRPrintViewer for
        /// null, so a helper may have either viewer, both or neither.
        /// </summary>
        public AxGRDisplayViewer AxGRDisplayViewer { get; private set; }

        public AxGRPrintViewer AxGRPrintViewer { get; private set; }

        /// <summary>
        /// Print, PrintPreview and ViewerPrint do nothing unless this is true; PrinterToViewer
        /// clears it.
        /// </summary>
        public bool IsPrinter { get; private set; }

        public bool IsViewer { get; private set; }

        /// <summary>
        /// Set true only at the end of a template load. FillData(DataTable), Print and PrintPreview
        /// poll it every 5 ms and keep waiting until some load completes.
        /// </summary>
        bool _TemplateLoaded;

        /// <summary>
        /// Taken from the saved printer settings in LoadPrinterConf, flipped by toolbar buttons 102
        /// and 103, and written back as "1" or "0" by OnPrintEnd.
        /// </summary>
        bool IsSettingEnable { get; set; }

        /// <summary>
        /// Copy count applied in Print(bool), where any value below 1 is raised to 1.
        /// </summary>
        int Copies { get; set; }

        public static ReportHelper New()
        {
            // Calling this, like any static member, first triggers the static constructor's
            // registration.
            return new ReportHelper();
        }

        public static ReportHelper NewPrint()
        {
            // The window must be created on the UI thread. Dispatcher.Invoke is synchronous, so
            // wnd is assigned before Binding receives it, whichever thread calls NewPrint.
            Window wnd = null;
            Application.Current.Dispatcher.Invoke(() =>
            {
                wnd = new PrintReportControlEx();
                wnd.Owner = Application.Current.MainWindow;
            });
            // The new helper is bound to the window with the arguments true and an empty string,
            // and Binding's result is returned to the caller.
            return New().Binding(wnd, true, "");
        }

        /// <summary>
        /// 直接执行打印
        /// 异常只提示
        /// </summary>
        /// <param name="templateId"></param>
        /// <param name="data"></param>
        /// <param name="isShowPreview"></param>
        /// <param name="onPrintEnd"></param>
        /// <param name="printerName"></param>
        /// <param name="childReportData"></param>
        /// <param name="copies"></param>
        public static void Print(string templateId, IDictionary<string, object> data, bool isShowPreview = false, Action<object> onPrintEnd = null, string printerName = null, Dictionary<string, object> childReportData = null, int copies = 1)
        {
            // The helper is created before the try, so an exception from NewPrint or SetTemplateId
            // reaches the caller instead of the alert.
            var printHelper = NewPrint().SetTemplateId(templateId);
            printHelper.Copies = copies;
            try
            {
                // The final false is the same flag that the export paths pass as true.
                Print(printHelper, templateId, data, isShowPreview, onPrintEnd, printerName, childReportData, false);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert($"报表输出错误{ex.Message}", "警告");
                // Closing the bound window after a failure keeps an errored job from leaving its
                // window open.
                printHelper.Close();
            }
        }

        /// <summary>
        /// 直接执行打印
        /// 异常向上抛出
        /// </summary>
        /// <param name="templateId"></param>
        /// <param name="data"></param>
        /// <param name="isShowPreview"></param>
        /// <param name="onPrintEnd"></param>
        /// <param name="printerName"></param>
        /// <param name="childReportData"></param>
        /// <param name="copies"></param>
        public static void PrintThrow(string templateId, IDictionary<string, object> data, bool isShowPreview = false, Action<object> onPrintEnd = null, string printerName = null, Dictionary<string, object> childReportData = null, int copies = 1)
        {
            // Same setup as Print, but with no try: any exception from printing goes to the
            // caller, and Close is not called here.
            var printHelper = NewPrint().SetTemplateId(templateId);
            printHelper.Copies = copies;
            Print(printHelper, templateId, data, isShowPreview, onPrintEnd, printerName, childReportData, false);
        }

        /// <summary>
        /// The helper and its window are created on the calling thread. Only the print call runs on
        /// the thread pool, and its errors are shown as alerts there. Unlike the synchronous Print,
        /// this catch does not call Close.
        /// </summary>
        public static async Task PrintAsync(string templateId, IDictionary<string, object> data, bool isShowPreview = false, Action<object> onPrintEnd = null, string printerName = null, Dictionary<string, object> childReportData = null, int copies = 1)
        {
            var printHelper = NewPrint().SetTemplateId(templateId);
            printHelper.Copies = copies;
            await Task.Run(() =>
            {
                try
                {
                    Print(printHelper, templateId, data, isShowPreview, onPrintEnd, printerName, childReportData, false);
                }
                catch (Exception ex)
                {
                    WdWinUtils.Alert($"报表输出错误{ex.Message}", "警告");
                }
            });
        }

        /// <summary>
        /// 异步执行打印
        /// 异常只提示
        /// </summary>
        /// <param name="printHelper"></param>
        /// <param name="templateId"></param>
        /// <param name="data"></param>
        /// <param name="isShowPreview"></param>
        /// <param name="onPrintEnd"></param>
        /// <param name="printerName"></param>
        /// <param name="childReportData"></param>
        /// <returns></returns>
        public static async Task PrintAsync(ReportHelper printHelper, string templateId, IDictionary<string, object> data, bool isShowPreview = false, Action<object> onPrintEnd = null, string printerName = null, Dictionary<string, object> childReportData = null)
        {
            // A caller-supplied helper is reused with its params, template and bound window. Only
            // when it is null is a new one made. This overload sets no copy count either way.
            printHelper = printHelper ?? NewPrint().SetTemplateId(templateId);
            await Task.Run(() =>
            {
                try
                {
                    Print(printHelper, templateId, data, isShowPreview, onPrintEnd, printerName, childReportData, false);
                }
                catch (Exception ex)
                {
                    WdWinUtils.Alert($"报表输出错误{ex.Message}", "警告");
                }
            });
        }

        /// <summary>
        /// 导出图片
        /// </summary>
        /// <param name="templateId"></param>
        /// <param name="data"></param>
        /// <param name="childReportData"></param>
        /// <param name="printHelper"></param>
        /// <param name="file">文件路径</param>
        /// <param name="type">图片格式</param>
        /// <param name="allInOne">所有页是否合成一张图片</param>
        /// <returns></returns>
        public static bool ExportImage(string file, string templateId, IDictionary<string, object> data, Dictionary<string, object> childReportData = null, ReportHelper printHelper = null, GRExportImageType type = GRExportImageType.greitPNG, bool allInOne = true)
        {
            // The path is checked before any window is created, so an empty path never opens a
            // print window.
            if (string.IsNullOrEmpty(file))
            {
                throw new Exception("导出文件不能为空");
            }

            // A caller's helper keeps its current state; a new one gets the template id.
            printHelper = printHelper ?? NewPrint().SetTemplateId(templateId);

            // Passes no preview and no callback, and true as the last argument where the printing
            // paths pass false.
            Print(printHelper, templateId, data, false, null, null, childReportData, true);

            // Returns the engine's Export result for the image file or files, under the given
            // image type and single-image setting.
            return printHelper.ExportImage(file, type, allInOne);
        }

        public static async Task<bool> ExportImageAsync(string file, string templateId, IDictionary<string,object> data, Dictionary<string, object> childReportData = null, ReportHelper printHelper = null, GRExportImageType type = GRExportImageType.greitPNG, bool allInOne = true)
        {
            // The whole export, window creation included, runs on a pool thread. NewPrint's
            // Dispatcher.Invoke then needs the UI thread free, so blocking the UI thread on this
            // task with Wait or Result would stall it.
            return await Task.Run(() => ExportImage(file, templateId, data, childReportData, printHelper, type, allInOne));
        }

        /// <summary>
        /// 导出PDF
        /// </summary>
        /// <param name="file">文件路径</param>
        /// <param name="templateId">模板ID</param>
        /// <param name="data">模板参数</param>
        /// <param name="childReportData"></param>
        /// <param name="printHelper"></param>
        public static void ExportPdf(string file, string templateId, IDictionary<string, object> data, Dictionary<string, object> childReportData = null, ReportHelper printHelper = null)
        {
            if (string.IsNullOrEmpty(file))
            {
                throw new Exception("导出文件不能为空");
            }

            printHelper = printHelper ?? NewPrint().SetTemplateId(templateId);

            Print(printHelper, templateId, data, false, null, null, childReportData, true);

            // Writes the PDF through the instance ExportPdf once data are in the report.
            printHelper.ExportPdf(file);
        }

        /// <summary>
        /// 导出PDF文件
        /// </summary>
        /// <param name="file">文件路径</param>
        /// <param name="templateId">模板ID</param>
        /// <param name="data">模板参数</param>
        /// <param name="childReportData"></param>
        /// <param name="printHelper"></param>
        /// <returns></returns>
        public static async Task ExportPdfAsync(string file, string templateId, IDictionary<string, object> data, Dictionary<string, object> childReportData = null, ReportHelper printHelper = null)
        {
            // In an async method this exception is stored in the returned task, so the empty-path
            // error shows up when the task is awaited, before any background work starts.
            if (string.IsNullOrEmpty(file))
            {
                throw new Exception("导出文件不能为空");
            }

            await Task.Run(() => ExportPdf(file, templateId, data, childReportData, printHelper));
        }

        /// <summary>
        /// Returns this so calls can be chained, as in NewPrint().SetTemplateId(id).
        /// </summary>
        public ReportHelper SetTemplateId(String templateId)
        {
            this.TemplateId = templateId;
            return this;
        }

        public ReportHelper AddParam(String pName, Object pValue)
        {
            // The indexer replaces an existing value, so adding the same name twice keeps the last
            // value.
            Params[pName] = pValue;
            return this;
        }

        public ReportHelper AddParams(IDictionary<String, Object> pa)
        {
            // A null dictionary throws here. When keys repeat across calls, the later value wins.
            foreach (var kv in pa)
            {
                Params[kv.Key] = kv.Value;
            }
            return this;
        }

        public ReportHelper Cache(bool cache)
        {
            this.IsCache = cache;
            return this;
        }

        public void PrinterToViewer()
        {
            // After this call, Print, PrintPreview and ViewerPrint return without doing anything.
            IsPrinter = false;
            IsViewer = true;
        }

        /// <summary>
        /// Signature matches a routed event handler, so the load can be attached to a window or
        /// control event.
        /// </summary>
        public void LoadTemplate(object sender, RoutedEventArgs e)
        {
            LoadTemplate();
        }

        public void LoadTemplate()
        {
            // The viewers are stopped while the template is replaced and restarted afterwards, so
            // they never run against a half-loaded report.
            Stop();
            // The template text is fetched per hospital code and template id.
            string template = BaseReportApi.GetContent(His.his.HospitalCode, TemplateId);
            Report.LoadFromStr(template);
            foreach (var item in Params)
            {
                SetReportParam(item.Key, item.Value);
            }
            // Applies saved printer settings and rebuilds the custom toolbar buttons for this
            // template after the template has set its own page settings.
            LoadPrinterConf(TemplateId);
            Start();
            // The flag is set last, so the polling in FillData and Print resumes only after the
            // report is fully loaded and the viewers are running.
            _TemplateLoaded = true;
        }

        public void LoadTemplate(string template)
        {
            Stop();
            // Same steps as LoadTemplate(), but with caller-supplied template text instead of a
            // fetched one.
            LoadTemplateNotStop(template);
            Start();
            _TemplateLoaded = true;
        }

        /// <summary>
        /// Leaves viewer start and stop to the caller and does not set _TemplateLoaded; it runs the
        /// load steps shared by both LoadTemplate overloads.
        /// </summary>
        private void LoadTemplateNotStop(string template)
        {
            Report.LoadFromStr(template);
            foreach (var item in Params)
            {
                SetReportParam(item.Key, item.Value);
            }
            LoadPrinterConf(TemplateId);
        }

        public async Task FillDataByTemplate(Dictionary<String, Object> inputParams, string childReportName = "", System.Data.DataTable childReportData = null)
        {
            // On a pool thread, fetches this template's data-source script and turns it into
            // report data XML. A null script or a missing dataSource element gives null. A
            // FormatException from long.Parse on a non-numeric TemplateId surfaces at the await.
            var entity = await Task.Run(() =>
            {
                var dataSource = BaseReportApi.GetScript(long.Parse(this.TemplateId));
                if (dataSource != null)
                {
                    // A caller's non-null dictionary is modified in place: session values and some
                    // query columns are added to it below.
                    inputParams = inputParams ?? new Dictionary<string, object>();

                    // The script is XML with a dataSource element of item children, and optionally
                    // previewTool/dataSource with alternative items.
                    XElement doc = XElement.Parse(dataSource);

                    XElement root = doc.Element("dataSource");
                    if (root == null)
                        return null;

                    var pts = doc.Element("previewTool")?.Element("dataSource");
                    var items = new List<XElement>(root.Elements("item"));
                    // When preview items exist and the root dataSource type is not "1", the
                    // preview items replace the whole list. When it is "1", each item whose own
                    // type is not "1" is swapped for the preview item with the same key, if there
                    // is one. Example: root type "1" with items A (type 1) and B (type 2), and a
                    // preview item keyed like B, gives A and then the preview B.
                    if (pts != null)
                    {
                        if (!"1".Equals(root.Attribute("type")?.Value))
                        {
                            items = new List<XElement>(pts.Elements("item"));
                        }
                        else
                        {
                            var pitems = new List<XElement>(pts.Elements("item"));
                            for (var i = 0; i < items.Count; i++)//优先使用打印时数据(客户化依赖预览时数据结构，但是错误率低)
                            {
                                var xElement = items[i];
                                if (!"1".Equals(xElement.Attribute("type")?.Value))//如果当前不存在数据优先，尝试从预览数据找
                                {
                                    var item = pitems.Find(ps => Equals(xElement.Attribute("key")?.Value, ps.Attribute("key")?.Value));
                                    items[i] = item ?? xElement;
                                }
                            }
                        }

                    }
                    // Session values overwrite any caller values with the same keys, so text
                    // placeholders and SQL scripts can rely on them. printDate uses year, month
                    // and day with Chinese unit characters; printTime is 24-hour time.
                    inputParams["hospitalCode"] = His.his.HospitalCode;
                    inputParams["hospitalName"] = His.his.HospitalName;
                    inputParams["pointOrgCode"] = His.his.PointOrgCode;
                    inputParams["pointOrgName"] = His.his.PointOrgName;
                    inputParams["departmentId"] = His.his.DepartmentId;
                    inputParams["departmentName"] = His.his.DepartmentName;
                    inputParams["userId"] = His.his.UserId;
                    inputParams["userName"] = His.his.UserName;
                    inputParams["doctorId"] = His.his.DoctorId;
                    inputParams["printDate"] = DateTime.Now.ToString("yyyy年MM月dd日");
                    inputParams["printTime"] = DateTime.Now.ToString("HH:mm:ss");
                    inputParams["templateId"] = TemplateId;//模板ID, 作为打印程序里面的预设参数

                    // One accessor and one builder serve all items, so parameters added by earlier
                    // items reach later items and all the data end up in one XML document.
                    var accessor = new DataAccessor();
                    var report = new ReportBuilder();
                    //报表子报表和数据
                    foreach (var xe in items)
                    {
                        // Every item must have a key attribute, because .Value on a missing
                        // attribute throws; the other attributes and elements are optional.
                        var paraName = xe.Attribute("key").Value;
                        var paraType = xe.Attribute("type")?.Value;
                        var src = xe.Element("src")?.Value;
                        var text = xe.Element("text")?.Value;
                        var script = xe.Element("processor")?.Value;

                        DataTable result = null;

                        //变量数据源
                        if (!string.IsNullOrEmpty(src))
                        {
                            object[] sqlParams;
                            // BuildQuerySql may turn src into SQL with JScript; its sqlParams
                            // output is passed on to Find with the input parameters.
                            var sql = BuildQuerySql(src, inputParams, report, accessor, out sqlParams);
                            result = accessor.Find(sql, sqlParams, inputParams);
                        }

                        // Types "0" and "3" replace each {@name} in text with the string value of
                        // that input parameter, using an empty string for null. For example,
                        // "No.{@regNo}" with regNo 15 becomes "No.15". Placeholders with no
                        // matching key stay in the text as they are.
                        if ("0".Equals(paraType) || "3".Equals(paraType))
                        {
                            string formatText = string.IsNullOrEmpty(text) ? "" : text;
                            foreach (var key in inputParams.Keys)
                            {
                                string value = "";
                                if (inputParams[key] != null)
                                {
                                    value = inputParams[key].ToString();
                                }
                                formatText = formatText.Replace("{@" + key + "}", value);
                            }
                            report.AddParam(paraName, formatText);
                            // For type "3", the substituted text also becomes the format string
                            // applied to the query's first row below.
                            if ("3".Equals(paraType))
                            {
                                text = formatText;
                            }
                        }
                        // Type "1" loads the whole query result as detail rows. Every other type
                        // reads only the first row and does nothing when the query returns no
                        // rows.
                        if (result != null)
                        {
                            if ("1".Equals(paraType))
                            {
                                report.FillData(result);
                            }
                            else if (result.Rows.Count > 0)
                            {
                                // Each first-row column becomes a report parameter named after the
                                // column, except columns whose names are already in inputParams.
                                // Type "2" also adds them to inputParams so later items can use
                                // them in SQL and text; type "5" does not.
                                if ("2".Equals(paraType) || "5".Equals(paraType))
                                {
                                    foreach (DataColumn column in result.Columns)
                                    {
                                        if (!inputParams.ContainsKey(column.ColumnName))
                                        {
                                            var value = result.Rows[0][column.ColumnName];
                                            report.AddParam(column.ColumnName, value);
                                            if ("2".Equals(paraType))
                                            {
                                                inputParams.Add(column.ColumnName, value);
                                            }
                                        }
                                    }
                                }
                                else if ("3".Equals(paraType))
                                {
                                    // Values are placed by column position, so text "{0}/{1}" with
                                    // a first row of (3, 7) gives "3/7". Empty text defaults to
                                    // "{0}", which shows the first column.
                                    text = string.IsNullOrEmpty(text) ? "{0}" : text;
                                    int length = result.Columns.Count;

                                    object[] paramValues = new object[length];
                                    for (int i = 0; i < length; i++)
                                    {
                                        paramValues[i] = result.Rows[0][i];
                                    }

                                    report.AddParam(paraName, string.Format(text, paramValues));
                                }
                            }


                        }

                        //数据处理脚本
                        if (!string.IsNullOrEmpty(script?.Trim()))
                        {
                            ProcessData(script, inputParams, report, accessor, result);
                        }
                    }

                    return report.BuildReportDataXml();
                }

                return null;

            });
            if (entity != null)
            {
                // Back on the awaiting context, the built XML is loaded into the main report.
                Report.LoadDataFromXML(entity);
            }
            else
            {
                if (childReportData != null)
                {
                    // With no data script, the named subreport is filled from the caller's table
                    // instead; ControlByName gives null when no control has that name.
                    var subReport = Report.ControlByName(childReportName)?.AsSubReport.Report;
                    FillData(subReport, childReportData);
                }
            }
        }

        /// <summary>
        /// Follows the FillDataByTemplate flow, with these differences: it uses only the root
        /// dataSource items with no previewTool merge, runs no processor scripts, and stores each
        /// query result in dt. A result queried for one item therefore stays in dt for following
        /// items that have no src.
        /// </summary>
        public async Task FillDataByTemplateBak(Dictionary<String, Object> inputParams, string childReportName = "", System.Data.DataTable dt = null)
        {
            var entity = await Task.Run(() =>
            {
                var template = BaseReportApi.GetScript(long.Parse(this.TemplateId));
                if (template != null)
                {
                    inputParams = inputParams ?? new Dictionary<string, object>();
                    XElement root = XElement.Parse(template).Element("dataSource");
                    if (root == null)
                        return null;
                    // The items come straight from the root dataSource, so preview items are never
                    // used on this path.
                    var items = root.Elements("item");
                    inputParams["hospitalCode"] = His.his.HospitalCode;
                    inputParams["hospitalName"] = His.his.HospitalName;
                    inputParams["pointOrgCode"] = His.his.PointOrgCode;
                    inputParams["pointOrgName"] = His.his.PointOrgName;
                    inputParams["departmentId"] = His.his.DepartmentId;
                    inputParams["departmentName"] = His.his.DepartmentName;
                    inputParams["userId"] = His.his.UserId;
                    inputParams["userName"] = His.his.UserName;
                    inputParams["doctorId"] = His.his.DoctorId;
                    inputParams["printDate"] = DateTime.Now.ToString("yyyy年MM月dd日");
                    inputParams["printTime"] = DateTime.Now.ToString("HH:mm:ss");
                    inputParams["templateId"] = TemplateId;//模板ID, 作为打印程序里面的预设参数

                    var accessor = new DataAccessor();
                    var report = new ReportBuilder();
                    foreach (var xe in items)
                    {
                        var paraName = xe.Attribute("key").Value;
                        var paraType = xe.Attribute("type")?.Value;
                        var src = xe.Element("src")?.Value;
                        var text = xe.Element("text")?.Value;
                        if (!string.IsNullOrEmpty(src))
                        {
                            object[] sqlParams;
                            var sql = BuildQuerySql(src, inputParams, report, accessor, out sqlParams);
                            // Overwrites the caller's dt, so the fallback below receives the last
                            // query result whenever any item had a query.
                            dt = accessor.Find(sql, sqlParams, inputParams);
                        }

                        if ("0".Equals(paraType) || "3".Equals(paraType))
                        {
                            string formatText = string.IsNullOrEmpty(text) ? "" : text;
                            foreach (var key in inputParams.Keys)
                            {
                                string value = "";
                                if (inputParams[key] != null)
                                {
                                    value = inputParams[key].ToString();
                                }
                                formatText = formatText.Replace("{@" + key + "}", value);
                            }
                            report.AddParam(paraName, formatText);
                            if ("3".Equals(paraType))
                            {
                                text = formatText;
                            }
                        }
                        // Type "1" appends dt to the builder's detail data whether or not this
                        // item ran its own query.
                        if ("1".Equals(paraType))
                        {
                            report.FillData(dt);
                        }
                        else if (dt.Rows.Count > 0)
                        {
                            if ("2".Equals(paraType) || "5".Equals(paraType))
                            {
                                foreach (DataColumn column in dt.Columns)
                                {
                                    if (!inputParams.ContainsKey(column.ColumnName))
                                    {
                                        var value = dt.Rows[0][column.ColumnName];
                                        report.AddParam(column.ColumnName, value);
                                        if ("2".Equals(paraType))
                                        {
                                            inputParams.Add(column.ColumnName, value);
                                        }
                                    }
                                }
                            }
                            else if ("3".Equals(paraType))
                            {
                                text = string.IsNullOrEmpty(text) ? "{0}" : text;
                                int length = dt.Columns.Count;
                                object[] paramValues = new object[length];
                                for (int i = 0; i < length; i++)
                                {
                                    paramValues[i] = dt.Rows[0][i];
                                }
                                report.AddParam(paraName, string.Format(text, paramValues));
                            }
                        }
                    }

                    return report.BuildReportDataXml();
                }
                return null;
            });
            if (entity != null)
            {
                Report.LoadDataFromXML(entity);
            }
            else
            {
                // Reached only when no usable data script exists, so the loop above never ran and
                // dt is still the caller's table.
                if (dt != null)
                {
                    FillData(GetChildReport(childReportName), dt);
                }
            }
        }

        private GridppReport InsertSubReport(string reportContent, string ReportName) 
        {
            //add the range of reports,The norm is : the high of range of report not zero, Ypos is from zero
            IGRReportHeader grCustomctrl2ReportHeader = Report.ReportHeaders.Add();
            // Adds a new report header band, starting at height 1 with CanGrow set, so the band
            // expands to fit the subreport placed in it.
            grCustomctrl2ReportHeader.Height = 1; //调整报表头高度
            grCustomctrl2ReportHeader.CanGrow = true;
            //add the subreport to range of report
            IGRSubReport grSubChildReport;
            // The subreport control is named ReportName, so GetChildReport can find it later, and
            // it is docked to fill the band.
            grSubChildReport = grCustomctrl2ReportHeader.Controls.Add(GRControlType.grctSubReport).AsSubReport;
            grSubChildReport.Name = ReportName;
            grSubChildReport.Dock = GRDockStyle.grdsFill;
            grSubChildReport.ParentPageSettings = false;//指示子报表是否使用外部报表的纸张设置，宽、高、打印方向、边距等设置。只有当ControlType属性为grctSubReport时有效。

            //build the subreport
            GridppReport grChildReport = grSubChildReport.Report;
            // The child template is loaded into the subreport's own report object, which is
            // returned so callers can fill it.
            grChildReport.LoadFromStr(reportContent);

            return grChildReport;
        }

        /// <summary>
        /// Because this is async void, callers return at the first await and cannot catch its
        /// exceptions. It waits for a template load, then stops the viewers, fills the main detail
        /// grid, restarts them and refreshes.
        /// </summary>
        public async void FillData(DataTable dt)
        {
            while(!_TemplateLoaded)
            {
                await Task.Delay(5);
            }
            Stop();
            FillDataNotStop(dt);
            Start();
            Refresh();
        }

        /// <summary>
        /// 填充子报表数据：empty 为 true 时先清空子报表已有的行，false 时追加
        /// </summary>
        public void FillData(string childReportName, DataTable dt, bool empty)
        {
            // Unlike the DataTable overload, this does not wait for _TemplateLoaded, so the
            // template must already be loaded. The subreport is found by control name.
            Stop();
            FillData(GetChildReport(childReportName), dt, empty);
            Start();
            Refresh();
        }

        /// <summary>
        /// Loads data XML, such as BuildReportData output, between stopping and restarting the
        /// viewers; no Refresh follows.
        /// </summary>
        public void FillXmlData(string xmlData)
        {
            Stop();
            Report.LoadDataFromXML(xmlData);
            Start();
        }

        public int SelRowNo()
        {
            // Returns the display viewer's selected row, or -1 when no display viewer is bound.
            if (AxGRDisplayViewer != null)
                return AxGRDisplayViewer.SelRowNo;
            return -1;
        }

        public void SetReportParam(String key, Object value)
        {
            // Names the template does not define are ignored, so Params may hold keys that only
            // some templates use.
            IGRParameter param = Report.ParameterByName(key);
            if (param != null)
                param.Value = value;
        }

        public void Clear()
        {
            // Only sets the DemoNo parameter to "0"; it does nothing if the template has no
            // parameter with that name.
            SetReportParam("DemoNo", "0");
        }

        public async void Print(Boolean showPrintDialog)
        {
            // Returns at once when not in printer mode. Since this is async void, callers also get
            // control back as soon as the wait below starts.
            if (!IsPrinter)
            {
                return;
            }
            while (!_TemplateLoaded)
            {
                await Task.Delay(5);
            }

            // Saved printer settings are applied again right before printing, so a setting changed
            // since loading is used.
            LoadPrinterConf(TemplateId);
            // Copies of 0 or below print once; 3 prints three copies.
            Report.Printer.Copies = Copies < 1 ? 1 : Copies;
            Report.Print(showPrintDialog);
            // The bound window is closed through the dispatcher, because after the await this may
            // be running off the UI thread.
            Application.Current.Dispatcher.Invoke(() => _PrintWindow?.Close());
        }

        public async void PrintPreview(Boolean ShowModal)
        {
            if (!IsPrinter)
            {
                return;
            }

            // Waits for a template load, then applies saved printer settings before showing the
            // window.
            while (!_TemplateLoaded)
            {
                await Task.Delay(5);
            }
            LoadPrinterConf(TemplateId);
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The title is the preview label followed by the report title, and ShowDialog
                // blocks the dispatcher call until the window closes.
                _PrintWindow.Title = "报表预览 -- "+Report.Title;
                _PrintWindow.ShowDialog();
            });
        }

        public void ViewerPrint(Boolean showPrintDialog)
        {
            // Unlike Print(bool), this does not wait for a template load and does not set the copy
            // count.
            if (IsPrinter)
            {
                LoadPrinterConf(TemplateId);
                Report.Print(showPrintDialog);
            }
        }

        public string GetSelRowValue(String name)
        {
            // Reads the named field from the current record of the running detail grid, and
            // returns null when IndexByName does not give a value above zero.
            IGRDetailGrid detailGrid = Report.RunningDetailGrid;

            if (detailGrid.Recordset.Fields.IndexByName(name) > 0)
            {
                return detailGrid.Recordset.Fields[name].AsString;
            }
            return null;
        }

        public void Close()
        {
            // Runs on the UI thread; an exception while closing is only printed.
            Application.Current.Dispatcher.Invoke( () =>
            {
                try
                {
                    _PrintWindow?.Close();
                }catch(Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }

            });
        }

        /// <summary>
        /// 保存当前打印机设置
        /// </summary>
        private void OnPrintEnd()
        {
            // Saves the printer's current settings with the enable flag as JSON under the
            // template's key. The keys match what LoadPrinterConf reads back. Json.NET writes
            // enums as numbers by default, so paperSource and paperOrientation come back as
            // numeric text that int.Parse accepts.
            try
            {
                IGRPrinter printer = Report.Printer;
                Dictionary<string, object> conf = new Dictionary<string, object>();
                conf.Add("templateId", TemplateId);
                conf.Add("printerName", printer.PrinterName);
                conf.Add("paperName", printer.PaperName);
                conf.Add("paperLength", printer.PaperLength);
                conf.Add("paperWidth", printer.PaperWidth);
                conf.Add("paperSource", printer.PaperSource);
                conf.Add("topMargin", printer.TopMargin);
                conf.Add("bottomMargin", printer.BottomMargin);
                conf.Add("leftMargin", printer.LeftMargin);
                conf.Add("rightMargin", printer.RightMargin);
                conf.Add("paperOrientation", printer.PaperOrientation);
                conf.Add("paperSize", printer.PaperSize);
                conf.Add("printerSettingEnabled", IsSettingEnable ? "1" : "0");
                HisConfiguration.SetConfig(PrinterConfigKeyPrefix + TemplateId, JsonConvert.SerializeObject(conf));
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message);
            }

        }

        /// <summary>
        /// 加载预设打印机设置
        /// </summary>
        /// <param name="templateId"></param>
        private void LoadPrinterConf(String templateId)
        {
            // First removes custom buttons 101 to 103 from both viewers, so repeated loads do not
            // add them twice. It then returns if the global printerSettingEnable switch is off or
            // this template has no saved settings. Otherwise it builds tooltips, wires the button
            // handler, adds the buttons and, when enabled, applies the saved values. A parse
            // failure partway through is only printed and leaves the earlier assignments in place.
            try
            {
                if (AxGRDisplayViewer != null)
                {
                    AxGRDisplayViewer.RemoveToolbarControl((GRToolControlType2)101);
                    AxGRDisplayViewer.RemoveToolbarControl((GRToolControlType2)102);
                    AxGRDisplayViewer.RemoveToolbarControl((GRToolControlType2)103);
                    AxGRDisplayViewer.UpdateToolbar();
                }
                if (AxGRPrintViewer != null)
                {
                    AxGRPrintViewer.RemoveToolbarControl((GRToolControlType)101);
                    AxGRPrintViewer.RemoveToolbarControl((GRToolControlType)102);
                    AxGRPrintViewer.RemoveToolbarControl((GRToolControlType)103);
                    AxGRPrintViewer.UpdateToolbar();
                }

                // With the global switch off, no buttons are added and the template's own page
                // settings are kept.
                if (!HisConfiguration.GetBoolConfig("printerSettingEnable", false))
                {
                    return;
                }
                string confId = PrinterConfigKeyPrefix + templateId;
                string confStr = HisConfiguration.GetConfig(confId, "");

                // 纠正空白情况
                if (string.IsNullOrEmpty(confStr))
                {
                    return;
                }

                Dictionary<string, object> printerConf = JsonConvert.DeserializeObject<Dictionary<string, object>>(confStr);
                // A missing key counts as enabled, and only a stored "0" disables the settings;
                // for example {"printerSettingEnabled":"1"} or an older entry without the key both
                // enable them.
                IsSettingEnable = !printerConf.ContainsKey("printerSettingEnabled") || !"0".Equals(printerConf["printerSettingEnabled"]);
                // The design orientation is shown as 横向 only for landscape and 纵向 only for
                // portrait; any other value shows 自动.
                string designOrientation = "自动";
                if (Report.DesignPaperOrientation == GRPaperOrientation.grpoLandscape)
                {
                    designOrientation = "横向";
                }
                else if (Report.DesignPaperOrientation == GRPaperOrientation.grpoPortrait)
                {
                    designOrientation = "纵向";
                }
                string paperOrientation = "自动";
                // A saved orientation of "1" shows 纵向, "2" shows 横向 and anything else shows 自动.
                if ("1".Equals(printerConf["paperOrientation"].ToString()))
                {
                    paperOrientation = "纵向";
                }
                else if ("2".Equals(printerConf["paperOrientation"].ToString()))
                {
                    paperOrientation = "横向";
                }
                // Text of the template's design values; {0:N} shows each number with the culture's
                // default two decimals, so 210 becomes "210.00".
                string reportSetting = "打印机：" + Report.Printer.PrinterName + "\n" +
                    string.Format("纸张宽度：{0:N} mm\n", Report.DesignPaperWidth) +
                    string.Format("纸张长度：{0:N} mm\n", Report.DesignPaperLength) +
                    "打印方向：" + designOrientation + "\n" +
                    string.Format("上边距：{0:N} mm\n", Report.DesignLeftMargin) +
                    string.Format("下边距：{0:N} mm\n", Report.DesignRightMargin) +
                    string.Format("左边距：{0:N} mm\n", Report.DesignTopMargin) +
                    string.Format("右边距：{0:N} mm\n", Report.DesignBottomMargin);
                // The same layout filled from the saved JSON values; after deserialization these
                // are numbers or strings, and N formatting applies only to the numeric ones.
                string settingStr = string.Format("打印机：{0}\n", printerConf["printerName"]) +
                    string.Format("纸张宽度：{0:N} mm\n", printerConf["paperWidth"]) +
                    string.Format("纸张长度：{0:N} mm\n", printerConf["paperLength"]) +
                    "打印方向：" + paperOrientation + "\n" +
                    string.Format("上边距：{0:N} mm\n", printerConf["leftMargin"]) +
                    string.Format("下边距：{0:N} mm\n", printerConf["rightMargin"]) +
                    string.Format("左边距：{0:N} mm\n", printerConf["topMargin"]) +
                    string.Format("右边距：{0:N} mm\n", printerConf["bottomMargin"]);
                // Enabled settings list the saved values first and then the design values;
                // disabled settings list them the other way round.
                string tips = IsSettingEnable ? "启用状态下次打印时可使用设置的打印机参数\n参数设置：\n" + settingStr + "\n" + "报表设计参数：\n" + reportSetting :
                                         "关闭状态下次打印时不会使用设置的打印机参数\n报表设计参数：\n" + reportSetting + "\n上次参数设置：\n" + settingStr;
                // Replaces any earlier handler on each load and captures this load's confId,
                // settingStr and printerConf. Button 101 deletes the saved entry after a Yes
                // answer; buttons 102 and 103 flip IsSettingEnable and rewrite the JSON with the
                // new flag. Values already applied to Report are not reverted here.
                OnCustomButtonClick = delegate (int btnId)
                {
                    try
                    {
                        if (btnId == 101)
                        {
                            if (MessageBox.Show("当前已保存的打印机参数：\n" + settingStr, "清除预设", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                            {
                                HisConfiguration.DelConfig(confId);
                                MessageBox.Show("已成功清除该模板的打印机参数\n在下次预览或打印时可重新设置。");
                            }
                        }
                        else if (btnId == 102) //关闭强制设置
                        {
                            IsSettingEnable = false;
                            printerConf["printerSettingEnabled"] = "0";
                            HisConfiguration.SetConfig(confId, JsonConvert.SerializeObject(printerConf));
                            MessageBox.Show("已关闭打印机参数设置，在下次预览或打印时\n将会使用报表原有打印参数进行打印。");
                        }
                        else if (btnId == 103) //开启设置
                        {
                            IsSettingEnable = true;
                            printerConf["printerSettingEnabled"] = "1";
                            HisConfiguration.SetConfig(confId, JsonConvert.SerializeObject(printerConf));
                            MessageBox.Show("已启用打印机参数设置，在下次预览或打印\n时将会使用已设置的打印机参数进行打印。");
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                };
                // The clear button 101 is always added, plus either 102 (when enabled) or 103
                // (when disabled), so the next load shows the opposite action.
                if (AxGRDisplayViewer != null)
                {
                    AxGRDisplayViewer.AddToolbarCustomButton(101, "清除预设", "清除预设打印机参数\n\n-----------------\n" + settingStr);
                    if (IsSettingEnable)
                    {
                        AxGRDisplayViewer.AddToolbarCustomButton(102, "关闭预设", tips);
                    }
                    else
                    {
                        AxGRDisplayViewer.AddToolbarCustomButton(103, "开启预设", tips);
                    }
                    AxGRDisplayViewer.UpdateToolbar();
                }
                if (AxGRPrintViewer != null)
                {
                    AxGRPrintViewer.AddToolbarCustomButton(101, "清除预设", "清除预设打印机参数\n\n-----------------\n" + settingStr);
                    if (IsSettingEnable)
                    {
                        AxGRPrintViewer.AddToolbarCustomButton(102, "关闭预设", tips);
                    }
                    else
                    {
                        AxGRPrintViewer.AddToolbarCustomButton(103, "开启预设", tips);
                    }
                    AxGRPrintViewer.UpdateToolbar();
                }
                // Saved values go to both the runtime printer and the design page, so layout and
                // output use the same paper size, margins and orientation.
                if (IsSettingEnable)
                {
                    IGRPrinter printer = Report.Printer;
                    printer.PrinterName = printerConf["printerName"].ToString();
                    printer.PaperLength = double.Parse(printerConf["paperLength"].ToString());
                    printer.PaperWidth = double.Parse(printerConf["paperWidth"].ToString());
                    printer.PaperSource = (GRPaperSourceKind)int.Parse(printerConf["paperSource"].ToString());
                    printer.TopMargin = double.Parse(printerConf["topMargin"].ToString());
                    printer.BottomMargin = double.Parse(printerConf["bottomMargin"].ToString());
                    printer.LeftMargin = double.Parse(printerConf["leftMargin"].ToString());
                    printer.RightMargin = double.Parse(printerConf["rightMargin"].ToString());
                    printer.PaperOrientation = (GRPaperOrientation)int.Parse(printerConf["paperOrientation"].ToString());
                    // The paper size is read with short.Parse, so a saved value outside the short
                    // range throws and stops the remaining design assignments.
                    printer.PaperSize = short.Parse(printerConf["paperSize"].ToString());
                    Report.DesignPaperLength = double.Parse(printerConf["paperLength"].ToString());
                    Report.DesignPaperWidth = double.Parse(printerConf["paperWidth"].ToString());
                    Report.DesignTopMargin = double.Parse(printerConf["topMargin"].ToString());
                    Report.DesignBottomMargin = double.Parse(printerConf["bottomMargin"].ToString());
                    Report.DesignLeftMargin = double.Parse(printerConf["leftMargin"].ToString());
                    Report.DesignRightMargin = double.Parse(printerConf["rightMargin"].ToString());
                    Report.DesignPaperOrientation = (GRPaperOrientation)int.Parse(printerConf["paperOrientation"].ToString());
                    Report.DesignPaperSize = short.Parse(printerConf["paperSize"].ToString());
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
        }

        public void ExportPdf(string file)
        {
            // Exports straight to the given file with both flags false; the report must already
            // hold its data.
            Report.ExportDirect(GRExportType.gretPDF, file, false, false);
        }

        public bool ExportImage(string file, GRExportImageType type = GRExportImageType.greitPNG, bool allInOne = true)
        {
            // Prepares an image export, sets the file, image type and single-image options, runs
            // it, then unprepares so later exports start fresh.
            IGRE2IMGOption export = Report.PrepareExport(GRExportType.gretIMG).AsE2IMGOption;
            export.FileName = file;
            export.ImageType = type;
            export.AllInOne = allInOne;
            bool result = Report.Export(false);
            Report.UnprepareExport();
            return result;
        }

        /// <summary>
        /// Static version of the data build in FillDataByTemplate that returns the XML instead of
        /// loading it. A missing script or dataSource element gives the builder's empty XML rather
        /// than null. data must not be null; it is modified in place and gets templateId from id.
        /// </summary>
        public static string BuildReportData(long id, Dictionary<string, object> data)
        {
            var dataSource = BaseReportApi.GetScript(id);
            if (string.IsNullOrEmpty(dataSource))
                return new ReportBuilder().BuildReportDataXml();
            XElement doc = XElement.Parse(dataSource);
            var root = doc.Element("dataSource");
            if (null == root)
                return new ReportBuilder().BuildReportDataXml();
            var pts = doc.Element("previewTool")?.Element("dataSource");
            var items = new List<XElement>(root.Elements("item"));
            if (null != pts)
            {
                if (!"1".Equals(root.Attribute("type")?.Value))
                {
                    items = new List<XElement>(pts.Elements("item"));
                }
                else
                {
                    var pitems = new List<XElement>(pts.Elements("item"));
                    for (var i = 0; i < items.Count; i++)//优先使用打印时数据(客户化依赖预览时数据结构，但是错误率低)
                    {
                        var xElement = items[i];
                        if (!"1".Equals(xElement.Attribute("type")?.Value))//如果当前不存在数据优先，尝试从预览数据找
                        {
                            var item = pitems.Find(ps => Equals(xElement.Attribute("key")?.Value, ps.Attribute("key")?.Value));
                            items[i] = item ?? xElement;
                        }
                    }
                }

            }
            data["hospitalCode"] = His.his.HospitalCode;
            data["hospitalName"] = His.his.HospitalName;
            data["pointOrgCode"] = His.his.PointOrgCode;
            data["pointOrgName"] = His.his.PointOrgName;
            data["departmentId"] = His.his.DepartmentId;
            data["departmentName"] = His.his.DepartmentName;
            data["userId"] = His.his.UserId;
            data["userName"] = His.his.UserName;
            data["doctorId"] = His.his.DoctorId;
            data["printDate"] = DateTime.Now.ToString("yyyy年MM月dd日");
            data["printTime"] = DateTime.Now.ToString("HH:mm:ss");
            data["templateId"] = id.ToString();

            var accessor = new DataAccessor();
            var report = new ReportBuilder();
            foreach (var xe in items)
            {
                var paraName = xe.Attribute("key").Value;
                var paraType = xe.Attribute("type")?.Value;
                // Text is taken from a text child element first, then from a text attribute on the
                // item.
                var text = xe.Element("text")?.Value ?? xe.Attribute("text")?.Value;
                var src = xe.Element("src")?.Value;
                var script = xe.Element("processor")?.Value;
                System.Data.DataTable result = null;
                if (!string.IsNullOrEmpty(src))
                {
                    object[] sqlParams;
                    var sql = BuildQuerySql(src, data, report, accessor, out sqlParams);
                    result = accessor.Find(sql, sqlParams, data);
                }
                if ("0".Equals(paraType) || "3".Equals(paraType))
                {
                    string formatText = string.IsNullOrEmpty(text) ? "" : text;
                    foreach (var key in data.Keys)
                    {
                        string value = "";
                        if (data[key] != null)
                        {
                            value = data[key].ToString();
                        }
                        formatText = formatText.Replace("{@" + key + "}", value);
                    }
                    report.AddParam(paraName, formatText);
                    if ("3".Equals(paraType))
                    {
                        text = formatText;
                    }
                }
                if (result != null)
                {
                    if ("1".Equals(paraType))
                    {
                        // Type "1" adds the whole result as detail rows, just as in
                        // FillDataByTemplate.
                        report.FillData(result);
                    }
                    else if (result.Rows.Count > 0)
                    {
                        if ("2".Equals(paraType) || "5".Equals(paraType))
                        {
                            foreach (DataColumn column in result.Columns)
                            {
                                if (!data.ContainsKey(column.ColumnName))
                                {
                                    var value = result.Rows[0][column.ColumnName];
                                    report.AddParam(column.ColumnName, value);
                                    if ("2".Equals(paraType))
                                    {
                                        data.Add(column.ColumnName, value);
                                    }
                                }
                            }
                        }
                        else if ("3".Equals(paraType))
                        {
                            text = string.IsNullOrEmpty(text) ? "{0}" : text;
                            int length = result.Columns.Count;
                            object[] paramValues = new object[length];
                            for (int i = 0; i < length; i++)
                            {
                                paramValues[i] = result.Rows[0][i];
                            }
                            report.AddParam(paraName, string.Format(text, paramValues));
                        }

                    }
                }
                if (!string.IsNullOrEmpty(script?.Trim()))
                {
                    // The script's return value is ignored; only its effects on data, report and
                    // accessor matter.
                    ProcessData(script, data, report, accessor, result);
                }
            }
            return report.BuildReportDataXml();
        }
        
        private static object ProcessData(string script, Dictionary<String, Object> data, ReportBuilder report, DataAccessor accessor, DataTable result)
        {
            // Copies data entries into script variables, skipping keys that contain brackets or
            // braces. The script also gets the item's query result (possibly null) as resultsets,
            // plus the accessor, a params wrapper over the full data and the builder. The script's
            // result is returned to the caller.
            var parameters = new Dictionary<string, object>();
            if (null != data)
            {
                foreach (var kv in data)
                {
                    //排除直接配置传语法错误的数据
                    if (!kv.Key.Contains("[")
                        && !kv.Key.Contains("]")
                        && !kv.Key.Contains("}")
                        && !kv.Key.Contains("{")
                        )
                    {
                        parameters[kv.Key] = kv.Value;
                    }
                }
            }
            parameters["resultsets"] = result;
            parameters["accessor"] = accessor;
            parameters["params"] = new NullableValueDictionary(data);
            parameters["report"] = report;
            return JScriptEval.Invoke(script, parameters);
        }

        private static string BuildQuerySql(string sqlScript, Dictionary<String, Object> data, ReportBuilder report, DataAccessor dbAccess, out object[] sqlParams)
        {
            // sqlParams is always set to null on every path, and empty or whitespace-only text
            // returns "". Text without "<%" is returned unchanged as SQL.
            sqlParams = null;
            if (string.IsNullOrEmpty(sqlScript?.Trim()))
                return "";
            //JScript 编译模式
            if (sqlScript.Contains("<%"))
            {
                // With "<%", the text is treated as a JScript template. Plain keys become script
                // variables, and keys with brackets or braces are replaced as literal text
                // instead.
                var parameters = new Dictionary<string, object>();
                if (data != null)
                {
                    foreach (var kv in data)
                    {
                        //排除直接配置传语法错误的数据
                        if (!kv.Key.Contains("[")
                            && !kv.Key.Contains("]")
                            && !kv.Key.Contains("}")
                            && !kv.Key.Contains("{")
                            )
                        {
                            parameters[kv.Key] = kv.Value;
                        }
                        //报表字段替换所有存在类似字段
                        //The value is written into the SQL text as a literal, so its apostrophes are doubled.
                        else
                        {
                            // A key already shaped like "$param...}" is replaced as it stands; any
                            // other bracketed key is wrapped first. For example, key "[x]" with
                            // value "O'Neil" turns every "$param[x]}" into O''Neil, and a null
                            // value gives an empty string.
                            if (kv.Key.StartsWith("$param") && kv.Key.EndsWith("}"))
                            {
                                sqlScript = sqlScript.Replace(kv.Key, (kv.Value ?? "").ToString().Replace("'", "''"));
                            }
                            else
                            {
                                sqlScript = sqlScript.Replace("$param" + kv.Key + "}", (kv.Value ?? "").ToString().Replace("'", "''"));
                            }
                        }
                    }
                }
                parameters["params"] = new NullableValueDictionary(data);
                parameters["report"] = report;
                parameters["accessor"] = dbAccess;
                // The script's result, converted with ToString, is the final SQL; a null result
                // throws so that an empty query never runs.
                var res = JScriptEval.Invoke(sqlScript, parameters);
                if (null == res)
                {
                    throw new Exception("报表拼写SQL，处理后结果为NULL");
                }
                sqlScript = res.ToString();
            }
            return sqlScript;
        }

        public static async Task<string> BuildReportDataAsync(long id, Dictionary<String, Object> data)
        {
            // Runs the whole build on a pool thread, so data is modified from that thread.
            return await Task.Run(() => BuildReportData(id, data));
        }

        private void Start()
        {
            // Starts only viewers that are not already running, so a second call has no further
            // effect.
            if (AxGRDisplayViewer != null && !AxGRDisplayViewer.Running)
                AxGRDisplayViewer.Start();
            if (AxGRPrintViewer != null && !AxGRPrintViewer.Running)
                AxGRPrintViewer.Start();
        }

        /// <summary>
        /// A failure to stop is shown as an alert rather than thrown, so the load or fill that
        /// called it continues.
        /// </summary>
        private void Stop()
        {
            try
            {
                if (AxGRDisplayViewer != null && AxGRDisplayViewer.Running)
                    AxGRDisplayViewer.Stop();
                if (AxGRPrintViewer != null && AxGRPrintViewer.Running)
                    AxGRPrintViewer.Stop();
            }
            catch(Exception e)
            {
                WdWinUtils.Alert("报表关闭失败：" + e.Message, "警告");
            }
        }

        private void Refresh()
        {
            // Redraws whichever viewers are bound after their data change.
            if (AxGRDisplayViewer != null)
                AxGRDisplayViewer.Refresh();
            if (AxGRPrintViewer != null)
                AxGRPrintViewer.Refresh();
        }

        private void FillData(IGridppReport Report, DataTable dt, bool empty = true)
        {
            // Columns are matched once to recordset fields by case-insensitive name, and then each
            // row is appended with only the matched, non-null values. Example: fields PatName and
            // Age, with columns patname, Age and Ward, give two pairs (patname to PatName, Age to
            // Age), and Ward is ignored. A null table does nothing.
            if (dt == null)
                return;

            MatchFieldPairType[] MatchPairs = new MatchFieldPairType[Math.Min(Report.DetailGrid.Recordset.Fields.Count,
                dt.Columns.Count)];

            int MatchPairsCount = 0;

            for (int I = 0; I < dt.Columns.Count; I++)
            {
                foreach (IGRField Field in Report.DetailGrid.Recordset.Fields)
                {
                    // The break stops at the first field that matches, so each column fills at
                    // most one field.
                    if (String.Compare(Field.Name, dt.Columns[I].ColumnName, true) == 0)
                    {
                        MatchPairs[MatchPairsCount].grField = Field;
                        MatchPairs[MatchPairsCount].MatchColumnIndex = I;
                        MatchPairsCount++;
                        break;
                    }
                }
            }

            // With empty true (the default), existing records are cleared first; with false, the
            // rows are appended after them.
            if (empty)
                Report.DetailGrid.Recordset.Empty();

            foreach (DataRow Row in dt.Rows)
            {
                Report.DetailGrid.Recordset.Append();
                for (int I = 0; I < MatchPairsCount; I++)
                {
                    // DBNull cells are skipped, so the field keeps whatever value Append gave it
                    // for that record.
                    if (!Row.IsNull(MatchPairs[I].MatchColumnIndex))
                    {
                        MatchPairs[I].grField.Value = Row[MatchPairs[I].MatchColumnIndex];
                    }
                }
                // Post commits the appended record before the next row starts.
                Report.DetailGrid.Recordset.Post();
            }
        }

        private GridppReport GetChildReport(String name)
        {
            // Returns null when no control in the main report has that name.
            return Report.ControlByName(name)?.AsSubReport.Report;
        }

        private GridppReport GetChildReport(GridppReport report, String name)
        {
            // Same lookup within a given report, so nested subreports can be reached one level at
            // a time.
            return report.ControlByName(name)?.AsSubReport.Report;
        }


        private struct MatchFieldPairType
        {
            /// <summary>
            /// Pairs a recordset field with the index of the DataTable column that feeds it.
            /// </summary>
            public IGRField grField;
            public Int32 MatchColumnIndex;
        }

        /// <summary>
        /// 列表打印窗口
        /// </summary>
        Window _PrintWindow = null;

        /// <summary>
        /// 预览窗口自定义按钮事件代理
        /// </summary>
        private Action<int> OnCustomButtonClick;

        /// <summary>
        /// 预览控件自定义按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AxGRDisplayViewer_CustomButtonClick(object sender, _IGRDisplayViewerEvents_CustomButtonClickEvent e)
        {
            // Passes the button id to the handler set by the latest LoadPrinterConf; clicks before
            // any handler is set do nothing.
            OnCustomButtonClick?.Invoke(e.btnID);
        }

        /// <summary>
        /// 打印预览自定义按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AxGRPrintViewer_CustomButtonClick(object sender, _IGRPrintViewerEvents_CustomButtonClickEvent e)
        {
            // Same forwarding for the print viewer, so both viewers share one handler and one set
            // of button ids.
            OnCustomButtonClick?.Invoke(e.btnID);
        }
    }
}

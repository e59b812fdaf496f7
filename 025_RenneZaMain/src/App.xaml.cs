/*
 * Runs the WPF client's startup, exception handling and shutdown. OnStartup sets up logging,
 * creates the setting and export folders, copies any missing config files into place and loads the
 * configuration. When started without arguments, it counts running processes of the main
 * executable through WMI. If a second instance from this folder is already running, it starts a
 * backup copy of the program folder, recorded in per-version config slots, and shuts itself down.
 * Otherwise it installs the exception handlers and calls InitializeUpdate, which loads
 * RenneZa.Common by reflection to check for updates and, when no update applies, uploads login
 * records for older client files. IsCallShutdown is set by HandleException and read by the
 * WinForms exception handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Admin;
using Log4NetDemo;
using RenneZa.Admin.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.Controls.Component;
using RenneZa.His.Common;
using RenneZa.His.Common.DB;
using RenneZa.His.Common.Util;
using Renneza.Service.Client;
using Renneza.Service.Client.Network;

namespace RenneZa.Main
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(Log4NetDemo.Log4NetDemo.GetCurrentClassType());

        protected override void OnStartup(StartupEventArgs e)
        {
            // ConfigureAndWatch also reloads the logging setup whenever log4net.config changes on
            // disk; the relative path resolves against the current working directory.
            log4net.Config.XmlConfigurator.ConfigureAndWatch(new FileInfo("log4net.config"));

            try
            {
                //初始化数据设置目录
                if (!Directory.Exists(SysConstant.SettingPath))
                {
                    Directory.CreateDirectory(SysConstant.SettingPath);
                }
                if (!Directory.Exists(SysConstant.ExportPath))
                {
                    Directory.CreateDirectory(SysConstant.ExportPath);
                }

                //初始化配置文件
                //程序配置
                string rp = AppDomain.CurrentDomain.BaseDirectory;
                string configName = @"appsetting.config";
                // appsetting.config moves from C:\ProgramData into the program folder, while the
                // two files below move from the program folder into SettingPath; each copy happens
                // only when the target is missing, so an existing target is never overwritten.
                string oldConfigPath = @"C:\ProgramData\" + configName;
                string rootPath = rp + configName;
                if (!File.Exists(rootPath) && File.Exists(oldConfigPath))
                {
                    File.Copy(oldConfigPath, rootPath);
                }
                //电脑配置
                configName = @"devsetting.config";
                oldConfigPath = rp + configName;
                rootPath = SysConstant.SettingPath + configName;
                if (!File.Exists(rootPath) && File.Exists(oldConfigPath))
                {
                    File.Copy(oldConfigPath, rootPath);
                }

                //系统配置
                configName = @"syssetting.config";
                oldConfigPath = rp + configName;
                rootPath = SysConstant.SettingPath + configName;
                if (!File.Exists(rootPath) && File.Exists(oldConfigPath))
                {
                    File.Copy(oldConfigPath, rootPath);
                }
                //加载配置文件内容
                HisConfiguration.InitializeConfig(SysConstant.SettingPath);
                // Set during startup, before any window or TextBox has been created.
                FrameworkCompatibilityPreferences.KeepTextBoxDisplaySynchronizedWithTextProperty = false;
                NetUtils.HospitalCode = HisConfiguration.GetConfig(CacheConstant.HospitalCode, "");
            }
            catch
            {
                // Any failure while creating folders, copying or loading config lands here; the
                // message is shown and startup still continues.
                RenneZa.His.Common.WdWinUtils.Alert("程序无权限在此目录生成文件！您将以用管理员身份打开WuDiHis客户端", "提示");
            }

            // The copy launched below passes "new", so a non-empty argument list skips the
            // duplicate-instance check entirely.
            var startArgs = e.Args;
            //处理相同版本前置客户端启多个的问题
            string version = string.Format("v{0}", Application.ResourceAssembly.GetName().Version);
            HisConfiguration.DelRunPathConfig(version);
            int sucessCount = 0;
            //没传启动方式参数时，点击快捷方式启动有两个常驻程序时，将启动运行数小于2的程序
            string curDiskPath = System.AppDomain.CurrentDomain.BaseDirectory;
            if (startArgs == null || startArgs.Length == 0)
            {
                // The WMI query returns every process with the main executable's name, whatever
                // folder it runs from; sucessCount keeps that total for InitializeUpdate.
                using (ManagementObjectSearcher mobjSearch = new ManagementObjectSearcher(string.Format("SELECT * FROM Win32_Process where Name = '{0}'", SysConstant.HisMain)))
                {
                    List<string> cwPath = new List<string>();
                    List<string> otherPath = new List<string>();
                    var exeWeizhi = Path.Combine(curDiskPath, SysConstant.HisMain);
                    using (ManagementObjectCollection collection = mobjSearch.Get())
                    {
                        sucessCount = collection.Count;
                        foreach (ManagementObject process in collection)
                        {
                            var keyName = (string)process["ExecutablePath"];
                            // A process whose executable path contains this folder's executable
                            // path counts as running from here; all others are kept so the slot
                            // check can see which backup copies are busy.
                            if (keyName.Contains(exeWeizhi))
                            {
                                cwPath.Add(keyName);
                            }
                            else
                            {
                                otherPath.Add(keyName);
                            }
                        }
                    }
                    if (cwPath.Count > 1)
                    {
                        // The lock is static, so it serializes threads inside this process only;
                        // it does not coordinate separate instances.
                        lock (thisLock)
                        {
                            // With exactly two processes from this folder, a free backup copy is
                            // started; with three or more, this instance just shuts down without a
                            // message.
                            if (cwPath.Count == 2)
                            {
                                string newExe = "";
                                // Up to ten slots are tried per version, keyed by VersionRunPath
                                // formatted with the version and index. An unused key gets a new
                                // copy; a recorded copy is reused when no other process runs from
                                // it. If all ten are busy, newExe stays empty.
                                for (int i = 0; i < 10; i++)
                                {
                                    var setName = String.Format(CacheConstant.VersionRunPath, version, i);
                                    var slotPath = HisConfiguration.GetConfig(setName, "");
                                    if (string.IsNullOrEmpty(slotPath))
                                    {
                                        string copyFilePath = Directory.GetParent(curDiskPath.Replace(version+"\\","").TrimEnd('\\').TrimEnd('/')).FullName;
                                        string copTagetPath = version+"\\";
                                        string copyName = "rennezaBackups";
                                        var sysId = SnowflakeTool.NextId();
                                        slotPath = Path.Combine(copyFilePath, copTagetPath, copyName + sysId);
                                        // CopyFolder skips subfolders named rennezaBackups, so
                                        // earlier backups are never copied into a new one.
                                        CopyFolder(curDiskPath, slotPath);
                                        newExe = Path.Combine(slotPath, SysConstant.HisMain);
                                        HisConfiguration.SetConfig(setName, slotPath);
                                        break;
                                    }
                                    bool isExits = false;
                                    foreach(var p in otherPath)
                                    {
                                        if (p.Contains(Path.Combine(slotPath, SysConstant.HisMain)))
                                        {
                                            isExits = true;
                                            break;
                                        }
                                    }
                                    if (!isExits)
                                    {
                                        // newExe is set before the existence check, so a slot
                                        // whose folder was deleted is refilled by CopyFolder below
                                        // and the same path is then launched.
                                        newExe = Path.Combine(slotPath, SysConstant.HisMain);
                                        if (File.Exists(newExe))
                                        {
                                            break;
                                        }
                                        //目录运行后被删除后
                                        CopyFolder(curDiskPath, slotPath);
                                        break;
                                    }
                                }
                                if (!string.IsNullOrEmpty(newExe))
                                {
                                    Process.Start(newExe, "new");
                                }
                                else
                                {
                                    //放在桌面时会一直宕机
                                    RenneZa.His.Common.WdWinUtils.Alert("您当前程序已运行!\r\n\r\n请检查系统进程关闭无效进程后再启动客户端。", "提示");
                                }
                                // Returning here skips base.OnStartup and everything after it, so
                                // this instance never opens a window.
                                Shutdown();
                                return;
                            }
                            else
                            {
                                Shutdown();
                                return;
                            }
                        }

                    }
                }
            }
            base.OnStartup(e);

            //api 动态获取
            try
            {
                NetUtils.InitSvrName();//必须初始化，否则API调用失败
            } catch (Exception)
            {
                // An empty ApiUrl makes the check near the end of OnStartup return before
                // InitializeUpdate runs.
                AppConfig.Config.ApiUrl = "";
            }

            this.DispatcherUnhandledException += AppDispatcherUnhandledException;

            // The handler restarts only when the runtime reports the exception as terminating;
            // otherwise HandleException does nothing.
            AppDomain.CurrentDomain.UnhandledException += ((sender, args) => HandleException(sender, args, "", args.IsTerminating));
            System.Windows.Forms.Application.ThreadException += ((sender, args) =>
            {
                // After HandleException has begun a restart, later WinForms exceptions are ignored
                // instead of prompting again.
                if (IsCallShutdown)
                {
                    return;
                }

                if (MessageBox.Show("应用中发生未处理异常是否关闭程序排除问题？\n点击否将中断本次输入操作后继续执行程序并记录异常！", "提示", MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    HandleException(sender, args, args.Exception.Message + "\n异常堆栈：" + args.Exception.StackTrace, true);
                }
            }
            ); //当线程顶级层中的可捕获异常会触发表单线程线程异常处理事件
            // CatchException sends WinForms UI-thread exceptions to the ThreadException handler
            // above instead of the default error dialog.
            System.Windows.Forms.Application.SetUnhandledExceptionMode(System.Windows.Forms.UnhandledExceptionMode.CatchException);//UI程序出现异常时调用什么事件
            //时间格式化统一定义（不支持程序中重复改变）
            RenneZa.Common.Util.DateTimeUtil.SetWindowsSysDateTimeFormat();
            //是否空格搜索
            SearchBox.IsUseSpaceSearch = HisConfiguration.GetBoolConfig("输入空格进行模糊查询", false);
            // Without an API address, no update check or login upload is attempted.
            if (string.IsNullOrEmpty(RenneZa.Common.Model.AppConfig.Config.ApiUrl))
            {
                return;
            }
            //放启动页后导致弹窗时（应用成功更新关闭启动页）弹窗先于启动页显示
            InitializeUpdate(true, sucessCount);//重复的在弹窗处理
        }
        #region 
        /// <summary>
        /// Returns 1 on success and 0 after showing the error. Existing files are overwritten.
        /// Subfolders named rennezaBackups are skipped at every depth.
        /// </summary>
        public int CopyFolder(string sourceFolder, string destFolder)
        {
            // Each recursive call has its own try block. A failure in a subfolder shows an alert
            // and returns 0 for that call only; the caller ignores the returned value and goes on
            // with the remaining folders, so the top call can still return 1.
            try
            {
                // 如果目标文件夹不存在，则创建目标文件夹
                if (!Directory.Exists(destFolder))
                {
                    Directory.CreateDirectory(destFolder);
                }

                // 获取源文件夹中的所有文件
                string[] files = Directory.GetFiles(sourceFolder);

                // 复制每个文件到目标文件夹
                foreach (string file in files)
                {
                    string fileName = Path.GetFileName(file);
                    string destFile = Path.Combine(destFolder, fileName);
                    File.Copy(file, destFile, true); // 复制文件
                }
                // 递归复制子文件夹及其内容
                string[] subDirs = Directory.GetDirectories(sourceFolder);
                foreach (string subDir in subDirs)
                {
                    string dirName = Path.GetFileName(subDir);
                    if (!"rennezaBackups".Equals(dirName))
                    {
                        string destSubDir = Path.Combine(destFolder, dirName);
                        CopyFolder(subDir, destSubDir);
                    }

                }
                return 1;
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
                return 0;
            }
        }

        #endregion
        /// <summary>
        /// Acts only when isReboot is true. It caches the open document, sets IsCallShutdown, logs
        /// the message, starts RestartStarter.exe and shuts the application down; when isReboot is
        /// false, the exception is not logged here.
        /// </summary>
        private void HandleException(object sender, object args, string message, bool isReboot = false)
        {
            if (isReboot)
            {
                //双击图标关闭时候 操作程序可以缓存文档 关闭程序时候 检查有没有缓存文档 有的话  弹提示窗口
                RenneZa.Emr.Main.Fragments.BingLiMgrVM.CacheDocument(false);
                IsCallShutdown = true;
                log.Error(message);
                // The argument is the process id and the icon path joined by '|', for example
                // "1234|D:\App\wd.ico".
                Process.Start(AppDomain.CurrentDomain.BaseDirectory + "RestartStarter.exe", Process.GetCurrentProcess().Id + "|" + System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wd.ico"));
                Application.Current.Shutdown();
            }
        }
        /// <summary>
        /// 检查并升级程序
        /// </summary>
        public async static void InitializeUpdate(bool isStart = false, int exeCount = 0)
        {
            var assembly = Assembly.GetExecutingAssembly();//2024-02-26 13:52:12将原有获取入口程序修改为自定义编译DLL的，部分版本固定住有BUG无法进入本地配置获取方式
            var assemblyTitle = assembly.GetCustomAttribute<AssemblyTitleAttribute>() ?? null;
            Version clientVersion = Assembly.GetExecutingAssembly().GetName().Version;

            // Indexing [0] requires the assembly to carry the Product and Company attributes;
            // without them an IndexOutOfRangeException is thrown.
            string assemblyProduct = ((AssemblyProductAttribute)assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false)[0]).Product;
            string assemblyCompany = ((AssemblyCompanyAttribute)assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false)[0]).Company;

            AboutFragment.AssemblyName = assemblyProduct;
            AboutFragment.AssemblyCompany = assemblyCompany;
            AboutFragment.AssemblyVersion = clientVersion.ToString();

            string updateUrl = AppConfig.Config.UpdateUrl;
            string fileName = SysConstant.RennezaUpdate;
            FileInfo fi = new FileInfo(fileName);
            // A file that is missing or shorter than 10 bytes is treated as absent and downloaded
            // again into the program folder.
            if (!fi.Exists || fi.Length < 10)
            {
                HisFileUtils.ServiceFileDownload(AppDomain.CurrentDomain.BaseDirectory, fileName, false, "");
            }
            fileName = SysConstant.CommonLibName;
            fi = new FileInfo(fileName);
            if (!fi.Exists || fi.Length < 10)
            {
                HisFileUtils.ServiceFileDownload(AppDomain.CurrentDomain.BaseDirectory, fileName, false, "");
            }

            //CheckUpdate
            Assembly commonAssembly = null;
            try
            {
                // If RenneZa.Common cannot be loaded, the method ends silently, with no update
                // check and no login upload.
                commonAssembly = Assembly.Load("RenneZa.Common");
            } catch (Exception)
            {
                return;
            }
            Type renneZaCommonBase = commonAssembly.GetType("RenneZa.Common.Base.RenneZaCommonBase");
            MethodInfo method = renneZaCommonBase.GetMethod("InitializeUpdate", BindingFlags.Static | BindingFlags.Public);
            string timeOut = (string)(renneZaCommonBase.GetField("UpdateCheckTimeOut", BindingFlags.Static | BindingFlags.Public)).GetValue(null);
            // The last argument is the timeout value read from the library, with the main
            // executable name appended to it as a string.
            Task<bool> isUpdated = (Task<bool>)method.Invoke(null, new object[] { updateUrl, assemblyTitle.Title, clientVersion, HisConfiguration.GetConfig(CacheConstant.HospitalCode),timeOut+ SysConstant.HisMain});
            if (await isUpdated)
            {
                // The prompt appears only when more than one main process was counted at startup.
                // When exeCount is 1 or less, or the user declines, the local database is closed
                // and the library's update process is started.
                if (exeCount > 1 && RenneZa.Common.Fragments.WdMessageBox.WinConfirm("程序可能已经被更新，确认启动吗?", "提示"))
                {//点击启动程序
                 //Kill()执行即将当前程序从杀死，下面的代码将会是付油盐，所以放到外面
                    AdminUtil.KillAllExe();
                    return;
                }
                else
                {
                    HisLocalDB.Close();
                    renneZaCommonBase.GetMethod("CallUpdateProcess", BindingFlags.Static | BindingFlags.Public).Invoke(null, new object[] { true });
                }
            }
            // isUpdated has already been awaited, so Result returns immediately without blocking;
            // the login upload runs only on the startup call.
            if (!isUpdated.Result && isStart)
            {//缓存处理
                try
                {
                    string otherDevice = HisConfiguration.GetConfig(CacheConstant.LoginAccount);
                    if (string.IsNullOrWhiteSpace(otherDevice))
                    {
                        return;
                    }
                    List<object> previousAccounts = new List<object>();
                    try
                    {
                        // If the request throws, previousAccounts stays an empty list, the loop
                        // below adds nothing, and nothing is uploaded.
                        previousAccounts = await ServiceRequestV2.Get("api/login/myAccounts").Arg("account", otherDevice).Arg("password", "").Arg("appName", SysConstant.HisMain).RequestList();
                        if ((previousAccounts?.Count ?? 0) == 0)
                        {
                            return;
                        }
                    }
                    catch (Exception)
                    {

                    }
                    //如果在线正式 账号上传登陆记录新类
                    Type loginRecordType = commonAssembly.GetType("RenneZa.Common.Base.RenneZaOBJ");
                    // Each property is set only if the loaded type defines it, so a missing
                    // property is skipped instead of throwing.
                    object loginRecordOBJ = Activator.CreateInstance(loginRecordType);
                    PropertyInfo serviceUrlPI = loginRecordType.GetProperty("ServiceUrl");
                    if (serviceUrlPI != null)
                    {
                        serviceUrlPI.SetValue(loginRecordOBJ, new Uri(updateUrl));
                    }
                    PropertyInfo typePI = loginRecordType.GetProperty("Type");
                    if (typePI != null)
                    {
                        typePI.SetValue(loginRecordOBJ, "");
                    }
                    PropertyInfo IsSyncPI = loginRecordType.GetProperty("IsSync");
                    if (IsSyncPI != null)
                    {
                        IsSyncPI.SetValue(loginRecordOBJ, true);
                    }
                    Type rennezaOBJLogin = commonAssembly.GetType("RenneZa.Common.Base.RenneZaOBJLogin");
                    // A List of the RenneZaOBJLogin type is built by MakeGenericType so it can be
                    // assigned to the typed LoginList property; a List<object> could not be
                    // assigned.
                    IList loginList = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(rennezaOBJLogin));
                    // The account objects are read through dynamic, so a missing PrevFPPath or
                    // ClientVersion member fails at run time and is caught by the outer handler.
                    foreach (dynamic login in previousAccounts)
                    {
                        string path = login.PrevFPPath;
                        string prevFileName = Path.GetFileName(path);
                        if (File.Exists(prevFileName))
                        {
                            // Version.Parse throws on a missing or malformed version string; that
                            // ends the whole upload through the outer catch.
                            Version version = Version.Parse(FileVersionInfo.GetVersionInfo(prevFileName).FileVersion);
                            if (Version.Parse(login.ClientVersion) <= version)
                            {
                                continue;
                            }
                        }
                        //没有该文件或文件存在但要过期，都需要上传日志

                        object localLogin = Activator.CreateInstance(rennezaOBJLogin);
                        PropertyInfo fPathPI = rennezaOBJLogin.GetProperty("FPath");
                        if (fPathPI != null)
                        {
                            fPathPI.SetValue(localLogin, path);
                        }
                        PropertyInfo isExistsPI = rennezaOBJLogin.GetProperty("IsExists");
                        if (isExistsPI != null)
                        {
                            isExistsPI.SetValue(localLogin, true);
                        }
                        PropertyInfo isDownLoadPI = rennezaOBJLogin.GetProperty("IsDwonLoad");
                        if (isDownLoadPI != null)
                        {
                            isDownLoadPI.SetValue(localLogin, false);
                        }
                        PropertyInfo isOpenPI = rennezaOBJLogin.GetProperty("IsOpen");
                        if (isOpenPI != null)
                        {
                            isOpenPI.SetValue(localLogin, false);
                        }
                        //上传日志信息
                        loginList.Add(localLogin);
                    }
                    // Config is cleared and AddOBJLogin is invoked only when at least one entry
                    // was collected. AddOBJLogin is found by name as a public method and invoked
                    // with a null target, so it must be static.
                    if (loginList.Count > 0)
                    {
                        //重新登录缓存之前服务
                        HisConfiguration.DelRunPathConfig("");
                        PropertyInfo logListP = loginRecordType.GetProperty("LoginList");
                        if (logListP != null)
                        {
                            logListP.SetValue(loginRecordOBJ, loginList);
                        }
                        renneZaCommonBase.GetMethod("AddOBJLogin").Invoke(null, new object[] { loginRecordOBJ });
                    }
                    previousAccounts = null;
                }
                catch (Exception cex)
                {
                    // Errors are shown rather than rethrown, so a failed upload never ends the
                    // async void method with an exception.
                    Console.WriteLine(cex);
                    RenneZa.His.Common.WdWinUtils.Alert(cex.Message, "提示");
                }//防止出现崩溃
            }
        }
        #region 异常处理
        public void AppDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking the exception handled keeps the application running after any dispatcher
            // exception.
            e.Handled = true;//表示此异常已经处理 
            string mess = e.Exception.Message??"";
            // The alert is suppressed for three known message patterns; those exceptions are still
            // logged below.
            if (!(mess.Contains("Warning - binding source property")&& mess.Contains("Dispatcher")) && !(mess.Contains("加载文件时无法写入文件() - 已中止。")) && !(mess.Contains("删除 () 失败。") ))
            {
                WdWinUtils.Alert("系统提示，遇到异常：" + e.Exception.Message, "提示");
            }
            // Only an exact match of this message triggers the forced collection.
            if ("指定的编码与目标布局的编码信息不匹配".Equals(mess))
            {//伪垃圾回收
                GC.Collect();
            }
            // Every dispatcher exception is logged, whether or not an alert was shown.
            Log4NetDemo.Log4NetDemo.WriteLog(LogType.ERROR, e.Exception.Message, e.Exception);
        }
        #endregion

        protected override void OnExit(ExitEventArgs e)
        {
            try
            {
                // A failure to close the local database is ignored so that base.OnExit still runs.
                HisLocalDB.Close();
            }
            catch
            {
                //ignore
            }
            
            base.OnExit(e);
        }
        #region 代码维护
        /// <summary>
        /// Static, so all instances of App in this process share the same lock used by the
        /// duplicate-instance check in OnStartup.
        /// </summary>
        private static readonly object thisLock = new object();
        /// <summary>
        /// Set by HandleException when a restart starts; the WinForms exception handler checks it
        /// so it does not prompt again.
        /// </summary>
        private bool IsCallShutdown = false;

        #endregion

    }
}

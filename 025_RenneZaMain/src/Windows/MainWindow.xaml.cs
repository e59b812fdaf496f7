/*
 * Runs the workstation's main window shell. The constructor fills the view model with service and
 * user data, prepares the idle-input struct and applies the WeiHu flag. The Loaded handler runs in
 * a fixed order: it connects the page stack to the window's panels, starts the local cache and
 * shuts the program down if that fails, then creates the commands and the one-second clock and
 * lock timer. When not running offline it also starts two refresh timers, then loads menus and the
 * settings file. Closing asks for confirmation unless logging out, and OnClosed stops every timer
 * that was created.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using RenneZa.Admin;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using System.Windows.Media;
using log4net;
using System.Reflection;
using System.Diagnostics;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using System.IO;
using System.Collections.ObjectModel;
using RenneZa.Main.Fragments;
using Renneza.Service.Client.Network;
using System.Dynamic;
using RenneZa.Main.Model.Menu;
using Renneza.Service.Client;
using RenneZa.Admin.Fragments;
using RenneZa.Admin.Fragments.Setting;
using RenneZa.His.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Fragments;
using RenneZa.DB.SQLite;
using RenneZa.His.Common.HisCache;


using Fragment = RenneZa.Common.Fragments.Fragment;
using Window = System.Windows.Window;

using Brushes = System.Windows.Media.Brushes;
using DoubleAnimation = System.Windows.Media.Animation.DoubleAnimation;
using Timer = System.Windows.Threading.DispatcherTimer;
using RenneZa.Common.Extension;
using RenneZa.Main.Controls;

namespace RenneZa.Main.Windows
{
    using His = RenneZa.His.Common.His;

    public partial class MainWindow : Window
    {
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

      
        /// <summary>
        /// Given to NetUtils in the constructor, so the network layer can put a new line name into
        /// the bound user info.
        /// </summary>
        private void ChangeLineAction(string lineName)
        {
            Model.UserInfo.LineName = lineName;
        }
        /// <summary>
        /// Fills dwTime with the tick count of the last keyboard or mouse input; cbSize must hold
        /// the struct size first, which the constructor sets.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        extern static bool GetLastInputInfo(ref LastInputInfo plii);

        /// <summary>
        /// Null while the lock prompt is up, so ticks that arrive during the modal dialogs skip the
        /// idle check; it is set again after a successful re-login.
        /// </summary>
        private LastInputInfo? Info;

        /// <summary>
        /// Idle minutes before the seat locks. It stays 60 until the first tick at second 0 reloads
        /// it from settings.
        /// </summary>
        private int SettingsLockTime = 60;

        /// <summary>
        /// Reloaded once a minute in TimerTick; it chooses both the lock time and which lock
        /// message is shown.
        /// </summary>
        private static bool isDefaultPwd = false;
        
       
        /// <summary>
        /// When true, OnClosing skips the exit prompt and opens a new login window instead of
        /// writing the logout log.
        /// </summary>
        public bool Logouted { get; set; }

        /// <summary>
        /// Ticks every second. OnClosed stops it, so both the logout path and the lock loop read
        /// IsEnabled to learn whether a Close call really closed the window.
        /// </summary>
        private Timer Timer { get; set; }

        /// <summary>
        /// Created only when not running offline; it stays null otherwise, which is why OnClosed
        /// checks it for null.
        /// </summary>
        private Timer KuCunTimer { get; set; }

        private Timer CacheTimer { get; set; }

        public MainWindow(UserInfo userInfo)
        {
            InitializeComponent();

            // IndexName of the current address row, or empty when there is no row; it picks the
            // area's service info.
            string areaName = Renneza.Service.Client.Network.NetUtils.AddressRowByCurrentUrl()?.IndexName ?? "";

            Model.ServiceInfo = RenneZa.Admin.AdminUtil.AreaSvrInfo(areaName);
            Model.UserInfo = userInfo;

            // GetLastInputInfo needs cbSize set to the struct's size; the filled template is kept
            // and copied on each tick.
            LastInputInfo m = new LastInputInfo();
            m.cbSize = Marshal.SizeOf(m);
            this.Info = m;

            // WeiHu mode is on when the configured hospital name equals the constant. It is stored
            // both on the model and on the static His flag, and that flag turns off the idle lock
            // in TimerTick.
            bool IsWeiHu = SysConstant.WeiHuHospitalName.Equals(HisConfiguration.GetConfig("HospitalName", ""));
            Model.IsWeiHu = IsWeiHu;
            RenneZa.His.Common.His.IsWeiHuOrg = IsWeiHu;
            if (IsWeiHu)
            {
                // YunWeiUserMenus checks His.his.HospitalName rather than the config value read
                // above, so it acts only when both names match.
                YunWeiUserMenus();
                RenneZa.His.Common.His.WeiHuUserName = RenneZa.His.Common.His.his.UserName;
                RenneZa.His.Common.His.WeiHuUserId = RenneZa.His.Common.His.his.UserId;
            }

            Renneza.Service.Client.Network.NetUtils.ChangeLineAction = ChangeLineAction;
        }


        /// <summary>
        /// 运维功能菜单
        /// </summary>
        internal void YunWeiUserMenus()
        {
            // In WeiHu mode strong passwords are required. Every account except the admin gets an
            // empty, non-null menu list, so NetworkLoadMenus loads no menus and sends no menu
            // request.
            if (SysConstant.WeiHuHospitalName.Equals(RenneZa.His.Common.His.his.HospitalName))
            {
                SysConstant.IsUseStrongPassword = true;
                if (!RenneZa.His.Common.His.his.UserAccount.Equals(SysConstant.AdminUser))
                {
                    Model.UserInfo.MenuDatas = new List<Object>();
                }
            }
        }

        /// <summary>
        /// Sets the visual states before the first render and subscribes to Loaded, where the rest
        /// of the start-up work happens.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            UpdateState();

            Loaded += MainWindow_Loaded;
        }

        private async void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The pages' services: a pushed page goes on the window's stack, and messages, notices
            // and loading come from the window's panels, reached through the parent chain.
            Container.ParentFragment = Fragment;
            Fragment.Messager = Messager;
            Fragment.Notifier = Notifier;
            Fragment.Loading = PageLoading;

            // The local tables are registered, and offline the lease is checked, before anything
            // reads them; a failed start ends the program, as its message says.
            await HisLocalCacheUtil.CacheInitData("");
            // IsInitComplete is false after a failed start, and nothing below may run without the
            // local tables.
            if (!HisLocalCacheUtil.IsInitComplete)
            {
                Application.Current.Shutdown();
                return;
            }

            // The commands are assigned only after the cache start has succeeded.
            Model.CommandToggle = new ActionCommand(OnCommandToggle);
            Model.CommandSetting =new ActionCommand(OnCommandSetting);
            Model.CommandOutLineSetting = new ActionCommand(OutLineSetting);
            Model.CommandChangeLogin = new ActionCommand(OnChangeLogin);
            Model.CommandRemote = new ActionCommand(OnRemoteApplyService);
            Model.CommandMenuTop = new ActionCommand(OnCommandMenuTop, 0);
            Model.CommandMenuLeft = new ActionCommand(OnCommandMenuLeft, 0);
            Model.CommandMenuToggle = new ActionCommand(OnCommandMenuToggle);
            Model.CommandMenuExpanded = new ActionCommand(OnCommandMenuExpanded);
            // The container reports page switches through the tree menu's command.
            Container.CommandSwitched = TreeMenu.CommandSwitched;
            Timer = new Timer();
            Timer.Tick += TimerTick;
            // One-second interval: each tick updates the clock and checks idle time.
            Timer.Interval = new TimeSpan(0, 0, 0, 1);
            Timer.Start();

            // Offline runs create neither refresh timer.
            if (!HisLocalCacheUtil.IsOutLineRuning)
            {
                string lineTypes = Renneza.Service.Client.Network.NetUtils.AddressRowByCurrentUrl()?.IndexName ?? "";
                // The line counts as offline when IndexName equals the integer text of
                // LineTypes.OutLine; that line refreshes less often.
                var isOutLine = ((int)LineTypes.OutLine).ToString().Equals(lineTypes);

                KuCunTimer = new Timer();
                KuCunTimer.Tick += SqlLiteKuCunDatas;
                // Every 6 minutes on the offline line type, otherwise every 2; LoadCacheCheck
                // still decides whether a tick does any work.
                KuCunTimer.Interval = new TimeSpan(0, isOutLine ? 6 : 2, 0);
                KuCunTimer.Start();

                CacheTimer = new Timer();
                CacheTimer.Tick += SqlLiteCacheDatas;
                // Every 15 minutes on the offline line type, otherwise every 5.
                CacheTimer.Interval = new TimeSpan(0, isOutLine ? 15 : 5, 0);
                CacheTimer.Start();
            }

            // Started without awaiting; it reports its own errors and then runs the config and
            // default-department steps.
            NetworkLoadMenus();

            // Runs on a thread-pool thread so the file download or unzip does not block the UI;
            // WaitMessage shows progress meanwhile.
            Task.Run(() =>
            {
                LocalStaticFile();
            });
        }

        /// <summary>
        /// Downloads setting.zip when it is missing or empty. Otherwise it unzips the file when
        /// config.json is absent, and when both files exist it does nothing. A failure shows an
        /// alert, and WaitMessage is cleared in every case.
        /// </summary>
        private void LocalStaticFile()
        {
            Model.WaitMessage = "加载文件中...";
            bool isOk = true;
            string StaticFileName = "setting.zip";
            string fileName = SysConstant.SettingPath + StaticFileName;

            FileInfo settingFile = new FileInfo(fileName);
            if (!settingFile.Exists || settingFile.Length == 0)
            {
                isOk = HisFileUtils.ServiceFileDownload(SysConstant.SettingPath, StaticFileName, true);
            }
            else if (!File.Exists(SysConstant.SettingPath + "config.json"))
            {
                isOk = HisFileUtils.ZipFileUnzip(SysConstant.SettingPath, StaticFileName);
            }

            if (!isOk)
            {
                WdWinUtils.Alert("初始化配置失败，请联系管理员~", "提示");
            }
            Model.WaitMessage = "";
        }

        /// <summary>
        /// 窗口关闭事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (!e.Cancel)
            {
                ((Fragment)Container).OnClosing(e);
            }

            // Asks only for a plain exit, not a logout or an already cancelled close; any answer
            // but Yes cancels the close.
            if (!(Logouted || e.Cancel))
            {
                if (WdWinUtils.AskYesNo("确定退出医生工作站吗？", "退出确认") != MessageBoxResult.Yes)
                {
                    e.Cancel = true;
                    return;
                }
            }


            if (Logouted && !e.Cancel)
            {
                // After a logout a fresh login window becomes the application's main window; in
                // this branch no logout log is written.
                Application.Current.MainWindow = new LoginWindow();
                Application.Current.MainWindow.Show();
            }
            else if (!e.Cancel)
            {
                SaveLoginLog(false);
            }
        }


        /// <summary>
        /// Writes the login or logout record through HisUtils; a logout also calls YxSysLoginout.
        /// OnClosing and ApplicationRestart call it with false.
        /// </summary>
        public static void SaveLoginLog(bool isLogin = true)
        {
            HisUtils.SaveLoginLog(isLogin);
            if (ThirdParty.Interface.SmartAudit.SmartAuditService.IsUse())
            {

            }
            if (!isLogin)
            {
                BjYxRequest.YxSysLoginout();
            }
        }
   

        /// <summary>
        /// Frees the tray icon and stops the area recognizer and each timer that was created. A
        /// stopped Timer is how the logout and lock paths detect that the window really closed.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            TrayIcon.Dispose();
            if (Timer != null)
            {
                Timer.Stop();
            }

            if (KuCunTimer != null)
            {
                KuCunTimer.Stop();
            }

            if (CacheTimer != null)
            {
                CacheTimer.Stop();
            }
            AreaRecognizeEachOther.Stop();
        }

        private async void TimerTick(object sender, EventArgs e)
        {
            // Model.Now drives the clock display and the once-a-minute settings refresh below.
            Model.Now = DateTime.Now;
            // Modal dialogs keep dispatching timer ticks; with Info null those ticks skip this
            // block and cannot open a second lock prompt.
            if (!RenneZa.His.Common.His.IsWeiHuOrg && this.Info != null)
            {
                LastInputInfo tmpInfo = (LastInputInfo)this.Info;

                if (GetLastInputInfo(ref tmpInfo))
                {
                    // Both counts are masked to 31 bits before subtracting, then divided to get
                    // seconds. For example, tick 125000 and last input 5000 give 120 idle seconds.
                    int tickCount = (Environment.TickCount & Int32.MaxValue); ;
                    long lastInputTick = (tmpInfo.dwTime & Int32.MaxValue);
                    long idleTime = (tickCount - lastInputTick) / 1000;
                    
                    // Runs once a minute at second 0, so a changed lock setting or password state
                    // takes effect within a minute.
                    if (Model.Now.Second == 0)
                    {
                        isDefaultPwd = HisLocalCacheUtil.IsDefaultPwd();
                        int lockTimer = HisConfiguration.GetIntConfig("启动后自动锁屏的时间", 30);
                        // With a default password the seat locks after 10 idle minutes. Otherwise
                        // it uses the lock time the settings page saves, which falls back to 30.
                        SettingsLockTime = isDefaultPwd ? 10 : lockTimer;
                    }

                    // Keeps the minute count for the message text, since the loop below runs
                    // across several dialogs.
                    int actionCancellar = SettingsLockTime;
                    // Lock time is in minutes and idle time in seconds: a value of 30 locks after
                    // more than 1800 idle seconds.
                    if(idleTime > SettingsLockTime * 60)
                    {
                        this.Info = null;
                        this.Hide();

                        // Repeats until a re-login succeeds or the window really closes. Answering
                        // No calls Close, which still shows the exit prompt. If the close goes
                        // through, OnClosed has stopped Timer and the method returns. If it is
                        // cancelled, or the login dialog fails, the prompt is shown again.
                        while (true)
                        {
                            string panelLockString;
                            if (isDefaultPwd)
                            {
                                panelLockString = $"系统检测到您已经超过{actionCancellar}分钟未使用，且您正在使用默认密码，请您立即修改该密码！\r\n 座位已经锁定，点击“是”重新验证登录后继续使用，点击“否”退出。";
                            }
                            else
                            {
                                panelLockString = $"您有{actionCancellar}分钟未操作，座位已经锁定，点击“是”重新验证登录后继续使用，点击“否”退出。";

                            }
                            bool result = RenneZa.His.Common.WdWinUtils.WinConfirm(panelLockString, "提示");
                            if (!result)
                            {
                                this.Close();
                                if (!Timer.IsEnabled)
                                {
                                    return;
                                }
                            }

                            if (result)
                            {
                                // A borderless login dialog owned by this window; only a true
                                // result unlocks the seat.
                                LoginWindow loginWindow = new LoginWindow();
                                loginWindow.Owner = this;
                                loginWindow.WindowStyle = WindowStyle.None;
                                bool? loginResult = loginWindow.ShowDialog();
                                if (loginResult == true)
                                {
                                    // Putting the template back turns the idle check on again for
                                    // later ticks.
                                    this.Info = tmpInfo;
                                    break;
                                }
                            }
                        }

                        App.InitializeUpdate(false, 0);

                        // 延迟100ms，保证在此之前完成了MainWindow Show动作。
                        await Task.Delay(100);
                        // When the re-login marked a different login, the flag is reset and the
                        // default department is applied again with isClose true, so open pages are
                        // closed. Its exceptions are ignored so that the window is still shown.
                        if (MainViewModel.IsDiffLogin)
                        {
                            MainViewModel.IsDiffLogin = false;
                            try
                            {
                                await LoginDefaultDept(true);
                            }
                            catch (Exception ex)
                            {

                            }
                        }
                        this.Show();
                        this.Activate();
                    }
                }
            }
        }

      
        /// <summary>
        /// Runs on CacheTimer; LoadCacheCheck decides whether this tick refreshes the cache tables.
        /// </summary>
        private void SqlLiteCacheDatas(object sender, EventArgs e)
        {
            if (LoadCacheCheck(false)) {
                HisLocalCacheUtil.SqlLiteCacheDatas();
            }
        }

        /// <summary>
        /// Runs on KuCunTimer; it uses the KuCun time rule in LoadCacheCheck.
        /// </summary>
        private void SqlLiteKuCunDatas(object sender, EventArgs e)
        {
            if (LoadCacheCheck(true))
            {
                HisLocalCacheUtil.SqlLiteKuCunDatas();
            }
        }

        /// <summary>
        /// From 07:00 to 17:59 every tick may refresh. From 18:00 to 21:59 only a tick that falls
        /// in minute 0 may refresh, or minute 0 or 30 for KuCun. From 22:00 to 06:59 nothing runs.
        /// Whether an evening tick lands on those minutes depends on when the timer started: a
        /// 5-minute timer started at 09:02 ticks at 18:02, 18:07 and so on, and never refreshes in
        /// the evening.
        /// </summary>
        private bool LoadCacheCheck(bool isKuCun = false) 
        {
            bool res = false;
            DateTime nowTime = DateTime.Now;
            if (nowTime.Hour > 6 && nowTime.Hour < 18)
            {
                res = true;
            }
            else if (nowTime.Hour > 17 && nowTime.Hour < 22)
            {
                if (isKuCun)
                {
                    if (nowTime.Minute == 0 || nowTime.Minute == 30)
                    {
                        res = true;
                    }
                }
                else
                {
                    if (nowTime.Minute == 0)
                    {
                        res = true;
                    }
                }
            }
            return res;
        }


        private async void NetworkLoadMenus()
        {
            try
            {
                // Runs again here so the WeiHu menu rule also applies after a login change through
                // LoginSucc.
                YunWeiUserMenus();
                if (Model.UserInfo.MenuDatas != null)
                {
                    await Model.LoadMenus(Model.UserInfo.MenuDatas);
                }
                else
                {

                    // 无登录信息；离线模式；走缓存
                    if (HisLocalCacheUtil.IsOutLineRuning)
                    {
                        // Offline runs with no menu data get two fixed entries, where the second
                        // names the first as its parent through Pid 1000.
                        List<object> tmList = new List<object>();
                        dynamic tmMenu1 = new ExpandoObject();
                        tmMenu1.Id = "1000";
                        tmMenu1.Pid = 0;
                        tmMenu1.Link = "";
                        tmMenu1.MenuCode = "工作会诊";
                        tmMenu1.Name = "医护站";
                        tmMenu1.Icon = null;
                        tmMenu1.CustomKey = null;
                        tmList.Add(tmMenu1);

                        dynamic tmMenu2 = new ExpandoObject();
                        tmMenu2.Id = "1001";
                        tmMenu2.Pid = 1000;
                        tmMenu2.Link = "";
                        tmMenu2.MenuCode = "工作会诊";
                        tmMenu2.Name = "医护站";
                        tmMenu2.Icon = null;
                        tmMenu2.CustomKey = null;
                        tmList.Add(tmMenu2);

                        await Model.LoadMenus(tmList);
                    }
                    else
                    {
                        // Online menus are requested per user; userType is "1" for a hospital
                        // admin and "0" otherwise.
                        List<object> ListData = await Renneza.Service.Client.ServiceRequestV2.Post($"{HisUrls.MenusV42}")
                            .Add("userId", His.his.UserId.ToString())
                            .Add("userType", His.IsHospitalAdmin ? "1" : "0")
                            .RequestList();
                        await Model.LoadMenus(ListData);
                    }
                }
            }
            catch(Exception e)
            {
                WdWinUtils.Alert(e.GetMessage(), "菜单加载异常");
            }

            // Runs even when menu loading failed. Config is loaded first, then the default
            // department, on a background thread.
            if (!HisLocalCacheUtil.IsOutLineRuning)
            {
                await Task.Run(async () =>
                {
                    await HisLocalCacheUtil.InitializeConfig("");
                    await LoginDefaultDept();
                });
            }
        }

      

        /// <summary>
        /// Returns early when the configured department is unknown or the user may not manage it,
        /// but the finally block always refreshes the header and title. Tabs are closed when
        /// isClose is passed or the department changed: for example, an old id "12" and a found
        /// default "15" close all tabs.
        /// </summary>
        private async Task LoginDefaultDept(bool isClose = false)
        {
            string oldDeptId = His.his.DepartmentId;
            try
            {
                // 【处理登录默认科室】
                string deptCode = HisConfiguration.GetConfig(CacheConstant.LoginDefaultDept, "");
                if (!string.IsNullOrEmpty(deptCode))
                {
                    // The Department and CanMangerDept tables are read from the local cache, so
                    // loading must finish first.
                    await HisLocalCacheUtil.WaitCacheLoaded();

                    Dictionary<string, object> param = new Dictionary<string, object>();

                    // 【处理配置数据】
                    param.Add("DeptCode", deptCode);

                    List<object> departs = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department, param);
                    if (departs != null && departs.Count != 0)
                    {
                        param = new Dictionary<string, object>();
                        param.Add("UserId", His.his.UserId);
                        param.Add("DeptCode", deptCode);
                        var manDept = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.CanMangerDept, param);
                        // The user needs a CanMangerDept row for this code; without one the
                        // current department is kept.
                        if ((manDept?.Count ?? 0) == 0)
                        {
                            return;
                        }

                        // 选第一个吧
                        dynamic d = departs[0];
                        // The department id is stored both as a string and as a long, because
                        // other code reads either form.
                        His.his.DepartmentId = d.DepartmentId.ToString();
                        His.his.DepartmentName = d.DepartmentName;
                        His.his.DepartmentIdInt = (long)d.DepartmentId;

                    }
                }
            }
            finally
            {
                // Shows "name,jobnumber" when a job number exists, else the name alone.
                Model.UserInfo.UserName = string.IsNullOrEmpty(His.his.JobNumber) ? His.his.UserName : His.his.UserName + "," + His.his.JobNumber + "";
                Model.UserInfo.OrganName = MainViewModel.GetHospitalName();
                Model.UserInfo.DeptName = His.his.DepartmentName;
                Model.UserInfo.ZhiCheng = His.his.PostName;

                if (!isClose)
                {
                    // 【处理是否关闭已开启的功能界面】
                    isClose = oldDeptId != His.his.DepartmentId;
                }

                if (isClose)
                {
                    // The caller may be a thread-pool thread, so the tab close and the title
                    // change go through the UI dispatcher.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        FragmentTabs.OnCommandCloseAll(null);
                    });
                }

                Application.Current.Dispatcher.Invoke(() =>
                {
                    this.Title = His.his.DepartmentName + " " + His.his.UserName + " 医生工作站";
                });
            }
            
        }

        private void UpdateState()
        {
            // Two separate state groups, one for icon or normal and one for expanded or
            // compressed; false applies them without transitions.
            VisualStateManager.GoToElementState(this, Model.IsIcon ? "MinimizeStyle" : "NormalStyle", false);
            VisualStateManager.GoToElementState(this, Model.IsExpanded ? "ExpandStyle" : "CompressStyle", false);
        }

        private void OnCommandMenuToggle(object obj)
        {
            Model.IsIcon = !Model.IsIcon;
            UpdateState();
            if (Model.IsIcon)
            {
                // In icon mode the tree menu's open branches are all closed.
                TreeMenu.CommandCloseAll.Execute(null);
            }
        }

        private void OnCommandMenuExpanded(object obj)
        {
            // Expanding from a menu click always leaves icon mode.
            Model.IsIcon = false;
            UpdateState();
        }

        private void OnCommandMenuLeft(object obj)
        {
         
            // Forwards the selection only when the container has set its command.
            Container.CommandMenuSelected?.Execute(obj);
            // With the settings page's auto-collapse on, the left menu collapses to icons after each selection.
            bool isMinimize = HisConfiguration.GetBoolConfig("菜单栏自动收起", false);
            if (isMinimize)
            {
                Model.IsIcon = true;
                UpdateState();
            }
        }

        private void OnCommandToggle(object obj)
        {
            Model.IsExpanded = !Model.IsExpanded;
            UpdateState();
        }

        private void OnCommandSetting(object obj)
        {
            // The settings page is pushed only when it is not already the current page, so
            // repeated clicks don't stack copies.
            if(Fragment.Current as SettingsFragment == null)
            {
                SettingsFragment trial = new SettingsFragment();
                Fragment.FragmentStackPush(new FragmentHolder(trial, false), -1);
            }
        }


        private void OutLineSetting(object obj)
        {
            // Same rule as settings: only one copy of the offline-cache page at the top of the
            // stack.
            if(Fragment.Current as LocalDbCacheFragment == null)
            {
                LocalDbCacheFragment localDbCacheFragment = new LocalDbCacheFragment();
                Fragment.FragmentStackPush(new FragmentHolder(localDbCacheFragment, false), -1);
            }
        }

        private void OnChangeLogin(object obj)
        {
            if(Fragment.Current as ChangeToHospitalFragment == null)
            {
                ChangeToHospitalFragment fragment = new ChangeToHospitalFragment(this);
                // The hospital-change page reports back through LoginSucc, which rebuilds the
                // header and menus.
                fragment.Model.LoginSuccAction = LoginSucc;

                Fragment.FragmentStackPush(new FragmentHolder(fragment, false), -1);
            }
        }

        private void LoginSucc(bool succ)
        {
            // A failed change does nothing. A successful one copies the new login's data from
            // His.his, reloads the menus and closes all open pages.
            if (succ)
            {
                Model.UserInfo.UserName = string.IsNullOrEmpty(His.his.JobNumber) ? His.his.UserName : His.his.UserName + "," + His.his.JobNumber + "";
                Model.UserInfo.OrganName = MainViewModel.GetHospitalName();
                Model.UserInfo.IsAdmin = His.his.HospitalCode == ItemCode.HospitalAdminCode;
                Model.UserInfo.MenuDatas = His.his.MenuDatas;
                Model.UserInfo.DeptName = His.his.DepartmentName;
                Model.UserInfo.ZhiCheng = His.his.PostName;
                Model.UserInfo.LoginTime = DateTime.Now.ToString("HH:mm");
                Model.UserInfo.LineName = Renneza.Service.Client.Network.NetUtils.GetLineName();

                NetworkLoadMenus();
                // 初始化页面
                FragmentTabs.OnCommandCloseAll(null);
            }
        }


        private void OnRemoteApplyService(object obj)
        {
            NavMenu targ = new NavMenu();
            // Any parameter other than the two known ones still starts a page, with Link and Name
            // left unset.
            if ("MoRenYaoQiu".Equals(obj.ToString()))
            {
                targ.Link = "MainHost/RemoteControlApply";
                targ.Name = "默认要求";
            }
            else if ("ZiDingYaoQiu".Equals(obj.ToString()))
            {
                targ.Link = "MainHost/RemoteControlApplyOther";
                targ.Name = "自定要求";
            }

            Container.FragmentStart(TreeMenu.MenuToFragmentModel(targ));
        }

        private void OnCommandMenuTop(object obj)
        {
            NavMenu menu = obj as NavMenu;
            if (menu != null)
            {
                // A top menu that has children fills the left menu; a leaf item opens its page
                // directly.
                if (menu.Children != null && menu.Children.Length > 0)
                {
                    Model.MenusLeft = new ObservableCollection<NavMenu>(menu.Children);
                }
                else
                {
                    Container.FragmentStart(TreeMenu.MenuToFragmentModel(menu));
                }
            }
        }

        private void OnCommandContextMenu(object sender, ExecutedRoutedEventArgs e)
        {
            string part = e.Parameter as string;

            if (part != null)
            {
                // Any exception during logout is ignored, so the window stays as it is.
                if (part == "LoginOut")
                {
                    try
                    {
                        Hide();
                        Close();
                        // OnClosed stops the timer, so a running timer means the close was cancelled.
                        if (Timer != null && Timer.IsEnabled)
                        {
                            Show();
                        }
                    }
                    catch (Exception ex) { }
                }
                else if (part == "Restart")
                {
                    ApplicationRestart();
                }
                else if ("Diagnose".Equals(part))
                {
                    NetUtilsFragment netUtils = new NetUtilsFragment();
                    Fragment.FragmentStackPush(new FragmentHolder(netUtils, false), -1);
                }
                else if ("NetNavigation".Equals(part))
                {
                    ServiceAddressFgm trial = new ServiceAddressFgm();
                    FragmentDialogWindow win = new FragmentDialogWindow(trial);
                    if (win.ShowDialog() == true)
                    {
                        // After OK the new network is applied, the API URL is reset to the default
                        // line, and the shown line name is refreshed.
                        trial.ChangeNetwork();
                        // 使用默认线路
                        NetUtils.SetApiUrl("");
                        NetUtils.InitSvrName();
                        Model.UserInfo.LineName = NetUtils.GetLineName();
                    }
                }
                else if (string.Equals("SwitchDepartment", part))
                {

                    SwitchDeptFragment trial = new SwitchDeptFragment();
                    // After a department is chosen, SelectDept updates the header and closes all
                    // open pages.
                    trial.OnSelectDeptAction = SelectDept;
                    Fragment.FragmentStackPush(new FragmentHolder(trial, false), -1);
                
                }
                
                else if ("RegReport".Equals(part))
                {
                    AdminUtil.OnRegReportCommand();
                }else if ("CleanCache".Equals(part))
                {
                   // Cancelling keeps the cache. Confirming deletes the Sys_ItemDic rows with
                   // PackgeId above 0 and then restarts the app.
                   if (!WdMessageBox.WinConfirm("清空本地缓存后，需要重启应用，确定清空吗？", "提示"))
                   {
                       return;
                   }


                    LocalDbCacheHelper.ExecutSql($"DELETE from Sys_ItemDic  where PackgeId > 0", null);
                    ApplicationRestart();
                }
                else if("UpdateUrl".Equals(part))
                {
                    // Tries explorer, then Iexplorer, then the two Internet Explorer paths in
                    // turn; only the last failure's message is shown.
                    var url = string.Concat(RenneZa.Common.Model.AppConfig.Config.UpdateUrl, "update/");
                    try
                    {
                        Process.Start("explorer", url);
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            Process.Start("Iexplorer", url);
                        }
                        catch (Exception ex1)
                        {
                            try
                            {
                                Process.Start(@"C:\Program Files\Internet Explorer\iexplore.exe", url);
                            }
                            catch (Exception ex2)
                            {
                                try
                                {
                                    Process.Start(@"C:\Program Files (x86)\Internet Explorer\iexplore.exe", url);
                                }catch (Exception ex3)
                                {
                                    WdWinUtils.Alert(ex3.Message,"提示");
                                }
                            }
                        }
                    }
                }
            }
        }

        private void SelectDept()
        {
            Model.UserInfo.DeptName = His.his.DepartmentName;
            FragmentTabs.OnCommandCloseAll(null);
        }

        private void ApplicationRestart()
        {
            // Writes the logout log, starts a new copy of the executable with -Update, then shuts
            // this one down.
            SaveLoginLog(false);
            Process.Start(AppDomain.CurrentDomain.BaseDirectory + "RenneZa.Main.exe", "-Update");
            Application.Current.Shutdown();
        }


        private void Fragment_StackEmpty(object sender, RoutedEventArgs e)
        {
            // A WindowsFormsHost draws over WPF content, so the hosts inside Container are shown
            // again once no pushed page is left.
            foreach (var t in GetVisualChildren<System.Windows.Forms.Integration.WindowsFormsHost>(Container))
            {
                t.Visibility = Visibility.Visible;
            }
        }

        private void Fragment_StackFull(object sender, RoutedEventArgs e)
        {
            // Hosts are hidden while a page is pushed, so that the page is not covered by them.
            foreach (var t in GetVisualChildren<System.Windows.Forms.Integration.WindowsFormsHost>(Container))
            {
                t.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Depth-first search that adds matches in visual order and does not look inside a match,
        /// so a T nested in another T is not collected.
        /// </summary>
        public static List<T> GetVisualChildren<T>(Visual parent, List<T> list = null) where T : Visual
        {
            list = list ?? new List<T>();

            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                Visual child = VisualTreeHelper.GetChild(parent, i) as Visual;
                if (child != null)
                {
                    T p = child as T;
                    if (p != null)
                    {
                        list.Add(p);
                    }
                    else
                    {
                        GetVisualChildren<T>(child, list);
                    }
                }
            }
            return list;
        }

        private void Hospital_MouseLeftClick(object sender, MouseButtonEventArgs e)
        {
            // Copies hospital, department and account details to the clipboard.
            Clipboard.SetText($"【机构:{His.his.HospitalName}-{His.his.HospitalCode}--科室:{His.his.DepartmentName}--账号:{His.his.UserName}--账户:{His.his.UserAccount}--工号:{His.his.ChangeCode}");
        }



        /// <summary>
        /// Starts at DateTime.MinValue, so the first click never counts as a double click.
        /// </summary>
        private DateTime _lastClickTime;
        private void Scroll_MouseLeftClick(object sender, MouseButtonEventArgs e)
        {
            DateTime dt = DateTime.Now;
            TimeSpan sp = dt - _lastClickTime;
            // Two clicks less than 300 ms apart count as a double click.
            if (sp.TotalMilliseconds < 300)
            {
                ScrollDoubleClick();
            }
            _lastClickTime = dt;
        }

        private void ScrollDoubleClick()
        {
        }

        private void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            TextBlock tb = ScrollText;
            // Passing null removes the running animation before any new one starts; with no scroll
            // text the bar stays still.
            TextTransform.BeginAnimation(TranslateTransform.XProperty, null);
            if (string.IsNullOrWhiteSpace(Model.ScrollText))
            {
                return;
            }

            tb.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
            ViewPort.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));

            double width = tb.DesiredSize.Width;
            double greenwidth = ViewPort.ActualWidth;
            // Duration in seconds is the text width plus the viewport width, divided by 100. For
            // example, 300 and 800 give 11 seconds, moving from 650 to 0 and repeating.
            double Second = (width + greenwidth) / 100;

            DoubleAnimation animation = new DoubleAnimation
            {
                From = greenwidth - width / 2,
                To = 0,
                Duration = TimeSpan.FromSeconds(Second),
                RepeatBehavior = RepeatBehavior.Forever
            };

            TextTransform.BeginAnimation(TranslateTransform.XProperty, animation);
        }

        /// <summary>
        /// URL 点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            string areaName = Renneza.Service.Client.Network.NetUtils.AddressRowByCurrentUrl()?.IndexName ?? "";
            // The X-ray image page opens only when the current area name contains "HuLen".
            if (areaName.Contains("HuLen"))
            {
                NavMenu targ = new NavMenu();
                targ.Link = "MainHost/RenneZa.Emr.Main/ImageTest";
                targ.Name = "X射线图像";
                Container.FragmentStart(TreeMenu.MenuToFragmentModel(targ));
            }
        }
    }
}

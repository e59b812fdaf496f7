/*
 * Loads the saved hospital and account settings into the view model, binds the form's commands,
 * and tests the network and looks up the hospital on the server before anyone signs in. Sign-in
 * takes one of two paths. In the password-style path a USB key check may come first. In the QR
 * path the window fetches a code image, polls every two seconds until the code is scanned, and
 * then calls the same UserLogin routine with the scanned open id. A USB device notifier reruns the
 * key check when a device changes, and a CA client can fill the account from its certificate list.
 * The QR start time and the polling timer are shared by the QR start and the poll handler.
 */
using LibUsbDotNet.DeviceNotify;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using RenneZa.Admin;
using RenneZa.Admin.Fragments;
using RenneZa.Admin.Fragments.Authorization;
using RenneZa.Admin.Model.Lock;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Network;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.Main.Windows;
using Renneza.Service.Client;
using Renneza.Service.Client.Network;
using System.Dynamic;

namespace RenneZa.Main
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : Window
    {
        /// <summary>
        /// The USB notifier is opened and subscribed before the XAML components are built, so every
        /// device change triggers a delayed key check through OnDeviceNotifyEvent.
        /// </summary>
        public LoginWindow()
        {
            UsbDeviceNotifier = DeviceNotifier.OpenDeviceNotifier();
            UsbDeviceNotifier.OnDeviceNotify += OnDeviceNotifyEvent;
            InitializeComponent();
        }

        /// <summary>
        /// Set only in LoginWindow_Loaded, so it is null until the window has loaded, and UserLogin
        /// relies on it.
        /// </summary>
        private LoginWaiting loginWaiting;
        private LoginWaiting LoginWaiting { get => loginWaiting; set => loginWaiting = value; }
        private IDeviceNotifier UsbDeviceNotifier;
        /// <summary>
        /// Created on first selection of CA mode in LoginMode_SelectionChanged and reused
        /// afterwards by CALoginSys.
        /// </summary>
        XTXAppCOMLib.XTXApp xtxApp;
        /// <summary>
        /// Polls for a QR scan. A new timer replaces it for each new code, and it is set to null
        /// once a scan is seen or the time limit passes.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer timer;
        /// <summary>
        /// Time the current QR code was shown. CheckQrCodeScanned measures the 110-second limit
        /// from this value.
        /// </summary>
        private DateTime beginRunDate;

        /// <summary>
        /// Because InitLoadData is async void, this method returns before the network test
        /// finishes. The form may show the saved values before the server has confirmed them.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            var rCode = HisConfiguration.GetConfig(CacheConstant.HospitalCode);
            this.Model.Model.OrganCode = rCode;
            this.Model.Model.Account = HisConfiguration.GetConfig(CacheConstant.LoginAccount);
            this.Model.Model.AccountText = HisConfiguration.GetConfig(CacheConstant.LoginUserName);

            var assemblyVersion = Application.ResourceAssembly.GetName().Version;
            var clientVersion = assemblyVersion.ToString();
            ServiceRequestV2.XC_SOFT_VERSION = clientVersion;
            ServiceRequestV2.XC_SOFT_TYPE = "1";
            this.Model.Version = "版本：" + clientVersion;

            this.Model.SettingsCommand = new ActionCommand(OnSettingsCommand);
            this.Model.DeleteLogCommand = new ActionCommand(OnDeleteLogCommand);
            this.Model.NetTestCommand = new ActionCommand(OnNetTestCommand);
            this.Model.RegReportCommand = new ActionCommand(OnRegReportCommand);
            this.Model.KillAllExeCommand = new ActionCommand(KillAllExe);
            this.Model.DeleteTempCommand = new ActionCommand(OnDeleteTempCommand);
            this.Model.DeleteRunPathSettingCommand = new ActionCommand(DeleteRunPathSetting);
            this.Model.CloseWindowCommand = new ActionCommand(CloseWindow);
            // This command only sets a flag and starts no login.
            this.Model.ChangeToUserCommand = new ActionCommand((obj) => LoginWaiting.IS_CHANGE_TO_USER = true);
            this.Model.CacheReloadCommand = new ActionCommand((obj) => HisLocalCacheUtil.CacheReload(true));
            this.Model.BindingCodeCommand = new ActionCommand(BindingHospitalCode);
            //医院发生切换回调
            this.Model.HospitalChangedAction = () => LoadOrganInfo();

            this.Loaded += LoginWindow_Loaded;

            // Receives the hospital code read from configuration at startup, not any later value
            // typed into the form.
            InitLoadData(rCode);
        }

        private async void InitLoadData(string hospitalCode)
        {
            // With no API URL there is nothing to test. LoginWindow_Loaded opens the settings
            // dialog in that case.
            if (string.IsNullOrEmpty(NetUtils.GetApiUrl()))
            {
                return;
            }
            // A result of -1 is treated as a network failure; any other value lets loading
            // continue.
            double nettest = await NetUtils.NetTest("", 3);
            if (nettest == -1)
            {
                await Task.Delay(500);
                //网络异常
                if (WdWinUtils.WinConfirm("网络异常，是否修改设置", "提示"))
                {
                    OnSettingsCommand(null);
                }
                return;
            }
            // OrganCode is read back from the model after these calls instead of reusing
            // hospitalCode, so the server lookup uses whatever the model now holds.
            this.Model.SetHospitalLoginInfo(hospitalCode);
            this.Model.SetUserLoginInfo(this.Model.Model.OrganCode, this.Model.Model.Account);
            var rCode = this.Model.Model.OrganCode;

            if (!string.IsNullOrEmpty(rCode) && !string.IsNullOrEmpty(NetUtils.GetApiUrl()))
            {
                LoadOrganInfo();
            }
        }

        /// <summary>
        /// Reads the current organ code's hospital from the server, keeps its name and point code in
        /// the settings and shows them on the hospital line. An organ the server does not know, or a
        /// failed request, leaves the saved texts as they are.
        /// </summary>
        private async void LoadOrganInfo()
        {
            // The code is captured before the await. If the user switches hospital during the
            // request, the saved name still belongs to the code that was requested.
            var rCode = this.Model.Model.OrganCode;
            try
            {
                var hospitalInfo = await ServiceRequestV2.Get("gyDict/selectHospitalByCode")
                        .Arg("id", rCode).RequestOne<GyDictHospitalInfo>("data");
                if (hospitalInfo != null)
                {
                    HisConfiguration.SetConfig(CacheConstant.HospitalName, hospitalInfo.HospitalName);
                    HisConfiguration.SetConfig(CacheConstant.PointOrgCode, hospitalInfo.PointOrgCode);
                    this.Model.SetHospitalLoginInfo(rCode, false);
                }
            }
            catch (Exception ex)
            {
                // Failures are only written to the console, and the user sees no message.
                Console.WriteLine(ex.Message);
            }
        }

        private void DeleteRunPathSetting(object obj)
        {
            HisConfiguration.DelRunPathConfig("");
            WdWinUtils.Alert("操作完成，请重启客户端查看效果");
        }

        /// <summary>
        /// The dialog is modal. Only a true dialog result applies the network change and resets the
        /// stored API URL; cancel leaves both untouched.
        /// </summary>
        private void OnSettingsCommand(object obj)
        {
            var model = new ServiceAddressFgm();
            var dlg = new FragmentDialogWindow(model);
            if (dlg.ShowDialog() == true)
            {
                model.ChangeNetwork();
                NetUtils.SetApiUrl("");
            }
        }

        /// <summary>
        /// These wrappers only adapt AdminUtil's maintenance actions to the object parameter that
        /// ActionCommand passes.
        /// </summary>
        private void OnDeleteTempCommand(object obj)
        {
            AdminUtil.OnDeleteTempCommand();
        }
        private void KillAllExe(object obj)
        {
            AdminUtil.KillAllExe();
        }

        private void OnDeleteLogCommand(object obj)
        {
            AdminUtil.OnDeleteLogCommand();
        }

        private void OnRegReportCommand(object obj)
        {
            AdminUtil.OnRegReportCommand();
        }

        /// <summary>
        /// The dialog is shown non-modally, so the login form stays usable while the test runs.
        /// </summary>
        private void OnNetTestCommand(object obj)
        {
            var dlg = new FragmentDialogWindow(new NetUtilsFragment());
            dlg.Show();
        }

        /// <summary>
        /// Runs on each device arrival or removal. The result of CheckEncryptLock is discarded, so
        /// only its status text and any shutdown it triggers have an effect here.
        /// </summary>
        private async void OnDeviceNotifyEvent(object sender, DeviceNotifyEventArgs e)
        {
            await Task.Delay(500);
            CheckEncryptLock();
        }

        private void LoginWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Created here, so a login started before Loaded would find LoginWaiting null.
            loginWaiting = new LoginWaiting(this);

            // The account box is editable when no user name was saved, or when the window has no
            // owner and runs as the startup login.
            if (string.IsNullOrWhiteSpace(this.Model.Model.AccountText) || this.Owner == null)
            {
                this.Model.IsAccountEnabled = true;
            }

            // Without an API URL, the settings dialog opens at once instead of the form waiting
            // for a login attempt.
            if (string.IsNullOrEmpty(NetUtils.GetApiUrl()))
            {
                OnSettingsCommand(null);
            }
        }

        private void Login_Click(object sender, RoutedEventArgs e)
        {
            // Validation gates both modes. The mode value "QRCodeScanne" starts the QR flow, and
            // every other mode goes to UserLogin with an empty open id.
            if (this.Model.Validate())
            {
                var rModel = this.Model.Model;
                if ("QRCodeScanne".Equals(rModel.LoginMode))
                {
                    QRCodeScanneLogin(rModel);
                }
                else
                {
                    UserLogin();
                }
            }
        }

        /// <summary>
        /// The steps run in a fixed order: key check, hide, save, server login, forced password
        /// change, authorization, then opening the main window. Each failing step shows the form
        /// again, or for a failed key check never hides it.
        /// </summary>
        private async void UserLogin(string openId = "")
        {
            var rModel = this.Model.Model;
            rModel.YxOpenId = openId;

            // Login is refused only when the organ code is blank and Account differs from
            // AccountText. A blank organ with Account "x" and AccountText "x" still proceeds.
            if (string.IsNullOrWhiteSpace(rModel.OrganCode) && rModel.Account != rModel.AccountText)
            {
                WdWinUtils.Alert("请先绑定或输入医院名或下拉框选择", "提示");
                return;
            }
            // CheckEncryptLock returns true when the key check fails, so true stops the login.
            // Mode "1" always needs the key; other modes need it only when the account text is the
            // admin user.
            if ("1".Equals(rModel.LoginMode))
            {//密钥登录
                if (CheckEncryptLock())
                {
                    WdWinUtils.Alert(this.TextLockStatus.Text, "提示");
                    return;
                }
            }
            //客户端登录加密锁判断
            else if (SysConstant.AdminUser.Equals(this.Model.Model.AccountText) && CheckEncryptLock())
            {
                WdWinUtils.Alert(this.TextLockStatus.Text, "提示");
                return;
            }
            // Only the stand-alone login window is hidden during the request. An owned window
            // stays visible.
            if (this.Owner == null)
            {
                this.Hide();
            }
            //这里要将选择的应该展示的医院保存下，防止切换了service、network的时候要用
            if (!rModel.IsChangeOrgLogin)
            {
                // In change-org login nothing is saved, so the stored settings keep their earlier
                // values.
                rModel.Save();
            }
            if (await this.LoginWaiting.LoginAsync(rModel))
            {
                //管理员账户，必须修改密码
                if (AdminUtil.CheckNeedUpdatePwd())
                {
                    // After the password update the user is returned to the form and must log in
                    // again.
                    AdminUtil.UpdatePwd();
                    this.Show();
                    this.LoginWaiting.Hide();
                    return;
                }
                //启动前的授权
                await ShowAuthFragmentVM.Show(1);

                // An empty user account after authorization is treated as not logged in, and the
                // form is shown again.
                if (string.IsNullOrWhiteSpace(RenneZa.His.Common.His.his.UserAccount))
                {
                    this.Show();
                    this.LoginWaiting.Hide();
                    return;
                }

                // An owned window ends as a dialog with DialogResult true, so the caller's
                // ShowDialog returns true and no main window is opened.
                if (this.Owner != null)
                {
                    this.LoginWaiting.Close();
                    this.DialogResult = true;
                    return;
                }

                // The job number is appended in brackets when present: user name "A" with job
                // number "007" shows "A[007]". IsAdmin is true only when HospitalCode equals the
                // literal "ADMIN_ORG_CODE".
                var win = new MainWindow(new UserInfo()
                {
                    UserName = String.IsNullOrEmpty(RenneZa.His.Common.His.his.JobNumber) ? RenneZa.His.Common.His.his.UserName : RenneZa.His.Common.His.his.UserName + "[" + RenneZa.His.Common.His.his.JobNumber + "]",
                    OrganName = MainViewModel.GetHospitalName(),
                    IsAdmin = RenneZa.His.Common.His.his.HospitalCode == "ADMIN_ORG_CODE",
                    MenuDatas = RenneZa.His.Common.His.his.MenuDatas,
                    DeptName = RenneZa.His.Common.His.his.DepartmentName,
                    ZhiCheng = RenneZa.His.Common.His.his.PostName,
                    LoginTime = DateTime.Now.ToString("MM-dd HH:mm"),
                    LineName = NetUtils.GetLineName()
                });
                win.Loaded += this.OnMainWindowLoaded;
                win.Show();
                // The new window becomes the application's main window before this one closes, so
                // closing the login window is not taken as closing the main window.
                Application.Current.MainWindow = win;
                this.Close();
            }
            else
            {
                this.Show();
            }
        }

        private async void QRCodeScanneLogin(SettingModel model)
        {
            try
            {
                // Clearing the stored body first means a body from an earlier scan cannot carry
                // over. CheckQrCodeScanned sets it again only after a confirmed scan.
                BjYxRequest.StaticBody = null;
                dynamic rlt = await ServiceRequestV2.Get("sys/user/createQRcode")
                    .Arg("userName", model.Account).RequestOne();

                var yxRequestUrl = rlt.YxRequestUrl;
                var yxClientId = rlt.YxClientId;
                var yxAppSecret = rlt.YxAppSecret;
                var yxUserId = rlt.YxUserId;
                var deviceId = rlt.deviceid;
                var openId = rlt.openId;
                // A missing open id throws, and the catch below shows the message as an alert.
                if (string.IsNullOrEmpty(openId))
                {
                    throw new Exception("未获取到扫码登录账号");
                }
                BjYxRequest.YxRequestUrl = yxRequestUrl;
                BjYxRequest.YxClientId = yxClientId;
                BjYxRequest.YxAppSecret = yxAppSecret;
                string adminAccount = rlt.account;

                // The token must be generated before the CreateQrCode request, which uses the
                // static settings assigned just above.
                await BjYxRequest.GenToken(adminAccount, yxUserId, deviceId, openId);

                var svr = new BjYxRequest();
                svr.Api("CreateQrCode");
                // The same body object is later sent by every poll and passed to UserLogin, so its
                // openId becomes the login's open id.
                dynamic body = new ExpandoObject();
                body.openId = openId;
                body.deviceid = deviceId;
                body.user_id = yxUserId;

                ResponseEntityV2 dict = await svr.Request(body);
                // The data field holds the image as Base64. Text that is not valid Base64 makes
                // FromBase64String throw, and the catch shows that as an alert.
                var imageBase64 = dict.One<string>("data", true);
                //转为字节数组
                byte[] imageBytes = Convert.FromBase64String(imageBase64);

                // Each code gets a new file under QrCode, named by the next SnowflakeTool id, so
                // earlier images are not overwritten.
                var filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QrCode", RenneZa.Common.Util.SnowflakeTool.NextId().ToString());
                BitmapUtil.BytesToImage(imageBytes, filePath, "jpg");
                Renneza.Common.Util.ImageUtil.SetImageSource(this.LoginQrCode, filePath);

                beginRunDate = DateTime.Now;

                // Stopping the previous timer keeps only one poll running when the login button is
                // pressed again.
                timer?.Stop();
                timer = new System.Windows.Threading.DispatcherTimer();
                timer.Tick += new EventHandler((s, e) =>
                {
                    CheckQrCodeScanned(body);
                });
                // At a two-second interval with the 110-second limit, about 55 polls run before
                // polling stops.
                timer.Interval = new TimeSpan(0, 0, 2);  //2秒钟扫一次
                timer.Start();

            }
            catch (Exception exx)
            {
                WdWinUtils.Alert(exx.Message);
            }
        }

        private async void CheckQrCodeScanned(dynamic body)
        {
            try
            {
                var svr = new BjYxRequest();
                // The request is marked with IgnoreTimeCheck before it is sent.
                svr.Api("PushYxMessageCheckQRState").IgnoreTimeCheck();
                ResponseEntityV2 rlt = await svr.Request(body);
                // State 1 counts as scanned. Polling stops, the body is stored for later requests,
                // and login continues with the body's open id.
                if (rlt.One<int>("state", true) == 1)
                {
                    if (timer != null)
                    {
                        timer.Stop();
                        timer = null;
                    }
                    BjYxRequest.StaticBody = body;
                    this.UserLogin(body.openId);
                }
                else
                {
                    //持续两分钟都没有扫码就停止
                    if ((DateTime.Now - beginRunDate).TotalSeconds > 110 && timer != null)
                    {
                        timer.Stop();
                        timer = null;
                    }
                }
            }
            catch (Exception exx)
            {
                // A failed poll shows an alert but leaves the timer running, so the next tick
                // tries again.
                WdWinUtils.Alert(exx.Message);
            }
        }

        /// <summary>
        /// Returns false only in normal mode, when the first device whose customer matches and
        /// whose ATR has three parts also fits the account. Every other outcome returns true:
        /// change-org mode, no matching device, no device, or an exception.
        /// </summary>
        private bool CheckEncryptLock()
        {
            var rModel = this.Model.Model;
            // In change-org mode the key fills the form instead of being verified, and errors are
            // not reported.
            var limitAccount = rModel.IsChangeOrgLogin;
            try
            {
                // If the COM class cannot be created, the exception goes to the catch below.
                Type type = Type.GetTypeFromCLSID(new Guid("3F393E6F-1CFE-45A9-8BC9-D7AD5B06016E"));
                ET199ComLib.ET199 et199 = (ET199ComLib.ET199)Activator.CreateInstance(type);
                // Enum returns the device count, and each device is opened by its index.
                var num = et199.Enum();
                for (int i = 0; i < num; i++)
                {
                    et199.Open(i);
                    var device = new Device(et199, i);
                    if (device.Customer == "LANRILIN")
                    {
                        // The ATR must split into exactly three parts once "LANRILIN" is removed, or
                        // the device is skipped. For example, "LANRILINH01-007-1" gives ["H01",
                        // "007", "1"].
                        var atrs = device.Atr.Replace("LANRILIN", "").Split('-');
                        bool passCheck = false;
                        if (atrs.Length == 3)
                        {
                            if (limitAccount)
                            {
                                // In change-org mode a matching key overwrites organ code and
                                // account and disables the account box. "LANRILINELNETOR-H01-007"
                                // gives organ H01 and account H01007. IsLoginChanged records that
                                // the key filled the form.
                                if ("ELNETOR".Equals(atrs[0]))
                                {
                                    this.Model.IsAccountEnabled = false;
                                    this.Model.Model.OrganCode = atrs[1];
                                    this.Model.Model.Account = atrs[1] + atrs[2];
                                    NetUtils.HospitalCode = atrs[1];
                                    rModel.IsLoginChanged = true;
                                }
                            }
                            else
                            {
                                // For example, parts ["H01","007","1"] pass with OrganCode "H01"
                                // and Account "H01007". The admin branch needs a matching organ,
                                // the admin Account, a third part of "1", and an admin AccountText
                                // as well.
                                if (atrs[0].Equals(rModel.OrganCode) && (atrs[0] + atrs[1]).Equals(rModel.Account))
                                {
                                    passCheck = true;
                                }
                                else if (atrs[0].Equals(rModel.OrganCode) && SysConstant.AdminUser.Equals(rModel.Account)
                                    && "1".Equals(atrs[2]))
                                {
                                    // Outside mode "1" the ActiveX DLL is registered before the
                                    // admin result is decided.
                                    if (!"1".Equals(this.Model.Model.LoginMode))
                                    {
                                        WdCommUtil.Reg32ActiveX(@"XTXAppCOM.dll", "3F393E6F-1CFE-45A9-8BC9-D7AD5B06016E");
                                    }
                                    passCheck = SysConstant.AdminUser.Equals(rModel.AccountText);
                                }
                                if (passCheck)
                                {
                                    this.TextLockStatus.Foreground = System.Windows.Media.Brushes.Green;
                                    this.TextLockStatus.Text = "加密锁绑定成功！";
                                    // False tells callers the key matches and the login may go on.
                                    return false;
                                }
                                else
                                {
                                    this.TextLockStatus.Foreground = System.Windows.Media.Brushes.Red;
                                    this.TextLockStatus.Text = "加密锁不是此用户！";
                                    return true;
                                }
                            }
                        }
                    }
                    // Reached only for devices the loop did not return on, which includes every
                    // device in change-org mode.
                    et199.Close();
                }
                // With no device, normal mode shuts the application down. Change-org mode shuts
                // down only if a key filled the form earlier.
                if (num == 0)
                {
                    if (!limitAccount)
                    {
                        this.TextLockStatus.Foreground = System.Windows.Media.Brushes.Red;
                        this.TextLockStatus.Text = "加密锁未插入！";
                        Application.Current.Shutdown();
                    }
                    else if (rModel.IsLoginChanged)
                    {
                        Application.Current.Shutdown();
                    }
                }
                else if (!limitAccount)
                {
                    this.TextLockStatus.Foreground = System.Windows.Media.Brushes.Red;
                    this.TextLockStatus.Text = "数字锁异常未检测到加密锁！";
                }

            }
            catch (Exception ex)
            {
                // In change-org mode exceptions are swallowed silently, but the method still
                // returns true.
                if (!limitAccount)
                {
                    HisUtils.RecordErrorInfo("当前应用未使用加密锁", ex);
                    Console.WriteLine(ex.Message);
                    this.TextLockStatus.Foreground = System.Windows.Media.Brushes.Red;
                    this.TextLockStatus.Text = "该应用未使用加密锁！";
                }
            }
            return true;
        }

        /// <summary>
        /// The first "||"-separated entry is split on "/": the first part becomes the account text,
        /// and the second becomes both Account and CAKeyId. For example, "A/SN1||B/SN2" gives
        /// AccountText "A" and Account "SN1". An entry without "/" throws, and the catch shows that
        /// as an alert.
        /// </summary>
        private void CALoginSys()
        {
            try
            {
                var UserList = xtxApp.SOF_GetUserList(); ;
                if (string.IsNullOrWhiteSpace(UserList))
                {
                    // An empty list re-enables the account box and clears any earlier CA values.
                    this.Model.IsAccountEnabled = true;
                    this.Model.Model.AccountText = "";
                    this.Model.Model.CAKeyId = "";
                    return;
                }
                var IdList = UserList.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);

                var Phone = IdList[0].Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries)[0];
                //上面证书的SN
                var Sn = IdList[0].Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries)[1];
                this.Model.IsAccountEnabled = false;
                this.Model.Model.AccountText = Phone;
                this.Model.Model.Account = Sn;
                this.Model.Model.CAKeyId = Sn;
            }
            catch (Exception e)
            {
                WdWinUtils.Alert("登录CA发生异常:" + e.Message);
            }
        }

        /// <summary>
        /// A blank or cancelled input does nothing. A found hospital clears the credentials, saves
        /// its name, code and point code, and clears the saved account.
        /// </summary>
        internal async void BindingHospitalCode(object obj)
        {
            string hospitalCode = WdWinUtils.GetInputWindowValue("请输入医院编码：", "医院编码", this);
            if (string.IsNullOrWhiteSpace(hospitalCode))
            {
                return;
            }
            try
            {
                var hospitalInfo = await ServiceRequestV2.Get("gyDict/selectHospitalByCode")
                        .Arg("id", hospitalCode).RequestOne<GyDictHospitalInfo>("data");
                if (hospitalInfo != null)
                {
                    // The server's hospital code is stored, not the typed text.
                    var rHcode = hospitalInfo.HospitalCode;
                    this.Model.Model.Account = "";
                    this.Model.Model.Password = "";
                    this.Model.Model.AccountText = "";
                    this.Model.Model.OrganCode = rHcode;
                    HisConfiguration.SetConfig(CacheConstant.HospitalName, hospitalInfo.HospitalName);
                    HisConfiguration.SetConfig(CacheConstant.HospitalCode, rHcode);
                    //将点击量的医院id设置一下
                    HisConfiguration.SetConfig(CacheConstant.PointOrgCode, hospitalInfo.PointOrgCode);
                    HisConfiguration.SetConfig(CacheConstant.LoginAccount, "");
                    HisConfiguration.SetConfig(CacheConstant.LoginUserName, "");
                    this.Model.SetHospitalLoginInfo(rHcode, false);
                    // Runs the hospital-change callback set in OnInitialized, which starts
                    // LoadOrganInfo and so a second lookup.
                    this.Model.HospitalChangedAction?.Invoke();
                    NetUtils.HospitalCode = rHcode;
                    this.Model.ClearError();
                }
                else
                {
                    WdWinUtils.Alert("未找到医院编码对用的医院");
                }
            }
            catch (NetworkException exx)
            {
                Console.WriteLine(exx.StackTrace);
                WdWinUtils.Alert("查询医院出错" + exx.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                if (!ex.Message.Contains("Not Found:"))
                {
                    WdWinUtils.Alert("查询医院出错" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Subscribed to the main window's Loaded event in UserLogin and does nothing.
        /// </summary>
        private void OnMainWindowLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void LoginMode_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Choosing the CA mode reads the account from the CA client's certificate list.
            if ("5".Equals(((System.Windows.Controls.ComboBox)sender).SelectedValue))
            {
                xtxApp = xtxApp ?? new XTXAppCOMLib.XTXApp();
                CALoginSys();
            }
        }

        /// <summary>
        /// The password box is not data-bound, so each change copies its text into the model.
        /// </summary>
        private void Password_PasswordChanged(object sender, RoutedEventArgs e) => this.Model.Model.Password = ((System.Windows.Controls.PasswordBox)sender).Password;

        private void Self_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user move the window by holding the left button anywhere on it.
            this.DragMove();
        }

        private void Login_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Clicking this text opens the same network test dialog as the command.
        /// </summary>
        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OnNetTestCommand(null);
        }

        /// <summary>
        /// A right-click on the image opens the same report as the command.
        /// </summary>
        private void Image_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            OnRegReportCommand(null);
        }

        private void CloseWindow(object obj)
        {
            // Signs out of the request service before closing, so the window does not close with
            // that session still open.
            BjYxRequest.YxSysLoginout();
            this.Close();
        }
    }
}

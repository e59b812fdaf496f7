/*
 * Runs the login sequence behind a waiting window and fills the shared session state that the rest
 * of the application reads from HIS.his, HIS and SysConstant. LoginAsync shows the window and
 * calls LoginNetworkAsync. That method checks the user either against locally cached tables
 * (offline) or through the server's /Login request (online). On the normal online path the steps
 * run in a fixed order: InitLoginInfo, then region and organisation parameters through
 * InitHisParam, then LoadUserMenuAsync, InitHisCis and InitReport. The order matters because the
 * later steps read parameters and user fields that the earlier ones set. Any exception that
 * escapes becomes an alert and a false result, and the window is hidden only on failure.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using Renneza.Service.Client;
using Renneza.Service.Client.Network;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Extension;
using RenneZa.Common.Util;
using RenneZa.DocView.Api;
using RenneZa.His.Common;
using RenneZa.His.Common.Converter;
using RenneZa.His.Common.Util;
using HisCache = RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.Lis.Udp;
using RenneZa.Main.Commons;
using RenneZa.Main.Enums;
using RenneZa.Main.Windows;
using RenneZa.ThirdParty.Api.GzHealthCode;
using RenneZa.ThirdParty.Interface.Soldevex;
using RenneZa.ThirdParty.Interface.ZhuanZhen.Utils;

namespace RenneZa.Main
{
    /// <summary>
    /// LoginWaiting.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWaiting
    {
        /// <summary>
        /// Module id passed to every HisModule.HisParam and HaveHisParam lookup below, so all
        /// parameters here are read in this one module's scope.
        /// </summary>
        public static int MODULE_ID = 990000;
        /// <summary>
        /// When true, an online account login sends is_without_authentication "1", the same as when
        /// HIS.IsWeiHuOrg is set.
        /// </summary>
        public static bool IS_CHANGE_TO_USER = false;

        public LoginWaiting(Window owner)
        {
            Owner = owner;
            InitializeComponent();
        }

        /// <summary>
        /// Returns true only when LoginNetworkAsync completes without throwing; the window then
        /// stays shown for the caller to close. Every exception is turned into an alert, after
        /// which the window is hidden and false is returned, so callers never see the exception
        /// itself.
        /// </summary>
        public async Task<bool> LoginAsync(SettingModel model)
        {
            try
            {
                Model.CompanyName = HIS.CompanyName;
                Model.ApplicationName = HIS.ProductName;
                // The wait text depends only on IsChangeLogin: switching an existing login and a
                // fresh sign-in show different messages.
                Model.WaitMessage = model.IsChangeLogin ? "正在切换登录" : "正在授权登录";

                Show();
                var sw = new Stopwatch();
                sw.Start();
                await LoginNetworkAsync(model);
                sw.Stop();
                var elapsedTime = sw.Elapsed;
                // Pads the visible wait to roughly one second. For example, a 300 ms login waits
                // 700 ms more. A 1500 ms login gives 1000 - 1500 = -500, which Math.Max raises to
                // 1 ms, so no real extra wait is added.
                await Task.Delay(Math.Max(1, 1000 - ((int)elapsedTime.TotalMilliseconds)));
                return true;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is caught before the general handler so it gets a fixed message
                // instead of the exception's own text.
                WdWinUtils.Alert("您已退出程序", "登录失败");
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.GetMessage(), "登录失败");
            }

            Hide();
            return false;
        }

        /// <summary>
        /// Fills HIS.his either from the local cache (IsOutLineRun) or from the server. Failures
        /// are thrown as exceptions with user-facing messages for LoginAsync to show.
        /// </summary>
        private async Task LoginNetworkAsync(SettingModel model)
        {
            // The cached drug data is reset before either path, so nothing from a previous
            // session's cache survives into this login.
            HisCache.HisLocalCacheUtil.ResetYaoPinDatas();
            //离线启动
            if (model.IsOutLineRun)
            {
                // The offline lookup is keyed only by the typed account; when several cached rows
                // match, the first one is used.
                var prms = new Dictionary<string, object>();
                prms.Add("user_account", model.Account);
                var userDatas = HisCache.HisLocalCacheUtil.LoadTableData(HisCache.HisLocalCacheUtil.Hospital_User, prms);
                if ((userDatas?.Count ?? 0) == 0)
                    throw new Exception("本地未登录过，登入失败");
                dynamic userData = userDatas[0];
                // The stored browser_seq value is DES-decoded with the cache key to recover the
                // saved password hash that the entered password is checked against.
                var localPassword = DeEncryption.DecodeDES(userData.browser_seq, "YOUR_CACHE_ENCRYPT_KEY");
                // A 60-character value starting with "$2" has the BCrypt hash format and is
                // checked with BCrypt.Verify. Any other value is compared with the MD5 string of
                // the entered password. An unknown account and a wrong password both throw the
                // same message.
                if (localPassword.Length == 60 && localPassword.StartsWith("$2"))
                {
                    if (!BCrypt.Net.BCrypt.Verify(model.Password, localPassword))
                    {
                        throw new Exception("本地未登录过，登入失败");
                    }
                }
                else
                {
                    var pwdStr = NetUtils.Md5(model.Password, false);
                    if (!pwdStr.Equals(localPassword))
                    {
                        throw new Exception("本地未登录过，登入失败");
                    }
                }
                // The session comes from the cached row. The hospital code is stripped from the
                // account everywhere it occurs: with code "123", account "123doc" becomes "doc".
                HIS.his.HospitalCode = userData.ztresource_flag;
                HIS.his.HospitalName = HisConfiguration.GetConfig(CacheConstant.HospitalName, "");
                HIS.his.OrganizationCode = "";
                HIS.his.UserAccount = model.Account.Replace(HIS.his.HospitalCode, "");
                HIS.his.UserName = userData.user_name;
                // int.Parse throws on a non-numeric user_seq, and that exception ends up in
                // LoginAsync's alert as a failed login.
                HIS.his.UserId = int.Parse(userData.user_seq.ToString());

                // Offline sessions carry no menu data.
                HIS.his.MenuDatas = null;

                prms.Remove("browser_seq");
                // The doctor lookup reuses the user_account filter. When no doctor row exists, the
                // post, department and doctor fields are left as they were.
                var doctorInfoDatas = HisCache.HisLocalCacheUtil.LoadTableData(HisCache.HisLocalCacheUtil.Doctor_Info, prms);
                dynamic doctorInfo = doctorInfoDatas != null && doctorInfoDatas.Count > 0 ? doctorInfoDatas[0] : null;
                if (doctorInfo != null)
                {
                    HIS.his.PostName = doctorInfo.Post;

                    HIS.his.DepartmentId = doctorInfo.user_dept?.ToString();
                    HIS.his.DoctorId = long.Parse(doctorInfo.user_seq.ToString());
                    // IsDoctor is true only when user_center is exactly "1".
                    HIS.his.IsDoctor = "1".Equals(doctorInfo.user_center.ToString());

                    // The same dictionary is reused: it is cleared and rekeyed so the department
                    // table is searched by user_seq equal to the doctor's department id.
                    prms.Clear();
                    prms.Add("user_seq", doctorInfo.user_dept);
                    var departmentDatas = HisCache.HisLocalCacheUtil.LoadTableData(HisCache.HisLocalCacheUtil.Department, prms);
                    dynamic departmentData = departmentDatas != null && departmentDatas.Count > 0 ? departmentDatas[0] : null;
                    if (departmentData != null)
                    {
                        HIS.his.DepartmentName = departmentData.user_name;
                    }
                }
            }
            else
            {
                // The password is DES-encrypted with the cache key before it is sent, even though
                // the request also sends is_without_encrypt "1".
                var encodePassword = DeEncryption.EncryptDes(model.Password, "YOUR_CACHE_ENCRYPT_KEY");


                // In login mode "5" with a key id present, a certificate check must pass before
                // the login request is sent. Every failure inside it, including the messages
                // thrown here, is rewrapped with the prefix below.
                if (string.Equals(model.LoginMode, "5") && !string.IsNullOrWhiteSpace(model.CAKeyId))
                {
                    try
                    {
                        // Both signing components are created late-bound from COM ProgIDs. If a
                        // ProgID is not registered, creating the instance throws, and the catch
                        // below turns that into the install-check message.
                        dynamic xmlCrypto = Activator.CreateInstance(Type.GetTypeFromProgID("YWX_XML_Crypto.XML_Crypto"));
                        var cert_list = xmlCrypto.GetCertList(model.CAKeyId);
                        // INIT must return true for the key id and the typed password, or the
                        // certificate check stops here.
                        if (!xmlCrypto.INIT(model.CAKeyId, model.Password))
                            throw new Exception("签名类库初始化失败，请检查UK狗是否正常");

                        //PKCS10证书
                        var pkcs10String = string.Empty;
                        dynamic pkcs10 = Activator.CreateInstance(Type.GetTypeFromProgID("YWX_CRYPT_CA_JAVA.YWX_CRYPT_CA_JAVA.1"));
                        // The string returned by CA_ServerInit is the data that the key then signs
                        // with signPKCS10; it is verified in the next step.
                        string ca_rst = pkcs10.CA_ServerInit(16);
                        pkcs10String = ca_rst;

                        string signData = xmlCrypto.signPKCS10(model.CAKeyId, pkcs10String);

                        // CA_VerifySign must return 0. Codes -1 and -2 have their own messages,
                        // and any other code is reported as its raw number, for example
                        // "xmlResult:7".
                        int xmlResult = pkcs10.CA_VerifySign(cert_list, pkcs10String, signData);

                        var errorMessage = "";
                        switch (xmlResult)
                        {
                            case 0:
                                errorMessage = "";
                                break;
                            case -1:
                                errorMessage = "pkcs10证书生成失败";
                                break;
                            case -2:
                                errorMessage = "无法读取pkcs10证书";
                                break;
                            default:
                                errorMessage = $"xmlResult:{xmlResult}";
                                break;
                        }
                        if (!string.IsNullOrWhiteSpace(errorMessage))
                            throw new Exception(errorMessage);
                        // Only a GetSignCert result of 0 lets login continue. Every other code,
                        // including 2, produces a non-empty message and therefore an exception.
                        int getSignCertResult = pkcs10.GetSignCert(cert_list);
                        var errorMessage1 = "";
                        switch (getSignCertResult)
                        {
                            case 1:
                                errorMessage1 = "证书打开失败";
                                break;
                            case 2:
                                errorMessage1 = "证书签名验证通过，报文可信";
                                break;
                            case 3:
                                errorMessage1 = "证书读取失败";
                                break;
                            case 4:
                                errorMessage1 = "非本民族HIS系统兼容颁发的证书";
                                break;
                            case 5:
                                errorMessage1 = "证书不在有效期内";
                                break;
                            case 0:
                                break;
                            default:
                                errorMessage1 = $"xmlResult:{getSignCertResult}";
                                break;
                        }
                        if (!string.IsNullOrWhiteSpace(errorMessage1))
                            throw new Exception(errorMessage1);
                    }
                    catch (Exception ex)
                    {
                        // The "|" prefix and install hint are added to whatever message was raised
                        // inside the block, so the user sees, for example,
                        // "|请确认CA证书客户端已经安装！证书不在有效期内".
                        throw new Exception("|请确认CA证书客户端已经安装！" + ex.Message);
                    }
                }
                // Every login request carries the mode, is_without_encrypt "1" and the running
                // assembly's version string.
                var reqParams = ServiceRequestV2.Post("/Login")
                    .Add("login_mode", model.LoginMode)//
                    .Add("is_without_encrypt", "1")//
                    .Add("app_version", Application.ResourceAssembly.GetName().Version.ToString());
                // Mode "2" sends only the open id; no account, password or authentication flag is
                // added.
                if ("2".Equals(model.LoginMode))
                {
                    reqParams.Add("dingding_open_id", model.YxOpenId);//登录模式为2时，需要用户填写open_id
                }
                else
                {
                    reqParams.Add("account", model.Account)//
                    .Add("password", encodePassword)//
                    .Add("login_password_crypt_key", model.CAKeyId);
                    // Authentication is skipped ("1") when HIS.IsWeiHuOrg or IS_CHANGE_TO_USER is
                    // set; otherwise "0" is sent.
                    if (HIS.IsWeiHuOrg || IS_CHANGE_TO_USER)
                    {
                        reqParams.Add("is_without_authentication", "1");
                    }
                    else
                    {
                        reqParams.Add("is_without_authentication", "0");
                    }
                }
                // The "data" member of the response is read as the HisLogin result used by both
                // branches below.
                var e = await reqParams.RequestOne<HisLogin>("data");
                // When Account equals AccountText, a separate short path runs. It fills a fixed
                // "体验机构" session with hospital code "0" and returns before InitLoginInfo, the user
                // menu, the system settings and the reports are loaded.
                if (model.Account == model.AccountText)
                {
                    var user = e.UserInfo;
                    if (user == null)
                    {
                        throw new Exception("用户名或者密码错误，请重试");
                    }
                    else
                    {
                        // A user id of 888888 returns straight away on this path, leaving HIS.his
                        // untouched.
                        if (user.UserId == 888888)
                        {
                            return;
                        }
                        HIS.his.HospitalCode = "0";
                        HIS.his.HospitalName = "体验机构";
                        HIS.his.OrganizationCode = "0";
                        HIS.his.UserAccount = user.UserAccount;
                        HIS.his.UserName = user.Name;
                        HIS.his.UserId = user.UserId;
                        // This short path takes its menu from /GyRelWwwCodeUser/Show rather than
                        // the per-user UserMenu request.
                        HIS.his.MenuDatas = (await ServiceRequestV2.Post("/GyRelWwwCodeUser/Show").RequestList());

                        // Only the region-level parameters ("0") are loaded on this path.
                        var hisParamData = await GyParameterApi.HospitalParameters("0");
                        InitHisParam(hisParamData);
                        DocApiCommon.RegisterDocApiUrl("http://203.0.113.10", "http://203.0.113.10:9136", "http://203.0.113.10:9140");
                    }
                    return;
                }
                // IsChangeLogin decides whether the organisation name and user id are also written
                // to local config inside InitLoginInfo.
                InitLoginInfo(e, model.IsChangeLogin);

                // Each step updates Model.WaitMessage so the waiting window shows progress while
                // that step runs.
                Model.WaitMessage = "正在获取系统参数";
                //加载地区全局参数
                var paramDatas = await GyParameterApi.HospitalParameters("0");

                //加载科室系统配置，如果有的话，不写或者清空的情况下将会使用地区的值
                var organParamDatas = await GyParameterApi.HospitalParameters(model.OrganCode);
                // The organisation's rows come first and the region's rows are appended after
                // them, and the combined list then replaces HIS.HisParam.
                organParamDatas.AddRange(paramDatas);
                // InitHisParam must run before LoadUserMenuAsync and InitHisCis, because both read
                // their settings through HisModule.HisParam.
                InitHisParam(organParamDatas);

                Model.WaitMessage = "正在获取基础数据及药品信息";
                // The menu step runs on a thread-pool thread via Task.Run and is awaited before
                // InitHisCis starts. Its "获取用户菜单失败" exception propagates and fails the login.
                await Task.Run(() => LoadUserMenuAsync());
                await InitHisCis();

                Model.WaitMessage = "正在加载报表";
                // InitReport comes last, and the successful login is only logged after the reports
                // have loaded.
                await InitReport();
                MainWindow.SaveLoginLog(true);
                FragmentEventRegister.OnInit();
                // Two document API URL sets are registered, one after the other, under different
                // base addresses.
                DocApiCommon.RegisterDocApiUrl("http://203.0.113.10", "http://203.0.113.10:9136", "http://203.0.113.10:9140");
                DocApiCommon.RegisterDocApiUrl("http://203.0.113.11", "http://203.0.113.12:8880", "http://203.0.113.12:8880");
            }
        }
        /// <summary>
        /// 初始化系统并获取用户菜单
        /// </summary>
        private async Task LoadUserMenuAsync()
        {
            // InitHisSystem runs first so HIS.InitedEvent fires with the system flags already set.
            // DrugWayBindItems and ZeroDrugStockCodes are async void, so they start here without
            // being awaited and may fill their caches after this method returns.
            InitHisSystem();
            DrugWayBindItems();
            ZeroDrugStockCodes();
            Model.WaitMessage = "正在获取用户菜单";
            try
            {
                // The user's id, admin flag and "pc" client type decide which menu is returned.
                // Any failure is written to the console and replaced with a fixed message, which
                // fails the login.
                HIS.his.MenuDatas = await ServiceRequestV2.Post("/GyRelWwwCodeUser/UserMenu")
                    .Add("user_id", HIS.his.UserId.ToString())
                    .Add("is_admin", HIS.IsHospitalAdmin ? "1" : "0")
                    .Add("client_type", "pc")
                    .RequestList();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw new Exception("获取用户菜单失败");
            }
        }
        /// <summary>
        /// 加载模块报表对照
        /// </summary>
        private async Task InitReport()
        {
            // Builds a fresh map with keys of the form ModuleId + "___" + Code. For example,
            // module 10 with code "A" gives "10___A", mapped to that row's ReportCode. A null list
            // leaves the map empty, and when keys repeat the last row wins.
            var reports = await BaseModuleReportApi.List();
            HIS.his.ModuleReportMap = new Dictionary<string, string>();
            reports?.ForEach(rp => HIS.his.ModuleReportMap[rp.ModuleId + "___" + rp.Code] = rp.ReportCode);
        }
        /// <summary>
        /// 获取系统药品操作方式
        /// </summary>
        private async void DrugWayBindItems()
        {
            try
            {
                // The cache is cleared only after the request succeeds, so a failed fetch shows an
                // alert and keeps the previous items.
                var list = await ServiceRequestV2.Get("/GyDict/DictDrugWayBindItem").RequestList<GyDictDrugWayBindItem>("data");
                CacheConstant.DrugWayBindItems.Clear();
                foreach(var item in list)
                {
                    CacheConstant.DrugWayBindItems.Add(item);
                }
            }catch(Exception)
            {
                WdWinUtils.Alert("获取药品操作方式失败", "数据获取提示");
            }
        }
        /// <summary>
        /// 获取0库存药品编码
        /// </summary>
        private async void ZeroDrugStockCodes()
        {
            try
            {
                // The request asks for drug codes whose stock equals 0. Failures are swallowed
                // silently and the previous codes stay in place.
                var list = await ServiceRequestV2.Get("/GyDictYaoPinKuCun/List?expression.field=stock&&expression.value=0&&expression.operator=eq").RequestList<string>("data");
                CacheConstant.ZeroDrugStockCodes.Clear();
                foreach (var item in list)
                {
                    CacheConstant.ZeroDrugStockCodes.Add(item);
                }
            }
            catch (Exception)
            {
                
            }
        }
        ///<summary>
        /// 获取HIS数据
        /// </summary>
        public async Task InitHisCis()
        {
            try
            {
                // TryParse leaves 0 when parsing fails, and 0 then becomes 60. So "abc" and "0"
                // both give 60, while "-5" stays -5.
                int.TryParse(HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100321, "60"), out var pstrLength);
                if (0 == pstrLength)
                {
                    pstrLength = 60;
                }
                PassedExpiryConverter.OffsetDays = pstrLength;

                // The print-page rules are fetched at this point; a failure here jumps to the
                // catch, and every setting below is left unset.
                CisUtils.YiZhuRuleDatas = await ServiceRequestV2.Get("/GyParameter/ZhuYuanPrintPage").RequestList<GyDictYzRuleSet>("data");
                // controlKuFangType设置1开启控制计算，2开启控制显示，0关启，不计算也不显示
                int.TryParse(HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100078, "0"), out var controlKuFangType);
                // Only 1 and 2 are kept; any other value, including a failed parse, becomes 0.
                // IsControlKuFang follows directly from that result.
                if (controlKuFangType != 1 && controlKuFangType != 2)
                {
                    controlKuFangType = 0;
                }
                SysConstant.ControlKuFangType = controlKuFangType;
                SysConstant.IsControlKuFang = controlKuFangType != 0;
                SysConstant.CfPrintType = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100074, "1");
                SysConstant.DbPnt = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100045);

                SysConstant.IsPrintPatientName = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100026);
                SysConstant.LongYzExeDanPa = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100066);
                SysConstant.IsAnywayOutHospital = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100067);// 是否允许随时出院发药 

                SysConstant.IsPrintYzQm = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100049); // 是否启用医生签名输出 

                SysConstant.ZlDanGyCode = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100042);

                // An empty value becomes the default quoted code. A comma list with more than one
                // item is rebuilt with each item quoted, so "A,B" becomes "'A','B'". A single
                // value without a comma is kept exactly as entered.
                if (string.IsNullOrEmpty(SysConstant.ZlDanGyCode))
                {
                    SysConstant.ZlDanGyCode = "'ZZY'";
                }
                else
                {
                    var zhuliaoItmes = SysConstant.ZlDanGyCode.Split(',');
                    var rowItem = string.Empty;
                    if (zhuliaoItmes.Length > 1)
                    {
                        for (var index = 0; index < zhuliaoItmes.Length; index++)
                        {
                            if (string.IsNullOrEmpty(rowItem))
                            {
                                rowItem = "'" + zhuliaoItmes[index] + "'";
                            }
                            else
                            {
                                rowItem = rowItem + "," + "'" + zhuliaoItmes[index] + "'";
                            }

                        }
                        SysConstant.ZlDanGyCode = rowItem;
                    }
                }
                // Same quoting as above with its own default: "X,Y" becomes "'X','Y'", and an
                // empty value becomes "'YTZ'".
                SysConstant.YbZlDanGyCode = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100058);
                if (string.IsNullOrEmpty(SysConstant.YbZlDanGyCode))
                {
                    SysConstant.YbZlDanGyCode = "'YTZ'";
                }
                else
                {
                    var zhuliaoItmes = SysConstant.YbZlDanGyCode.Split(',');
                    var rowItem = string.Empty;
                    if (zhuliaoItmes.Length > 1)
                    {
                        for (var index = 0; index < zhuliaoItmes.Length; index++)
                        {
                            if (string.IsNullOrEmpty(rowItem))
                            {
                                rowItem = "'" + zhuliaoItmes[index] + "'";
                            }
                            else
                            {
                                rowItem = rowItem + "," + "'" + zhuliaoItmes[index] + "'";
                            }

                        }
                        SysConstant.YbZlDanGyCode = rowItem;
                    }
                }
                SysConstant.IsUseDictBelvoVan = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100030);

                SysConstant.LongExeDanIsFl = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100044);
                SysConstant.LongExeDanIsZl = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100060);

                // SysConstant.SplitText is always appended to the stop conditions, to the default
                // "Z|B" as well as to a configured value.
                SysConstant.YZLongStopConditions = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100053, "Z|B") + SysConstant.SplitText;

                // Only the presence of the parameter is checked: present gives "1", absent gives
                // "2".
                if (HisModule.HaveHisParam(MODULE_ID, HisSysParam.SYS_PA_100228))
                {
                    SysConstant.TheTypeOfOutHospital = "1";
                }
                else
                {
                    SysConstant.TheTypeOfOutHospital = "2";
                }

                // The value must contain a "|". With only one part, the [1] index throws, the
                // outer catch shows an alert, and every later setting in this method is skipped.
                var cfamchamStrings = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100046, "0|0").Split('|');
                SysConstant.LongPrintType = cfamchamStrings[0];
                SysConstant.LsPrintType = cfamchamStrings[1];

                // Same two-part "long|temporary" format as the print types above, with the same
                // "0|0" default.
                var cfamgroupStrings = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100059, "0|0").Split('|');
                SysConstant.LongPrintGroup = cfamgroupStrings[0];
                SysConstant.LsPrintGroup = cfamgroupStrings[1];

                SysConstant.PrintCFRows = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100070);// 长期处方倍数
                SysConstant.YzStopType = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100054);
                SysConstant.ZyChuFangRowCount = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100043, "3");
                // 允许住院医生可以开立以前日期的医嘱时间限制
                int.TryParse(HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100061).Trim(), out SysConstant.ZyYzOpenDateLimit);
                // A missing, unparsable or non-positive limit becomes 7.
                if (SysConstant.ZyYzOpenDateLimit < 1) SysConstant.ZyYzOpenDateLimit = 7;
                //住院医嘱单是否显示单位
                SysConstant.YzdanIsShowDw = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100148, "1");
                //住院医嘱单是否显示用法
                SysConstant.YzdanIsShowRate = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100276, "1");

                // 双签名医生查房，隐藏列
                SysConstant.HiddenColumnSetting = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100174);
                //双签名医嘱只显示一次
                SysConstant.IsSameSignShowOnce = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100175, "0");
                SysConstant.IsSelectedMedicine = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100178, "0");
                SysConstant.IsAllowWmTraceCode = HisModule.HaveHisParam(MODULE_ID, HisSysParam.SYS_PA_100342);

                // The address and port replace the existing SysConstant values only when they are
                // present and, for the port, parse as an integer. LANBroadcast.New then uses
                // whichever values result.
                string broadcastAddress = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100162);
                if (!string.IsNullOrWhiteSpace(broadcastAddress))
                {
                    SysConstant.BroadcastAddress = broadcastAddress;
                }
                string broadcastPortString = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100163);
                int broadcastPort;
                if (!string.IsNullOrWhiteSpace(broadcastPortString) && int.TryParse(broadcastPortString, out broadcastPort))
                {
                    SysConstant.BroadcastPort = broadcastPort;
                }
                LANBroadcast.New(SysConstant.BroadcastAddress, SysConstant.BroadcastPort);

                string pingQianPrintUseLimit = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100055);
                // An empty value gives "\"ALL\"" with double quotes. Otherwise every comma item is
                // single-quoted, even when there is only one: "A" gives "'A'" and "A,B" gives
                // "'A','B'".
                if (string.IsNullOrEmpty(pingQianPrintUseLimit))
                {
                    SysConstant.PingQianPrintByHowUse = "\"ALL\"";
                }
                else
                {
                    var pqfsItems = pingQianPrintUseLimit.Split(',');
                    var pqfsRow = string.Empty;
                    if (pqfsItems != null && pqfsItems.Length > 0)
                    {
                        foreach (var pqfsItem in pqfsItems)
                        {
                            if (string.IsNullOrEmpty(pqfsRow))
                            {
                                pqfsRow = pqfsRow + "'" + pqfsItem + "'";
                            }
                            else
                            {
                                pqfsRow = pqfsRow + "," + "'" + pqfsItem + "'";
                            }

                        }
                    }
                    else
                    {
                        pqfsRow = "\"ALL\"";
                    }
                    SysConstant.PingQianPrintByHowUse = pqfsRow;
                }
                #region 国政务参数
                // 健康码
                GzHealthCodeUtils.APP_ID = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100207, "YOUR_GZ_HEALTH_APP_ID");
                // Each GzHealthCodeUtils setting falls back to its built-in default when the
                // parameter is absent.
                GzHealthCodeUtils.PASSWORD_KEY = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100208, "YOUR_GZ_HEALTH_PASSWORD_KEY");
                GzHealthCodeUtils.TERM_ID = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100209, "YOUR_GZ_HEALTH_TERM_ID");
                GzHealthCodeUtils.REQUEST_URL = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100210, "http://203.0.113.20:29201/services/DataServiceBus");
                GzHealthCodeUtils.VERSION = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100211, "2.10.3");

                // 广州妇幼保健
                HIS.his.GzWomanChildUrl = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100213, "https://jkzj.gz.gov.cn/web-fz-inter/api");
                // The GzWomanChild URL and tokens are stored on the session and likewise fall back
                // to built-in defaults.
                HIS.his.GzWomanChildSysToken = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100214, "YOUR_SYS_TOKEN");
                HIS.his.GzWomanChildHospitalToken = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100215, "YOUR_HOSPITAL_TOKEN");
                HIS.his.GzWomanChildStaffToken = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100216, "YOUR_STAFF_TOKEN");
                HIS.his.GzWomanChildHosptialStaffToken = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100217, "YOUR_HOSPITAL_STAFF_TOKEN");
                HIS.his.GzWomanChildBirthToken = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100218, "YOUR_BIRTH_TOKEN");
                HIS.his.GzWomanChildBirthBabyToken = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100219, "YOUR_BIRTH_BABY_TOKEN");
                HIS.his.GzWomanChildDefectToken = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100220, "YOUR_DEFECT_TOKEN");
                #endregion 国政务参数
                // 用户登录时需要强密码验证325
                SysConstant.IsUseStrongPassword = HisModule.HaveHisParam(MODULE_ID, HisSysParam.SYS_PA_100293);
                // 拆零 开启大小包装 10530 
                SysConstant.IsSplitUseBigPackage = HisModule.HaveHisParam(MODULE_ID, HisSysParam.SUPER_SYS_PA_2);
                // Lis 开启医生签名 10840
                SysConstant.IsLisUseDoctorQm = HisModule.HaveHisParam(MODULE_ID, HisSysParam.SYS_PA_100360);
                // 使用精神药品开立权限开启精药按钮 10840
                SysConstant.IsUseJmDoctorOpenJm = HisModule.HaveHisParam(MODULE_ID, HisSysParam.SYS_PA_100361);

                // 10914 调用他人openApi
                var modeData = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100367);
                // The parameter must have the form "flag|encrypted" or "flag|encrypted|url". The
                // encrypted part must DES-decode to exactly four "|"-separated values. Only then
                // does flag "1" enable online use and an optional third part set ApiUrl. In every
                // other case openApiData stays four nulls and Init still receives them.
                var isOnllineUse = false;
                var openApiData = new string[4];
                if (!string.IsNullOrWhiteSpace(modeData))
                {
                    var modeItems = modeData.Split('|');
                    if (modeItems.Length == 2 || modeItems.Length == 3)
                    {
                        var configContent = DeEncryption.DecodeDES(modeItems[1], "YOUR_OPEN_API_CONFIG_KEY");
                        var configs = configContent.Split('|');
                        if (configs.Length == 4)
                        {
                            isOnllineUse = "1".Equals(modeItems[0]);
                            if (modeItems.Length == 3)
                            {
                                AliSoldevexApiUtil.ApiUrl = modeItems[2];
                            }
                            openApiData = configs;
                        }
                    }
                }
                SysConstant.IsUseAliSoldevex = isOnllineUse;
                AliSoldevexApiUtil.Init(openApiData[0], openApiData[1], openApiData[2], openApiData[3]);

                ZyOpenPlatformUtil.InitRequestFormParam();
            }
            catch (Exception e)
            {
                // Errors are shown but not rethrown, so login continues with whatever settings
                // were assigned before the failure.
                WdWinUtils.Alert("HIS启动加载参数错误:" + e.Message, "数据获取提示");
            }
        }
        /// <summary>
        /// Replaces HIS.HisParam and empties SysParam, creating it on first use, so
        /// HIS.InitSysParam rebuilds it from the new list without keeping entries from an earlier
        /// login.
        /// </summary>
        private void InitHisParam(List<GyParameter> hisParam)
        {
            HIS.HisParam = hisParam;
            if (HIS.his.SysParam == null)
            {
                HIS.his.SysParam = new Dictionary<string, object>();
            }
            else if (HIS.his.SysParam.Count > 0)
            {
                HIS.his.SysParam.Clear();
            }
            HIS.InitSysParam();
        }

        /// <summary>
        /// 初始化HIS系统
        /// </summary>
        private void InitHisSystem()
        {
            // Invoicing is enabled only when the parameter converts to the integer 1.
            HIS.his.IsInvoiceEnable = new ObjectConverter(HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100080)).ToInt() == 1;

            HIS.his.YaoPinBelvoVanEnable = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100030).Equals("1");


            // PACS, LIS and ECG use each default to "0" when the parameter is absent.
            SysConstant.UsePACS = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100072, "0");
            SysConstant.UseLIS = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100073, "0");
            SysConstant.UseXinDian = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100032, "0");
            SysConstant.YjJcHbSc = HisModule.HisParam(MODULE_ID, HisSysParam.SYS_PA_100069);

            // The event fires after the flags above are set, so subscribers read the current
            // values.
            HIS.InitedEvent?.Invoke(this);
        }

        /// <summary>
        /// Copies the server's user, extension and hospital info into the session and sets the
        /// request encryption and header values used by later requests. A missing UserExt is
        /// replaced by an empty object.
        /// </summary>
        private void InitLoginInfo(HisLogin loginInfo, bool updateOrgName)
        {
            HIS.Right = loginInfo.Rights;
            var user = loginInfo.UserInfo;
            var extInfo = loginInfo.UserExt ?? new UserExtInfo();
            var orginfo = loginInfo.HospitalInfo;
            // Only when a previous session exists is a change of hospital, account or department
            // flagged on MainViewModel. The department is compared with user.Dept, before the
            // session fields are overwritten.
            if (HIS.his.HospitalCode != null)
            {
                if (!HIS.his.HospitalCode.Equals(user.HospitalCode)
                    || !HIS.his.UserAccount.Equals(user.UserAccount.Replace(HIS.his.HospitalCode, ""))
                    || HIS.his.DepartmentId != user.Dept)
                {
                    MainViewModel.IsDiffLogin = true;
                }
            }
            HIS.his.CoreType = orginfo.HisCoreType;
            HIS.his.HospitalCode = user.HospitalCode; //医院编码 医院账号
            HIS.his.HospitalName = orginfo.HospitalName;
            HIS.his.ShortName = orginfo.ShortName;
            HIS.his.PlatformCode = orginfo.PtCode;
            HIS.his.OrganizationCode = orginfo.CorpAccount;//所属机构编号
            // The hospital code is removed from the account, as on the offline path, so the
            // shorter account is what gets compared on the next login.
            HIS.his.UserAccount = user.UserAccount.Replace(HIS.his.HospitalCode, "");
            HIS.his.UserName = user.Name;
            HIS.his.UserId = user.UserId;
            HIS.his.PwdUpdateDate = user.PwdUpdateDate;
            // The default-password flag is true only when UserPassword is exactly "1".
            HIS.his.IsDefaultPwd = "1".Equals(user.UserPassword);
            HIS.his.PostName = extInfo.PostName;
            HIS.his.DepartmentName = extInfo.DepartmentName;
            HIS.his.DepartmentId = extInfo.DepartmentId;
            HIS.his.DoctorId = extInfo.DoctorId ?? default;
            HIS.his.DoctorIdString = extInfo.DoctorId?.ToString();
            HIS.his.IsDoctor = "1".Equals(extInfo.DoctorFlag);
            HIS.his.FpUser = extInfo.FpUser;
            HIS.his.FpPassword = extInfo.FpPassword;
            HIS.his.FpTzh = extInfo.FpTzh;
            HIS.his.GWAccount = extInfo.GWAccount;
            HIS.his.UserYbCode = extInfo.UserYbCode;
            HIS.his.HospitalAddress = orginfo.AddrFullName;
            HIS.his.OrgLevel = orginfo.HospitalType;
            // A null department id becomes 0; a non-numeric id makes long.Parse throw and fails
            // the login.
            HIS.his.DepartmentIdInt = long.Parse(extInfo.DepartmentId ?? "0");
            HIS.his.ChangeCode = orginfo.ChangeCode;

            // DoctorPostId is 1 for a doctor who is also a nurse, 2 for a doctor only, and 3
            // otherwise, including a nurse who is not a doctor.
            var isDoctor = 0;
            if ("1".Equals(extInfo.DoctorFlag)
                    && "1".Equals(extInfo.NurseFlag))
            {
                isDoctor = 1;
            }
            else if ("1".Equals(extInfo.DoctorFlag))
            {
                isDoctor = 2;
            }
            else
            {
                isDoctor = 3;
            }
            HIS.his.DoctorPostId = isDoctor;

            // int.Parse throws when orginfo.Split is missing or non-numeric.
            HIS.his.HospitalType = int.Parse(orginfo.Split);
            HIS.his.Iswsj = "1".Equals(orginfo.IsWsj);
            HIS.his.YBLevel = orginfo.YbJb.ToString();
            HIS.his.YBCenterCode = orginfo.AreaCode;
            HIS.his.HospitalLevel = orginfo.HospitalType.ToString();//注：历史编码的医疗机构级别与医疗机构类型相反
            HIS.his.ZYCostLevel = orginfo.YbJb.ToString();
            HIS.his.MZCostLevel = orginfo.MzFareJb;
            HIS.his.SuperiorHospitalCode = orginfo.ParentCode;

            // An empty level becomes "1" when Iswsj is set and "5" otherwise.
            if (string.IsNullOrEmpty(HIS.his.HospitalLevel))
            {
                if (HIS.his.Iswsj)
                {
                    HIS.his.HospitalLevel = "1";
                }
                else
                {
                    HIS.his.HospitalLevel = "5";
                }
            }

            //是否是机构管理员
            if (user.FixedFlag != null)
            {
                // Admin only when FixedFlag parses to 1; a null flag gives false, and a
                // non-numeric flag throws.
                HIS.IsHospitalAdmin = int.Parse(user.FixedFlag) == 1;
            }
            else
            {
                HIS.IsHospitalAdmin = false;
            }

            HIS.his.HospitalYjCode = orginfo.YjHospitalCode;
            //可能不在本地电脑，本地配置不需要保存
            if (updateOrgName)
            {
                // This saved hospital name is the one the offline path later reads back through
                // HisConfiguration.GetConfig.
                HisConfiguration.SetConfig(CacheConstant.HospitalName, orginfo.HospitalName);
                HisConfiguration.SetConfig(CacheConstant.LoginUserId, HIS.his.UserId.ToString());
            }

            HIS.his.CountryOrgCode = orginfo.CountryOrgCode;
            HIS.his.CountryOrgName = orginfo.CountryOrgName;
            HIS.his.PointOrgCode = orginfo.PointOrgCode;
            HIS.his.PointOrgName = orginfo.PointOrgName;
            HIS.his.YBHospitalCode = orginfo.PointOrgCode;
            HIS.his.YBName = orginfo.YbName;
            HIS.his.YBOperator = orginfo.YbOperator;
            HIS.his.JobNumber = extInfo.JobNumber;
            // The medical-insurance user code falls back to the job number when it is blank.
            HIS.his.UserYbCode = string.IsNullOrWhiteSpace(HIS.his.UserYbCode) ? extInfo.JobNumber : HIS.his.UserYbCode;
            //上级医院编码
            HIS.his.ParentHosCode = orginfo.ParentCode;//上级医院编码
            //医院税务登记号
            HIS.his.HospitalTIN = orginfo.CreditCode;//医院税务登记号
            //医院代码
            HIS.his.UUID = orginfo.Uuid;
            // Reads MedinsType dynamically, defaulting to the integer value of MedinsTypeEnum.医院
            // as a string.
            HIS.his.MedinsTypeValue = (orginfo.TryGetDynamicData(nameof(GyDictHospitalInfo.MedinsType), ((int)MedinsTypeEnum.医院).ToString())).ToString();

            //加密的处理
            ServiceRequestV2.IS_NO_ENCRYPTION_REQUEST="1".Equals(loginInfo.RequestSetting);
            // Both values are static on ServiceRequestV2, so they apply to every request made
            // after login. RequestSetting "1" sets IS_NO_ENCRYPTION_REQUEST to true, and the
            // header carries the full hospital code returned by the server.
            ServiceRequestV2.HEADER_HOSPITAL_CODE = user.HospitalCode;
        }

    }

}

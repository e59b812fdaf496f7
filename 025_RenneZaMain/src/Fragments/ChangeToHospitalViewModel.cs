/*
 * Drives a hospital-switch login screen: picking a hospital stores its code, loads that hospital's
 * users who are not logged in, and enables account entry. Picking a user fills the account name
 * and account. The login command then logs in through a waiting window and closes the fragment on
 * success. Hospital code and name sit in static fields, so a later instance starts from the last
 * pick. InitDatas must run before the commands are used, because it creates the waiting window and
 * the commands.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Security.Cryptography;
using System.Text;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.Main.Windows;

namespace RenneZa.Main.Fragments
{
    public class ChangeToHospitalViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Closed after a successful login.
        /// </summary>
        internal RenneZa.Common.Fragments.Fragment Fragment;
        /// <summary>
        /// Called with true once login and the licence check have finished; never called on
        /// failure.
        /// </summary>
        public Action<bool> LoginSuccAction;
        private static string Hospital_Code = "";
        private static string Hospital_Name = "";
        /// <summary>
        /// Config key holding the saved password as Base64 text.
        /// </summary>
        private static readonly string PasswordKey = "ChangeLogin_PasswordKey";
        // Only reads a password saved by an earlier version (DES under this key).
        private static readonly string PwdKey = "CHANGEME";

        public string HospitalName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public dynamic HospitalRow
        {
            get { return GetValue(); }
            set
            {

                //用户切换了医院
                SetValue(value, nameof(HospitalRow));
                // A null selection only clears the bound value; the previous hospital code and
                // user list stay as they were.
                if (value == null)
                {
                    return;
                }

                //重置模型
                ChangeModel.OrganCode = value.Code;
                Hospital_Code = (string)value.Code;
                Hospital_Name = (string)value.Name;
                // Must be set before LoadUnLoginUsers, which queries by OrganCode.
                this.OrganCode = Hospital_Code;
                LoadUnLoginUsers();
                IsAccountEnabled = true;
                return;
            }
        }

        public bool HospitalFocus { get { return GetBool(); } set { SetValue(value); } }

        public bool IsAccountEnabled { get { return GetBool(); } set { SetValue(value); } }

        public bool UserFocus { get { return GetBool(); } set { SetValue(value); } }

        public dynamic UserInfo
        {
            set
            {
                if (value != null)
                {
                    //选中了某个条目
                    ChangeModel.AccountText = value.Name;
                    // The account is the organ code followed by the user's code, e.g. organ "A01"
                    // and code "007" give "A01007".
                    ChangeModel.Account = ChangeModel.OrganCode + value.Code;
                    PasswordFocus = true;
                }
            }
        }

        public List<Object> UserDatas
        {
            get { return (List<Object>)GetValue(); }
            set { SetValue(value); }
        }

        public bool PasswordFocus { get { return GetBool(); } set { SetValue(value); } }

        public SettingModel ChangeModel { get; set; }

        public string OrganCode { get { return GetString(); } set { SetValue(value); } }

        public System.Windows.Input.ICommand CommandLogin { get { return (System.Windows.Input.ICommand)GetValue(); } set { SetValue(value); } }

        public System.Windows.Input.ICommand CommandSavePwd { get { return (System.Windows.Input.ICommand)GetValue(); } set { SetValue(value); } }

        public System.Windows.Input.ICommand CommandCleanCache { get { return (System.Windows.Input.ICommand)GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// Created in InitDatas; ChangeLogin relies on it existing.
        /// </summary>
        private LoginWaiting LoginWaiting { get; set; }
        private RenneZa.Main.Windows.MainWindow MainWindow;
        /// <summary>
        /// Restores the last picked hospital and any saved password, and reports any error through
        /// Messager; the finally block always hides the loading indicator.
        /// </summary>
        internal void InitDatas(MainWindow window)
        {
            try
            {
                Loading?.Show();
                LoginWaiting = new LoginWaiting(window);
                MainWindow = window;
                CommandLogin = new RenneZa.Common.Command.ActionCommand(ChangeLogin);
                CommandSavePwd = new RenneZa.Common.Command.ActionCommand(SavePassword);
                CommandCleanCache = new RenneZa.Common.Command.ActionCommand(CleanCache);

                //获取之前保存的配置
                ChangeModel.OrganCode = Hospital_Code;
                this.OrganCode = Hospital_Code;
                HospitalName = Hospital_Name;
                // With a remembered hospital, users load at once; otherwise focus goes to the
                // hospital picker.
                if (!String.IsNullOrEmpty(Hospital_Code))
                {
                    IsAccountEnabled = true;
                    this.LoadUnLoginUsers();
                }
                else
                {
                    HospitalFocus = true;
                }

                //密码回显
                var pwd = RenneZa.His.Common.Util.HisConfiguration.GetConfig(PasswordKey, "");

                if (!string.IsNullOrEmpty(pwd))
                {
                    try
                    {
                        // Decodes Base64, then undoes DPAPI machine-scope protection. Invalid
                        // Base64 throws a FormatException, which the outer catch reports.
                        ChangeModel.Password = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(pwd), null, DataProtectionScope.LocalMachine));
                    }
                    catch (CryptographicException)
                    {
                        // When DPAPI rejects the data, the same text is read with DesDecrypt under
                        // PwdKey instead.
                        ChangeModel.Password = RenneZa.Common.Util.DeEncryption.DesDecrypt(pwd, PwdKey);
                    }
                }
            }
            catch (Exception ex)
            {
                Messager?.Error(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 切换医院后,读取该医院下的用户
        /// </summary>
        private async void LoadUnLoginUsers()
        {
            //获取指定医院,未登录的用户
            List<Object> userList = await RenneZa.Api.V2.His.Api.GyDictHospitalInfoApi.getUnLoginUsers(OrganCode);
            //拼音、五笔处理
            foreach (dynamic data in userList)
            {
                // Each entry is read as a dictionary, so keys can be checked before dynamic member
                // access. An entry that is not an IDictionary<string, object> makes this cast
                // throw.
                IDictionary<string, Object> dict = data;
                if (dict.ContainsKey("Name") && dict["Name"] != null)
                {
                    var name = dict["Name"].ToString();
                    // Blank names get no PinYin member at all, not an empty one.
                    if (!string.IsNullOrWhiteSpace(name))
                    {
                        data.PinYin = PyWbCode.getPyCode(name);
                    }
                }
                if (dict.ContainsKey("Account") && dict["Account"] != null)
                {
                    var account = dict["Account"].ToString();
                    if (!string.IsNullOrWhiteSpace(account))
                    {
                        data.WuBi = PyWbCode.getPyCode(account);
                    }
                }

            }
            // The list is swapped in only after every entry has been handled, and focus then moves
            // to the user list.
            UserDatas = userList;
            UserFocus = true;
        }

        /**
         * 切换登录
         */
        private async void ChangeLogin(object obj)
        {
            //加载本地缓存,初始化本地数据
            if (!HisLocalCacheUtil.IsInitComplete)
            {
                // Login is blocked until the local base-data cache reports it has finished
                // initialising.
                WdWinUtils.Alert("未加载基础数据,请检查网络,或联系相关人员", "功能提示");
                return;
            }

            // The model's own validation goes first, then the hospital check.
            if (!ChangeModel.Validate())
            {
                return;
            }

            if (String.IsNullOrWhiteSpace(ChangeModel.OrganCode))
            {
                Messager?.Warning("请选择医院");
                return;
            }

            // Set before LoginAsync so the model goes in marked as not being a change login.
            ChangeModel.IsChangeLogin = false;
            //还原初始菜单信息
            MainWindow.Model.UserInfo.MenuDatas = new List<object>();
            // A failed login leaves the waiting window and the fragment open.
            if (await LoginWaiting.LoginAsync(ChangeModel))
            {
                // The same licence check as the login's, for the hospital now logged into.
                await RenneZa.Admin.Fragments.Authorization.ShowAuthFragmentVM.Show(1);
                LoginWaiting.Close();
                Fragment.Close();
                //触发登录成功事件
                LoginSuccAction?.Invoke(true);
                return;
            }
        }

        private void SavePassword(object obj)
        {
            // An empty password is never written, so a previously saved value stays.
            if (string.IsNullOrEmpty(ChangeModel.Password))
            {
                return;
            }
            //密码需要脱敏: Windows DPAPI, machine scope, as the settings file beside the program serves every user of this PC
            var pwd = Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(ChangeModel.Password), null, DataProtectionScope.LocalMachine));
            RenneZa.His.Common.Util.HisConfiguration.SetConfig(PasswordKey, pwd);
            WdWinUtils.Alert("成功保存密码,下次将自动填写", "功能提示");
        }

        private void CleanCache(object obj)
        {
            // Without a selected hospital nothing is cleared and no message appears.
            if (string.IsNullOrEmpty(ChangeModel.OrganCode))
            {
                return;
            }
            // Clears the cache for the selected organ code, passing an empty first argument.
            HisLocalCacheUtil.ClearCache("", ChangeModel.OrganCode);
            WdWinUtils.Alert("成功清除本地缓存", "功能提示");
        }

        public ChangeToHospitalViewModel()
        {
            // Created here so the HospitalRow and UserInfo setters and InitDatas can write to it
            // right away.
            ChangeModel = new SettingModel();
        }
    }
}

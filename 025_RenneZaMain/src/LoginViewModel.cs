/*
 * View model for a login screen: it holds a SettingModel and exposes bindable properties whose
 * values are kept in the FragmentViewModel base store through GetBool, GetString, GetValue and
 * SetValue. Choosing a user through UserInfo builds the account from the organisation code, stores
 * the display name, refreshes the welcome text from the local doctor cache and moves focus to the
 * next control. SetHospitalLoginInfo builds the hospital banner either from a master-database
 * request or from cached configuration. Validate checks the account before deferring to the base
 * and model checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.Common.Network;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Main
{
    public class LoginViewModel : FragmentViewModel
    {
        internal Action HospitalChangedAction;

        public bool UserInfoFocus
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public dynamic UserInfo
        {
            set
            {
                // The organisation code is used as a prefix: OrganCode "A01" with account "123"
                // gives "A01123". A null value leaves just the organisation code and a null
                // display name.
                Model.Account = Model.OrganCode + value?.Account;
                Model.AccountText = value?.Doctor_Name;

                // The lookup uses the prefixed account, so the cached Doctor_Code must include the
                // organisation code to match.
                SetUserLoginInfo(Model.OrganCode, Model.Account);

                FocusUtil.MoveFocusToNext();
            }
        }

        public SettingModel Model { get; set; }


        public string Version
        {
            get { return GetString(); }
            set { SetString(value); }
        }

        public bool IsAccountEnabled
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public string HospitalLoginInfo
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public string UserLoginInfo
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public bool IsNotShowPassword
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public LoginViewModel()
        {
            // Model is created here so that Validate and the UserInfo setter can dereference it;
            // its public setter means it can later be replaced.
            Model = new SettingModel();
        }

        public override bool Validate()
        {
            // An AccountText listed in ACCOUNT_SUPPER is copied into Account as it stands and
            // skips the organisation-code check.
            if (SettingModel.ACCOUNT_SUPPER.Any(s => s == Model.AccountText))
            {
                Model.Account = Model.AccountText;
            }
            else if (string.IsNullOrWhiteSpace(Model.OrganCode))
            {
                // Otherwise a missing organisation code puts an error on the "Account" field.
                SetError("Account", "请选择账号");
            }

            // Short-circuit: Model.Validate runs only when the base validation passes.
            return base.Validate() && Model.Validate();
        }

        /// <summary>
        /// The command properties contain no logic; their behaviour comes from whatever command
        /// object is assigned to them.
        /// </summary>
        public ICommand DeleteRunPathSettingCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand SettingsCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand DeleteTempCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand DeleteLogCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand NetTestCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand RegReportCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand KillAllExeCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand ChangeToUserCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand CloseWindowCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand CacheReloadCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        public ICommand BindingCodeCommand
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 设置医院登录信息
        /// </summary>
        /// <param name="code"></param>
        internal async void SetHospitalLoginInfo(string code, bool needReq = true)
        {
            // Stays empty unless a branch fills it, so failures and a null response clear the
            // banner.
            string s = "";
            try
            {
                if (string.IsNullOrWhiteSpace(code))
                {
                    // Returning here skips the final assignment, so an empty code leaves the
                    // previous banner unchanged.
                    return;
                }

                var hospitalName = HisConfiguration.GetConfig(CacheConstant.HospitalName, "");
                var pointOrgCode = HisConfiguration.GetConfig(CacheConstant.PointOrgCode, "");

                //第一次、未获取到pointOrgCode重新从主从库获取配置
                if (needReq && string.IsNullOrEmpty(pointOrgCode))
                {
                    // Runs only on the first call (needReq) when no point organisation code is
                    // cached. Once one is stored below, later calls read configuration instead.
                    var data = await ServiceRequestV2.Get("Gy_Param_Input_Hospital_Get").Arg("HospitalCode", code).RequestOne<GyDictHospitalInfo>("HisMasterDB");
                    if (data != null)
                    {
                        s = $"医院:{data.HospitalName}";
                        if (!string.IsNullOrWhiteSpace(data.PointOrgCode))
                        {
                            s += $",点位:{data.PointOrgCode}";
                            // Only the point code is cached. The hospital name from this response
                            // is shown but not written to configuration.
                            HisConfiguration.SetConfig(CacheConstant.PointOrgCode, data.PointOrgCode);
                        }
                    }
                }
                else
                {
                    // Also reached when needReq is false with no cached point code, which shows
                    // only the configured hospital name.
                    s = $"医院:{hospitalName}";

                    if (!string.IsNullOrWhiteSpace(pointOrgCode))
                    {
                        s += $",点位:{pointOrgCode}";
                    }
                }
            }
            catch (NetworkException ex)
            {
                // Network failures are logged only, with no alert to the user.
                Console.WriteLine(ex.StackTrace);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);

                // Other errors raise an alert unless their message contains the network marker
                // text.
                if (!ex.Message.Contains("网络异常哦"))
                {
                    WdWinUtils.Alert("出错了：" + ex.Message);
                }
            }
            // Reached after any handled exception, so the banner is reset to whatever s holds at
            // that point.
            HospitalLoginInfo = s;
        }

        /// <summary>
        /// 设置用户登录信息
        /// </summary>
        /// <param name="hospitalCode"></param>
        /// <param name="acccount"></param>
        internal void SetUserLoginInfo(string hospitalCode, string acccount)
        {
            string s = "";
            try
            {


                if (string.IsNullOrWhiteSpace(hospitalCode) || string.IsNullOrWhiteSpace(acccount))
                {
                    // Leaves UserLoginInfo unchanged, as the early return skips the final
                    // assignment.
                    return;
                }

                // Queries the local doctor cache, not the network, filtering on Doctor_Code equal
                // to the composed account.
                var list = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Doctor_Info, new Dictionary<string, Object>()
                {
                    { "Doctor_Code",acccount }
                });

                if (list?.Count > 0)
                {
                    // Only the first match is used; Department_Code is appended only when it is
                    // not blank.
                    dynamic doctor = list[0];
                    s = $"欢迎您,{doctor.Doctor_Name}";
                    if (!string.IsNullOrWhiteSpace(doctor.Department_Code))
                    {
                        s += $",科室:{doctor.Department_Code}";
                    }

                }
                else
                {
                    // With no cached doctor, the typed account text is shown as the operator name.
                    s = "操作员：" + Model.AccountText;
                }


            }
            catch (NetworkException ex)
            {
                // Every exception is swallowed, so s keeps whatever value it held when the
                // exception occurred.
                Console.WriteLine(ex.Message);
            }
            catch (Exception)
            {
            }
            UserLoginInfo = s;


        }
    }
}

/*
 * Password change page. The view model shows the current user's tag and name from the shared His
 * session and validates the three password fields as they are set. On save it applies strength
 * rules, then posts the DES-encrypted original and new passwords to the server. On success it
 * launches the main executable again and shuts down this application, so the user must log in
 * again. Any exception is shown as an alert, and the loading indicator is always hidden.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using Renneza.Service.Client;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.Common.Util;
using RenneZa.His.Common;

namespace RenneZa.Admin.Fragments.Setting
{
    /// <summary>
    /// PasswordFragment.xaml 的交互逻辑
    /// </summary>
    public partial class PasswordFragment : Fragment
    {
        public PasswordFragment()
        {
            InitializeComponent();
        }
    }
    public class SettingsPasswordViewModel : ViewModelModule
    {
        public string UserTag
        {
            // The hospital code and user account are joined with no separator.
            get { return RenneZa.His.Common.His.his.HospitalCode + RenneZa.His.Common.His.his.UserAccount; }
        }

        public string RealName
        {
            get { return RenneZa.His.Common.His.his.UserName; }
        }

        [Validate]
        public string OriPwd
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                Validate(!string.IsNullOrEmpty(value), "原密码不能为空", "OriPwd");
            }
        }

        [Validate]
        public string NewPwd
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                Validate(!string.IsNullOrEmpty(value), "新密码不能为空", "NewPwd");
            }
        }

        [Validate]
        public string RepeatPwd
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // The comparison is ordinal and case-sensitive. It uses NewPwd's value at the
                // moment RepeatPwd is set.
                Validate(string.Equals(value, NewPwd), "两次输入的密码不一致！", "RepeatPwd");
            }
        }

        public bool IsSuccess
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public System.Windows.Input.ICommand CommandSave
        {
            get
            {
                // A new ActionCommand is created each time this property is read.
                return new ActionCommand(async obj =>
                {
                    try
                    {
                        // The save stops silently if any validated field fails.
                        if (!Validate()) return;
                        
                        Loading?.Show();

                        // The regex rule applies when strong passwords are enabled globally, or
                        // when the session's hospital name equals WeiHuHospitalName. A mismatch
                        // throws, so the catch block shows PasswordNoMatchMsg.
                        if (SysConstant.IsUseStrongPassword || SysConstant.WeiHuHospitalName.Equals(RenneZa.His.Common.His.his.HospitalName))
                        {
                            if (!System.Text.RegularExpressions.Regex.IsMatch(NewPwd, SysConstant.PasswordRegex))
                            {
                                throw new Exception(SysConstant.PasswordNoMatchMsg);
                            }
                        }
                        // This check runs after the regex check, so a password that fails the
                        // regex is reported with the regex message first.
                        if ("123456".Equals(NewPwd) || "654321".Equals(NewPwd))
                        {
                            WdMessageBox.Alert("新密码不能设置为123456或者654321");
                            return;
                        }

                        // If the request fails, the exception skips the success steps and goes to
                        // the catch block.
                        await ServiceRequestV2.Post("Admin/Common/ModifyPassword")
                            .Add("UserId", RenneZa.His.Common.His.his.UserId)
                            .Add("NewPassword", DeEncryption.EncryptDes(NewPwd, "<DESKEY>"))
                            .Add("Password", DeEncryption.EncryptDes(OriPwd, "<DESKEY>"))
                            .RequestAsync();

                        IsSuccess = true;
                        WdWinUtils.Alert("修改密码成功,请重新登陆。");
                        ///重启
                        Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RenneZa.Main.exe"), $"0");
                        Application.Current.Shutdown();
                    }
                    catch (Exception ex)
                    {
                        // The fallback text is used only when the exception message is null.
                        WdWinUtils.Alert(ex.Message ?? "修改密码失败,请联系Contoso人员。");
                    }
                    finally
                    {
                        Loading?.Hide();
                    }
                });
            }
        }
    }
}

/*
 * View model for changing one user's password. UserInfo supplies the user id, and three validated
 * fields hold the old password, the new password and its confirmation. SubmitData validates the
 * fields and, when strong passwords are on, also checks the new password against the configured
 * pattern. It then posts both passwords, DES-encrypted, with the user id. Every failure, including
 * validation exceptions, is shown in an alert and reported as false.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;

namespace RenneZa.His.WeiHu.Dialogs
{
    /// <summary>
    /// ModifyPwdViewModel
    /// </summary>
    public class ModifyPwdViewModel : ModalViewModel
    {
        #region binding.prop
        /// <summary>
        /// Gets or sets the user information.
        /// </summary>
        /// <value>The user information.</value>
        public GyDictUserInfo UserInfo
        {
            get
            {
                // The stored object is cast directly, so a value of another type would throw
                // InvalidCastException.
                return (GyDictUserInfo)GetValue("UserInfo");
                
            }
            set
            {
                this.SetValue(value, "UserInfo");
                
            }
        }
        /// <summary>
        /// Old Pwd
        /// </summary>
        [RenneZa.Common.Model.ValidateAttribute]
        public string OldPwd
        {
            get { return GetString("OldPwd"); }
            set
            {
                SetValue(value, "OldPwd");
                // Null or empty fails with the prompt to enter the old password.
                Validate(!string.IsNullOrEmpty(value), "请输入旧密码！", "OldPwd");
            }
        }

        /// <summary>
        /// New Pwd
        /// </summary>
        [RenneZa.Common.Model.ValidateAttribute]
        public string NewPwd
        {
            get { return GetString("NewPwd"); }
            set
            {
                SetValue(value, "NewPwd");
                // Requires at least six characters. For example, "abc12" (5) fails and "abc123"
                // (6) passes.
                Validate(!string.IsNullOrEmpty(value) && value.Length >= 6, "请输入新密码至少6个字符！", "NewPwd");
            }
        }

        /// <summary>
        /// New Pwd submit
        /// </summary>
        [RenneZa.Common.Model.ValidateAttribute]
        public string NewPwdSubmit
        {
            get { return GetString("NewPwdSubmit"); }
            set
            {
                SetValue(value, "NewPwdSubmit");
                // The comparison uses NewPwd's current value. Editing NewPwd later does not re-run
                // this setter.
                Validate(!string.IsNullOrEmpty(value) && value.Equals(NewPwd), "两次输入的密码不一致！", "NewPwdSubmit");
            }
        }
        #endregion
        /// <summary>
        /// 提交数据。
        /// </summary>
        /// <returns>success</returns>
        public async Task<bool> SubmitData()
        {
            try
            {

                // When any field fails validation, no request is sent.
                if (!Validate())
                {
                    return false;
                }
                // The strong-password pattern is checked only here, at submit. Throwing routes its
                // message through the same catch alert as request errors.
                if (SysConstant.IsUseStrongPassword && !Regex.IsMatch(NewPwd,SysConstant.PasswordRegex))
                {
                    throw new Exception(SysConstant.PasswordNoMatchMsg);
                }
                // UserInfo must be set before submit. A null value throws NullReferenceException,
                // which the catch below turns into an alert and false.
                await Renneza.Service.Client.ServiceRequestV2.Post("M/GyDictUserInfo/UpdatePassword")
                     .Add("UserId", UserInfo.UserId)
                     .Add("Password", RenneZa.Common.Util.DeEncryption.EncryptDes(NewPwd, "<DESKEY>"))
                     .Add("OldPwd", RenneZa.Common.Util.DeEncryption.EncryptDes(OldPwd, "<DESKEY>"))

                    .RequestAsync();
                return true;
            }
            catch (Exception ex)
            {
                // The error is shown to the user, and the method falls through to return false.
                WdWinUtils.Alert(ex.Message, "错误");
            }
            return false;
        }

    }
}

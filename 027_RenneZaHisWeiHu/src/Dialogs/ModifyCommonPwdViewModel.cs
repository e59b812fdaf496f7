/*
 * View model behind the common-password dialog. Each setter validates its own field as the value
 * is entered. SubmitData re-runs full validation, then posts MD5 hashes of the new and old
 * passwords to the service. It returns true once the request completes. Any exception is shown in
 * an alert and turned into false, so callers only branch on the result.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using RenneZa.Api.V2;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;

namespace RenneZa.His.WeiHu.Dialogs
{
    /// <summary>
    /// ModifyCommonPwdViewModel
    /// </summary>
    public class ModifyCommonPwdViewModel : ModalViewModel
    {
        #region binding.prop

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
                // A null or empty entry fails with the prompt to enter the old password.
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
                // With strong passwords off, any value passes, even empty. With them on, the value
                // must be non-null and match SysConstant.PasswordRegex.
                Validate(SysConstant.IsUseStrongPassword == false || (value != null && Regex.IsMatch(value, SysConstant.PasswordRegex)), SysConstant.PasswordNoMatchMsg, "NewPwd");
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
                // The comparison uses NewPwd as it is now. Editing NewPwd afterwards does not
                // re-run this setter.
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

                // When validation fails, no request is sent.
                if (!Validate())
                {
                    return false;
                }
                // Only hashes travel in the request. A failed request surfaces as an exception and
                // ends in the catch block below.
                await Renneza.Service.Client.ServiceRequestV2.Post("M/GyDictHospitalInfo/JsrysUpdatePassword")
                   .Add("CommonPass", Renneza.Service.Client.Network.NetUtils.Md5(NewPwd, false))
                   .Add("OldCommonPass", Renneza.Service.Client.Network.NetUtils.Md5(OldPwd, false))
                .RequestAsync();
                return true;
            }
            catch (Exception ex)
            {
                // The message is shown here, and execution falls through to return false.
                WdWinUtils.Alert(ex.Message, "错误");
            }
            return false;
        }

    }
}

/*
 * Backs an admin screen that lists the client software versions recorded for a hospital and user
 * account, and publishes new executables to the same service. Setting HospitalCode or UserAcct
 * re-queries the list, filtered by the software type that SoftType picks from the Is flags.
 * InitDatas must run first so the choose and upload commands exist. ChooseFile sets FilePath and
 * IsFile, which UploadFile then reads to post either one exe or the exe files in a folder. All
 * state is kept in the base class's keyed value store through GetValue and SetValue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using Renneza.Service.Client;

namespace RenneZa.Admin.Fragments.Admin
{
    public class UserUploadFilesViewModel : ListViewModel<System.Dynamic.ExpandoObject>
    {
        public string HospitalCode
        {
            get { return this.GetString("HospitalCode"); }
            set
            {
                this.SetValue(value, "HospitalCode");
                // A null value is stored without a query. An empty or blank value still calls
                // UserUpdateDatas, which then does nothing because it needs a non-blank code.
                if (value != null)
                {
                    // UserUpdateDatas is async void, so it returns at its first await and focus
                    // moves before the list arrives.
                    UserUpdateDatas();
                    // 设置焦点
                    UserFocus = true;
                }
            }
        }
        /// <summary>
        /// 院区Focus
        /// </summary>
        public bool HospitalFocus
        {
            get { return this.GetBool("HospitalFocus"); }
            set
            {
                this.SetValue(value, "HospitalFocus");
            }
        }
        public string UserAcct
        {
            get { return this.GetString("UserAcct"); }
            set
            {
                this.SetValue(value, "UserAcct");
                // Unlike HospitalCode, every assignment refreshes, including null and the empty
                // string that InitDatas sets.
                UserUpdateDatas();
            }
        }
        /// <summary>
        /// 用户Focus
        /// </summary>
        public bool UserFocus
        {
            get { return this.GetBool("UserFocus"); }
            set
            {
                this.SetValue(value, "UserFocus");
            }
        }


        public string FilePath
        {
            get { return this.GetString("FilePath"); }
            set { this.SetValue(value, "FilePath"); }
        }
        public bool Uploading
        {
            get { return this.GetBool("Uploading"); }
            set { this.SetValue(value, "Uploading"); }
        }
        public bool IsFile
        {
            get { return this.GetBool("IsFile"); }
            set { this.SetValue(value, "IsFile"); }
        }


        public bool IsWdHis
        {
            // Unlike the other flags, an unset value reads as true, so SoftType reports the main
            // HIS type until this flag is explicitly set to false.
            get { return (bool)(GetValue("IsWdHis") ?? true); }
            set { this.SetValue(value, "IsWdHis"); }
        }
        public bool IsHisSelfHelp
        {
            get { return this.GetBool("IsHisSelfHelp"); }
            set { this.SetValue(value, "IsHisSelfHelp"); }
        }
        public bool IsLisMonitoring
        {
            get { return this.GetBool("IsLisMonitoring"); }
            set { this.SetValue(value, "IsLisMonitoring"); }
        }
        public bool IsLisSelfPrint
        {
            get { return this.GetBool("IsLisSelfPrint"); }
            set { this.SetValue(value, "IsLisSelfPrint"); }
        }
        public bool IsSendDrug
        {
            get { return this.GetBool("IsSendDrug"); }
            set { this.SetValue(value, "IsSendDrug"); }
        }
        public bool IsPacs
        {
            get { return this.GetBool("IsPacs"); }
            set { this.SetValue(value, "IsPacs"); }
        }
        public bool IsWorklist
        {
            get { return this.GetBool("IsWorklist"); }
            set { this.SetValue(value, "IsWorklist"); }
        }
        public bool IsLinuxServer
        {
            get { return this.GetBool("IsLinuxServer"); }
            set { this.SetValue(value, "IsLinuxServer"); }
        }


        public List<object> UserFilesDatas
        {
            // Holds the list that UserUpdateDatas last loaded; it is set to null when a query
            // fails.
            get { return (List<object>)this.GetValue("UserFilesDatas"); }
            set { this.SetValue(value, "UserFilesDatas"); }
        }


        public ICommand CommandChoose
        {
            get { return (ICommand)GetValue("CommandChoose"); }
            set { this.SetValue(value, "CommandChoose"); }
        }
        public ICommand CommandUpload
        {
            get { return (ICommand)GetValue("CommandUpload"); }
            set { this.SetValue(value, "CommandUpload"); }
        }


        internal void InitDatas()
        {
            // The commands are created here rather than at construction, so they read as null
            // until InitDatas has run.
            this.CommandChoose = new ActionCommand(ChooseFile, 500);
            this.CommandUpload = new ActionCommand(UploadFile, 500);
            // Assigning UserAcct runs its setter, so this also starts a list query when
            // HospitalCode is already set.
            UserAcct = "";
        }

        /// <summary>
        /// 软件类型
        ///</summary>
        private string SoftType()
        {
            // The first flag that is set wins, in this fixed order. Because IsWdHis defaults to
            // true, the later flags count only once it is cleared. With no flag set, the result is
            // empty.
            string value = "";
            if (IsWdHis)
            {
                value = SysConstant.HisMain;
            }
            else if (IsHisSelfHelp)
            {
                value = SysConstant.HisSelfHelp;
            }
            else if (IsLisMonitoring)
            {
                value = SysConstant.LisMonitor;
            }
            else if (IsLisSelfPrint)
            {
                value = SysConstant.LisSelfPrint;
            }
            else if (IsSendDrug)
            {
                value = SysConstant.ZySendDrug;
            }
            else if (IsPacs)
            {
                value = SysConstant.PacsMain;
            }
            else if (IsWorklist)
            {
                value = SysConstant.PacsWorklist;
            }
            return value;
        }

        /// <summary>
        /// 用户数据
        /// </summary>
        private async void UserUpdateDatas()
        {
            try
            {
                // A blank hospital code skips the request and leaves the previous list in place.
                if (!string.IsNullOrWhiteSpace(HospitalCode))
                {
                    // Accounts are queried with the hospital code as a prefix: hospital H01 with
                    // account abc is sent as H01abc. An empty account is sent as empty.
                    List<dynamic> temp = await ServiceRequestV2.Get("Api/Common_V1/ClientVersion_FindByAdmin").
                        Arg("HospitalCode", HospitalCode).
                        Arg("SoftName", SoftType()).
                        Arg("UserAcct", string.IsNullOrEmpty(UserAcct) ? "" : HospitalCode + UserAcct).
                        RequestList();
                    // Strips the prefix for display, so H01abc shows as abc. Replace removes every
                    // occurrence of the code, not only the leading one.
                    temp.ForEach(a => a.UserAcct = a.UserAcct.Replace(HospitalCode, ""));
                    UserFilesDatas = temp;
                }
            }
            catch (Exception ex)
            {
                // Being async void, this method cannot pass errors to a caller. They are handled
                // here instead: the list is cleared and the message goes to Messager when one is
                // set.
                UserFilesDatas = null;
                Messager?.Error(ex.Message);
                return;
            }
        }

        #region 选择文件或者文件夹
        /// <summary>
        /// 选择文件
        /// </summary>
        private void ChooseFile(object obj)
        {
            // A command parameter of "1" selects folder mode; any other value selects single-file
            // mode.
            if ("1".Equals(obj.ToString()))
            {
                // IsFile is set before the dialog opens, so cancelling still switches the mode
                // while FilePath keeps its old value.
                IsFile = false;
                System.Windows.Forms.FolderBrowserDialog FolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
                if (FolderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    FilePath = FolderBrowserDialog.SelectedPath;
                }
            }
            else
            {
                IsFile = true;
                System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
                openFileDialog.Filter = "exe文件(*.exe)|*.exe|所有文件(*.*)|*.*";
                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    FilePath = openFileDialog.FileName;
                }
            }
        }
        #endregion

        #region 上传
        /// <summary>
        /// 上传文件
        /// </summary>
        private void UploadFile(object obj)
        {
            try
            {
                // The finally block undoes both of these on every exit, including the early
                // returns below.
                this.Loading?.Show();
                Uploading = true;
                string FileVersion;
                #region 判断文件类型
                if (IsFile)
                {
                    // This is a substring match on the whole path, not a test of its extension.
                    if (!FilePath.Contains(".exe"))
                    {
                        WdWinUtils.Alert("请选择 exe 文件进行发布", "提示");
                        return;
                    }
                    // In single-file mode the version comes from the file's version resource.
                    FileVersion = FileVersionInfo.GetVersionInfo(FilePath).FileVersion;
                    // Only the request sits inside this inner try. A failure while reading the
                    // version falls to the outer catch, which shows the bare message.
                    try
                    {
                        // The account is sent without the hospital prefix that UserUpdateDatas
                        // adds to its query.
                        ServiceRequestV2 request = ServiceRequestV2.Post("Api/Common_V1/ClientVersion_AddByAdmin").File()
                        .Add("HospitalCode", HospitalCode, false)
                        .Add("UserAcct", UserAcct, false)
                        .Add("SoftVersion", FileVersion, false)
                        .Add("SoftName", SoftType(), false)
                        .AddFile("filename", FilePath);
                        request.Timeout = 3600;
                        request.Request();
                        Messager?.Success("发布成功");
                        return;
                    }
                    catch (Exception Ex)
                    {
                        WdWinUtils.Alert("发布失败 \n" + Ex.Message, "提示");
                        return;
                    }
                }
                else
                {
                    DirectoryInfo root = new DirectoryInfo(FilePath);
                    if (!root.Exists)
                    {
                        // A missing folder returns with no message; finally still clears the busy
                        // state.
                        return;
                    }
                    // GetFiles lists only the folder's top level; subfolders are not searched.
                    FileInfo[] files = root.GetFiles();
                    string ErrMsg = "";

                    foreach (FileInfo file in files)
                    {
                        // Only names ending in .exe are uploaded, each in its own request; other
                        // files are skipped silently.
                        if (file.FullName.EndsWith(".exe"))
                        {
                            // Inside the folder loop, the version is the assembly version. It is
                            // read from the file's own path, not resolved by name. The
                            // single-file branch reads the file version resource instead. A read
                            // failure here is inside the inner try, so only that file is recorded
                            // as failed and the loop goes on.
                            try
                            {
                                FileVersion = AssemblyName.GetAssemblyName(file.FullName).Version.ToString();
                                ServiceRequestV2 request = ServiceRequestV2.Post("Api/Common_V1/ClientVersion_AddByAdmin").File()
                                   .Add("HospitalCode", HospitalCode, false)
                                   .Add("UserAcct", UserAcct, false)
                                   .Add("SoftVersion", FileVersion, false)
                                   .Add("SoftName", SoftType(), false)
                                   .AddFile("filename", file.FullName);
                                request.Timeout = 3600;
                                request.Request();
                            }
                            catch (Exception)
                            {
                                // Failed names build a comma list such as a.exe,b.exe, which is
                                // shown in one alert after the loop.
                                ErrMsg += file.Name + ",";
                            }
                        }
                    }
                    // A folder with no exe files also reaches this branch and reports success.
                    if (string.IsNullOrEmpty(ErrMsg))
                    {
                        Messager?.Success("发布成功");
                        return;
                    }
                    else
                    {
                        WdWinUtils.Alert(ErrMsg + "程序集发布失败", "提示");
                        return;
                    }
                }
                #endregion
            }
            catch (Exception Ex)
            {
                WdWinUtils.Alert(Ex.Message, "提示");
                return;
            }
            finally
            {
                // These steps run after any return or catch, so the busy flag and loading
                // indicator never stay on.
                this.Uploading = false;
                this.Loading?.Hide();
            }
        }
        #endregion
    }
}

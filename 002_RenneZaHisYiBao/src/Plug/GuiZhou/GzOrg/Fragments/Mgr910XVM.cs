/*
 * View model for uploading and downloading files through the GzOrgYbPlug plugin. The three
 * commands are created in the constructor. Open stores a chosen path in UploadFile. Upload checks
 * that path, then passes it to Call9101 and keeps the result. Download needs both file_qury_no and
 * filename before calling Call9102. Failures are caught and shown through ShowErrorMsg.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public class Mgr910XVM : ListViewModel<object>
    {
        /// <summary>
        /// Backs MgrPanelVm. Nothing in this class reads or sets it.
        /// </summary>
        private GzOrgMgrPanelVM tip;

        public GzOrgMgrPanelVM MgrPanelVm
        {
            get => tip;
            set => tip = value;
        }
        public Mgr910XVM()
        {
            OpenFileCommand = new ActionCommand(OnOpenFileCommand, 500);
            UploadFileCommand = new ActionCommand(OnUploadFileCommand, 500);

            DownloadFileCommand = new ActionCommand(OnDownloadFileCommand, 500);
        }
        public string UploadFile
        {
            // Values live in the base class store under a string key, so each key must match its
            // property name exactly for the get and set to meet.
            get => GetString("UploadFile");
            set => SetValue(value, "UploadFile");
        }
        public string UploadResult
        {
            get => GetString("UploadResult");
            set => SetValue(value, "UploadResult");
        }
        public ICommand OpenFileCommand
        {
            get => (ICommand)GetValue("OpenFileCommand");
            set => SetValue(value, "OpenFileCommand");
        }

        public ICommand UploadFileCommand
        {
            get => (ICommand)GetValue("UploadFileCommand");
            set => SetValue(value, "UploadFileCommand");
        }

        public string file_qury_no
        {
            get => GetString("file_qury_no");
            set => SetValue(value, "file_qury_no");
        }
        public string filename
        {
            get => GetString("filename");
            set => SetValue(value, "filename");
        }
        public ICommand DownloadFileCommand
        {
            get => (ICommand)GetValue("DownloadFileCommand");
            set => SetValue(value, "DownloadFileCommand");
        }

        private void OnOpenFileCommand(object obj)
        {
            // Cancelling the dialog returns null and overwrites any earlier path, so a later
            // upload is rejected by the check in OnUploadFileCommand.
            UploadFile = OpenFile();
        }
        private void OnUploadFileCommand(object obj)
        {
            // 1 检查文件是否存在
            if (string.IsNullOrEmpty(UploadFile) || !File.Exists(UploadFile))
            {
                // This covers both an empty path and a file that was moved or deleted after it was
                // chosen.
                ShowErrorMsg("请选择要上传的文件", IconType.Warning);
                return;
            }

            try
            {
                // 1、获取插件，并调用插件上传文件方法
                var plug = (GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID, true).Interface;
                var JsonObject = plug.Call9101(UploadFile);

                // If Call9101 returns null, UploadResult becomes null and the message shows no
                // result text.
                UploadResult = JsonObject?.ToString();
                // Success is also reported through ShowErrorMsg, with a warning icon.
                ShowErrorMsg("上传成功！返回结果：\n" + JsonObject?.ToString(), IconType.Warning);
            }
            catch (Exception ex)
            {
                // 弹框： 操作出错，....
                ShowErrorMsg("上传操作出错，请稍后再试" + ex.Message, IconType.Warning);
            }
        }
        private string OpenFile()
        {
            // This is a Windows Forms dialog used from WPF. ShowDialog blocks until the user
            // closes it, and FileName is the full path.
            var m = new System.Windows.Forms.OpenFileDialog();
            if (m.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return m.FileName;
            }
            return null;
        }

        private void OnDownloadFileCommand(object obj)
        {
            // 1 检查流水号和文件名
            if (string.IsNullOrEmpty(file_qury_no) || string.IsNullOrEmpty(filename))
            {
                ShowErrorMsg("流水号或文件名不能为空！", IconType.Warning);
                return;
            }

            try
            {
                // 1、获取插件，并调用插件下载文件方法
                var plug = (GzOrgYbPlug)YBService.New(GzOrgYbPlug.ID, true).Interface;
                // The return value is not used. Success is shown whenever Call9102 does not throw.
                plug.Call9102(file_qury_no, filename);
                ShowErrorMsg("下载成功！", IconType.Warning);
            }
            catch (Exception ex)
            {
                // 弹框： 操作出错，....
                ShowErrorMsg("下载操作出错，请稍后再试" + ex.Message, IconType.Warning);
            }
        }
    }
}

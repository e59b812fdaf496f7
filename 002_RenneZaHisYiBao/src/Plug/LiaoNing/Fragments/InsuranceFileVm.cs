/*
 * Lets the user pick a local file in a Windows Forms open dialog, send it through
 * HuaXinYbPlug.Call9101, and request a download through Call9102 using a query number and a target
 * file name. Bound values live in the base view model's value store, keyed by the property name
 * strings passed to GetValue and SetValue. Picking a file fills UploadFile, which the upload
 * command then reads. Each command builds a fresh service entry, and any failure is reported
 * through ShowErrorMsg rather than thrown.
 */
using RenneZa.Common.Fragments;
using RenneZa.Common.Command;
using System.Windows.Input;
using System.Windows;
using RenneZa.His.YiBao.Service;
using RenneZa.Common.Constant;
using Newtonsoft.Json.Linq;

using System;
using System.IO;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public class InsuranceFileVm : ListViewModel<object>
    {
        HuaXinMgrPanelVM gsu;
        public HuaXinMgrPanelVM MgrPanelVm { get => gsu; set => gsu = value; }
        public InsuranceFileVm()
        {
            OpenFileCommand = new ActionCommand(OnOpenFileCommand, 500);
            UploadFileCommand = new ActionCommand(OnUploadFileCommand, 500);
            DownloadFileCommand = new ActionCommand(OnDownloadFileCommand, 500);
        }


        /// <summary>
        /// Filled by OnOpenFileCommand with the chosen path, or with null when the dialog is not
        /// confirmed, which the upload check then rejects.
        /// </summary>
        public System.String UploadFile { get => GetString("UploadFile"); set => SetValue(value, "UploadFile"); }
        public System.String UploadResult { get => GetString("UploadResult"); set => SetValue(value, "UploadResult"); }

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

        /// <summary>
        /// Entered by the user, and must be non-empty together with filename before Call9102 runs.
        /// </summary>
        public System.String file_qury_no { get => GetString("file_qury_no"); set => SetValue(value, "file_qury_no"); }
        public System.String filename { get => GetString("filename"); set => SetValue(value, "filename"); }


        public ICommand DownloadFileCommand
        {
            get => (ICommand)GetValue("DownloadFileCommand");
            set => SetValue(value, "DownloadFileCommand");
        }

        private void OnOpenFileCommand(object obj)
        {
            UploadFile = OpenFile();
        }

        private void OnUploadFileCommand(object obj)
        {

            // Stops before any service call when no file has been picked or the picked file no
            // longer exists on disk.
            if (string.IsNullOrEmpty(UploadFile)|| !File.Exists(UploadFile))
            {
                this.ShowErrorMsg("文件路径不存在", IconType.Error);
                return;
            }
            try
            {
                // Creates the service entry for HuaXinYbPlug.ID and casts its Interface. A failed
                // cast or a throwing call lands in the catch below and only shows the exception
                // message.
                var result = ((HuaXinYbPlug)YBService.New(HuaXinYbPlug.ID, true).Interface).Call9101(UploadFile);
                // The null-conditional leaves UploadResult null when Call9101 returns null instead
                // of throwing.
                UploadResult = result?.ToString();
                this.ShowErrorMsg("操作成功" +result, IconType.Error);
            }
            catch (Exception e)
            {
                this.ShowErrorMsg("操作失败" + e.Message, IconType.Error);
            }
        }

        string OpenFile()
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog();
            // Any dialog result other than OK, such as a cancel, falls through to null.
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) return openFileDialog.FileName;
            return null;
        }

        private void OnDownloadFileCommand(object obj)
        {
            // Only checks for empty text. Whether the path is usable is left to Call9102, whose
            // exceptions are caught below.
            if(string.IsNullOrEmpty(file_qury_no) || string.IsNullOrEmpty(filename))
            {
                this.ShowErrorMsg("文件编号或下载路径不能为空", IconType.Error);
                return ;
            }
            try
            {
                ((HuaXinYbPlug)YBService.New(HuaXinYbPlug.ID, true).Interface).Call9102(file_qury_no,filename);
                this.ShowErrorMsg("操作成功", IconType.Error);

            }
            catch (Exception e) { this.ShowErrorMsg("操作失败" + e.Message, IconType.Error); }
        }
    }
}

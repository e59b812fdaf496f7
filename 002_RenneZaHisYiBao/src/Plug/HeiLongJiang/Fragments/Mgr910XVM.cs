/*
 * Lets the user pick a local file and send it through the RaldaVioYbPlug plug's Call9101, and
 * fetch a file through Call9102 given a file query number and a file name. OpenFileCommand fills
 * UploadFile from a file dialog; UploadFileCommand then rechecks that path, uploads it and stores
 * the reply text in UploadResult. DownloadFileCommand does not depend on the upload path and needs
 * both file_qury_no and filename to be non-empty. Each upload and download outcome, success or
 * failure, is reported through ShowErrorMsg.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
    /// View model for uploading a chosen file and for downloading a file by query number and file
    /// name. Both actions go through the RaldaVioYbPlug service.
    /// </summary>
    public class Mgr910XVM : ListViewModel<object>
    {
        /// <summary>
        /// Held in a plain field, unlike the other properties here, which go through the base
        /// class's GetValue/SetValue store.
        /// </summary>
        private RaldaVioMgrPanelVM _mgrPanelVm;

        public RaldaVioMgrPanelVM MgrPanelVm
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _mgrPanelVm; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _mgrPanelVm = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Mgr910XVM()
        {
            // Each command wraps one handler below, and none of those handlers reads the command
            // parameter.
            OpenFileCommand = new ActionCommand(OnOpenFileCommand, 500, null);
            UploadFileCommand = new ActionCommand(OnUploadFileCommand, 500, null);
            DownloadFileCommand = new ActionCommand(OnDownloadFileCommand, 500, null);
        }

        /// <summary>
        /// 上传的文件的绝对路径
        /// </summary>
        public string UploadFile
        {
            // Holds the full path chosen in the dialog, or null after a cancelled dialog.
            // OnUploadFileCommand checks it again before every upload.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("UploadFile"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "UploadFile"); }
        }

        /// <summary>
        /// 上传成功后的响应信息
        /// </summary>
        public string UploadResult
        {
            // Holds the text of the last upload reply. It becomes null when the plug returns null,
            // and a failed upload leaves it unchanged.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("UploadResult"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "UploadResult"); }
        }

        /// <summary>
        /// 打开文件命令
        /// </summary>
        public ICommand OpenFileCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue("OpenFileCommand"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "OpenFileCommand"); }
        }

        /// <summary>
        /// 上传文件命令
        /// </summary>
        public ICommand UploadFileCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue("UploadFileCommand"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "UploadFileCommand"); }
        }

        /// <summary>
        /// 文件查询号
        /// </summary>
        public string file_qury_no
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("file_qury_no"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "file_qury_no"); }
        }

        /// <summary>
        /// 文件名
        /// </summary>
        public string filename
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("filename"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "filename"); }
        }

        /// <summary>
        /// 下载文件命令
        /// </summary>
        public ICommand DownloadFileCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue("DownloadFileCommand"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "DownloadFileCommand"); }
        }

        /// <summary>
        /// 打开文件命令执行方法
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnOpenFileCommand(object obj)
        {
            // OpenFile returns null when the dialog is not confirmed, so cancelling clears the
            // previously chosen path rather than keeping it.
            UploadFile = OpenFile();
        }

        /// <summary>
        /// 上传文件命令执行方法
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnUploadFileCommand(object obj)
        {
            // Stops before any plug call when no path is set or when the file no longer exists at
            // that path, for example because it was moved after being chosen.
            if (string.IsNullOrEmpty(UploadFile) || !File.Exists(UploadFile))
            {
                ShowErrorMsg("请选择上传文件", IconType.Error);
                return;
            }

            try
            {
                // Only the path string is passed to Call9101; this method never opens or reads the
                // file itself.
                var resultObj = ((RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface).Call9101(UploadFile);
                // The null-conditional keeps a null reply from throwing here, and UploadResult
                // then becomes null.
                UploadResult = resultObj?.ToString();
                // The reply is concatenated straight into the message, so a null reply adds
                // nothing after the prefix.
                ShowErrorMsg("文件上传结果:" + resultObj, IconType.Error);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("文件上传失败，原因：" + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// 打开文件选择框
        /// </summary>
        /// <returns>选择的文件</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string OpenFile()
        {
            // No filter or start folder is set, so any file type in any folder can be chosen.
            var dialog = new OpenFileDialog();
            // Any result other than OK, such as Cancel, falls through to the null return.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                return dialog.FileName;
            }

            return null;
        }

        /// <summary>
        /// 点击文件下载执行的方法
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDownloadFileCommand(object obj)
        {
            // Both fields are required. Whitespace-only values still pass this check and go to the
            // plug as they are.
            if (string.IsNullOrEmpty(file_qury_no) || string.IsNullOrEmpty(filename))
            {
                ShowErrorMsg("文件查询号和文件名均不能为空", IconType.Error);
                return;
            }

            // Any return value from Call9102 is discarded. The success message appears only when
            // the call returns without throwing.
            try
            {
                ((RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface).Call9102(file_qury_no, filename);
                ShowErrorMsg("文件下载成功", IconType.Error);
            }
            catch (Exception ex)
            {
                // The exception text is appended so the cause of the failed download reaches the
                // user.
                ShowErrorMsg("下载文件失败，原因：" + ex.Message, IconType.Error);
            }
        }
    }
}

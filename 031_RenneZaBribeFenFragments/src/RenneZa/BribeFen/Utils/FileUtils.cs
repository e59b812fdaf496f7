/*
 * Wraps the Windows Forms open and save dialogs and an Ookii folder dialog so that each returns
 * the chosen path, or null when the user does not confirm. It also writes text to a target file
 * after first writing the same text to a temporary file, which a finally block deletes.
 */
using System.IO;
using System.Runtime.CompilerServices;

namespace RenneZa.BribeFen.Utils
{
    /// <summary>
    /// 文件操作
    /// </summary>
    public static class FileUtils
    {
        /// <summary>
        /// 选择文件（返回 null 时用户点击取消按钮）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string OpenFile(string fileName = "", string title = "打开文件", string filter = "所有文件(*.*)|*.*")
        {
            // Any result other than OK, such as Cancel, falls through to return null, so callers
            // must check for null before using the path.
            var dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.Title = title;
            // RestoreDirectory makes the dialog put the process's current directory back after it
            // closes, so picking a file does not change how relative paths resolve elsewhere.
            dlg.RestoreDirectory = true;//记忆上次加载的路径
            dlg.Filter = filter;
            dlg.FileName = fileName;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return dlg.FileName;
            }

            return null;
        }

        /// <summary>
        /// 选择文件（返回 null 时用户点击取消按钮）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SaveFile(string fileName = "", string title = "保存文件", string filter = "所有文件(*.*)|*.*")
        {
            var dlg = new System.Windows.Forms.SaveFileDialog();
            dlg.Title = title;
            dlg.RestoreDirectory = true;//记忆上次加载的路径
            dlg.Filter = filter;
            dlg.FileName = fileName;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return dlg.FileName;
            }

            return null;
        }

        /// <summary>
        /// 选择目录（返回 null 时用户点击取消按钮）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string OpenFolder(string path)
        {
            var dlg = new Ookii.Dialogs.Wpf.VistaFolderBrowserDialog();
            dlg.Description = "请选择文件夹";
            dlg.SelectedPath = path;
            // ShowDialog returns a nullable bool here, and a null result is treated the same as
            // cancel, giving null.
            if (dlg.ShowDialog() ?? false)
            {
                return dlg.SelectedPath;
            }

            return null;
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Save(string file, string text)
        {
            // 保存到临时文件
            var tempFile = Path.GetTempFileName();
            // If writing the temporary file throws, the target file is never written. The finally
            // block deletes the temporary file whether the writes succeed or throw.
            try
            {
                File.WriteAllText(tempFile, text);
                // 保存到目标文件
                File.WriteAllText(file, text);
            }
            finally
            {
                File.Delete(tempFile);
            }
        }
    }
}

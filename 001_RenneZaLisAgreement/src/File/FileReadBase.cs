/*
 * Polls a file or a folder once a minute on a background thread and hands each file's lines to the
 * derived class through ReadReceived. A folder has each of its top-level files read in turn. After
 * a successful read the file is deleted, so it is normally processed once; when D:\UploadData
 * exists, it is first copied to a per-class backup folder. Errors go to DataReceivedAction through
 * OnFileErrors rather than ending the thread.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace RenneZa.Lis.Agreement.File
{
    public abstract class FileReadBase : AgreementCommon
    {
        /// <summary>
        /// 是否停止标志
        /// </summary>
        private bool blnStopFlag = false;

        /// <summary>
        /// 文件路径或者文件目录。
        /// </summary>
        private readonly string strPath = "";
        private readonly string strCopyToDirectory;

        /// <summary>
        /// 构造函数,初始化文件路径或者文件目录
        /// </summary>
        /// <param name="strPath"></param>
        public FileReadBase(string strPath)
        {
            this.strPath = strPath;
            // The backup folder is named after the runtime type, so each derived reader copies
            // into its own folder under C:\.
            this.strCopyToDirectory = @"C:\" + this.GetType().Name;
        }

        /// <summary>
        /// 文件类错误消息推送
        /// </summary>
        /// <param name="strEquipID"></param>
        /// <param name="strErrorInfo"></param>
        protected void OnFileErrors(string strEquipID, string strErrorInfo)
        {
            if (DataReceivedAction != null)
            {
                // The event carries null as its first argument, the error text and
                // HospitalEquipID; with no handler attached, the error is dropped.
                DataReceivedAction(new ReceiveDatasEventArgs(null, strErrorInfo, this.HospitalEquipID));
            }
        }

        /// <summary>
        /// 组装仪器日期时间
        /// </summary>
        /// <returns></returns>
        protected string PacketMachineDate(string strDateTime)
        {
            string strDateResult = "";
            try
            {
                DateTime dateTime = Convert.ToDateTime(strDateTime);
                // Hours, minutes and seconds are never negative, so the sum is zero only at exact
                // midnight. Such a value is treated as date-only and gets the current time of day
                // appended.
                if ((dateTime.Hour + dateTime.Second + dateTime.Minute) != 0)
                {
                    strDateResult = strDateResult + dateTime.ToString("yyyy-MM-dd HH:mm:ss");
                }
                else
                {
                    strDateResult = strDateResult + dateTime.ToString("yyyy-MM-dd");
                    strDateResult = strDateResult + " ";
                    strDateResult = strDateResult + DateTime.Now.ToString("HH:mm:ss");
                }
            }
            catch (Exception)
            {
                // Text that cannot be parsed yields the current date and time instead of an error.
                strDateResult = strDateResult + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            return strDateResult;
        }

        #region 重写AgreementCommon基类开启文件数据服务方法
        /// <summary>
        /// 开启文件读服务
        /// </summary>
        public override void Start()
        {
            blnStopFlag = false;
            Thread thr = new Thread(FileProcess);
            thr.Start();
        }

        /// <summary>
        /// 开启文件服务子线程
        /// </summary>
        private void FileProcess()
        {
            while (!blnStopFlag)
            {
                FileInfo fi = new FileInfo(strPath);
                if ((fi.Attributes & FileAttributes.Directory) != FileAttributes.Directory)
                {
                    ReadFile(strPath);
                }
                else
                {
                    ReadDirectory();
                }

                Thread.Sleep(60000);
            }
        }

        /// <summary>
        /// 文件读取子程序
        /// </summary>
        /// <param name="path"></param>
        private void ReadFile(string path)
        {
            string[] strHisMsg;
            try
            {
                strHisMsg = System.IO.File.ReadAllLines(path, Encoding.UTF8);

                // The backup name is the current time to the millisecond, and overwrite is allowed
                // if two copies fall in the same millisecond.
                if (Directory.Exists(@"D:\UploadData"))
                {
                    if (!Directory.Exists(strCopyToDirectory))
                    {
                        Directory.CreateDirectory(strCopyToDirectory);
                    }
                    string fileNewPathName =
                        string.Format(@"{0}\{1}.txt", strCopyToDirectory, DateTime.Now.ToString(@"yyyyMMdd_HHmmssfff"));
                    System.IO.File.Copy(path, fileNewPathName, true);
                }
                // If the read, copy or delete throws, the lines are discarded and the error is
                // reported; a file that still exists is read again on the next pass.
                System.IO.File.Delete(path);
            }
            catch (Exception ex)
            {
                strHisMsg = null;
                OnFileErrors(this.HospitalEquipID, ex.Message);
            }
            // This call sits outside the read try; exceptions from processing are caught and
            // reported here so they do not end the worker thread.
            if (strHisMsg != null)
            {
                try
                {
                    this.ReadReceived(strHisMsg, null);
                }
                catch (Exception ex)
                {
                    OnFileErrors(this.HospitalEquipID, ex.Message);
                }
            }
        }

        /// <summary>
        /// 文件夹读取子程序
        /// </summary>
        private void ReadDirectory()
        {
            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(strPath);
                try
                {
                    // Listing once up front turns an unreadable folder into a reported error; the
                    // outer catch covers a path DirectoryInfo rejects and reports it with the
                    // path.
                    dirInfo.GetFiles();
                }
                catch (Exception ex)
                {
                    OnFileErrors(this.HospitalEquipID, ex.Message);
                    return;
                }

            }
            catch
            {
                OnFileErrors(this.HospitalEquipID, @"指定文件夹或文件服务开启失败。" + strPath);
                return;
            }

            DirectoryInfo root = new DirectoryInfo(strPath);
            // GetFiles without options lists only this folder's own files, so subfolders are not
            // searched.
            foreach (FileInfo fi in root.GetFiles())
            {
                try
                {
                    string strPathNext = fi.DirectoryName + @"\" + fi.Name;
                    ReadFile(strPathNext);
                }
                catch
                {
                }
            }
        }
        #endregion

        #region 关闭文件服务方法
        /// <summary>
        /// 关闭文件读服务
        /// </summary>
        public override void Stop()
        {
            // The loop sees the flag only after its current pass and sleep, so the thread may run
            // up to a minute after Stop.
            blnStopFlag = true;
        }
        #endregion
    }
}

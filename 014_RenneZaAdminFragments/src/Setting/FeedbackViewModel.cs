/*
 * Collects recent log files into a zip archive, uploads it to a network share and records a
 * feedback entry, then reloads the user's feedback history. CommandSave gathers files from the
 * application's logs folder written in the last 48 hours, zips them into a temp file and renames
 * it with hospital code, user id and a timestamp. It then uploads the file, deletes the local
 * copy, inserts a record holding the feedback text with status 0 and calls Init. Init reloads this
 * user's records newest first and sets CanFeedback from the newest one. All properties are kept in
 * the base class's name-keyed value store.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;

namespace RenneZa.Admin.Fragments.Setting
{
    public class FeedbackViewModel : ViewModelModule
    {
        /// <summary>
        /// Each read of this property builds a new ActionCommand around the save routine.
        /// </summary>
        public ActionCommand CommandSave
        {
            get => new ActionCommand(async obj =>
            {
                try
                {
                    DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + @"logs");
                    // The cutoff uses LastWriteTime, so a file last written 47 hours ago is
                    // included and one written 49 hours ago is not.
                    List<FileInfo> files = dir.GetFiles().ToList().FindAll(f => (DateTime.Now - f.LastWriteTime).TotalHours <= 48);
                    if (files.Count == 0)
                    {
                        this.ShowMessage("近2天没有日志文件", IconType.Warning);
                        return;
                    }
                    // GetTempFileName creates an empty file, and File.Create then opens it again
                    // for the zip stream to overwrite.
                    string tempFile = Path.GetTempFileName();
                    ZipOutputStream zos = new ZipOutputStream(File.Create(tempFile));
                    foreach (FileInfo fi in files)
                    {
                        try
                        {
                            FileStream fs = null;
                            try
                            {
                                fs = fi.Open(FileMode.Open, FileAccess.Read);
                            }
                            catch
                            {
                                // A log file that cannot be opened, for example one still held by
                                // a writer, is left out and the archive goes on with the rest.
                                continue;
                            }
                            byte[] buffer = new byte[2048];
                            int size = 2048;
                            ZipEntry entry = new ZipEntry(Path.GetFileName(fi.Name));
                            // The entry is stamped with whichever is earlier, the creation time or
                            // the last write time.
                            entry.DateTime = fi.CreationTime > fi.LastWriteTime ? fi.LastWriteTime : fi.CreationTime;
                            zos.PutNextEntry(entry);
                            while (true)
                            {
                                // Copies the file in chunks of up to 2048 bytes, stopping when
                                // Read returns 0 at end of file.
                                size = fs.Read(buffer, 0, size);
                                if (size <= 0)
                                    break;
                                zos.Write(buffer, 0, size);
                            }
                            fs.Close();
                        }
                        catch (Exception ex)
                        {
                            // Any other error while adding an entry shows a warning and abandons
                            // the whole save, so nothing is uploaded or recorded.
                            this.ShowMessage($"压缩打包文件失败：{ex.Message}", IconType.Warning);
                            return;
                        }
                    }
                    zos.Close();
                    FileInfo tempFileInfo = new FileInfo(tempFile);
                    // The name has no extension and follows HospitalCode_UserId_yyyyMMddHHmmss.
                    // The record stores only this name, not the full path.
                    string fileName = $@"{RenneZa.His.Common.His.his.HospitalCode}_{RenneZa.His.Common.His.his.UserId}_{DateTime.Now:yyyyMMddHHmmss}";


                    // Renaming inside the temp directory gives the uploaded file the generated
                    // name.
                    string fileUploadPath = tempFileInfo.Directory.FullName + @"\" + fileName;
                    tempFileInfo.MoveTo(fileUploadPath);
                    //上传文件并删除
                    await GyClientLogUploadApi.SaveFile(@"\\logserver.example\share\his-admin", fileUploadPath);
                    // The local copy is deleted only after SaveFile completes. If the upload
                    // throws, control jumps to the outer catch, the record is not inserted and the
                    // file is left behind.
                    File.Delete(fileUploadPath);
                    //保存记录
                    await GyClientLogUploadAutoApi.Insert(new GyClientLogUpload()
                    {
                        Code = Guid.NewGuid().ToString(),
                        UserId = RenneZa.His.Common.His.his.UserId.ToString(),
                        HospitalCode = RenneZa.His.Common.His.his.HospitalCode,
                        UserName = RenneZa.His.Common.His.his.UserName,
                        ErrorMsg = FeedbackText,
                        LogFilePath = fileName,
                        CreateTime = DateTime.Now,
                        Status = 0,
                        Remark=""
                    });
                    //重新初始化
                    Init();
                }
                catch (Exception ex)
                {
                    // Failures from the upload, the insert or the file moves end up here as an
                    // alert rather than the in-page warning used above.
                    WdWinUtils.Alert(ex.Message ?? "保存文件出现错误", "ok");
                }
                finally
                {
                    // Runs on every exit, including the early returns for no files or a failed
                    // archive; Loading may be null.
                    Loading?.Hide();
                }
            }, 500);
        }
        /// <summary>
        /// 问题反馈数据
        /// </summary>
        public List<GyClientLogUpload> FeebackList
        {
            // Stores the list newest first, as sorted by Init.
            get => (List<GyClientLogUpload>)GetValue("FeebackList");
            set => SetValue(value, "FeebackList");
        }

        /// <summary>
        /// 问题描述
        /// </summary>
        public string FeedbackText
        {
            get => GetString("FeedbackText");
            set => SetValue(value, "FeedbackText");
        }

        /// <summary>
        /// Being async void, callers cannot await it. Load errors are caught here and shown as a
        /// warning.
        /// </summary>
        public async void Init()
        {
            try
            {
                // CanFeedback is set to true before loading, so a load failure leaves feedback
                // allowed.
                CanFeedback = true;
                // Keys are the status values as strings (-1, 0, 1), so a record's Status must be
                // matched as text.
                StatusMap = new Dictionary<object, object>()
                {
                    { "-1","不通过" },
                    { "0","待审核" },
                    { "1","通过"}
                };
                // Each filter key pairs a column with its operator, limiting the list to the
                // current hospital and user.
                List<GyClientLogUpload> list = await GyClientLogUploadApi.List(new Dictionary<string, object>() { { "f.HospitalCode=", RenneZa.His.Common.His.his.HospitalCode }, { "f.UserId=", RenneZa.His.Common.His.his.UserId.ToString() } });
                FeebackList = new List<GyClientLogUpload>(from f in list orderby f.CreateTime descending select f);
                //最近一条反馈时间
                DateTime date = DateTime.MinValue;
                if (FeebackList.Count > 0)
                {
                    date = FeebackList[0].CreateTime.Value;
                }
                // With no records, date stays at MinValue and the gap is huge, so feedback is
                // allowed. A newest record 10 hours old blocks feedback; one 30 hours old allows
                // it.
                if ((DateTime.Now - date).TotalHours < 24)
                    CanFeedback = false;
                else
                    CanFeedback = true;
            }
            catch (Exception ex)
            {
                this.ShowMessage("初始化加载异常！"+ex.Message,IconType.Warning);
            }
        }

        /// <summary>
        /// 状态Map
        /// </summary>
        public Dictionary<object, object> StatusMap
        {
            get => (Dictionary<object, object>)GetValue("StatusMap");
            set => SetValue(value, "StatusMap");
        }

        /// <summary>
        /// 是否可以反馈：24小时内只能反馈一次
        /// </summary>
        public bool CanFeedback
        {
            get => GetBool("CanFeedback");
            set => SetValue(value, "CanFeedback");
        }
    }

}

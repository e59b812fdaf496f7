/*
 * Stores medical record text on the service as gzip-compressed base64 text, reads it back, and
 * copies a hospital's stored files to local disk one day at a time. The string upload compresses
 * the content with GzipUtils, writes it to a temporary file and posts that file, and download
 * reverses the steps. The backup method resumes from the last line of a per-hospital log, lists
 * each day's files, saves each file's downloaded content under its stored path, and rewrites the
 * log after every finished day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Api.V2.Pacs.Api;
using RenneZa.Pacs.Models;
using System.IO;
using RenneZa.Common;

namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// 病历文件通用处理接口
    /// </summary>
    public class CaseCommonApi
    {
        /// <summary>
        /// 空白base64字符串
        /// </summary>
        public static string EmptyBase64String = Convert.ToBase64String(new byte[1]);

        /// <summary>
        /// 上传病历文件返回id
        /// </summary>
        /// <param name="content">文件内容</param>
        /// <returns></returns>
        public static async Task<string> UploadCaseFile(byte[] content, string secondPath = "", string thirdPath = "")
        {
            // The bytes are read as UTF-8 and handed to the string overload, so both overloads
            // share the same compression and request.
            return await UploadCaseFile(Encoding.GetEncoding("UTF-8").GetString(content), secondPath, thirdPath);
        }

        /// <summary>
        /// 上传病历文件返回id
        /// </summary>
        /// <param name="content">文件内容</param>
        /// <returns></returns>
        public static async Task<string> UploadCaseFile(string content, string secondPath = "", string thirdPath = "")
        {
            // What is uploaded is the base64 text of the gzip bytes, not the raw content.
            var data = GzipUtils.CompressString(content, "UTF-8");
            // GetTempFileName creates an empty file with a unique name, and the compressed text is
            // written into it because the request attaches files by path.
            var tempFile = Path.GetTempFileName();
            File.WriteAllText(tempFile, data);
            var result = await ServiceRequestV2.Post("v2/file/upload").File().AddFile("file", tempFile)
                .Add("secondPath", secondPath)
                .Add("thirdPath", thirdPath)
                .RequestAsync();
            // The response is expected to carry one string value, which the summary calls the file
            // id.
            return result.One<string>();
        }

        /// <summary>
        /// 根据文件id下载文件
        /// </summary>
        /// <param name="fileId"></param>
        /// <returns></returns>
        public static async Task<string> DownloadCaseFile(string fileId)
        {
            var result = await ServiceRequestV2.Get("v2/file/download/" + fileId).RequestAsync();
            // There are two decoding layers: Data is base64 of the stored bytes, those bytes are
            // the UTF-8 base64 text written at upload, and DecompressString decodes that text
            // again.
            var bytes = Convert.FromBase64String(result.Data?.ToString());
            return GzipUtils.DecompressString(Encoding.UTF8.GetString(bytes));
        }

        /// <summary>
        /// 备份医院的文件数据
        /// </summary>
        /// <param name="hospCode"></param>
        /// <returns></returns>
        public static async Task BackupHospFiles(string hospCode, Action<string> process)
        {
            var dataDir = @"\..\..\信息\file_backup\";
            var startTime = new DateTime(2024, 11, 3);
            var logFile = dataDir + @"\" + hospCode + @"\fileBackup.txt";
            var fileDate = new DateTime(2024, 11, 1, 22, 30, 0);
            var logStrs = new List<string>();
            if (File.Exists(logFile))
            {
                var logs = File.ReadAllLines(logFile);
                // Each log line is "day start,count", so the first field of the last line gives
                // the last finished day and work resumes on the next day.
                var logArray = logs[logs.Length - 1].Split(',');
                var logTime = DateTime.Parse(logArray[0]);
                fileDate = logTime.AddDays(1);
                logStrs.AddRange(logs); //如果有日志，先加入
            }
            // Each pass handles one day; if the resumed day is already at or past the stop time,
            // nothing is fetched.
            while (fileDate < startTime)
            {
                // The window ends one second before the next day's start, so a start at 22:30:00
                // gives an end at 22:29:59 the next day and windows never overlap.
                var endTime = fileDate.AddDays(1).AddSeconds(-1);
                var filesResult = await ServiceRequestV2.Post("File/listFiles").Json()
                    .Add("hospitalCode", hospCode)
                    .Add("startTime", fileDate)
                    .Add("endTime", endTime)
                    .RequestAsync();
                var files = filesResult.List<UploadFile>("data", true);
                Console.WriteLine(string.Format("医院[{0}]的时间[{1}]备份开始", hospCode, fileDate));
                var errFiles = new List<string>();
                for (var i = 0; i < files.Count; i++)
                {
                    process?.Invoke(string.Format("医院[{0}]的时间[{1}]备份准备：{2}/{3}该医院总的文件数", hospCode, fileDate, i + 1, files.Count));
                    var f = files[i];
                    var data = "";
                    try
                    {
                        var fr = await ServiceRequestV2.Get("v2/file/download/" + f.Id).RequestAsync();
                        var bytes = Convert.FromBase64String(fr.Data?.ToString());
                        // Unlike DownloadCaseFile, the content is not decompressed, so each backup
                        // file holds exactly the compressed text that was uploaded.
                        data = Encoding.UTF8.GetString(bytes);
                    }
                    catch
                    {
                        // A failed download only records the id and moves on, so one bad file does
                        // not stop the day.
                        errFiles.Add(f.Id.ToString());
                        continue;
                    }

                    var filePath = dataDir + hospCode + @"\" + f.Path;
                    if (!Directory.Exists(filePath))
                    {
                        Directory.CreateDirectory(filePath);
                    }

                    filePath = filePath + "\\" + f.Id;
                    File.WriteAllText(filePath, data);
                    // Console progress is printed only for i = 0, 100, 200 and so on, while the
                    // callback gets every file.
                    if (i % 100 == 0)
                    {
                        Console.WriteLine(string.Format("医院[{0}]的时间[{1}]备份进度：{2}/{3}，该医院总的文件数", hospCode, fileDate, i, files.Count));
                    }
                }

                // Only successful files are counted: 250 listed with 3 failures logs 247.
                logStrs.Add($"{fileDate},{files.Count - errFiles.Count}");
                Console.WriteLine(string.Format("医院[{0}]的时间[{1}]备份结束，共[{2}]个文件", hospCode, fileDate, files.Count));
                Directory.CreateDirectory(Path.GetDirectoryName(logFile));
                // The whole log is rewritten after each day, so a run that stops partway resumes
                // after the last completed day.
                File.WriteAllLines(logFile, logStrs);
                if (errFiles.Count > 0)
                {
                    // Failed ids go to a separate file named by hospital code and the day in
                    // yyyyMMdd form.
                    File.WriteAllLines(dataDir + hospCode + '_' + fileDate.ToString("yyyyMMdd") + "_errFiles.txt", errFiles);
                }

                fileDate = fileDate.AddDays(1);
            }
        }
    }
}

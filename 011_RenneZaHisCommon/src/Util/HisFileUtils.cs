/*
 * Writes byte arrays to disk, downloads files over HTTP, and unpacks or builds ZIP archives with
 * SharpZipLib. ServiceFileDownload streams a response into a file under savePath and, for
 * archives, passes the saved file to ZipFileUnzip once its stream is closed. ZipFileUnzip uses
 * IsInsideFolder to skip entries whose paths resolve outside the working directory or the target
 * folder. Every public method reports failure by returning false; the download and ZIP methods
 * also print the message to the console.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using RenneZa.Common.Model;
using RenneZa.His.Common.DB;
using RenneZa.DB.SQLite;
using ICSharpCode.SharpZipLib.Zip;
using System.Security.Principal;
using System.Security.AccessControl;

namespace RenneZa.His.Common.Util
{
    public class HisFileUtils
    {
        /// <summary>
        /// 保存图像到本地
        /// </summary>
        /// <param name="img"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SaveImageLocal(byte[] img, string fileName)
        {
            try
            {
                // The folder is relative to the process's current directory. For example, fileName
                // "logo" is written to update\logo.update, replacing any existing file.
                if (!Directory.Exists(@"update\"))
                {
                    Directory.CreateDirectory(@"update\");
                }
                var fs = new FileStream(@"update\" + fileName + ".update", FileMode.Create, FileAccess.Write);
                var t = img;
                fs.Write(t, 0, img.Length);
                fs.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 保存图像到本地
        /// </summary>
        /// <param name="img"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SaveImageToSysFile(byte[] img, string fileName)
        {
            try
            {
                // fileName is the full target path; FileMode.Create overwrites an existing file.
                var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                var t = img;
                fs.Write(t, 0, img.Length);
                fs.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 下载服务器升级文件
        /// </summary>
        /// <param name="savePath"></param>
        /// <param name="fileName"></param>
        /// <param name="isZipFile"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ServiceFileDownload(string savePath, string fileName, bool isZipFile = false, string url = "")
        {
            try
            {
                // 启动远程获取文件，并写入到本地
                if (string.IsNullOrWhiteSpace(url)) url = AppConfig.Config.UpdateUrl + @"/files/" + fileName;
                //判断下载的文件是否存在，不存在创建目录
                if (!Directory.Exists(savePath)) Directory.CreateDirectory(savePath);
                // The local file is created, truncating any existing one, before the request is
                // sent. A failed download therefore leaves an empty or partial file behind.
                using (FileStream fs = new FileStream(Path.Combine(savePath, fileName), System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None, 4096, true))
                {
                    var request = WebRequest.CreateHttp(url);
                    request.PreAuthenticate = true;
                    request.SendChunked = false;
                    request.UserAgent = "Mozilla/5.0";
                    request.Accept = "application/json";
                    using (System.Net.WebResponse response = request.GetResponse())
                    {
                        using (Stream resStream = response.GetResponseStream())
                        {
                            int bytesRead = 0;
                            byte[] buffer = new byte[65536];
                            // Copies in 64 KB blocks until the response stream returns 0.
                            while ((bytesRead = resStream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                fs.Write(buffer, 0, bytesRead);
                            }
                        }
                    }
                    // 如果下载的文件字节大小小于10，则说明不是文件，返回下载失败
                    if (fs.Length < 10) return false;
                }
                // Runs only after the using block has closed the file, since its FileShare.None
                // would otherwise stop ZipFileUnzip from opening it. savePath serves as the
                // extraction base.
                if (isZipFile) return ZipFileUnzip(savePath, fileName);
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
        }

        /// <summary>
        /// 将对应path目录下的ZIP文件解压
        /// </summary>
        /// <param name="path"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ZipFileUnzip(string path, string fileName, string passowrd = "", string unzipToPath = "")
        {
            try
            {
                using (FileStream fsInput = File.Open(Path.Combine(path, fileName), FileMode.Open))
                using (var zipInputStream = new ZipInputStream(fsInput))
                {
                    if (!string.IsNullOrEmpty(passowrd)) zipInputStream.Password = passowrd;
                    ZipEntry theEntry;
                    while ((theEntry = zipInputStream.GetNextEntry()) != null)
                    {
                        // Entry names are first checked against the current directory. A name such
                        // as ..\x.dll resolves above it and is skipped.
                        if (!IsInsideFolder("", theEntry.Name)) continue;
                        // This directory is created relative to the current directory, even when
                        // the file itself is written under path or unzipToPath.
                        FileInfo directoryInfo = new FileInfo(theEntry.Name);
                        //创建目录
                        if (!directoryInfo.Directory.Exists) directoryInfo.Directory.Create();
                        // Directory entries get only the folder creation above.
                        if (theEntry.IsFile)
                        {
                            string fName = Path.GetFileName(theEntry.Name);
                            // Removes path and the file name from the entry name to get its
                            // subfolder. For example, path "upd" and entry "bin/a.dll" give fName
                            // "a.dll" and pathTmp "bin/", so the file is written as a.dll under
                            // upd\bin.
                            string pathTmp = theEntry.Name.Replace(path, "").Replace(fName, "");
                            // Once unzipToPath is set, path is replaced by it for this entry and
                            // every later one.
                            if (!string.IsNullOrEmpty(unzipToPath)) path = unzipToPath;

                            var fullDir = Path.Combine(path, pathTmp);
                            var outFile = Path.Combine(fullDir, fName);
                            // Second check: the final output file must lie within the target
                            // folder, or the entry is skipped.
                            if (!IsInsideFolder(path, outFile)) continue;
                            if (!Directory.Exists(fullDir))
                            {
                                Directory.CreateDirectory(fullDir);
                            }

                            using (FileStream fsOutput = new FileStream(outFile, FileMode.Create, FileAccess.Write, FileShare.None))
                            {
                                int size;
                                byte[] data = new byte[4096];
                                // Reads only the current entry's data; Read returns 0 at the end
                                // of that entry.
                                while ((size = zipInputStream.Read(data, 0, data.Length)) > 0)
                                {
                                    fsOutput.Write(data, 0, size);
                                }
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
        }

        /// <summary>
        /// 判断目标路径是否位于指定目录之内
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string target)
        {
            // An empty baseDir means the current directory.
            var root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            // The trailing separator stops a sibling folder such as C:\app2 from matching the root
            // C:\app.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString())) root += Path.DirectorySeparatorChar;
            var full = Path.GetFullPath(Path.Combine(string.IsNullOrEmpty(baseDir) ? "." : baseDir, target));
            // The comparison ignores case, matching Windows file-name rules.
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 根据传入的路径，将对应的文件夹下的文件全部压缩为ZIP文件
        /// </summary>
        /// <param name="dirPath"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ZipFiles(string dirPath, string password, string zipFilePath)
        {
            try
            {
                //备份的文件绝对路径
                string[] fileNameList = System.IO.Directory.GetFiles(dirPath);
                // Only files directly in dirPath are added, each under its bare file name, so
                // subfolders and their contents are left out.
                using (ZipOutputStream zipoutputstream = new ZipOutputStream(File.Create(zipFilePath)))
                {
                    // Level 9 is the strongest deflate compression.
                    zipoutputstream.SetLevel(9);
                    zipoutputstream.Password = password;
                    byte[] buffer = new byte[4096];
                    foreach (string file in fileNameList)
                    {
                        ZipEntry entry = new ZipEntry(Path.GetFileName(file));
                        // Entries carry the time of zipping, not the source file's own timestamp.
                        entry.DateTime = DateTime.Now;
                        zipoutputstream.PutNextEntry(entry);
                        using (FileStream fs = File.OpenRead(file))
                        {
                            int sourceBytes;
                            do
                            {
                                // The loop ends after a read of 0 bytes, and that last write adds
                                // nothing.
                                sourceBytes = fs.Read(buffer, 0, buffer.Length);
                                zipoutputstream.Write(buffer, 0, sourceBytes);
                            } while (sourceBytes > 0);
                        }
                    }
                    // Finish writes the archive's central directory, which a ZIP reader needs to
                    // list the entries.
                    zipoutputstream.Finish();
                    zipoutputstream.Close();
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }
    }
}

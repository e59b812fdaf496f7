/*
 * Windows helpers that register a COM component, open a URL in a browser and delete a file.
 * Reg32ActiveX reads the InprocServer32 key of the CLSID. It runs regsvr32 on the component file
 * when that key is missing, when it points to a file that is gone, or when a refresh is forced.
 * OpenChromeBrowserUrl falls back to OpenDefaultBrowserUrl, which reads the http open command from
 * the registry.
 */
using System;
using System.Linq;
using System.Diagnostics;
using Microsoft.Win32;
using System.IO;

namespace RenneZa.Common.Util
{
    public class WdCommUtil
    {

        /// <summary>
        /// 注册Com组件
        /// </summary>
        /// <param name="fileName">组件文件名</param>
        /// <param name="fileClsId">组件CLSID</param>
        public static void Reg32ActiveX(string fileName, string fileClsId, bool isRefresh = false)
        {
            //如果文件名或者文件类型CLSID为空
            if (string.IsNullOrWhiteSpace(fileName) || string.IsNullOrWhiteSpace(fileClsId))
            {
                throw new ArgumentNullException("文件类型ClsId或文件名错误");
            }

            // fileName is taken as relative to the application base directory.
            string filePath = string.Format("{0}{1}", AppDomain.CurrentDomain.BaseDirectory, fileName);
            var objectRootRegeist = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + fileClsId + @"\InprocServer32");
            // Registration runs when the CLSID has no InprocServer32 key or when isRefresh is
            // true.
            if (objectRootRegeist == null || isRefresh)
            {
                if (!File.Exists(filePath))
                {
                    // Looks in the bin subfolder before it gives up on finding the file.
                    filePath = AppDomain.CurrentDomain.BaseDirectory + @"bin\" + fileName;
                    if (!File.Exists(filePath))
                    {
                        throw new ArgumentException((fileName + "未找到请将COM组件文件添置到根目录根目录!"));
                    }
                }
                using (Process registProcess = new Process())
                {
                    registProcess.StartInfo.FileName = "regsvr32";
                    // With /i, regsvr32 also calls the DLL's DllInstall as well as registering it.
                    registProcess.StartInfo.Arguments = "/i \"" + filePath + "\"";
                    // Without administrator rights, the runas verb asks Windows to elevate; this
                    // only works when UseShellExecute is true, which is the .NET Framework
                    // default.
                    if (!new System.Security.Principal.WindowsPrincipal(System.Security.Principal.WindowsIdentity.GetCurrent()).IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator))
                    {
                        registProcess.StartInfo.Verb = "runas";
                    }
                    try
                    {
                        registProcess.Start();
                        // The exit code is not read, so only a failure to start the process, such
                        // as a declined elevation prompt, raises an exception.
                        registProcess.WaitForExit();
                    }
                    catch (Exception exp)
                    {
                        throw new Exception("初始化组件程序异常" + exp.Message + "\n请刷新组件！");
                    }
                    finally
                    {
                        registProcess.Close();
                    }
                }
            }
            else
            {
                // The default value of InprocServer32 holds the registered DLL path; if it is
                // missing or the file no longer exists, the method calls itself with isRefresh
                // true, and that branch never comes back here.
                string value = objectRootRegeist.GetValue("")?.ToString();
                if (value == null || !File.Exists(value))
                {
                    Reg32ActiveX(fileName, fileClsId, true);
                }
            }

        }

        /// <summary>
        /// 打开谷歌浏览器
        /// </summary>
        /// <param name="url"></param>
        public static void OpenChromeBrowserUrl(string url)
        {

            try
            {
                // Any failure to start chrome.exe, such as Chrome not being installed, falls
                // through to the default browser.
                Process.Start("chrome.exe", url);
            }
            catch
            {
                OpenDefaultBrowserUrl(url);
            }

        }

        /// <summary>
        /// 打开系统默认浏览器
        /// </summary>
        /// <param name="url"></param>
        public static void OpenDefaultBrowserUrl(string url)
        {
            try
            {
                RegistryKey regKey_http = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"http\shell\open\command");
                // When the command is quoted, only the text between the first pair of quotes is
                // kept, so "\"C:\b\x.exe\" \"%1\"" gives C:\b\x.exe; an unquoted command is used
                // whole.
                var exe = regKey_http.GetValue("").ToString();
                if (exe.Contains("\""))
                {
                    exe = exe.TrimStart('\"');
                    exe = exe.Substring(0, exe.IndexOf('\"'));
                }
                regKey_http.Close();
                System.Diagnostics.Process.Start(exe, url);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Deletes the file if it exists; a blank path, a missing file and any exception from the
        /// delete are all ignored without notice.
        /// </summary>
        public static void DeleteFile(string filePath)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(filePath))
                {
                    return;
                }
                if (!System.IO.File.Exists(filePath))
                {
                    return;
                }
                System.IO.File.Delete(filePath);
            }
            catch
            {
            }
        }
    }
}

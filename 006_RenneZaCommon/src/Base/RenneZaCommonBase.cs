using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace RenneZa.Common.Base
{
    /// <summary>
    /// Update check, updater start and login-record upload, which the program's start calls by
    /// reflection. The update server answers GET {UpdateUrl}/update/version with the newest version
    /// text and takes login records as JSON at POST {ServiceUrl}/update/login.
    /// </summary>
    public static class RenneZaCommonBase
    {
        /// <summary>
        /// Prefix of the check argument: the time-out in milliseconds, then '|', then the program's
        /// file name.
        /// </summary>
        public static string UpdateCheckTimeOut = "5000|";

        /// <summary>
        /// 升级程序文件名（程序目录下）
        /// </summary>
        public static string UpdaterFileName = "RennezaUpdate.exe";

        /// <summary>
        /// True when the update server names a version newer than clientVersion. A server that
        /// cannot be reached in time, or answers no version, means no update.
        /// </summary>
        public static Task<bool> InitializeUpdate(string updateUrl, string appTitle, Version clientVersion, string hospitalCode, string checkArg)
        {
            int timeOut = 5000;
            string exeName = checkArg ?? "";
            int split = exeName.IndexOf('|');
            if (split >= 0)
            {
                int.TryParse(exeName.Substring(0, split), out timeOut);
                exeName = exeName.Substring(split + 1);
            }
            if (string.IsNullOrWhiteSpace(updateUrl) || clientVersion == null)
            {
                return Task.FromResult(false);
            }
            string url = updateUrl.TrimEnd('/') + "/update/version?app=" + Uri.EscapeDataString(appTitle ?? "")
                + "&hospitalCode=" + Uri.EscapeDataString(hospitalCode ?? "") + "&exe=" + Uri.EscapeDataString(exeName);
            return Task.Run(() =>
            {
                try
                {
                    var request = WebRequest.CreateHttp(url);
                    request.Timeout = timeOut > 0 ? timeOut : 5000;
                    using (var response = request.GetResponse())
                    using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    {
                        return Version.TryParse(reader.ReadToEnd().Trim(), out Version latest) && latest > clientVersion;
                    }
                }
                catch (WebException)
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Starts the updater with this process's id; with exit the program then shuts down so the
        /// updater can replace its files.
        /// </summary>
        public static void CallUpdateProcess(bool exit)
        {
            string updater = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, UpdaterFileName);
            Process.Start(updater, Process.GetCurrentProcess().Id.ToString());
            if (exit)
            {
                if (System.Windows.Application.Current != null)
                {
                    System.Windows.Application.Current.Shutdown();
                }
                else
                {
                    Environment.Exit(0);
                }
            }
        }

        /// <summary>
        /// Uploads the login records. With IsSync the call waits and a failure is thrown;
        /// otherwise it runs in the background and a failure is dropped.
        /// </summary>
        public static void AddOBJLogin(RenneZaOBJ obj)
        {
            if (obj?.ServiceUrl == null)
            {
                return;
            }
            var url = new Uri(obj.ServiceUrl.AbsoluteUri.TrimEnd('/') + "/update/login");
            string body = JsonConvert.SerializeObject(new { obj.Type, obj.LoginList });
            Task upload = Task.Run(() =>
            {
                using (var client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    client.UploadString(url, "POST", body);
                }
            });
            if (obj.IsSync)
            {
                upload.GetAwaiter().GetResult();
            }
        }
    }
}

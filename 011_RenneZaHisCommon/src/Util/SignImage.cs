using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using log4net;
using Renneza.Service.Client;

namespace RenneZa.His.Common
{
    /// <summary>
    /// Paths of the running program.
    /// </summary>
    internal static class Utils
    {
        /// <summary>The program's folder, ending in a separator.</summary>
        public static string ExeLocation()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        public static void RecordErrorInfo(string message, ILog log, Exception e)
        {
            log.Error(message, e);
        }
    }

    public partial class HisUtils
    {
        /// <summary>
        /// A path below the program's folder as a full path; empty for none.
        /// </summary>
        public static string GetFullPath(string relativePath)
        {
            if (string.IsNullOrEmpty(relativePath)) return "";
            return Path.IsPathRooted(relativePath) ? relativePath : Path.Combine(Utils.ExeLocation(), relativePath.TrimStart('\\', '/'));
        }
    }

    /// <summary>
    /// System parameters read by name from the session's parameters.
    /// </summary>
    public static class HisParamUtil
    {
        /// <summary>手写签名图片目录（相对程序目录，以目录分隔符结尾）</summary>
        public static readonly string _HIS_SJQM_PATH = "HIS_SJQM_PATH";

        private static readonly Dictionary<string, string> Defaults = new Dictionary<string, string>
        {
            { _HIS_SJQM_PATH, @"SignImage\" }
        };

        public static string GetSystemParam(string name)
        {
            object paramValue = null;
            if (His.his.SysParam != null && His.his.SysParam.TryGetValue(name, out paramValue) && !string.IsNullOrEmpty(paramValue?.ToString()))
                return paramValue.ToString();
            return Defaults.TryGetValue(name, out var def) ? def : "";
        }
    }

    /// <summary>
    /// Per-session signature state: the logged-in doctor's signature record and what was last
    /// fetched for each user.
    /// </summary>
    public static class HisSession
    {
        /// <summary>The signature record handed over at login (Source.lastupdatetime, Source.HashedFileName); null when none.</summary>
        public static dynamic sWDate { get; set; }

        /// <summary>The logged-in doctor; SignFile.HashedFileName names the local signature file.</summary>
        public static SessionDoctor DocInfo { get; set; } = new SessionDoctor();

        /// <summary>The server's update time of each user's signature, as last fetched.</summary>
        public static NullableMap<long?> DoctorQmImageUpdateTime { get; } = new NullableMap<long?>();

        /// <summary>The signature record of each user, as last fetched.</summary>
        public static NullableMap<object> DoctorQmImageInfo { get; } = new NullableMap<object>();
    }

    public class SessionDoctor
    {
        public SignFileInfo SignFile { get; set; } = new SignFileInfo();
    }

    public class SignFileInfo
    {
        public string HashedFileName { get; set; }
    }

    /// <summary>
    /// A map whose missing keys read as default.
    /// </summary>
    public class NullableMap<T>
    {
        private readonly Dictionary<string, T> _map = new Dictionary<string, T>();

        public T this[string key]
        {
            get { return key != null && _map.TryGetValue(key, out var v) ? v : default(T); }
            set { _map[key] = value; }
        }
    }

    /// <summary>
    /// The signature service: signature records of users and the download of their images.
    /// A record holds FileName, FileOldName (download address), HashedFileName (local name,
    /// leading separator), CheckDate and HistorySignPaths (earlier addresses).
    /// </summary>
    public static class wspHttpUtil
    {
        private const string SignApi = "/api/v1/Sign/";

        /// <summary>Update time of the user's signature (milliseconds), or null.</summary>
        public static async Task<long?> GetSignInfoLastUpdatetime(string userId, string signType)
        {
            return await ServiceRequestV2.Get(SignApi + "LastUpdateTime").Arg("userId", userId).Arg("signType", signType).RequestOne<long?>("result");
        }

        /// <summary>The user's signature file under the signature folder ("folder + name"), or "".</summary>
        public static async Task<string> GetHisSignInfoBySignId(string userId)
        {
            var info = await ServiceRequestV2.Get(SignApi + "Info").Arg("userId", userId).RequestOne<Dictionary<string, object>>("result");
            return SignFilePath(info);
        }

        /// <summary>As GetHisSignInfoBySignId, looked up through the doctor's signature id.</summary>
        public static async Task<string> GetHisSignInfoBySignId2(string userId)
        {
            var info = await ServiceRequestV2.Get(SignApi + "InfoBySignId").Arg("signId", userId).RequestOne<Dictionary<string, object>>("result");
            return SignFilePath(info);
        }

        /// <summary>The doctor's signature record, the local file named under the given folder; null when none.</summary>
        public static async Task<object> GetHisSignInfoBySignId2(string doctorId, string signFolder)
        {
            return ToRecord(await ServiceRequestV2.Get(SignApi + "InfoBySignId").Arg("signId", doctorId).Arg("folder", signFolder).RequestOne<Dictionary<string, object>>("result"));
        }

        /// <summary>The signature record of a stored file; null when none.</summary>
        public static async Task<object> GetHisSignInfoByPath(string filePath)
        {
            return ToRecord(await ServiceRequestV2.Get(SignApi + "InfoByPath").Arg("path", filePath).RequestOne<Dictionary<string, object>>("result"));
        }

        /// <summary>Downloads a picture and saves it at savePath; no bytes when it cannot be had.</summary>
        public static async Task<byte[]> GetNetPictureByUrl(string url, string savePath)
        {
            byte[] bytes = new byte[0];
            try
            {
                using (var client = new System.Net.Http.HttpClient())
                    bytes = await client.GetByteArrayAsync(url);
                if (bytes.Length > 0 && !string.IsNullOrEmpty(savePath))
                {
                    var full = HisUtils.GetFullPath(savePath);
                    Directory.CreateDirectory(Path.GetDirectoryName(full));
                    File.WriteAllBytes(full, bytes);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return bytes;
        }

        /// <summary>The first of the addresses that yields a picture (saved at savePath when given); no bytes when none does.</summary>
        public static async Task<byte[]> GetValidSignPath(List<string> paths, string savePath = "")
        {
            foreach (var path in paths ?? new List<string>())
            {
                if (string.IsNullOrEmpty(path)) continue;
                var bytes = await GetNetPictureByUrl(path, savePath);
                if (bytes.Length > 0) return bytes;
            }
            return new byte[0];
        }

        private static string SignFilePath(Dictionary<string, object> info)
        {
            if (info == null || !info.TryGetValue("HashedFileName", out var name) || string.IsNullOrEmpty(name?.ToString())) return "";
            return HisParamUtil.GetSystemParam(HisParamUtil._HIS_SJQM_PATH) + name.ToString().TrimStart('\\', '/');
        }

        private static object ToRecord(Dictionary<string, object> info)
        {
            if (info == null) return null;
            IDictionary<string, object> record = new System.Dynamic.ExpandoObject();
            foreach (var key in new[] { "FileName", "FileOldName", "HashedFileName", "CheckDate" })
                record[key] = info.TryGetValue(key, out var v) ? v : null;
            record["HistorySignPaths"] = info.TryGetValue("HistorySignPaths", out var h) && h is Newtonsoft.Json.Linq.JArray arr ? arr.ToObject<List<string>>() : new List<string>();
            return record;
        }
    }
}

/*
 * Queries uploaded client log records and uploads log files through the service client. List fills
 * in any missing filter keys before posting the dictionary as JSON. SaveFile posts one file as a
 * file request under a directory the caller chooses.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.Api.V2.His.Api.Auto;

namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// GyClientLogUpload CLS（CS）
    /// </summary>
    public class GyClientLogUploadApi:GyClientLogUploadAutoApi 
    {
        public static async Task<List<GyClientLogUpload>> List(Dictionary<string, object> queryData)
        {

            // Missing filters are written into the caller's own dictionary, so the caller sees the
            // added keys afterwards. Keys that are already present, even with a null value, are
            // left as they are.
            if (!queryData.ContainsKey("LastUpdateTime")){ queryData["LastUpdateTime"] = null; }
            if (!queryData.ContainsKey("EndTime")){ queryData["EndTime"] = null; }
            if (!queryData.ContainsKey("LogLevel")){ queryData["LogLevel"] = ""; }
            ResponseEntityV2 responseEntity = await ServiceRequestV2.Post("10858")
                .Json().AddDataValues(queryData, false, false)
                .RequestAsync();
            return responseEntity.List<GyClientLogUpload>("base_client_log");
        }

        public static async Task SaveFile(string dir, string file)
        {
            // The file is filed under the fixed "HIS/" prefix with an empty ftpPath and dir as the
            // subdirectory, and the file argument goes in the "file" field.
            ResponseEntityV2 responseEntity = await ServiceRequestV2.Post("10936")
                .File().Add("ftpPath", "").Add("prefix", "HIS/").Add("subDir", dir)
                .AddFile("file", file)
                .RequestAsync();
        }
    }
}

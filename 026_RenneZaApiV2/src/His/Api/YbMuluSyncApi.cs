/*
 * Wraps calls to the HIS service's catalog-sync endpoints behind static methods, each building one
 * ServiceRequestV2 request and awaiting it. The methods share no state and need no call order.
 * List and Save send their dictionary as a JSON body, GetStatus puts the catalog type in the URL
 * path, and SaveFile sends a multipart form carrying a local file.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;

namespace RenneZa.Api.V2.His.Api
{
    public class YbMuluSyncApi : RenneZa.Api.V2.His.Api.Auto.YbMuluSyncAutoApi
    {
        /// <summary>
        /// 查询列表
        /// </summary>
        public static async Task<List<YbMuluSync>> List(Dictionary<string, Object> queryData)
        {
            return (await ServiceRequestV2.Post("/his/v4/yb_mulu_sync/query/list").Json().AddDataValues(queryData).RequestAsync()).List<YbMuluSync>();
        }

        /// <summary>
        /// 查询同步状态
        /// </summary>
        public static async Task<string> GetStatus(string ybType)
        {
            // ybType is appended as the final path segment. For example, "A" requests
            // .../query/status/A, and the single response value is read as a string.
            return (await ServiceRequestV2.Get("/his/v4/yb_mulu_sync/query/status/" + ybType).RequestAsync()).One<string>();
        }

        /// <summary>
        /// 上传医保目录文件
        /// </summary>
        public static async Task SaveFile(string dir, string file)
        {
            // The directory path, fixed fields and the file at path file are sent together as
            // multipart form parts. businessType always carries the Store_App medcare constant.
            await ServiceRequestV2.Post("/his/v4/yb_mulu_sync/mulu/save")
                .File()
                .Add("dirPath", dir)
                .Add("appId", "")
                .Add("businessType", Store_App.BUSINESS_TYPE_MEDCARE)
                .Add("isUpgrade", "")
                .AddFile("file", file)
                .RequestAsync();
        }

        /// <summary>
        /// 保存目录
        /// </summary>
        public static async Task Save(Dictionary<string, Object> data)
        {
            // This route sits under /his/api rather than the /his/v4 prefix used by the other
            // methods here.
            await ServiceRequestV2.Post("/his/api/insert/ybMulu")
                   .Json()
                   .AddDataValues(data)
                   .RequestAsync();
        }
    }
}

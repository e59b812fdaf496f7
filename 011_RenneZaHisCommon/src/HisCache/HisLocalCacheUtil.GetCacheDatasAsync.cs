/*
 * Fetches rows of the given cache type from the HIS cache API at the sub-path, decompresses and
 * deserializes the reply into dynamic objects, and for the getHisRelation path also stores them
 * through SetCacheDatas before returning them.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Renneza.Service.Client;
using RenneZa.His.Common.Util;
using RenneZa.His.Models;

namespace RenneZa.His.Common.HisCache
{
    public partial class HisLocalCacheUtil
    {
        /// <summary>
        /// 根据参数字符串和参数类型自动获取缓存数据和参数
        /// 适用于：查询参数来自缓存的情况
        /// </summary>
        public static async Task<List<dynamic>> GetCacheDatasAsync(string suburl, string cacheType)
        {
            string returnjson = string.Empty;

            // Reply data arrives as Base64 text of gzip-compressed UTF-8 JSON.
            returnjson = GzipUtils.DecompressString((await ServiceRequestV2.Get($"{HisParameters.Instance.HisCacheApiUrl}{suburl}").Arg("cacheType", cacheType).RequestAsync("", true, 1)).Data.ToString(), "UTF-8");

            List<dynamic> models = new List<dynamic>();
            // A JSON null reply deserializes to null and becomes an empty list, so callers never
            // receive null.
            List<ExpandoObject> datas = JsonConvert.DeserializeObject<List<ExpandoObject>>(returnjson) ?? new List<ExpandoObject>();
            foreach (var item in datas)
                models.Add(item);

            // The match is exact and case-sensitive; other paths return rows without storing them.
            if ("getHisRelation".Equals(suburl))
                HisLocalCacheUtil.SetCacheDatas(models, 1);

            return models;
        }
    }
}

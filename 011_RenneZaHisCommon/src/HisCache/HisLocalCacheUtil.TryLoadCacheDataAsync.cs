/*
 * Refreshes a locally cached table from the service when the server's last-update stamp is ahead
 * of the span stored locally for that table. TryLoadCacheDataAsync resolves the table's cache key
 * from CacheMap or EmptyDataLoadMap and compares the server's max update date with the stored
 * his_span. If the server is newer, it clears or re-initialises the local table, downloads and
 * inserts rows, and records the new stamp through DbCacheSpan. For three table codes it also
 * refills in-memory lists. CleanCachePreKey sends a fire-and-forget service request for a hospital
 * or a resolved key, ignoring any failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.DB.SQLite;
using RenneZa.His.Common.Util;

namespace RenneZa.His.Common.HisCache
{
    public partial class HisLocalCacheUtil
    {
        /// <summary>
        /// Returns the count of downloaded rows, or 0 when nothing is newer. spanDatas holds
        /// per-table span rows. When initDatas is given, its matching row drives InitQuery instead
        /// of Clean.
        /// </summary>
        public static async Task<int> TryLoadCacheDataAsync(string tableName, List<object> spanDatas, List<object> initDatas = null)
        {
            if (spanDatas == null)
            {
                // A null spanDatas falls back to the local span table, so the comparison still has
                // a baseline.
                spanDatas = LocalDbCacheHelper.QueryTableDatas("his_system_config_hisspan", null, "", "");
            }
            string preKey = "";
            bool isPrivatePreKey = false;
            // CacheMap takes precedence. A key found only in EmptyDataLoadMap is marked private,
            // and later requests then omit hospital_code.
            if (LocalDbCacheHelper.CacheMap.ContainsKey(tableName))
            {
                preKey = LocalDbCacheHelper.CacheMap[tableName].ToString();
            }
            else if (LocalDbCacheHelper.EmptyDataLoadMap.ContainsKey(tableName))
            {
                isPrivatePreKey = true;
                preKey = LocalDbCacheHelper.EmptyDataLoadMap[tableName].ToString();
            }
            // If neither map holds a non-empty key for the table, the method throws instead of
            // loading.
            if (string.IsNullOrEmpty(preKey))
            {
                throw new Exception("请在程序启动时进行缓存控制的初始化");
            }
            // A missing span row or a null his_span yields 0, so any positive server stamp counts
            // as new. For example, his_span 100 against maxDate 150 triggers a reload.
            long dbCount = ((dynamic)spanDatas.FirstOrDefault((object s) => s.GetProperty("table_code") == tableName))?.his_span ?? 0;
            ServiceRequestV2 maxDateRequest = ServiceRequestV2.Get("GET_MAX_UPDATE_DATE").Arg("ckey", preKey);
            if (!isPrivatePreKey)
            {
                maxDateRequest.Arg("hospital_code", His.his.HospitalCode);
            }
            long maxDate = await maxDateRequest.RequestOne<long>("result");
            bool anyNew = false;
            // A zero stamp gets one retry after 2 s. If it is still zero, the entity count request
            // is sent for the key and anyNew forces a reload.
            if (maxDate == 0L)
            {
                await Task.Delay(2000);
                maxDate = await maxDateRequest.RequestOne<long>("result");
                if (maxDate == 0L)
                {
                    ServiceRequestV2 countRequest = ServiceRequestV2.Get("QUERY_DATA_V2_BYENTITY_ASYNC" + preKey + "/count");
                    if (!isPrivatePreKey)
                    {
                        countRequest.Arg("hospital_code", His.his.HospitalCode);
                    }
                    countRequest.Request("", true, 1);
                    anyNew = true;
                }
                maxDate = await maxDateRequest.RequestOne<long>("result");
                if (maxDate == 0L)
                {
                    // Polls up to 20 more times at 5 s intervals, about 100 s in all, and throws
                    // if the stamp never becomes positive.
                    for (int i = 0; i < 20; i++)
                    {
                        await Task.Delay(5000);
                        maxDate = await maxDateRequest.RequestOne<long>("result");
                        if (maxDate > 0L)
                        {
                            break;
                        }
                    }
                    if (maxDate == 0L)
                    {
                        throw new Exception("内存中无数据库表数据 请联系管理员 先进行加载 预防意外情况");
                    }
                }
            }
            else
            {
                if (dbCount < maxDate)
                {
                    anyNew = true;
                }
            }
            // An anyNew set by the zero-stamp path bypasses the span comparison, so such a table
            // reloads even when the stamps are equal.
            if (!anyNew && dbCount >= maxDate)
            {
                // Reached when the server stamp is not later than the local one, so callers get a
                // zero count when nothing is new.
                return 0;
            }
            // The row matching tableName may be null if initDatas lacks it. The private flag is
            // passed to Clean.
            if (initDatas != null)
            {
                dynamic initData = initDatas.FirstOrDefault((object s) => s.GetProperty("table_code") == tableName);
                LocalDbCacheHelper.InitQuery(initData);
            }
            else
            {
                LocalDbCacheHelper.Clean(tableName, isPrivatePreKey);
            }
            bool nextDate = true;
            bool isKuCun = false;
            // These three codes set isKuCun: the download runs with nextDate false, and the rows
            // are mirrored into the matching in-memory list.
            if ("0101".Equals(tableName) || "0201".Equals(tableName) || "0401".Equals(tableName))
            {
                isKuCun = true;
                nextDate = false;
            }
            List<object> downLoadList = await HisLocalCacheUtil.DownloadAndInsert(false, tableName, preKey, nextDate, isKuCun);
            // The span is stored as maxDate only after the download finishes, so the next call
            // compares against this value.
            HisLocalCacheUtil.DbCacheSpan(tableName, maxDate);
            if (isKuCun)
            {
                // The in-memory list is replaced only when rows came back; an empty download
                // leaves the previous contents in place.
                if (downLoadList.Count > 0)
                {
                    if ("0101".Equals(tableName))
                    {
                        HisLocalCacheUtil.MzKuCunCacheDatas.Clear();
                    }
                    else if ("0201".Equals(tableName))
                    {
                        HisLocalCacheUtil.MzHjKuCunCacheDatas.Clear();
                    }
                    else
                    {
                        HisLocalCacheUtil.ZyKuCunCacheDatas.Clear();
                    }
                    foreach (dynamic item in (downLoadList ?? new List<object>()))
                    {
                        if ("0101".Equals(tableName))
                        {
                            HisLocalCacheUtil.MzKuCunCacheDatas.Add(item);
                        }
                        else if ("0201".Equals(tableName))
                        {
                            HisLocalCacheUtil.MzHjKuCunCacheDatas.Add(item);
                        }
                        else
                        {
                            HisLocalCacheUtil.ZyKuCunCacheDatas.Add(item);
                        }
                    }
                }
            }
            else
            {
                // Table 3500 runs FindIllnessDatas after its reload.
                if ("3500".Equals(tableName))
                {
                    HisLocalCacheUtil.FindIllnessDatas();
                }
            }
            return downLoadList.Count;
        }

        /// <summary>
        /// As async void, callers cannot await this or see failures, and the empty catch drops
        /// every exception. If a key is in both maps, EmptyDataLoadMap wins because it is checked
        /// second. An unknown key leaves text empty.
        /// </summary>
        public static async void CleanCachePreKey(string cleanKey, string hospitalCode)
        {
            try
            {
                if (string.IsNullOrEmpty(cleanKey))
                {
                    await ServiceRequestV2.Get("CLEAN_CACHE_KEY" + hospitalCode).RequestAsync("", true, 1);
                }
                else
                {
                    string text = "";
                    if (LocalDbCacheHelper.CacheMap.ContainsKey(cleanKey))
                    {
                        text = LocalDbCacheHelper.CacheMap[cleanKey].ToString();
                    }
                    if (LocalDbCacheHelper.EmptyDataLoadMap.ContainsKey(cleanKey))
                    {
                        text = LocalDbCacheHelper.EmptyDataLoadMap[cleanKey].ToString();
                    }
                    ServiceRequestV2 request = ServiceRequestV2.Get("QUERY_DATA_V2_BYENTITY_ASYNC" + text + "/count");
                    if (!string.IsNullOrEmpty(hospitalCode))
                    {
                        request.Arg("hospital_code", hospitalCode);
                    }
                    await request.RequestAsync("", true, 1);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}

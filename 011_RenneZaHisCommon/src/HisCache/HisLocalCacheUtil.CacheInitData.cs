/*
 * Builds the local base-data cache at startup: CacheInitData fetches the table configuration,
 * initializes the local database, checks the offline time window or re-encodes user area data,
 * then loads all cached tables. CacheZipRequest fetches one table's rows, records or clears load
 * errors per table, and inserts the rows locally. IsInitComplete is false while loading and set
 * true only on success or on the early skip; LastHospitalCode is shared between runs.
 */
using Newtonsoft.Json;
using RenneZa.Common.Util;
using RenneZa.DB.SQLite;
using RenneZa.His.Common.Util;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;
using RenneZa.Common;

namespace RenneZa.His.Common.HisCache
{
    /// <summary>
    ///  本地缓存工具类
    /// 实现 数据异步加载 
    /// 初始化方法
    /// 维护更新方法 
    /// </summary>
    public partial class HisLocalCacheUtil
    {

        /// <summary>
        /// 缓存 医院 角色   权限   科室  药品 项目  医嘱项目  检验组合  检查申请组合  药品条码
        /// </summary>
        /// <returns></returns>
        public static async Task CacheInitData(string cacheType)
        {
            try
            {
                // The maintenance hospital skips cache loading unless the admin account is logged
                // in.
                if (SysConstant.WeiHuHospitalName.Equals(His.his.HospitalName) && !His.his.UserAccount.Equals(SysConstant.AdminUser))
                {
                    // 非服务方医院 无须初始化缓存
                    IsInitComplete = true;
                    return;
                }
                DateTime start = DateTime.Now;
                LocalDbCacheHelper.PrintLog("开始加载基础资料缓存");
                IsInitComplete = false;
                // The table configuration must come first, because InitializeDb and LoadCacheDatas
                // both depend on it.
                List<object> tableConfigs = await CacheZipRequest(Api.HisLocalCacheApi.cache_table_datas, cacheType);
                bool isAllowOutLineMode = HisConfiguration.GetBoolConfig(CacheConstant.IsAllowLocalOutLine, false);
                LocalDbCacheHelper.InitializeDb(tableConfigs, isAllowOutLineMode);
                // The online state is read after InitializeDb has run, so it reflects the result
                // of InitializeDb.
                bool isOnline = !IsOutLineRuning;
                if (isOnline)
                {
                    // Runs only when the hospital differs from the last successful load.
                    // LastHospitalCode is updated only at the end of a successful load.
                    if (!His.his.HospitalCode.Equals(LastHospitalCode))
                    {
                        LocalDbCacheHelper.ExecutSql("update " + Hospital_User + " set hisArea = binaryhexstring(hisArea);", null);
                    }
                }
                else
                {
                    // Offline mode reads the last stored server time from the Option table row
                    // with HisID SERVER_TIME. An empty result would throw here and fall into the
                    // catch.
                    string endTime = ((dynamic)LocalDbCacheHelper.QueryTableDatas("Option",
                        new Dictionary<string, object>()
                            {
                                    { "HisID", "SERVER_TIME" }
                            })[0]).HisValue.ToString();
                    DateTime endDate = DateTimeUtil.ConvertLongToDateTime(long.Parse(endTime));
                    DateTime nowDate = DateTimeUtil.GetNowDate();
                    // The clock is accepted only within 3 days after the stored time. For example,
                    // stored day 10 and now day 14 gives 4 days, so it throws; a clock set before
                    // day 10 also throws.
                    if (nowDate < endDate || (nowDate - endDate).TotalDays > 3)
                    {
                        throw new Exception("租赁日期已过期，请重新签约！");
                    }
                }
                await LoadCacheDatas(isOnline, true, tableConfigs);
                IsInitComplete = true;
                DateTime end = DateTime.Now;
                LocalDbCacheHelper.PrintLog("加载基础资料缓存完成:" + (end - start).TotalMilliseconds.ToString());
                LastHospitalCode = His.his.HospitalCode;
            }
            catch (Exception ex)
            {
                // On any failure, IsInitComplete stays false and only alerts are shown.
                LocalDbCacheHelper.PrintLog(ex.StackTrace);
                WdWinUtils.Alert(ex.Message, "错误");
                WdWinUtils.Alert("初始化基础信息缓存发生错误,系统将退出！", "错误");
            }
        }

        /// <summary>
        /// Returns the fetched rows. On a request error it returns an empty list and nothing is
        /// inserted.
        /// </summary>
        private static async Task<List<object>> CacheZipRequest(
            string requestUrl, string tableName, bool nextDate = false, bool isKuCun = false, bool isNewTask = false)
        {
            List<object> list = new List<object>();
            if (string.IsNullOrWhiteSpace(requestUrl))
            {
                return list;
            }
            List<object> newAddOrModifyDatas = new List<object>();
            try
            {
                var result = await CacheZipRequest(requestUrl, "");
                // A successful fetch clears any earlier load-error record for this table and date
                // flag.
                LocalDbCacheHelper.DeleteLoadErrorRecord(tableName, nextDate);
                list.AddRange(result);
                newAddOrModifyDatas.AddRange(result);
            }
            catch (Exception ex)
            {
                LocalDbCacheHelper.PrintLog(string.Format("加载缓存url:{0}  异常{1}", requestUrl, ex.InnerException));
                // Errors are recorded for retry only for tables registered in CacheMap.
                if (LocalDbCacheHelper.CacheMap.ContainsKey(tableName))
                {
                    LocalDbCacheHelper.RecordLoadErrorData(tableName, requestUrl, nextDate);
                }
                return list;
            }
            // For isKuCun requests, an empty result leaves the local table untouched.
            if (isKuCun && newAddOrModifyDatas.Count == 0)
            {
                return list;
            }
            if (Hospital_User.Equals(tableName))
            {
                // hisArea in the user table is decompressed in place before insertion.
                foreach (dynamic item in newAddOrModifyDatas)
                {
                    var s = item.hisArea;
                    item.hisArea = DeEncryption.Decompress(s, "<hisAreaKey>");
                }
            }
            LocalDbCacheHelper.InsertDatas(tableName, newAddOrModifyDatas, isNewTask);
            return list;
        }

    }

}

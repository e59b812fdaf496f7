/*
 * Loads the client's local SQLite-backed caches and returns a count of loaded rows. When loadCache
 * is true, it walks every key in LocalDbCacheHelper.CacheMap and then the EmptyDataLoadMap,
 * passing each table to CheckDateAndDown along with one shared FBM_KuFangMuLu row list. Otherwise,
 * it refills the three FBM_YiLiaoLeiBie lists from local tables. It then rebuilds the YiZhu caches
 * and the FBM_XiTongYunHang_Peizhi match list. When not running offline, it fetches the server
 * cache span and re-downloads the tables that LoadErrorDatas reports. All results go into static
 * lists shared across the partial class.
 */
using log4net;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api.V2;
using RenneZa.Common.Model;
using RenneZa.DB.SQLite;
using Renneza.Service.Client;

namespace RenneZa.His.Common.HisCache
{
    /**
     * SQLite缓存获取实现,数据异步缓存
     */
    public partial class HisLocalCacheUtil
    {
        /// <summary>
        /// Returns the number of rows downloaded, or, when that is 0, the total size of the three
        /// YiZhu caches. Any exception that escapes the per-table handlers makes the method return
        /// 0.
        /// </summary>
        public async static Task<int> InitCache(bool loadCache, bool loadKuCun, List<object> initDatas)
        {
            int loadedCount = 0;
            try
            {
                //维护医院强制同步缓存
                if (SysConstant.WeiHuHospitalName.Equals(His.his.HospitalName) && !His.his.UserAccount.Equals(SysConstant.AdminUser))
                {
                    // For the maintenance hospital, any account other than the admin skips all
                    // loading, is marked complete, and gets 0.
                    HisLocalCacheUtil.IsInitComplete = true;
                    return loadedCount;
                }
                List<object> list;
                if (loadCache)
                {
                    // Read once from local SQLite and handed to every CheckDateAndDown call below.
                    List<object> myKcList = LocalDbCacheHelper.QueryTableDatas("FBM_KuFangMuLu", null);
                    foreach (KeyValuePair<string, object> item in LocalDbCacheHelper.CacheMap)
                    {
                        try
                        {
                            string key = item.Key;
                            // The three YiLiaoLeiBie tables are checked only when loadKuCun is
                            // true. Every other table is skipped when loadKuCun is true and
                            // initDatas is null or empty. For example, with loadKuCun true and an
                            // empty initDatas, only those three tables are checked.
                            if (!"FBM_YiLiaoLeiBie".Equals(key) && !"FBM_YiLiaoLeiBie_Hj".Equals(key) && !"FBM_YiLiaoLeiBie_Zy".Equals(key))
                            {
                                if (loadKuCun && !(initDatas?.Count > 0))
                                {
                                    continue;
                                }
                                int tableDownNum = await CheckDateAndDown(key, myKcList, initDatas);
                                loadedCount += tableDownNum;
                            }
                            else
                            {
                                if (!loadKuCun)
                                {
                                    continue;
                                }
                                int tableDownNum = await CheckDateAndDown(key, myKcList, initDatas);
                                loadedCount += tableDownNum;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure on one table is only printed, so the remaining tables are
                            // still processed.
                            Console.WriteLine(ex.Message);
                        }
                    }
                    // Uses the same skip rule as the general tables: empty-data tables are checked
                    // unless loadKuCun is set without initDatas.
                    if (!(loadKuCun && !(initDatas?.Count > 0)))
                    {
                        foreach (KeyValuePair<string, object> emptyTable in LocalDbCacheHelper.EmptyDataLoadMap)
                        {
                            try
                            {
                                int tableDownNum = await CheckDateAndDown(emptyTable.Key, myKcList, initDatas);
                                loadedCount += tableDownNum;
                            }
                            catch (Exception ex2)
                            {
                                Console.WriteLine(ex2.Message);
                            }
                        }
                    }
                }
                else
                {
                    // Each static list is cleared before being refilled. A null result from
                    // LoadTableData leaves that list empty rather than keeping stale rows.
                    List<object> lieBie = LoadTableData("FBM_YiLiaoLeiBie", null, "");
                    HisLocalCacheUtil.MzKuCunCacheDatas.Clear();
                    list = lieBie ?? new List<object>();
                    foreach (object mzKuCun in list)
                    {
                        HisLocalCacheUtil.MzKuCunCacheDatas.Add(mzKuCun);
                    }
                    List<object> lieBieHj = LoadTableData("FBM_YiLiaoLeiBie_Hj", null, "");
                    HisLocalCacheUtil.MzHjKuCunCacheDatas.Clear();
                    list = (lieBieHj ?? new List<object>());
                    foreach (object mzHjKuCun in list)
                    {
                        HisLocalCacheUtil.MzHjKuCunCacheDatas.Add(mzHjKuCun);
                    }
                    List<object> leiBieZy = LoadTableData("FBM_YiLiaoLeiBie_Zy", null, "");
                    HisLocalCacheUtil.ZyKuCunCacheDatas.Clear();
                    if (leiBieZy == null)
                    {
                        leiBieZy = new List<object>();
                    }
                    list = leiBieZy;
                    foreach (object zyKuCun in list)
                    {
                        HisLocalCacheUtil.ZyKuCunCacheDatas.Add(zyKuCun);
                    }
                }
                if (loadKuCun || SysConstant.IsControlKuFang)
                {
                    // The YiZhu caches are rebuilt for the Mz, Zy and Hj flags.
                    HisLocalCacheUtil.YiZhuDataCache(HisLocalCacheUtil.Mz_Flag);
                    HisLocalCacheUtil.YiZhuDataCache(HisLocalCacheUtil.Zy_Flag);
                    HisLocalCacheUtil.YiZhuDataCache(HisLocalCacheUtil.Hj_Flag);
                }
                // With loadKuCun false, the match list is reloaded on every call. With loadKuCun
                // true, it is loaded only while still empty.
                if (!loadKuCun || HisLocalCacheUtil.YbMatchCacheDatas.Count == 0)
                {
                    List<object> matchList = LoadTableData("FBM_XiTongYunHang_Peizhi", null, "");
                    HisLocalCacheUtil.YbMatchCacheDatas.Clear();
                    if (matchList == null)
                    {
                        matchList = new List<object>();
                    }
                    list = matchList;
                    foreach (object ybMatch in list)
                    {
                        HisLocalCacheUtil.YbMatchCacheDatas.Add(ybMatch);
                    }
                }
                if (!HisLocalCacheUtil.IsOutLineRuning)
                {
                    // The server span is stored under QYCacheStampSpanMillis and also stamped on
                    // each re-downloaded error table.
                    long remoteCacheSpan = await ServiceRequestV2.Get("NetConfig").RequestOne<long>("getServerLocalCacheTimeSpan");
                    HisLocalCacheUtil.DbCacheSpan("QYCacheStampSpanMillis", remoteCacheSpan);
                    List<object> errorDatas = LocalDbCacheHelper.LoadErrorDatas(false);
                    if (errorDatas?.Count > 0)
                    {
                        foreach (object errorData in errorDatas)
                        {
                            // TableName and Ids are bound at run time. A record lacking them
                            // throws RuntimeBinderException, which the outer handler turns into a
                            // return of 0.
                            dynamic errorTable = errorData;
                            await HisLocalCacheUtil.DownLoadTableData(false, errorTable.TableName, errorTable.Ids, false);
                            HisLocalCacheUtil.DbCacheSpan(errorTable.TableName, remoteCacheSpan);
                        }
                    }
                }
                // For example, if no table rows were downloaded and the Mz, Hj and Zy YiZhu caches
                // hold 3, 2 and 5 items, the result is 10.
                loadedCount = ((loadedCount != 0) ? loadedCount : (HisLocalCacheUtil.MzYiZhuCacheDatas.Count + HisLocalCacheUtil.MzHjYzCacheDatas.Count + HisLocalCacheUtil.ZyYiZhuCacheDatas.Count));
            }
            catch (Exception)
            {
                return 0;
            }
            return loadedCount;
        }
    }
}

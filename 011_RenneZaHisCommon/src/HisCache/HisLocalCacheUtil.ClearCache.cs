using log4net;
using log4net.Repository.Hierarchy;
using Newtonsoft.Json;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Security.Policy;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Interfaces;
using RenneZa.Common.Util;
using RenneZa.DB.SQLite;
using RenneZa.His.Common.Util;

namespace RenneZa.His.Common.HisCache
{
    public partial class HisLocalCacheUtil
    {
        /// <summary>
        /// 医嘱数据查询
        /// </summary>
        private static void YiZhuDataCache(string mzOrZy)
        {
            // Stays empty unless IsControlKuFang is set. The doctor id is passed only when
            // IsUseJmDoctorOpenJm is set, otherwise 0.
            string doctorQx = "";
            if (SysConstant.IsControlKuFang)
            {
                doctorQx = SysConstant.ControlKuFangType.ToString();
            }
            string checkFzZsDoctor = HisModule.HisParam(990000, HisSysParam.SYS_PA_100176);
            List<object> result = LocalDbCacheHelper.LoadYiZhuDatas(His.his.HospitalCode, mzOrZy, His.his.DepartmentId, His.his.UserId,doctorQx, checkFzZsDoctor, SysConstant.IsUseJmDoctorOpenJm? His.his.DoctorId : 0);
            // The lists are cleared and refilled in place, so references held elsewhere see the
            // new contents. A null result leaves the list empty, and an unrecognised flag loads
            // data that is then dropped.
            if (Mz_Flag.Equals(mzOrZy))
            {
                MzYiZhuCacheDatas.Clear();
                foreach (var item in result ?? new List<object>())
                {
                    MzYiZhuCacheDatas.Add(item);
                }
             
            }
            else if (Zy_Flag.Equals(mzOrZy))
            {
                ZyYiZhuCacheDatas.Clear();
                foreach (var item in result ?? new List<object>())
                {
                    ZyYiZhuCacheDatas.Add(item);
                }
             
            }
            else if (Hj_Flag.Equals(mzOrZy))
            {
                MzHjYzCacheDatas.Clear();
                foreach (var item in result ?? new List<object>())
                {
                    MzHjYzCacheDatas.Add(item);
                }
              
            }
        }

        public static List<object> FindIllnessDatas()
        {
            // Loads only while the in-memory list is empty. If the table is empty too, every call
            // queries it again.
            if (IllnessDatas.Count == 0)
            {
                var datas = LoadTableData("CIS_S_Illness");
                if (datas?.Count > 0)
                {
                    SetCacheDatas(datas, 1);
                }
            }
            return IllnessDatas;
        }

        
        public static object FindAddressByLevelName(string level,string name)
        {
            var where = new Dictionary<string, object>()
            {
                {"AddressLevel",level },
                {"ADDRESS_NAME",  name}
            };
            // Address lookups read the static database file rather than the default one. Returns
            // the first match, or null when there is none.
            List<object> result = LocalDbCacheHelper.QueryTableDatas("t_CommonAddress", where, null, SysConstant.StaticDbFilePath());
            if (result.Count <= 0)
            {
                return null;
            }
            return result[0];
        }

        
        public static List<object> FindAddressByLevel(string level)
        {
            // A non-numeric level falls back to 3.
            int l = NumberUtil.ToInt(level, 3);
            var where = new Dictionary<string, object>();
            where.Add("AddressLevel", level);
            // HospitalAddress is split on " - ". The first level parts (capped at the number of
            // parts) are joined back with " - " and the last character is trimmed. For parts P1 -
            // P2 - P3 and level 2, the pattern is "P1 - P2 -%". A missing address gives "%", which
            // matches every row of that level.
            var addressArr = His.his.HospitalAddress?.Split(new string[] { " - " }, StringSplitOptions.RemoveEmptyEntries);
            string where_code = "";
            if (addressArr != null && addressArr.Length > 0)
            {
                int temp = l;
                if (temp > addressArr.Length)
                {
                    temp = addressArr.Length;
                }
                for (int i = 0; i < temp; i++)
                {
                    where_code += addressArr[i] + " - ";
                }
                where_code = where_code.Substring(0, where_code.Length - 1);
            }
            return LocalDbCacheHelper.QueryDatas("select ADDRESS_CODE,ADDRESS_NAME,AddressLevel from t_CommonAddress where AddressLevel = " + l + " and HospitalAddress like @HospitalAddress", new Dictionary<string, object>() { { "HospitalAddress", where_code + "%" } }, SysConstant.StaticDbFilePath());
        }

        
        public static object FindParentAddress(string pcode)
        {
            var where = new Dictionary<string, object>()
            {
                {"ADDRESS_CODE",pcode }
            };
            List<object> result = LocalDbCacheHelper.QueryTableDatas("t_CommonAddress", where, null, SysConstant.StaticDbFilePath());
            if (result.Count <= 0)
            {
                return null;
            }
            return result[0];
        }

        
        public static object FindAddress(string code)
        {
            var where = new Dictionary<string, object>()
            {
                {"ADDRESS_CODE",code }
            };
            List<object> result = LocalDbCacheHelper.QueryTableDatas("t_CommonAddress", where, null, SysConstant.StaticDbFilePath());
            if (result.Count <= 0)
            {
                return null;
            }
            return result[0];
        }

        private static void SetCacheDatas(List<object> datas, int type)
        {
            // Null or empty input leaves the current list untouched. Type 1 fills IllnessDatas,
            // type 2 fills CityAddressDatas, and other values do nothing.
            if (datas?.Count > 0)
            {
                if (type == 1)
                {
                    IllnessDatas.Clear();
                    foreach (var item in datas)
                    {
                        IllnessDatas.Add(item);
                    }
                }
                else if (type == 2)
                {
                    CityAddressDatas.Clear();
                    foreach (var item in datas)
                    {
                        CityAddressDatas.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// 远程查询并下载数据
        /// </summary>
        /// <param name="nextDate"></param>
        /// <returns></returns>
        ///两边程序数据不一致，获取下一个时间段数据
        private static async Task<List<object>> DownloadAndInsert(bool nextDate, string tableName, string requestUrl, bool isNewTask = true, bool isKuCun = false)
        {
            // The work runs on a pool thread, and ConfigureAwait(false) keeps the continuation off
            // the WPF UI thread.
            return await Task.Run(async () =>
            {
                DateTime date = DateTime.Now;
                var listCache = LoadTableData("CIS_T_ServerCache", new Dictionary<string, object>(), " order by id desc limit 0,1");
                bool isInsert = true;
                if (listCache.Count > 0)
                {
                    DateTime dbDate = DateTime.Parse(NullableUtil.ToString(((dynamic)listCache[0]).CacheTime));
                    // Skips the download when the newest CIS_T_ServerCache row is younger than
                    // MaxCacheCommonDataTime minutes, unless nextDate forces it. For example, with
                    // CacheTime 10:00, now 10:20 and a limit of 30, 20 < 30, so nothing is fetched
                    // and the method returns null.
                    if ((date - dbDate).TotalMinutes < SysConstant.MaxCacheCommonDataTime && !nextDate)
                    {
                        isInsert = false;
                    }
                }
                if (nextDate || isInsert)
                {
                    var id = UuidUtil.GetUuid();
                    int span = 0;
                    if (isKuCun)
                    {
                        // Makes at most ten requests. When the previous changeDate lies more than
                        // RealSpan minutes back, the date moves one more day back. A span within
                        // RealSpan + 10 minutes records the span and returns that response.
                        for (int i = 0; i < 10; i++)
                        {
                            if (span > SysConstant.RealSpan)
                            {
                                date = date.AddDays(-1);
                            }
                            string url = HisUrl.HisGetRequestUrl(requestUrl + "?hospitalCode=" + His.his.HospitalCode + "&departmentId=" + His.his.DepartmentId + "&changeDate=" + DateUtil.Format(date, DataType.DATE1), true);
                            span = (int)(DateTime.Now - date).TotalMinutes;
                            List<object> list = await CacheZipRequest(url, id);
                            if (list?.Count > 0)
                            {
                                // This hospital's existing rows are deleted only when the server
                                // returned data, so an empty or failed response leaves the
                                // previous snapshot in place.
                                LocalDbCacheHelper.ExecutSql("DELETE FROM " + tableName + " WHERE HospitalCode=@HospitalCode", new Dictionary<string, object>() { { "HospitalCode", His.his.HospitalCode } });
                                LocalDbCacheHelper.InsertDatas(tableName, list, true);
                            }
                            if (span <= SysConstant.RealSpan + 10)
                            {
                                DbCacheSpan(id, span);
                                return list;
                            }
                        }
                    }
                    else
                    {
                        // Steps changeDate forward by MaxCacheCommonDataTime minutes until it lies
                        // within RealSpan minutes of now. A response fetched for a date that is
                        // still too old is discarded. Because date starts at the current time, the
                        // first pass has a span near 0 and normally returns.
                        while (true)
                        {
                            span = (int)(DateTime.Now - date).TotalMinutes;
                            string url = HisUrl.HisGetRequestUrl(requestUrl + "?hospitalCode=" + His.his.HospitalCode + "&departmentId=" + His.his.DepartmentId + "&changeDate=" + DateUtil.Format(date, DataType.DATE1), true);
                            List<object> list = await CacheZipRequest(url, id);
                            if (span > SysConstant.RealSpan)
                            {
                                date = date.AddMinutes(SysConstant.MaxCacheCommonDataTime);
                            }
                            else
                            {
                                DbCacheSpan(id, span);
                                // Returns the list even when nothing was inserted. Null here means
                                // the request failed or the server did not answer with result code
                                // "0".
                                if (list?.Count > 0)
                                {
                                    LocalDbCacheHelper.InsertDatas(tableName, list, isNewTask);
                                }
                                return list;
                            }
                        }
                    }
                }
                return null;
            }).ConfigureAwait(false);
        }

        public static int ExecutSql(string sql, Dictionary<string, object> data = null)
        {
            return LocalDbCacheHelper.ExecutSql(sql, data);
        }
        private static void DbCacheSpan(string id, long span)
        {
            // Deleting the row with the same id first keeps a single CIS_T_ServerCache row per
            // download id, even if this is called more than once for it.
            LocalDbCacheHelper.ExecutSql("delete from CIS_T_ServerCache where id='" + id + "'");
            LocalDbCacheHelper.ExecutSql(string.Format("insert into CIS_T_ServerCache(Id,HospitalCode,CacheType,CacheTime,isValid,IsDefault,Remark,CreateUserId,CreateDatetime,ModifyUserId,ModifyDatetime,SpanMinutes) values('{0}','WUDIHIS','CIS_S_Illness',datetime('now','localtime'),'1','0','自动创建缓存','admin',datetime('now','localtime'),'admin',datetime('now','localtime'),{1})", id, span));
        }
        /// <summary>
        /// 缓存数据请求
        /// </summary>
        /// <param name="suburl"></param>
        /// <param name="cacheType"></param>
        /// <returns></returns>
        private static async Task<List<object>> CacheZipRequest(string suburl, string cacheType = "")
        {
            try
            {
                // Any exception or a result code other than "0" yields null, which callers treat
                // as no data.
                HisResult<List<object>> result = await HisService.CommonMationApiService.CacheMationRequest(suburl);
                if (result.ResultCode == "0")
                {
                    return (List<object>)HisDtoConvert.convertDatas(result.Rows);
                }
            }
            catch (Exception ex)
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// 清理定时器跑的数据
        /// </summary>
        /// <param name="cleanKey"></param>
        /// <param name="hospitalCode"></param>
        public static async void ClearCache(string cleanKey, string hospitalCode = "")
        {
            await Task.Run(() =>
            {
                try
                {
                    string tableSql = "select count(*) num from sqlite_master";
                    var cacheKeys = cleanKey.Split(SysConstant.SplitChar);
                    if (cacheKeys?.Length > 0)
                    {
                        foreach (var cacheKey in cacheKeys)
                        {
                            // This key is never cleared here.
                            if (cacheKey?.Equals("IcdInfo_Limit_Open") == true)
                            {
                                continue;
                            }
                            if (SqliteCachHelper.FindCachKeys(cacheKey + "-TableList"))
                            {
                                object tableNameObj = SqliteCachHelper.FindCache(cacheKey + "-TableList");
                                if (tableNameObj != null)
                                {
                                    // The "-TableList" entry holds comma-separated table names;
                                    // empty names from doubled or trailing commas are skipped.
                                    string[] tableNames = NullableUtil.ToString(tableNameObj).Split(',');
                                    if (tableNames?.Length > 0)
                                    {
                                        foreach (string tableName in tableNames)
                                        {
                                            if (!string.IsNullOrEmpty(tableName))
                                            {
                                                // Each table has its own try, so a failure on one
                                                // table does not stop the remaining ones.
                                                try
                                                {
                                                    // CIS_T_ServerCache may not exist yet in a fresh
                                                    // database, so sqlite_master is checked before
                                                    // querying it.
                                                    List<object> dic = LocalDbCacheHelper.QueryDatas(tableSql + " where name='CIS_T_ServerCache'");
                                                    if ((int)((dynamic)dic[0]).num > 0)
                                                    {
                                                        // A table counts as expired when modifyDatetime plus
                                                        // the CacheTime of the cleanKey entry (default 5
                                                        // minutes) is earlier than the current timestamp.
                                                        // For example, a row modified at 10:00 with
                                                        // CacheTime 15 expires after 10:15. Only the first
                                                        // matching row decides.
                                                        string sql = "select datetime(modifyDatetime,'+" + NullableUtil.ToInt(((dynamic)SqliteCachHelper.FindCache(cleanKey))["CacheTime"].Value, 5) + " minutes')<CURRENT_TIMESTAMP as isOut from CIS_T_ServerCache where CacheType=@CacheType ";
                                                        var parames = new Dictionary<string, object>()
                                                        {
                                                            { "CacheType", tableName }
                                                        };
                                                        if (!string.IsNullOrEmpty(hospitalCode))
                                                        {
                                                            sql = sql + " and HospitalCode =@HospitalCode";
                                                            parames.Add("HospitalCode", hospitalCode);
                                                        }
                                                        if (!string.IsNullOrEmpty(tableName) && (dic = LocalDbCacheHelper.QueryDatas(sql, parames)) != null && dic.Count > 0 && (bool)((dynamic)dic[0]).isOut && LocalDbCacheHelper.TableExist(tableName))
                                                        {
                                                            LocalDbCacheHelper.ExecutSql("delete from " + tableName.ToString() + " where HospitalCode=@HospitalCode", new Dictionary<string, object>() { { "HospitalCode", His.his.HospitalCode } });
                                                            // The order cache flags double as table names. After
                                                            // their rows are deleted, the matching in-memory
                                                            // order list is reloaded so it no longer shows the
                                                            // cleared data.
                                                            if (HisLocalCacheUtil.Zy_Flag.Equals(tableName)
                                                                || HisLocalCacheUtil.Mz_Flag.Equals(tableName)
                                                                || HisLocalCacheUtil.Hj_Flag.Equals(tableName)
                                                                )
                                                            {
                                                                YiZhuDataCache(tableName);
                                                            }
                                                        }
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }).ConfigureAwait(false);
        }

#if false // repeats HisLocalCacheUtil.WaitCacheLoaded.cs's waits on IsInitComplete/IsRefreshing, which LoadCacheDatas sets; built there once
        /// <summary>
        /// 等待基础数据加载完成
        /// </summary>
        /// <param name="loading"></param>
        /// <returns></returns>
        public static async Task WaitCacheLoaded(ILoading loading = null)
        {
            try
            {
                if (!SplashWindow.isLoaded)
                {
                    await Task.Run(() =>
                    {
                        // Polls every 100 ms on a pool thread and waits indefinitely if isLoaded
                        // never becomes true. The extra 500 ms follows the flag turning true.
                        while (!SplashWindow.isLoaded)
                        {
                            Thread.Sleep(100);
                        }
                        Thread.Sleep(500);
                        return;
                    });
                }
                //清理同步缓存数据
                HisLocalCacheUtil.ClearCache(ParamCacheKey.HIS_BASE_SERVICE_TIME, SysConstant.HospCode);
            }
            catch(Exception e)
            {
                LogService.g.LogError("WaitCacheLoaded", e);
            }
           
        }

        public static async Task WaitRefreshed()
        {
            // Same wait as WaitCacheLoaded, but on the refresh flag.
            if (!(bool)SplashWindow.ProgressBarEvent.IsRefreshed)
            {
                await Task.Run(() =>
                {
                    while (!(bool)SplashWindow.ProgressBarEvent.IsRefreshed)
                    {
                        Thread.Sleep(100);
                    }
                    Thread.Sleep(500);
                    return;
                });
            }
        }

#endif
        /// <summary>
        /// 获取医生列表
        /// </summary>
        /// <param name="hospCode"></param>
        /// <returns></returns>
        public static List<CachedDoctor> LoadDoctorList(string hospCode)
        {
            // The JSON round trip maps the untyped rows onto CachedDoctor by property name;
            // columns without a matching property are dropped. Rows come back ordered by
            // DepartmentId.
            return JsonConvert.DeserializeObject<List<CachedDoctor>>(JsonConvert.SerializeObject(LoadTableData(HisLocalCacheUtil.Doctor_Info
            , new Dictionary<string, object>()
                {
                    { "HospitalCode", hospCode}
                }
            , "DepartmentId")));
        }

        public static async Task<List<CachedDoctor>> LoadDoctorListAsync(string hospCode)
        {
            return await Task.Run(() =>
            {
                return LoadDoctorList(hospCode);
            });
        }

        #region 以下方法调用较多
        /// <summary>
        /// Uses the same JSON round trip as LoadDoctorList: rows become T by matching column names
        /// to properties.
        /// </summary>
        public static List<T> ListWhere<T>(string tableName, Dictionary<string, object> whereMap = null, string order = "") where T : LocalCachedBase
        {
            return JsonConvert.DeserializeObject<List<T>>(JsonConvert.SerializeObject(LoadTableData(tableName, whereMap, order)));
        }

        public static List<T> ListAllTable<T>(string tableName) where T : LocalCachedBase
        {
            return JsonConvert.DeserializeObject<List<T>>(JsonConvert.SerializeObject(LoadTableAllData(tableName)));
        }

        public static Dictionary<object, object> HospitalDeptsByYzType(string yzType)
        {
            // ToDictionary throws ArgumentException if two returned rows share a DepartmentId.
            return ((List<object>)HospitalDeptsByAttr(CisUtils.GetDpetWhere(yzType)))
                .ToDictionary(a => ((dynamic)a).DepartmentId, b => ((dynamic)b).DepartmentName);
        }


        public static List<object> HospitalDeptsByAttr(string attrs)
        {
            // Blank attrs returns every row of the department table without filtering.
            if (string.IsNullOrEmpty(attrs?.Trim()))
            {
                return LoadTableData(Department);
            }
            string[] arrs = attrs.Split(SysConstant.SplitChar);
            StringBuilder sWhere = new StringBuilder();
            foreach (string attr in arrs)
            {
                if (string.IsNullOrEmpty(attr))
                {
                    continue;
                }
                string[] attrItems = attr.Split('-');
                foreach (string attrItem in attrItems)
                {
                    if (string.IsNullOrEmpty(attrItem))
                    {
                        continue;
                    }
                    // Each attribute item must appear in DepartmentAttrs followed by a comma,
                    // since instr searches for the item plus ",".
                    sWhere.Append("(instr(DepartmentAttrs,'" + attrItem + ",')>0) or ");
                }
            }
            sWhere.Length = sWhere.Length - 4;
            Dictionary<string, object> parames = new Dictionary<string, object>()
            {
                { "HospitalCode", His.his.HospitalCode },
                { "jnlenth", arrs.Length -1 }
            };
            // HAVING keeps only groups with more than (number of SplitChar parts - 1) rows. With
            // attrs of two parts, a group needs at least two rows.
            return LocalDbCacheHelper.QueryDatas(string.Format(" select DepartmentId,DepartmentName from CIS_S_Department " +
                                                                    " where HospitalCode=@HospitalCode and IsValid='1' and ({0}) " +
                                                                    " GROUP BY DepartmentId,DepartmentName ,(length(DepartmentAttrs)-length(replace(DepartmentAttrs, ',', ''))) " +
                                                                    " having COUNT(DepartmentId)>@jnlenth " +
                                                                    " ORDER BY DepartmentId", sWhere), parames);
        }
        public static List<dynamic> ListBySqlId(string sqlId, params object[] param)
        {
            return LocalDbCacheHelper.QueryDataByParams(sqlId, param);
        }

        public static List<T> ListBySqlId<T>(string sqlId, params object[] param)
        {
            return JsonConvert.DeserializeObject<List<T>>(JsonConvert.SerializeObject(LocalDbCacheHelper.QueryDataByParams(sqlId, param)));
        }

        public static List<PackageProjectInfo> HisPackageProjectFareItems(bool isZy = true)
        {
            // The value is bound as ProjectAttr for the stored sql_com_packageItem query: the
            // inpatient label when isZy is true, otherwise the combined outpatient-or-inpatient
            // label.
            return JsonConvert.DeserializeObject<List<PackageProjectInfo>>(JsonConvert.SerializeObject(LocalDbCacheHelper.QueryDatas(LocalDbCacheHelper.FindExecuteSqlById("sql_com_packageItem")
                , new Dictionary<string, object>()
{
    { "HospitalCode", His.his.HospitalCode },
    { "ProjectAttr", isZy ? "住院费用" : "门诊or住院费用"}
        
})));
        }

        #endregion

        /// <summary>
        /// 查询离线数据
        /// </summary>
        public static List<object> QueryDatas(string sql, Dictionary<string, object> map = null, string dbFileName = "")
        {
            return LocalDbCacheHelper.QueryDatas(sql, map, dbFileName);
        }
        /// <summary>
        /// 查询离线数据
        /// </summary>
        /// <param name="sqlId"></param>
        /// <param name="map"></param>
        /// <returns></returns>
        public static List<object> QueryDatasBySqlId(string sqlId, Dictionary<string, object> map, string dbFileName = "")
        {
            return QueryDatas(LocalDbCacheHelper.FindExecuteSqlById(sqlId), map, dbFileName);
        }

        #region 检验检查离线使用
        /// <summary>
        /// 保存离线结果数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="insertDatas"></param>
        public static void SavePacsOutLineData(string tableName, List<object> insertDatas)
        {
            // Replaces this hospital's rows as a whole. Deleting first keeps the insert from
            // adding to older results.
            LocalDbCacheHelper.ExecutSql("DELETE FROM " + tableName + " WHERE HospitalCode='" + His.his.HospitalCode + "'");
            LocalDbCacheHelper.InsertDatas(tableName, insertDatas, true);
        }
        /// <summary>
        /// 保存检验检查离线数据
        /// </summary>
        /// <param name="applyInfo"></param>
        /// <param name="applyGroups"></param>
        /// <param name="applyRecords"></param>
        public static void SaveApplyOutLineData(dynamic applyInfo, List<object> applyGroups, List<object> applyRecords)
        {
            var items = new List<object>();
            // InsertDatas takes a list, so the single request header is wrapped in one. The header
            // goes in before its groups and flow records.
            items.Add(applyInfo);
            LocalDbCacheHelper.InsertDatas(OL_Apply_Study_Info, items, false);
            LocalDbCacheHelper.InsertDatas(OL_Apply_Group_Info, applyGroups, false);
            LocalDbCacheHelper.InsertDatas(OL_Apply_Flow_Record, applyRecords, false);
        }

        #endregion
    }
}

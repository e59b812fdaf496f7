using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.DB.SQLite;

namespace RenneZa.His.Common.HisCache
{
    public partial class HisLocalCacheUtil
    {
        /// <summary>
        /// 集团分组字典编码
        /// </summary>
        public static readonly string Hospital = "HOSPITAL";

        /// <summary>
        /// 加载进度：写入缓存日志并显示在主窗体加载提示上
        /// </summary>
        private static void LoadingPrint(string message)
        {
            LocalDbCacheHelper.PrintLog(message);
            Global.MainLoadingDialogControl.ShowOnDialog(message);
        }

        /// <summary>
        /// Logs a table download: without downId it logs the start and returns the new id; with it,
        /// the end (success) or, when success is false, the failure with the "cDesc" text.
        /// </summary>
        private static string DownLoadDataLogPrint(Dictionary<string, object> dicts, string downId = null, bool success = true)
        {
            dicts.TryGetValue("cLoadType", out object table);
            if (downId == null)
            {
                downId = UuidUtil.GetUuid();
                LocalDbCacheHelper.PrintLog($"下载缓存[{downId}] {table} 开始");
            }
            else if (success)
            {
                LocalDbCacheHelper.PrintLog($"下载缓存[{downId}] {table} 完成");
            }
            else
            {
                dicts.TryGetValue("cDesc", out object desc);
                LocalDbCacheHelper.PrintLog($"下载缓存[{downId}] {table} 失败：{desc}");
            }
            return downId;
        }

        /// <summary>
        /// Downloads again a table whose earlier download failed; ids holds the address recorded
        /// with the failure.
        /// </summary>
        private static async Task<List<object>> DownLoadTableData(bool nextDate, string tableName, object ids, bool isNewTask)
        {
            return await CacheZipRequest(ids?.ToString(), tableName, nextDate, false, isNewTask);
        }
    }
}

/*
 * Polls static cache flags until initialization has completed and any running refresh has ended,
 * then reads the cached doctor list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZa.His.Common.HisCache
{
    public partial class HisLocalCacheUtil
    {
        #region 数据刷新

        /// <summary>
        /// 等待缓存初始化完成以及正在进行的刷新结束。
        /// </summary>
        public static async Task WaitCacheLoaded(RenneZa.Common.Interfaces.ILoading loading = null)
        {
            loading?.Show("正在等待本地缓存加载完成");
            // Checks once per second and never times out, so it keeps waiting while IsInitComplete
            // stays false.
            while (!IsInitComplete)
                await Task.Delay(1000);
            // Initialization alone is not enough, because a refresh may still be running.
            await WaitRefreshed();
            loading?.Hide();
        }

        public static async Task WaitRefreshed()
        {
            while (IsRefreshing)
                await Task.Delay(200);
        }

        public static async Task<List<CachedDoctor>> GetDoctorListAsync(string hospCode)
        {
            await WaitCacheLoaded();
            // Reached only after both waits.
            return LoadDoctorList(hospCode);
        }

        #endregion
    }
}

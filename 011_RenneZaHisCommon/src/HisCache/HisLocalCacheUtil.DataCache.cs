using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZa.His.Common.HisCache
{
    public partial class HisLocalCacheUtil
    {
        #region 内存数据缓存

        private static readonly Dictionary<string, object> DataCaches = new Dictionary<string, object>();

        /// <summary>
        /// 按键取内存中缓存的列表；没有时调用 loader 加载并缓存（null 结果不缓存），本次运行内有效
        /// </summary>
        public static async Task<List<T>> LoadDataCacheAsync<T>(string cacheKey, Func<Task<List<T>>> loader)
        {
            lock (DataCaches)
            {
                if (DataCaches.TryGetValue(cacheKey, out object kept) && kept is List<T> list)
                {
                    return list;
                }
            }
            var datas = await loader();
            if (datas != null)
            {
                lock (DataCaches)
                {
                    DataCaches[cacheKey] = datas;
                }
            }
            return datas;
        }

        /// <summary>
        /// 移除按键缓存的列表，下次加载时重新取数
        /// </summary>
        public static void RemoveCache(string cacheKey)
        {
            lock (DataCaches)
            {
                DataCaches.Remove(cacheKey);
            }
        }

        #endregion
    }
}

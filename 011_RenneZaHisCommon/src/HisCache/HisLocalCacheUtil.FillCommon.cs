/*
 * Loads the hospital's common dictionary tables and custom drop-down lists into a shared
 * concurrent key/value cache, then serves lookups from it. FillCommon runs both remote queries and
 * fills the cache only after both return a model. The getters read entries by code or tag and
 * otherwise return the caller's default. Loaded flags are stored as booleans in that same
 * dictionary under fixed keys: UpdateCacheDone writes them and IsDone reads them.
 */
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Common.HisCache;

namespace RenneZa.His.Common.HisCache
{
    public partial class HisLocalCacheUtil
    {
        /// <summary>
        /// 拉取通用字典表到本地
        /// </summary>
        public async Task FillCommon()
        {
            RunWorkerAsync.Run("", "...");
            var resuList = await HisCommonHelper.QueryCommonDictionarys();
            // A null Model is treated as failure: the error text is shown, and the method returns
            // before Stop is called and before anything is filled.
            if (resuList.Model == null)
            {
                RunWorkerAsync.Run("提示", resuList.ErrorMsg);
                return;
            }
            var resList = await HisCommonHelper.QueryCustomerSelects("GetCustomerSelects");
            if (resList.Model == null)
            {
                RunWorkerAsync.Run("提示", resList.ErrorMsg);
                return;
            }
            // Filling starts only after both queries succeed, so a failed second query leaves the
            // cache without either data set.
            HisCommonHelper.FillCommonDictionarys(resuList.Model);
            HisCommonHelper.FillCustomerSelects(resList.Model);
            RunWorkerAsync.Stop();
        }

        /// <summary>
        /// Data entries and loaded flags share this one dictionary, so each key holds either a
        /// collection or a bool.
        /// </summary>
        ConcurrentDictionary<string, object> CacheDictionary = HisCommonHelper.CacheDictionary;

        #region 通用字典表和自定义下拉方法

        /// <summary>
        /// 是否已经拉取通用字典表数据
        /// </summary>
        public bool IsCommonDone()
        {
            // Returns false until UpdateCacheDone has stored true under this key.
            return this.IsDone("COMMON_DICTIONARY_LIST");
        }
        
        /// <summary>
        /// 获取医院通用字典表数据
        /// </summary>
        public ICollection<CommonDictionary> GetCommonDictionaryList(string code)
        {
            return GetCommonDictionary(code, null);
        }
        /// <summary>
        /// 获取医院通用字典表数据
        /// </summary>
        /// <param name="defVal">默认值</param>
        public ICollection<CommonDictionary> GetCommonDictionaryList(string code, ICollection<CommonDictionary> defVal)
        {
            return GetCommonDictionary(code, defVal);
        }
        /// <summary>
        /// 获取医院通用字典表数据
        /// </summary>
        private ICollection<CommonDictionary> GetCommonDictionary(string code, ICollection<CommonDictionary> defVal)
        {
            // If the key holds a value of another type, `as` returns null rather than defVal.
            if (CacheDictionary.ContainsKey(code))
                return CacheDictionary[code] as ICollection<CommonDictionary>;
            return defVal;
        }


        /// <summary>
        /// 是否已经拉取自定义下拉列表数据
        /// </summary>
        public bool IsCustomerSelectDone()
        {
            return this.IsDone("CUSTOMER_SELECT_LIST");
        }

        /// <summary>
        /// 获取医院的自定义下拉列表数据
        /// </summary>
        public ICollection<CustomerSelectItem> GetCustomerSelectList(string tag)
        {
            return GetCustomerSelect(tag, null);
        }
        /// <summary>
        /// 获取医院的自定义下拉列表数据
        /// </summary>
        public ICollection<CustomerSelectItem> GetCustomerSelectList(string tag, ICollection<CustomerSelectItem> defVal)
        {
            return GetCustomerSelect(tag, defVal);
        }
        /// <summary>
        /// 获取医院的自定义下拉列表数据
        /// </summary>
        private ICollection<CustomerSelectItem> GetCustomerSelect(string tag, ICollection<CustomerSelectItem> defVal)
        {
            if (CacheDictionary.ContainsKey(tag))
                return CacheDictionary[tag] as ICollection<CustomerSelectItem>;
            return defVal;
        }

        #endregion


        
        /// <summary>
        /// 更新缓存拉取状态
        /// </summary>
        public void UpdateCacheDone(string key, bool val)
        {
            // TryUpdate replaces the value only if it still equals the one just read; if another
            // thread changed it in between, nothing is written.
            if (CacheDictionary.TryGetValue(key, out object state))
                CacheDictionary.TryUpdate(key, val, state);
            else
                CacheDictionary.TryAdd(key, val);
        }
        
        /// <summary>
        /// 判断是否已经拉取
        /// </summary>
        private bool IsDone(string key)
        {
            // The cast throws if the value stored under the key is not a bool.
            if (CacheDictionary.ContainsKey(key))
                return (bool)CacheDictionary[key];
            return false;
        }
    }
}

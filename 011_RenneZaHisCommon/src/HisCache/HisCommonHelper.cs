using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.His.Common.HisCache
{
    /// <summary>
    /// 医院通用字典项
    /// </summary>
    public class CommonDictionary
    {
        /// <summary>字典编码（分组）</summary>
        public string Code { get; set; }
        public string ItemCode { get; set; }
        public string ItemName { get; set; }
        public int? Sort { get; set; }
    }

    /// <summary>
    /// 自定义下拉项
    /// </summary>
    public class CustomerSelectItem
    {
        /// <summary>下拉标识（分组）</summary>
        public string Tag { get; set; }
        public string Value { get; set; }
        public string Text { get; set; }
        public int? Sort { get; set; }
    }

    /// <summary>
    /// A query's answer: the data, or the error text when it failed (Model is then null).
    /// </summary>
    public class HisQueryResult<T>
    {
        public T Model { get; set; }
        public string ErrorMsg { get; set; }
    }

    /// <summary>
    /// Fetches the hospital's common dictionaries and custom drop-down lists and keeps them by
    /// code / tag, with the load flags, in CacheDictionary (which HisLocalCacheUtil reads).
    /// </summary>
    public static class HisCommonHelper
    {
        public static readonly ConcurrentDictionary<string, object> CacheDictionary = new ConcurrentDictionary<string, object>();

        public static Task<HisQueryResult<List<CommonDictionary>>> QueryCommonDictionarys()
        {
            return Query<CommonDictionary>("Common/Dictionary/List");
        }

        public static Task<HisQueryResult<List<CustomerSelectItem>>> QueryCustomerSelects(string api)
        {
            return Query<CustomerSelectItem>("Common/" + api);
        }

        public static void FillCommonDictionarys(List<CommonDictionary> list)
        {
            foreach (var g in list.Where(d => d?.Code != null).GroupBy(d => d.Code))
                CacheDictionary[g.Key] = g.OrderBy(d => d.Sort ?? 0).ToList();
            CacheDictionary["COMMON_DICTIONARY_LIST"] = true;
        }

        public static void FillCustomerSelects(List<CustomerSelectItem> list)
        {
            foreach (var g in list.Where(d => d?.Tag != null).GroupBy(d => d.Tag))
                CacheDictionary[g.Key] = g.OrderBy(d => d.Sort ?? 0).ToList();
            CacheDictionary["CUSTOMER_SELECT_LIST"] = true;
        }

        private static async Task<HisQueryResult<List<T>>> Query<T>(string api)
        {
            try
            {
                var response = await ServiceRequestV2.Get(api).Arg("hospitalCode", His.his.HospitalCode).RequestAsync("", false, 1);
                if (response == null || !response.Status)
                    return new HisQueryResult<List<T>> { ErrorMsg = response?.Message ?? "查询失败" };
                return new HisQueryResult<List<T>> { Model = response.List<T>("result") ?? new List<T>() };
            }
            catch (Exception ex)
            {
                return new HisQueryResult<List<T>> { ErrorMsg = ex.Message };
            }
        }
    }
}

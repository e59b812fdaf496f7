/*
 * Exposes static async wrappers around remote service endpoints, each building one
 * ServiceRequestV2 request, awaiting it and unwrapping the reply. Writes send the caller's
 * dictionary as a JSON body, while reads pass their inputs as named arguments. The methods share
 * no state and need no call order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Common;
using RenneZa.Common.Helper;
using Renneza.Service.Client;


namespace RenneZa.Api.V2.His.Api
{
    public class YkInStockRecApi : Auto.YkInStockRecAutoApi
    {
        public static async Task<string> Save(IDictionary<string, Object> data)
        {
            // Every entry of data goes into the JSON body, and the reply's single value is read
            // back as a string.
            var result = await ServiceRequestV2.Post("drugStockRec").Json().AddDataValues(data)
                                  .RequestAsync();
            return result.One<string>();
        }

        /// <summary>
        /// 获取其他出库单详细信息
        /// </summary>
        /// <param name="hospitalCode"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static async Task<object> GetModel(string hospitalCode, string id)
        {
            // Same drugStockRec path as Save but sent as GET, so the method, not the path,
            // separates reading from saving.
            var result = await ServiceRequestV2.Get("drugStockRec")
                .Arg("id", id)
                .Arg("hospitalCode", hospitalCode)
                .RequestAsync();
            return result.One();
        }

        public static async Task<string> Audit(IDictionary<string, Object> data)
        {
            var result = await ServiceRequestV2.Post("yk-in-stock-rec/audit").Json().AddDataValues(data)
                .RequestAsync();
            return result.One<string>();
        }

        public static async Task<int> Back(IDictionary<string, Object> data)
        {
            var result = await ServiceRequestV2.Post("yk-in-stock-rec/back").Json().AddDataValues(data)
                .RequestAsync();
            // Unlike Audit, the reply's single value is read as an int.
            return result.One<int>();
        }

        /// <summary>
        /// 历史出库情况
        /// </summary>
        /// <param name="drugStockId"></param>
        /// <returns></returns>
        public static async Task<List<object>> ListForFenXi(string drugStockId)
        {
           
            // RequestList yields the list directly, so no One unwrapping is needed.
            return await ServiceRequestV2.Get("yk-in-stock-rec/list-for-fenxi")
                .Arg("drugStockId", drugStockId)
                .RequestList();
        }
    }
}

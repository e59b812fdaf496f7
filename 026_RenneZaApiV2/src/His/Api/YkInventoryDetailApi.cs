using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using RenneZa.Api.V2.His.Api.Auto;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api
{
    public class YkInventoryDetailApi : YkInventoryDetailAutoApi
    {
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task Save(YkInventoryDetail data)
        {
            await ServiceRequestV2.Post(25334.t())
                .Json()
                .AddDataValues(data, removeNull: true)
                .RequestAsync();
        }

        /// <summary>
        /// 批量保存盘点
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static async Task Save(List<YkInventoryDetail> list)
        {
            // The list is wrapped under a "list" key, so the body is an object with one property,
            // not a bare array.
            await ServiceRequestV2.Post(25410.t())
                .Json()
                .AddDataValues(new Dictionary<string, object>() { { "list", list } }, removeNull: true)
                .RequestAsync();
        }


        /// <summary>
        /// 清空
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="inventoryId"></param>
        /// <param name="storeId"></param>
        /// <returns></returns>
        public static async Task Clear(string hospCode, long inventoryId, long? storeId)
        {
            // StoreId is nullable and is added without the removeNull flag the other calls
            // pass.
            await ServiceRequestV2.Post(25122.t())
                .Json()
                .Add("HospCode", hospCode)
                .Add("InventoryId", inventoryId)
                .Add("StoreId", storeId)
                .RequestAsync();
        }

        /// <summary>
        /// 获取盘点详情
        /// </summary>
        /// <param name="queryData"></param>
        /// <returns></returns>
        public static async Task<List<object>> ListPanDianDetail(Dictionary<string, object> queryData)
        {
            var res = await ServiceRequestV2.Post(25226.t())
                .Json()
                .AddDataValues(queryData, removeNull: true)
                .RequestAsync();
            // Rows come back as List<object>, not typed YkInventoryDetail, so callers depend on
            // the field names the service returns.
            return res.Dynamics();
        }

        /// <summary>
        /// 更新盘点明细
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task UpdateStatus(YkInventoryDetail data)
        {
            // This is the only call sent as Put, and it passes the whole record, not just a
            // status.
            await ServiceRequestV2.Put(25498.t())
                 .Json()
                 .AddDataValues(data, removeNull: true)
                 .RequestAsync();
        }
    }
}

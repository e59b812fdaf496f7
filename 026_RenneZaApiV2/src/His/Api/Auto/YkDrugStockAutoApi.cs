/*
 * Exposes create, update, delete and fetch for YkDrugStock rows as static async calls on
 * ServiceRequestV2, sending the whole object as JSON for writes and only the id in the path for
 * delete and fetch.
 */
using System;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class YkDrugStockAutoApi
    {
        /// <summary>
        /// 新增单条记录
        /// </summary>
        /// <param name="data">对象</param>
        public static async Task Insert(YkDrugStock data)
        {
            // Every call here completes only after RequestAsync is awaited, so callers see the
            // request finished before continuing.
            await ServiceRequestV2.Post("/his/yk-drug-stock").Json().AddDataValues(data, true).RequestAsync();
        }
        /// <summary>
        /// 修改单条记录
        /// </summary>
        /// <param name="data">对象</param>
        public static async Task Update(YkDrugStock data)
        {
            await ServiceRequestV2.Put("/his/yk-drug-stock").Json().AddDataValues(data, true).RequestAsync();
        }
        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="id">ID</param>
        public static async Task Delete(object id)
        {
            await ServiceRequestV2.Delete("/pacs/yk-drug-stock/" + id).RequestAsync();
        }
        /// <summary>
        /// 获取一条记录
        /// </summary>
        /// <param name="id">ID</param>
        public static async Task<YkDrugStock> Get(object id)
        {
            // As in Delete, the id is concatenated into the path, so a null id yields a trailing
            // slash.
            var response = await ServiceRequestV2.Get("/pacs/yk-drug-stock/" + id).RequestAsync();
            // The response is mapped to exactly one YkDrugStock through One<T>.
            return response.One<YkDrugStock>();
        }
    }
}

/*
 * Exposes inpatient prescription detail records at api/his/zyprescriptiondetails through four
 * stateless static calls, each making one ServiceRequestV2 request and awaiting it. Insert posts
 * and Update puts the entity as JSON to the collection route; Delete and Get append the id to that
 * route, and Get returns the entity read from the response's data member.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;

namespace RenneZa.Api.V2.His.Api.Auto
{
    /// <summary>
    /// 住院处方明细
    /// </summary>
    public class ZyPrescriptionDetailAutoApi    
    {
        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task Insert(ZyPrescriptionDetail data)
        {
            await ServiceRequestV2.Post("api/his/zyprescriptiondetails").Json()
                .AddDataValues(data)
                .RequestAsync();            
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task Update(ZyPrescriptionDetail data)
        {
            // As with Insert, no id goes in the URL here, so the entity itself must identify the
            // row being updated.
            await ServiceRequestV2.Put("api/his/zyprescriptiondetails").Json()
                .AddDataValues(data)
                .RequestAsync();            
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static async Task Delete(object id)
        {
            await ServiceRequestV2.Delete("api/his/zyprescriptiondetails/"+id?.ToString()).RequestAsync();
        }

        /// <summary>
        /// 读取单条实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static async Task<ZyPrescriptionDetail> Get(object id)
        {
            // A null id is concatenated as an empty string, so the read targets the collection
            // route ending in a slash.
            var resp = await ServiceRequestV2.Get("api/his/zyprescriptiondetails/"+id?.ToString()).RequestAsync();
            var data = resp.One<ZyPrescriptionDetail>("data", true);            
            return data;
        }
    }
}

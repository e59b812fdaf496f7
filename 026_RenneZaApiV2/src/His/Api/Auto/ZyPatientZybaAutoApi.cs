/*
 * Wraps the remote inpatient diagnosis resource at api/entity8/zyPatientZybas in four static
 * calls, each building one request through ServiceRequestV2 and awaiting it. No state is kept, so
 * calls need no order; Insert and Update send the entity as a JSON body, while Delete and Get put
 * the id in the route.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;

namespace RenneZa.Api.V2.His.Api.Auto
{
    /// <summary>
    /// 住院患者住院诊断
    /// </summary>
    public class ZyPatientZybaAutoApi    
    {
        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task Insert(ZyPatientZyba data)
        {
            await ServiceRequestV2.Post("api/entity8/zyPatientZybas").Json()
                .AddDataValues(data)
                .RequestAsync();            
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task Update(ZyPatientZyba data)
        {
            // The route matches Insert's, so the record to change is identified only by what data
            // carries, not by the URL.
            await ServiceRequestV2.Put("api/entity8/zyPatientZybas").Json()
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
            // A null id is concatenated as an empty string, so the request goes to the collection
            // route ending in a slash.
            await ServiceRequestV2.Delete("api/entity8/zyPatientZybas/"+id?.ToString()).RequestAsync();
        }

        /// <summary>
        /// 读取单条实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static async Task<ZyPatientZyba> Get(object id)
        {
            var resp = await ServiceRequestV2.Get("api/entity8/zyPatientZybas/"+id?.ToString()).RequestAsync();
            var data = resp.One<ZyPatientZyba>("data", true);            
            return data;
        }
    }
}

/*
 * Wraps the remote service's YbZyJsxx01 record endpoints in four static calls, each building and
 * awaiting one ServiceRequestV2 request; Insert and Update send the object as a JSON body, while
 * Delete and Get carry the id in the URL path.
 */
using System;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class YbZyJsxx01AutoApi
    {
        /// <summary>
        /// 新增单条记录
        /// </summary>
        /// <param name="data">对象</param>
        public static async Task Insert(YbZyJsxx01 data)
        {
            await ServiceRequestV2.Post("/his/yb-zy-jsxx-01").Json().AddDataValues(data, true).RequestAsync();
        }
        /// <summary>
        /// 修改单条记录
        /// </summary>
        /// <param name="data">对象</param>
        public static async Task Update(YbZyJsxx01 data)
        {
            await ServiceRequestV2.Put("/his/yb-zy-jsxx-01").Json().AddDataValues(data, true).RequestAsync();
        }
        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="id">ID</param>
        public static async Task Delete(object id)
        {
            // The id is joined by string concatenation, so its ToString text forms the last path
            // segment; a null id leaves the path ending in a slash.
            await ServiceRequestV2.Delete("/pacs/yb-zy-jsxx-01/" + id).RequestAsync();
        }
        /// <summary>
        /// 获取一条记录
        /// </summary>
        /// <param name="id">ID</param>
        public static async Task<YbZyJsxx01> Get(object id)
        {
            var response = await ServiceRequestV2.Get("/pacs/yb-zy-jsxx-01/" + id).RequestAsync();
            // One<YbZyJsxx01>() reads the awaited response as a single typed record for the
            // caller.
            return response.One<YbZyJsxx01>();
        }
    }
}

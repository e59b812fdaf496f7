/*
 * Wraps the remote service's equipchecknumber endpoint in four static calls. Insert (POST) and
 * Update (PUT) send the whole EquipCheckNumber record as JSON to the base path, while Delete and
 * Get address one record by adding its id to that path. The class keeps no state, so the calls can
 * be made in any order.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Newtonsoft.Json;

namespace RenneZa.Api.V2.Pacs.Api.Auto
{
    /// <summary>
    /// 检查设备数用量表的Api。
    /// 检查设备数用量表
    /// </summary>
    public class EquipCheckNumberAutoApi
    {
        /// <summary>
        /// 新建检查设备数用量表。
        /// </summary>
        /// <param name="data">数据。</param>
		public static async Task Insert(RenneZa.Pacs.Models.Db.EquipCheckNumber data)
        {
			// Insert and Update build the same JSON body with the same options; only the HTTP verb
			// differs between them.
			await Renneza.Service.Client.ServiceRequestV2.Post("/api/pacs/api/equipchecknumber")
                .Json()
                .AddDataValues(data, true, false)
                .RequestAsync("", true, 1);
        }

        /// <summary>
        /// 更新检查设备数用量表。
        /// </summary>
        /// <param name="data">数据。</param>
		public static async Task Update(RenneZa.Pacs.Models.Db.EquipCheckNumber data)
        {
			// Unlike Delete and Get, no id is added to the URL here.
			await Renneza.Service.Client.ServiceRequestV2.Put("/api/pacs/api/equipchecknumber")
                .Json()
                .AddDataValues(data, true, false)
                .RequestAsync("", true, 1);
        }

        /// <summary>
        /// 删除检查设备数用量表。
        /// </summary>
        /// <param name="id">数据id。</param>
		public static async Task Delete(object id)
        {
            // The id is joined by string concatenation, so its ToString text forms the last path
            // segment: id 42 gives /api/pacs/api/equipchecknumber/42, and a null id leaves a bare
            // trailing slash.
            await Renneza.Service.Client.ServiceRequestV2.Delete("/api/pacs/api/equipchecknumber/" + id)
                .RequestAsync("", true, 1);
        }

        /// <summary>
        /// 获取检查设备数用量表。
        /// </summary>
        /// <param name="id">数据id。</param>
		public static async Task<RenneZa.Pacs.Models.Db.EquipCheckNumber> Get(object id)
        {
            // Builds the URL the same way as Delete.
            var response = await Renneza.Service.Client.ServiceRequestV2.Get("/api/pacs/api/equipchecknumber/" + id)
                .RequestAsync("", true, 1);
            // The record is taken from the response's "data" member and converted to the model
            // type.
            return response.One<RenneZa.Pacs.Models.Db.EquipCheckNumber>("data", true);
        }
    }
}

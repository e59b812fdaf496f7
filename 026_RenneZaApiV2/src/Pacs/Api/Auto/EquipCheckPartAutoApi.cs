/*
 * Wraps the remote service's equipcheckpart endpoint in four static calls on the EquipCheckPart
 * model. Insert posts and Update puts the full record as JSON to the base path, while Delete and
 * Get append an id to that path to address one record. The class keeps no state between calls, so
 * any call order works.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Newtonsoft.Json;

namespace RenneZa.Api.V2.Pacs.Api.Auto
{
    /// <summary>
    /// 设备检查部位用量表的Api。
    /// 设备检查部位用量表
    /// </summary>
    public class EquipCheckPartAutoApi
    {
        /// <summary>
        /// 新建设备检查部位用量表。
        /// </summary>
        /// <param name="data">数据。</param>
		public static async Task Insert(RenneZa.Pacs.Models.Db.EquipCheckPart data)
        {
			// The body is the whole record; Update sends the same body with PUT instead of POST.
			await Renneza.Service.Client.ServiceRequestV2.Post("/api/pacs/api/equipcheckpart")
                .Json()
                .AddDataValues(data, true, false)
                .RequestAsync("", true, 1);
        }

        /// <summary>
        /// 更新设备检查部位用量表。
        /// </summary>
        /// <param name="data">数据。</param>
		public static async Task Update(RenneZa.Pacs.Models.Db.EquipCheckPart data)
        {
			// No id is placed in the URL for updates, unlike Delete and Get.
			await Renneza.Service.Client.ServiceRequestV2.Put("/api/pacs/api/equipcheckpart")
                .Json()
                .AddDataValues(data, true, false)
                .RequestAsync("", true, 1);
        }

        /// <summary>
        /// 删除设备检查部位用量表。
        /// </summary>
        /// <param name="id">数据id。</param>
		public static async Task Delete(object id)
        {
            // The id is concatenated as text, so id 7 targets /api/pacs/api/equipcheckpart/7; a
            // null id yields a path ending in a slash.
            await Renneza.Service.Client.ServiceRequestV2.Delete("/api/pacs/api/equipcheckpart/" + id)
                .RequestAsync("", true, 1);
        }

        /// <summary>
        /// 获取设备检查部位用量表。
        /// </summary>
        /// <param name="id">数据id。</param>
		public static async Task<RenneZa.Pacs.Models.Db.EquipCheckPart> Get(object id)
        {
            // Uses the same id-in-path URL as Delete, with the GET verb.
            var response = await Renneza.Service.Client.ServiceRequestV2.Get("/api/pacs/api/equipcheckpart/" + id)
                .RequestAsync("", true, 1);
            // Reads the "data" member of the response and converts it to EquipCheckPart.
            return response.One<RenneZa.Pacs.Models.Db.EquipCheckPart>("data", true);
        }
    }
}

/*
 * Wraps the /v2/Pacs/PacsUploadFile/ endpoint for image upload records with four static calls.
 * Insert uses POST and Update uses PUT, each sending the record's values as JSON. Delete and Get
 * put the id in the URL path. Get alone returns data, a single record mapped from the reply.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Pacs.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.Pacs.Api.Auto
{
	/// <summary>
	/// 图片上传服务API基础操作类
	/// </summary>
	public class PacsUploadFileAutoApi
	{
		/// <summary>
		/// 图片上传插入接口(/v2/Pacs/PacsUploadFile/)
		/// </summary>
		public static async Task Insert(PacsUploadFile data)
		{
			await ServiceRequestV2.Post("/v2/Pacs/PacsUploadFile/").Json().AddDataValues(data).RequestAsync();
		}

		/// <summary>
		/// 图片上传更新接口(/v2/Pacs/PacsUploadFile/)
		/// </summary>
		public static async Task Update(PacsUploadFile data)
		{
			await ServiceRequestV2.Put("/v2/Pacs/PacsUploadFile/").Json().AddDataValues(data).RequestAsync();
		}

		/// <summary>
		/// 图片上传删除接口(/v2/Pacs/PacsUploadFile/)
		/// </summary>
		public static async Task Delete(object id)
		{
			await ServiceRequestV2.Delete("/v2/Pacs/PacsUploadFile/" + id?.ToString()).RequestAsync();
		}

		/// <summary>
		/// 图片上传查询接口(/v2/Pacs/PacsUploadFile/)
		/// </summary>
		public static async Task<PacsUploadFile> Get(object id)
		{
			// For a null id the path stays the collection root, since concatenating null adds
			// nothing.
			var result = await ServiceRequestV2.Get("/v2/Pacs/PacsUploadFile/" + id?.ToString()).RequestAsync();
			return result.One<PacsUploadFile>(isHis: true);
		}
	}
}

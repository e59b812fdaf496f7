/*
 * Sends create, update, delete and fetch requests for application-form records to
 * /v2/Pacs/PacsPatientInfo/ through ServiceRequestV2. Insert posts the record and Update puts it,
 * both as a JSON body. Delete and Get append the id to the path instead. Only Get reads the reply,
 * mapping it into one record.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Pacs.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.Pacs.Api.Auto
{
	/// <summary>
	/// 申请单信息服务API基础操作类
	/// </summary>
	public class PacsPatientInfoAutoApi
	{
		/// <summary>
		/// 申请单信息插入接口(/v2/Pacs/PacsPatientInfo/)
		/// </summary>
		public static async Task Insert(PacsPatientInfo data)
		{
			await ServiceRequestV2.Post("/v2/Pacs/PacsPatientInfo/").Json().AddDataValues(data).RequestAsync();
		}

		/// <summary>
		/// 申请单信息更新接口(/v2/Pacs/PacsPatientInfo/)
		/// </summary>
		public static async Task Update(PacsPatientInfo data)
		{
			await ServiceRequestV2.Put("/v2/Pacs/PacsPatientInfo/").Json().AddDataValues(data).RequestAsync();
		}

		/// <summary>
		/// 申请单信息删除接口(/v2/Pacs/PacsPatientInfo/)
		/// </summary>
		public static async Task Delete(object id)
		{
			// Concatenating a null id adds nothing, so the request targets the bare collection
			// path.
			await ServiceRequestV2.Delete("/v2/Pacs/PacsPatientInfo/" + id?.ToString()).RequestAsync();
		}

		/// <summary>
		/// 申请单信息查询接口(/v2/Pacs/PacsPatientInfo/)
		/// </summary>
		public static async Task<PacsPatientInfo> Get(object id)
		{
			var result = await ServiceRequestV2.Get("/v2/Pacs/PacsPatientInfo/" + id?.ToString()).RequestAsync();
			return result.One<PacsPatientInfo>(isHis: true);
		}
	}
}

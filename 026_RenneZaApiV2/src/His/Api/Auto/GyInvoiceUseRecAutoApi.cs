/*
 * Calls the remote HIS service for GyInvoiceUseRec records through ServiceRequestV2, one static
 * method per operation. Insert and Update send the entity as JSON to the same resource path and
 * differ only in HTTP verb, POST versus PUT. Delete and Get address a single record by appending
 * its key to that path.
 */
using System;
using Newtonsoft.Json;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.His.Api.Auto
{
	/// <summary>
	/// HIS后台API客户端_自动生成。对应模型：GyInvoiceUseRec
	/// </summary>
	public class GyInvoiceUseRecAutoApi
	{
		/// <summary>
		/// 添加HIS后台记录
		/// </summary>
		/// <param name="data">实体</param>
		public static async Task Insert(GyInvoiceUseRec data)
		{
			await ServiceRequestV2.Post("His/GyInvoiceUseRec").Json().AddDataValues(data, true).RequestAsync();
		}

		/// <summary>
		/// 更新HIS后台记录
		/// </summary>
		/// <param name="data">实体</param>
		public static async Task Update(GyInvoiceUseRec data)
		{
			await ServiceRequestV2.Put("His/GyInvoiceUseRec").Json().AddDataValues(data, true).RequestAsync();
		}

		/// <summary>
		/// 删除HIS后台记录
		/// </summary>
		/// <param name="id">主键</param>
		public static async Task Delete(object id)
		{
			await ServiceRequestV2.Delete("His/GyInvoiceUseRec/" + id).RequestAsync();
		}

		/// <summary>
		/// 获取指定主键的HIS后台记录
		/// </summary>
		/// <param name="id">主键</param>
		public static async Task<GyInvoiceUseRec> Get(object id)
		{
			var res = await ServiceRequestV2.Get("His/GyInvoiceUseRec/" + id).RequestAsync();
			// Converts the response's "data" member into the returned GyInvoiceUseRec; the other
			// three methods discard their responses.
			return res.One<GyInvoiceUseRec>("data", true);
		}
	}
}

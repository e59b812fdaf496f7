/*
 * Wraps the remote service's ThirdIdrsDictMapping endpoint as static async calls. Each method
 * builds a request through ServiceRequestV2 on the same path and awaits it, so the HTTP verb alone
 * picks the operation. Insert and Update send the whole entity as JSON. Delete and Get find a
 * record by the pair hisDictId and hisDictCode.
 */
namespace RenneZa.Api.V2.His.Api.Auto {
	using System;
	using System.Threading.Tasks;
	using Renneza.Service.Client;
	using RenneZa.Common;
	using RenneZa.His.Models.Db;

	public class ThirdIdrsDictMappingAutoApi {
		
		/// <summary>
		/// 新增
		/// </summary>
		/// <param name="data">实体数据</param>
		public static async Task Insert(ThirdIdrsDictMapping data) {
			await ServiceRequestV2.Post("api/v2/His_Api/ThirdIdrsDictMapping").Json().AddDataValues(data).RequestAsync();
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="data">实体数据</param>
		public static async Task Update(ThirdIdrsDictMapping data) {
			await ServiceRequestV2.Put("api/v2/His_Api/ThirdIdrsDictMapping").Json().AddDataValues(data).RequestAsync();
		}
		
		/// <summary>
		/// 删除
		/// </summary>
		/// <param name="hisDictId">HisDictId</param>
		/// <param name="hisDictCode">HisDictCode</param>
		public static async Task Delete(string hisDictId, string hisDictCode) {
			// Both values are sent as separate named arguments, so a record is identified by the
			// pair and not by either value alone.
			await ServiceRequestV2.Delete("api/v2/His_Api/ThirdIdrsDictMapping").Arg("hisDictId", hisDictId).Arg("hisDictCode", hisDictCode).RequestAsync();
		}
		
		/// <summary>
		/// 查询
		/// </summary>
		/// <param name="hisDictId">HisDictId</param>
		/// <param name="hisDictCode">HisDictCode</param>
		public static async Task<ThirdIdrsDictMapping> Get(string hisDictId, string hisDictCode) {
			var response = await ServiceRequestV2.Get("api/v2/His_Api/ThirdIdrsDictMapping").Arg("hisDictId", hisDictId).Arg("hisDictCode", hisDictCode).RequestAsync();
			// The response body is read as a single entity through One, with isHis set to true.
			return response.One<ThirdIdrsDictMapping>(isHis: true);
		}

	}
}

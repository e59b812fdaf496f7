/*
 * Does the same for ThirdIdrsEmrActivityInfo: Insert and Update send the entity as JSON with POST
 * or PUT, while Delete and Get address one record by a single id added to the path.
 */
namespace RenneZa.Api.V2.His.Api.Auto {
	using System;
	using System.Threading.Tasks;
	using Renneza.Service.Client;
	using RenneZa.Common;
	using RenneZa.His.Models.Db;

	public class ThirdIdrsEmrActivityInfoAutoApi {
		
		/// <summary>
		/// 新增
		/// </summary>
		/// <param name="data">实体数据</param>
		public static async Task Insert(ThirdIdrsEmrActivityInfo data) {
			await ServiceRequestV2.Post("api/v2/His_Api/ThirdIdrsEmrActivityInfo").Json().AddDataValues(data).RequestAsync();
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="data">实体数据</param>
		public static async Task Update(ThirdIdrsEmrActivityInfo data) {
			await ServiceRequestV2.Put("api/v2/His_Api/ThirdIdrsEmrActivityInfo").Json().AddDataValues(data).RequestAsync();
		}
		
		/// <summary>
		/// 删除
		/// </summary>
		/// <param name="id">Id</param>
		public static async Task Delete(object id) {
			// id is an object joined by string concatenation, so its ToString() text becomes the
			// last path segment; for example, id 42 gives
			// "api/v2/His_Api/ThirdIdrsEmrActivityInfo/42".
			await ServiceRequestV2.Delete("api/v2/His_Api/ThirdIdrsEmrActivityInfo/"+id).RequestAsync();
		}
		
		/// <summary>
		/// 查询
		/// </summary>
		/// <param name="id">Id</param>
		public static async Task<ThirdIdrsEmrActivityInfo> Get(object id) {
			var response = await ServiceRequestV2.Get("api/v2/His_Api/ThirdIdrsEmrActivityInfo/" + id).RequestAsync();
			return response.One<ThirdIdrsEmrActivityInfo>(isHis: true);
		}

	}
}

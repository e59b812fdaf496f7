using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using System.Linq.Expressions;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
/// <summary>
/// 药剂室入库记录接口 api
/// </summary>
namespace RenneZa.Api.V2.His.Api.Auto
{
	/// <summary>
	/// Static calls for stock-receipt records. Insert and Update use the same path and differ only
	/// in the HTTP method, POST versus PUT.
	/// </summary>
	public class YkInventoryRecAutoApi
	{
		/// <summary>
		/// 插入
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static async Task Insert(YkInventoryRec data)
		{
			await Renneza.Service.Client.ServiceRequestV2.Post("/His/Api/Auto/YkInventoryRec/").Json().AddDataValues(data, true, false).RequestAsync("", true);
		}


		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static async Task Update(YkInventoryRec data)
		{
			await Renneza.Service.Client.ServiceRequestV2.Put("/His/Api/Auto/YkInventoryRec/").Json().AddDataValues(data, true, false).RequestAsync("", true);
		}


		/// <summary>
		/// 删除
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static async Task Delete(object id)
		{
			 // The id is joined to the path through its string form, so a null id targets the bare
			 // collection path.
			 await Renneza.Service.Client.ServiceRequestV2.Delete("/His/Api/Auto/YkInventoryRec/"+id).RequestAsync("", true);
		}


		/// <summary>
		/// 获 取数据
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static async Task<YkInventoryRec> Get(object id)
		{
			var jo = await  Renneza.Service.Client.ServiceRequestV2.Get("/His/Api/Auto/YkInventoryRec/"+id).RequestAsync("", true);
			// The record is read from the "data" member of the response.
			return jo.One<YkInventoryRec>("data", true);
		}



	}
}

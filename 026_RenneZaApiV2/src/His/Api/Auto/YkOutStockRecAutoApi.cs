using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using System.Linq.Expressions;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
/// <summary>
/// 出库记录
/// </summary>
namespace RenneZa.Api.V2.His.Api.Auto
{
	/// <summary>
	/// Static calls for stock-issue records. Unlike receipt records, a record is keyed by id
	/// together with the hospital code.
	/// </summary>
	public class YkOutStockRecAutoApi
	{
		/// <summary>
		/// 插入
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static async Task Insert(YkOutStockRec data)
		{
			await Renneza.Service.Client.ServiceRequestV2.Post("/His/Api/Auto/YkOutStockRec/").Json().AddDataValues(data, true, false).RequestAsync("", true);
		}


		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static async Task Update(YkOutStockRec data)
		{
			await Renneza.Service.Client.ServiceRequestV2.Put("/His/Api/Auto/YkOutStockRec/").Json().AddDataValues(data, true, false).RequestAsync("", true);
		}


		/// <summary>
		/// 删除
		/// </summary>
		/// <param name="id"></param>
		/// <param name="hospitalCode"></param>
		/// <returns></returns>
		public static async Task Delete(string id,string hospitalCode)
		{
			 // Both key parts are sent as named arguments on the bare collection path, not in the
			 // path itself.
			 await Renneza.Service.Client.ServiceRequestV2.Delete("/His/Api/Auto/YkOutStockRec/").Arg("id",id).Arg("hospitalCode",hospitalCode).RequestAsync("", true);
		}


		/// <summary>
		/// 获 取数据
		/// </summary>
		/// <param name="id"></param>
		/// <param name="hospitalCode"></param>
		/// <returns></returns>
		public static async Task<YkOutStockRec> Get(string id,string hospitalCode)
		{
			// Uses the same two-part key as Delete and reads the record from the "data" member of
			// the response.
			var jo = await  Renneza.Service.Client.ServiceRequestV2.Get("/His/Api/Auto/YkOutStockRec/").Arg("id",id).Arg("hospitalCode",hospitalCode).RequestAsync("", true);
			return jo.One<YkOutStockRec>("data", true);
		}



	}
}

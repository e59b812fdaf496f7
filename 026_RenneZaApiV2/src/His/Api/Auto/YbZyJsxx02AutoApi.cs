/*
 * Wraps the /his/api/ybZyJsxx02 endpoint in four static async calls. Each call builds one
 * ServiceRequestV2 request and awaits it, and no state is kept between calls. Insert and Update
 * send the whole object as a JSON body and differ only by verb, while Delete and Get put the id in
 * the path.
 */
namespace RenneZa.Api.V2.His.Api.Auto
{
	using System;
	using RenneZa.Common;
	using RenneZa.His.Models.Db;
	using Renneza.Service.Client;
	using System.Threading.Tasks;

	/// <summary>
	/// 医保住院结算02自动API
	/// </summary>
	public class YbZyJsxx02AutoApi
	{
		/// <summary>
		/// 插入医保住院结算02
		/// </summary>
		/// <param name="data">要插入的医保住院结算02对象</param>
		public static async Task Insert(YbZyJsxx02 data)
		{
			// The object's values go out as JSON, and nothing is read back from the response.
			await ServiceRequestV2
				.Post("/his/api/ybZyJsxx02")
				.Json()
				.AddDataValues(data)
				.RequestAsync();
		}
		/// <summary>
		/// 更新医保住院结算02
		/// </summary>
		/// <param name="data">要更新的医保住院结算02对象</param>
		public static async Task Update(YbZyJsxx02 data)
		{
			await ServiceRequestV2
				.Put("/his/api/ybZyJsxx02")
				.Json()
				.AddDataValues(data)
				.RequestAsync();
		}
		/// <summary>
		/// 删除医保住院结算02
		/// </summary>
		/// <param name="id">要删除的医保住院结算02Id</param>
		public static async Task Delete(object id)
		{
			// A null id becomes an empty string in the concatenation, so the path ends in a bare
			// slash with no id.
			await ServiceRequestV2
				.Delete("/his/api/ybZyJsxx02/" + id?.ToString())
				.RequestAsync();
		}
		/// <summary>
		/// 读取医保住院结算02
		/// </summary>
		/// <param name="id">要读取的医保住院结算02Id</param>
		public static async Task<YbZyJsxx02> Get(object id)
		{
			var response = await ServiceRequestV2
				.Get("/his/api/ybZyJsxx02/" + id?.ToString())
				.RequestAsync();
			// The single result is taken from the response entry named "dt".
			return response.One<YbZyJsxx02>("dt");
		}
	}
}

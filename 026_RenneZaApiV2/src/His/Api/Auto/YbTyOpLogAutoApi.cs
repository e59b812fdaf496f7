/*
 * Static helpers that save, change, remove and fetch YbTyOpLog records through ServiceRequestV2
 * calls to the one route ServiceRoutes.YbTyOpLog; each call is awaited, so any exception it raises
 * reaches the caller.
 */
using RenneZa.His.Models.Db;
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api.Auto
{
	/// <summary>
	/// 医保对接操作日志
	/// </summary>
	public class YbTyOpLogAutoApi
	{
	
	
		/// <summary>
		/// 插入方法
		/// </summary>
		/// <returns></returns>
		public static async Task Insert( YbTyOpLog data)
		{
			 // Sends the whole record as a JSON body in a POST.
			 await ServiceRequestV2.Post(ServiceRoutes.YbTyOpLog).Json().AddDataValues(data).RequestAsync();
		}


		/// <summary>
		/// 修改方法
		/// </summary>
		/// <returns></returns>
		public static async Task Update(YbTyOpLog data)
		{
			 // Uses the same route and JSON body as Insert, but as a PUT.
			 await ServiceRequestV2.Put(ServiceRoutes.YbTyOpLog).Json().AddDataValues(data).RequestAsync();
		}


		/// <summary>
		/// 删除方法
		/// </summary>
		/// <returns></returns>
		public static async Task Delete(object id)
		{
			// The id text is joined straight onto the route string, and a null id adds nothing, so
			// the call goes to the bare route.
			await ServiceRequestV2.Delete(ServiceRoutes.YbTyOpLog + id?.ToString()).RequestAsync();
		}

		/// <summary>
		/// 获取单个信息
		/// </summary>
		/// <returns></returns>
		public static async Task<YbTyOpLog> Get(object id)
		{
			var entity = await ServiceRequestV2.Get(ServiceRoutes.YbTyOpLog + id?.ToString()).RequestAsync();

			// Reads the response as one YbTyOpLog entity.
			return entity.One<YbTyOpLog>();
		}



	}
}

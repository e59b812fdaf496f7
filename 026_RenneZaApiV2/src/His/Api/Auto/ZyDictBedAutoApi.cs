/*
 * Sends insert, update, delete and single-record fetch requests for ZyDictBed to the His service
 * through the ServiceRequestV2 fluent chain, in the same shape as ZyAdvancePaymentRecAutoApi:
 * object-level calls send JSON, and id-level calls append the id to the path.
 */
using RenneZa.Common.Helper;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using Renneza.Service.Client;
using System;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class ZyDictBedAutoApi
    {
		#region
		/// <summary>
		/// 增
		/// </summary>
		/// <param name="data">对象</param>

		public static async Task Insert(ZyDictBed data)
		{
			await ServiceRequestV2
			.Post(RenneZa.Common.Const.Const_Api_Services_His + "/api/His/ZyDictBed")
			.Json()
			.AddDataValues(data)
			.RequestAsync();
		}

		#endregion
		#region
		/// <summary>
		/// 改
		/// </summary>
		/// <param name="data">对象</param>

		public static async Task Update(ZyDictBed data)
		{
			await ServiceRequestV2
			.Put(RenneZa.Common.Const.Const_Api_Services_His + "/api/His/ZyDictBed")
			.Json()
			.AddDataValues(data)
			.RequestAsync();
		}

		#endregion
		#region
		/// <summary>
		/// 删
		/// </summary>
		/// <param name="id">ID</param>

		public static async Task Delete(object id)
		{
			// A null id concatenates as an empty string, so the request goes to
			// "/api/His/ZyDictBed/" with nothing after the slash.
			await ServiceRequestV2
			.Delete(RenneZa.Common.Const.Const_Api_Services_His + "/api/His/ZyDictBed/" + id?.ToString())
			.RequestAsync();
		}

		#endregion
		#region
		/// <summary>
		/// 取单个
		/// </summary>
		/// <param name="id">ID</param>
		public static async Task<ZyDictBed> Get(object id)
		{
			// The parentheses make One<ZyDictBed>() apply to the awaited response, not to the
			// task.
			return (await ServiceRequestV2
			.Get(RenneZa.Common.Const.Const_Api_Services_His + "/api/His/ZyDictBed/" + id?.ToString())
			.RequestAsync()).One<ZyDictBed>();
		}

		#endregion

    }
}

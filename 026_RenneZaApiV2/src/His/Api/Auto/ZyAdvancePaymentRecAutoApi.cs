/*
 * Sends insert, update, delete and single-record fetch requests for ZyAdvancePaymentRec to the His
 * service, building each one with the ServiceRequestV2 fluent chain on the base address
 * Const_Api_Services_His. The methods keep no state and need no call order.
 */
using RenneZa.Common.Helper;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using Renneza.Service.Client;
using System;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class ZyAdvancePaymentRecAutoApi
    {
		#region
		/// <summary>
		/// 增
		/// </summary>
		/// <param name="data">对象</param>

		public static async Task Insert(ZyAdvancePaymentRec data)
		{
			await ServiceRequestV2
			.Post(RenneZa.Common.Const.Const_Api_Services_His + "/api/His/ZyAdvancePaymentRec")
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

		public static async Task Update(ZyAdvancePaymentRec data)
		{
			// Uses the same path as Insert but with PUT instead of POST; the URL carries no id, so
			// the serialized object is all that identifies the record.
			await ServiceRequestV2
			.Put(RenneZa.Common.Const.Const_Api_Services_His + "/api/His/ZyAdvancePaymentRec")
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
			// For id 42 the path ends in "/ZyAdvancePaymentRec/42"; a null id concatenates as an
			// empty string, leaving only a trailing slash.
			await ServiceRequestV2
			.Delete(RenneZa.Common.Const.Const_Api_Services_His + "/api/His/ZyAdvancePaymentRec/" + id?.ToString())
			.RequestAsync();
		}

		#endregion
		#region
		/// <summary>
		/// 取单个
		/// </summary>
		/// <param name="id">ID</param>
		public static async Task<ZyAdvancePaymentRec> Get(object id)
		{
			return (await ServiceRequestV2
			.Get(RenneZa.Common.Const.Const_Api_Services_His + "/api/His/ZyAdvancePaymentRec/" + id?.ToString())
			.RequestAsync()).One<ZyAdvancePaymentRec>();
		}

		#endregion

    }
}

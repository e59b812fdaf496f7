/*
 * Offers the same four static calls for GyHospAuthorization records against their own route. Each
 * call awaits its request, so an exception thrown by the request reaches the caller.
 */
using System;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.Common;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class GyHospAuthorizationAutoApi
    {
		/// <summary>
		/// Insert and Update differ only in verb, POST versus PUT, and both send the whole record
		/// as data values in a JSON request.
		/// </summary>
		public async static System.Threading.Tasks.Task Insert(GyHospAuthorization data)
		{
			await ServiceRequestV2.Post("RenneZa.Api.V2/His/Api/Auto/GyHospAuthorizationAuto").Json().AddDataValues(data).RequestAsync();
		}
		public async static System.Threading.Tasks.Task Update(GyHospAuthorization data)
		{
			await ServiceRequestV2.Put("RenneZa.Api.V2/His/Api/Auto/GyHospAuthorizationAuto").Json().AddDataValues(data).RequestAsync();
		}
		public async static System.Threading.Tasks.Task Delete(object id)
		{
			await ServiceRequestV2.Delete("RenneZa.Api.V2/His/Api/Auto/GyHospAuthorizationAuto?id=" + id).RequestAsync();
		}
		public async static System.Threading.Tasks.Task<GyHospAuthorization> Get(object id)
		{
			var res= await ServiceRequestV2.Get("RenneZa.Api.V2/His/Api/Auto/GyHospAuthorizationAuto?id=" + id).RequestAsync();
			// Only Get reads the response, returning what One extracts from "data"; the other
			// three calls discard it.
			return res.One<GyHospAuthorization>("data", true);
		}

	}
}

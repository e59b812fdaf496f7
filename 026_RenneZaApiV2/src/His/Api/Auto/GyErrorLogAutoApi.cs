/*
 * Maps create, update, delete and fetch of GyErrorLog records onto one remote route with one HTTP
 * verb per method. POST and PUT send the record in a JSON request, while DELETE and GET pass only
 * the id in the query string.
 */
using System;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.Common;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class GyErrorLogAutoApi
    {
		public async static System.Threading.Tasks.Task Insert(GyErrorLog data)
		{
			await ServiceRequestV2.Post("RenneZa.Api.V2/His/Api/Auto/GyErrorLogAuto").Json().AddDataValues(data).RequestAsync();
		}
		public async static System.Threading.Tasks.Task Update(GyErrorLog data)
		{
			await ServiceRequestV2.Put("RenneZa.Api.V2/His/Api/Auto/GyErrorLogAuto").Json().AddDataValues(data).RequestAsync();
		}
		public async static System.Threading.Tasks.Task Delete(object id)
		{
			await ServiceRequestV2.Delete("RenneZa.Api.V2/His/Api/Auto/GyErrorLogAuto?id=" + id).RequestAsync();
		}
		public async static System.Threading.Tasks.Task<GyErrorLog> Get(object id)
		{
			// The id's string form is concatenated into the query unchanged, and the record is
			// read from the response's "data" field.
			var res= await ServiceRequestV2.Get("RenneZa.Api.V2/His/Api/Auto/GyErrorLogAuto?id=" + id).RequestAsync();
			return res.One<GyErrorLog>("data", true);
		}

	}
}

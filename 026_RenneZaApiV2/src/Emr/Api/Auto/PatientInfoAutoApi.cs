/*
 * Wraps the service's Auto/PatientInfo endpoint as static insert, update, delete and fetch calls
 * for PatientInfo records; each call builds one ServiceRequestV2, awaits it, and keeps no state
 * between calls.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Emr.Models.Db;
using Renneza.Service.Client;
using RenneZa.Api.V2;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    public class PatientInfoAutoApi
    {
		public static async Task Insert(PatientInfo data)
		{
			var request = ServiceRequestV2.Post("Auto/PatientInfo")
				.Json()
				.AddDataValues(data);
			await request.RequestAsync();
		}

		public static async Task Update(PatientInfo data)
		{
			var request = ServiceRequestV2.Put("Auto/PatientInfo")
				.Json()
				.AddDataValues(data);
			await request.RequestAsync();
		}

		public static async Task Delete(object id)
		{
			// A null id appends nothing, so the request goes to Auto/PatientInfo/ with an empty
			// key.
			var request = ServiceRequestV2.Delete("Auto/PatientInfo/" + id?.ToString());
			await request.RequestAsync();
		}

		public static async Task<PatientInfo> Get(object id)
		{
			var request = ServiceRequestV2.Get("Auto/PatientInfo/" + id?.ToString());

			var result = (await request.RequestAsync());
			return result
				.One<PatientInfo>("用病人ID获取病人资料信息为空");
		}
	}
}

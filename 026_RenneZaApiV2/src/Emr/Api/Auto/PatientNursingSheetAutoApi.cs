/*
 * Exposes Auto/PatientNursingSheet the same way: Insert (POST) and Update (PUT) send the record as
 * JSON data values, while Delete and Get put the id in the path; every call is static and
 * stateless.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Emr.Models.Db;
using Renneza.Service.Client;
using RenneZa.Api.V2;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    public class PatientNursingSheetAutoApi
    {
		public static async Task Insert(PatientNursingSheet data)
		{
			var request = ServiceRequestV2.Post("Auto/PatientNursingSheet")
				.Json()
				.AddDataValues(data);
			await request.RequestAsync();
		}

		public static async Task Update(PatientNursingSheet data)
		{
			var request = ServiceRequestV2.Put("Auto/PatientNursingSheet")
				.Json()
				.AddDataValues(data);
			await request.RequestAsync();
		}

		public static async Task Delete(object id)
		{
			var request = ServiceRequestV2.Delete("Auto/PatientNursingSheet/" + id?.ToString());
			await request.RequestAsync();
		}

		public static async Task<PatientNursingSheet> Get(object id)
		{
			// A null id leaves the path ending in a slash; the awaited result is then reduced to
			// one PatientNursingSheet by One.
			var request = ServiceRequestV2.Get("Auto/PatientNursingSheet/" + id?.ToString());

			var result = (await request.RequestAsync());
			return result
				.One<PatientNursingSheet>("用病人ID获取病人资料信息为空");
		}
	}
}

/*
 * Asks the HIS service for blood records filtered by hospital code, patient id and register id,
 * then maps the reply into a typed list; a missing patientId is sent as a null argument.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using RenneZa.Api.V2.His.Api.Auto;

namespace RenneZa.Api.V2.His.Api
{
	public class YbPatientBloodRecApi : YbPatientBloodRecAutoApi
	{
		public static async Task<List<YbPatientBloodRec>> List(string hospCode, long? patientId, string registerId)
		{
			var resultV2 = await ServiceRequestV2
				.Get("/His/PatientBloodRec/List")
				.Arg("hospCode", hospCode)
				.Arg("patientId", patientId?.ToString())
				.Arg("registerId", registerId)
				.RequestAsync();
			return resultV2.List<YbPatientBloodRec>(isHis: true);
		}
	}
}

/*
 * Declares no members; all it offers is inherited from GyHospitalExportJobModelAutoApi.
 */
using Renneza.Service.Client;
using Renneza.Service.Client.Data;


using RenneZa.His.Models.Db;


using RenneZa.Api.V2.His.Api.Auto;

namespace RenneZa.Api.V2.His.Api
{
	public class GyHospitalExportJobModelApi: GyHospitalExportJobModelAutoApi
	{
	}
}

/*
 * Static wrappers call the remote export-job service through the ServiceRequestV2 builder. Each
 * call picks a verb and a route, attaches arguments or a JSON body, and awaits RequestAsync. The
 * two reads then convert the response into typed or untyped rows. The three PUT writers differ in
 * route and in whether they send one record or a list. No state is shared, so the calls can be
 * made in any order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Renneza.Service.Client;
using Renneza.Service.Client.Data;


using RenneZa.His.Models.Db;


using RenneZa.Api.V2.His.Api.Auto;

namespace RenneZa.Api.V2.His.Api
{
	public class GyHospitalExportJobApi: GyHospitalExportJobAutoApi
	{
		/// <summary>
		/// Sends the whole list as a single PUT with one JSON body, not one request per record, and
		/// discards the response.
		/// </summary>
		public static async Task Save(List<GyHospitalExportJob> data)
		{
			await Renneza.Service.Client.ServiceRequestV2
			    .Put(109495.t() /*@@yRenneza_Api$api/bmother/his/gyHospitalExportJobs@@*/)
			    .Json()
			    .AddDataValues(data)
				.RequestAsync();
		}

		public static async Task Edit(GyHospitalExportJob data)
		{
			await Renneza.Service.Client.ServiceRequestV2
			    .Put(109520.t() /*@@yRenneza_Api$api/bmother/his/gyHospitalExportJob/$@@*/)
			    .Json()
			    .AddDataValues(data)
				.RequestAsync();
		}

		public static async Task Audit(GyHospitalExportJob data)
		{
			await Renneza.Service.Client.ServiceRequestV2
			    .Put(109515.t() /*@@yRenneza_Api$api/bmother/his/gyHospitalExportJob/{id}/audit@@*/)
			    .Json()
			    .AddDataValues(data)
				.RequestAsync();
		}

		/// <summary>
		/// Fetches the entries of one parent job; mainId goes as a string path argument and each
		/// row is read as a GyHospitalExportJob.
		/// </summary>
		public static async Task<List<GyHospitalExportJob>> List(long mainId)
		{
			return (await Renneza.Service.Client.ServiceRequestV2
			    .Get(109510.t() /*@@yRenneza_Api$api/bmother/his/inner/gyHospitalExportJobs/{hospitalExportJobMainId}@@*/)
			    .Arg(243.t() /*@@hospitalExportJobMainId@@*/, ((mainId)).ToString())
				.RequestAsync()).List<GyHospitalExportJob>();
		}

		/// <summary>
		/// Both hospitalCode and sheetName go as request arguments, and Dynamics leaves each
		/// returned column entry as an untyped object rather than a model.
		/// </summary>
		public static async Task<List<object>> GetSourceFeilds(string sheetName,string hospitalCode)
		{
			var rest = (await Renneza.Service.Client.ServiceRequestV2
			    .Get(109506.t() /*@@yRenneza_Api$api/bmother/his/gyHospitalExportJob/columns@@*/)
			    .Arg(49.t() /*@@hospitalCode@@*/,hospitalCode)
				.Arg(238.t() /*@@sheetName@@*/,sheetName)
				.RequestAsync()).Dynamics();
			
			return rest;	
		}
	}
}

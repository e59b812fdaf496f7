/*
 * Wraps the job-main service. List builds a paged query with ReqV2, while Save and Edit post JSON
 * bodies through ServiceRequestV2. Save returns the raw response object to the caller; Edit awaits
 * it and drops it.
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
	public class GyHospitalExportJobMainApi : GyHospitalExportJobMainAutoApi
	{
		/// <summary>
		/// Puts the caller's filter map, size and page into one JSON body, and ListPage reads the
		/// reply as a Paged result.
		/// </summary>
		public static async Task<Paged<GyHospitalExportJobMain>> List(Dictionary<string,object> queryData, int size, int page)
		{
			var req = new Renneza.Service.Client.ReqV2()
			.Api(109324.t() /*@@yRenneza_Api$api/bmother/his/inner/gyHospitalExportJobMains@@*/)
		    .Json()
			.AddDataValues(queryData)
			.Add(4265.t() /*@@size@@*/,size)
			.Add(4253.t() /*@@page@@*/,page);

			return await req.ListPage<GyHospitalExportJobMain>();	
		}
		
		public static async Task<Object> Save(Dictionary<string,object> param)
		{
			return await Renneza.Service.Client.ServiceRequestV2
			    .Post(109218.t() /*@@yRenneza_Api$api/bmother/his/demo/blasttest@@*/)
			    .Json()
			    .AddDataValues(param)
				.RequestAsync();
		}

		public static async Task Edit(GyHospitalExportJobMain data)
		{
			await Renneza.Service.Client.ServiceRequestV2
			    .Post(109419.t() /*@@yRenneza_Api$api/bmother/his/gyHospitalExportJobMain/{id}@@*/)
			    .Json()
			    .AddDataValues(data)
				.RequestAsync();
		}
	}
}

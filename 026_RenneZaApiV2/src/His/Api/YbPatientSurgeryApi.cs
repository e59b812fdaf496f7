/*
 * Fetches YbPatientSurgery rows for one hospital, patient and register with a GET list request,
 * then maps the response's data field to a typed list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His.Api.Auto;

namespace RenneZa.Api.V2.His.Api
{
	public class YbPatientSurgeryApi : YbPatientSurgeryAutoApi
  {
      public static async Task<List<YbPatientSurgery>> List(string hospCode, long? patientId, string registerId)
      {
          // patientId?.ToString() gives null instead of throwing when no patient id is passed.
          var ret = await ServiceRequestV2
              .Get(UrlConsts.YbPatientSurgery.List)
              .Arg("hospCode", hospCode)
              .Arg("patientId", patientId?.ToString())
              .Arg("registerId", registerId)
              .RequestAsync("", true, 1);
          return ret.List<YbPatientSurgery>("data", true);
      }
  }
}

/*
 * Fetches YbPatientDiag rows for one hospital, patient and register by sending the three values as
 * GET arguments, then maps the response's data field to a typed list; other operations come from
 * the inherited base class.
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
	public class YbPatientDiagApi : YbPatientDiagAutoApi
  {
      public static async Task<List<YbPatientDiag>> List(string hospCode, long? patientId, string registerId)
      {
          var ret = await ServiceRequestV2
              .Get(UrlConsts.YbPatientDiag.List)
              .Arg("hospCode", hospCode)
              .Arg("patientId", patientId?.ToString() )
              .Arg("registerId", registerId)
              .RequestAsync("", true, 1);
          return ret.List<YbPatientDiag>("data", true);
      }
  }
}

/*
 * Reads YbPatientSpecialFlag rows for a hospital and register pair through a GET list request, and
 * writes one row back with either the inherited Insert or the inherited Update.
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
	public class YbPatientSpecialFlagApi : YbPatientSpecialFlagAutoApi
  {
      public static async Task<List<YbPatientSpecialFlag>> List(string hospCode, string registerId, string ybRegisterId)
      {
          var ret = await ServiceRequestV2
              .Get(UrlConsts.YbPatientSpecialFlag.List)
              .Arg("hospCode", hospCode)
              .Arg("registerId", registerId)
              .Arg("ybRegisterId", ybRegisterId)
              .RequestAsync("", true, 1);
          return ret.List<YbPatientSpecialFlag>("data", true);
      }

      /// <summary>
      /// The caller picks the path: isAdd true inserts the model and false updates it, with no
      /// lookup of whether the row already exists.
      /// </summary>
      public static async Task Save(YbPatientSpecialFlag model, bool isAdd)
      {
          if (isAdd)
              await Insert(model);
          else
              await Update(model);
      }
  }
}

/*
 * Pages YbTordaVioetail rows by sending caller filters as a JSON request, and deletes rows through
 * a delete-by-SQL endpoint keyed on a YLTYPE and ITEMCODE pair.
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
	public class YbTordaVioetailApi : YbTordaVioetailAutoApi
  {
      public static async Task<Paged<dynamic>> List(Dictionary<string, dynamic> data, int size, int page)
      {
          var req = new ReqV2();
          // The filter entries in data go into the JSON body and pagesize and page are added after
          // them, so size 20 and page 2 send both counts alongside the filters.
          req.Api(UrlConsts.YbTordaVioetail.List)
            .Json()
            .AddDataValues(data, true, false)
            .Add("pagesize", size, false)
            .Add("page", page, false);
          return await req.ListPageDynamics();
      }

      public static async Task Delete(string ylType, string itemCode)
      {
          await Renneza.Service.Client.ServiceRequestV2.Delete(UrlConsts.YbTordaVioetail.DeleteBySql)
              .Arg("YLTYPE", ylType)
              .Arg("ITEMCODE", itemCode) .RequestAsync();
      }
  }
}

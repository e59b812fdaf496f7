/*
 * Adds a paged query on top of the generated ZyPatientFzff API, posting filter values plus paging
 * values as a JSON body.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His.Api.Auto;
using dbAttr = RenneZa.His.Models.Db;
using cm = RenneZa.Api.V2.Messages.CommonMessage;
namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// 住院病人调价API
    /// </summary>
    public class ZyPatientFzffApi : ZyPatientFzffAutoApi
    {

        public static async Task<Paged<object>> ListByPage(Dictionary<string,object> queryData,int size,int page)
        {
            var req = new ReqV2();
            // The queryData entries are added first, then size and page are added under the shared
            // message keys.
            req.Api("/His/api/ZyPatientFzff/listByPage")
                .Json()
                .AddDataValues(queryData, true, false)
                .Add(cm.A_SIZE, size)
                .Add(cm.A_PAGINATION_PAGE,page);
            // The awaited result is returned as a Paged set of dynamic rows.
            return await req.ListPageDynamics();


        }

     }
}

/*
 * Posts a JSON query to the given api path, with size and page added, and returns one page of
 * untyped rows.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Common;

namespace RenneZa.Api.V2.His.Api
{
    public class YkCoreApi
    {
        public static async Task<Paged<object>> ListByPage(string api, Dictionary<string, object> queryData, int size, int page)
        {
            ReqV2 request = new ReqV2();
            request.Api(api)
                .Json()
                .AddDataValues(queryData, true, false)
                .Add("size", size, false)
                .Add("page", page, false);
            // Awaiting this call sends the built request and maps its response into the page.
            Paged<object> dataPage = await request.ListPageDynamics();
            return dataPage;
        }
    }
}

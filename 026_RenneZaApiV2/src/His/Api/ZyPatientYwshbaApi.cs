/*
 * Runs a paged query against the named service endpoint using caller-supplied filter fields.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api.Auto;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.Api.V2.His.Api
{
    public class ZyPatientYwshbaApi : ZyPatientYwshbaAutoApi
    {
        public static async Task<Paged<object>> ListByPage(Dictionary<string, object> queryData, int size, int page)
        {
            var req = new ReqV2();
            // The caller's fields go into the JSON body along with page size and page number, and
            // the response is read as a page of untyped objects.
            req.Api("住院医师业务审核-分页列表")
                .Json()
                .AddDataValues(queryData)
                .Add("size", size)
                .Add("page", page);
            return await req.ListPageDynamics();
        }
    }
}

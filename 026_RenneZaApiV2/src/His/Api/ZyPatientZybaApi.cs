/*
 * Fetches one page of records from the named service endpoint, filtered by hospital code and a
 * search key.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api.Auto;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.Api.V2.His.Api
{
    public class ZyPatientZybaApi : ZyPatientZybaAutoApi
    {
        public static async Task<Paged<object>> List(string hospCode, string key, int size, int page)
        {
            var req = new ReqV2();
            // Builds a JSON body from hospital code, key, page size and page number, then reads
            // the response as a page of untyped objects.
            req.Api("住院病案-分页列表")
                .Json()
                .Add("hospCode", hospCode)
                .Add("key", key)
                .Add("size", size)
                .Add("page", page);
            return await req.ListPageDynamics();
        }
    }
}

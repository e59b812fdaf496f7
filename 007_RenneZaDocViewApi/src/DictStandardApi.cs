/*
 * Fetches standard dictionary entries from the doc-view service. Get reads a single entry by id
 * and List reads them all, each building its URL on ApiRoot and turning the response into
 * DictStandard objects.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.DocView.Models;
using Renneza.Service.Client;

namespace RenneZa.DocView.Api
{
    public class DictStandardApi : DocViewApiBase, IDictStandardApi
    {
        public DictStandardApi(string parentModule,string apiRoot) : base(parentModule, apiRoot) { }

        public async Task<DictStandard> Get(string id)
        {
            // The id is appended to the path as given, so an empty id requests the bare standard
            // path.
            var res = await ServiceRequestV2.Get(ApiRoot + $"/api/dict/doc/standard/" + id).RequestAsync();
            return res.One<DictStandard>();
        }
        public async Task<List<DictStandard>> List() 
        {
            var res = await ServiceRequestV2.Get(ApiRoot + "/api/dict/doc/standard/list").RequestAsync();
            return res.List<DictStandard>();
        }
    }
}

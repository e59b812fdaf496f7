/*
 * Hides the base class's List, GetSync and Update with remote-service calls for DictDeList
 * records: list by hospCode, fetch one by id, and update with a JSON PUT.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api
{
    public class DictDeListApi : Auto.DictDeListAutoApi
    {
        public new static async Task<List<DictDeList>> List(string hospCode)
        {
            ResponseEntityV2 rpt = await ServiceRequestV2.Get("/emr/DictDeList/List/"+hospCode).RequestAsync();
            return rpt.List<DictDeList>("DictDeList");
        }
        public new static DictDeList GetSync(object id)
        {
            // Blocks the calling thread on Request() instead of awaiting, then reads a single
            // record under the DictDeList key.
            return ServiceRequestV2.Get("/emr/DictDeList/Get/" + id).Request().ResponseEntity.One<DictDeList>("DictDeList");
        }

        public new static async Task Update(long id,System.Collections.Generic.IDictionary<string,object> postData)
        {
            // Changes the caller's dictionary, replacing any id entry with this id.
            postData["id"] = id;
            ResponseEntityV2 rpt = await ServiceRequestV2.Put("/emr/DictDeList/Update").Json().AddDataValues(postData).RequestAsync();
        }
    }
}

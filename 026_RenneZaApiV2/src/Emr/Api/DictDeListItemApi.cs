/*
 * Hides the base class's Move, Delete and List with remote-service calls that address
 * DictDeListItem entries by deId plus an index string, not by a single id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api
{
    public class DictDeListItemApi : Auto.DictDeListItemAutoApi
    {
        public new static async Task Move(string deId,string from,string to)
        {
            // deId, from and to go out as request values through Add, not as a JSON body like the
            // Update calls.
            ResponseEntityV2 rpt = await ServiceRequestV2.Put("/emr/DictDeListItem/change-idx").Add("deId",deId).Add("from",from).Add("to",to).RequestAsync();

        }
        public new static async Task Delete(string deId,string idx)
        {
            // The item is identified by deId and idx as path segments.
            ResponseEntityV2 rpt = await ServiceRequestV2.Delete("/emr/DictDeListItem/Del/"+deId+"/"+idx).RequestAsync();

        }
        public new static async Task<List<DictDeListItem>> List(string deId)
        {
            ResponseEntityV2 rpt = await ServiceRequestV2.Get("/emr/DictDeListItem/List/"+deId).RequestAsync();
            return rpt.List<DictDeListItem>("DictDeListItem");
        }
    }
}

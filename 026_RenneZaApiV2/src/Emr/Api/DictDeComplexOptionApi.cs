/*
 * Fetches the DictDeComplexOption records for one deId from the remote service, hiding the base
 * class's List so that calls through this class use this route.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api
{
    public class DictDeComplexOptionApi : Auto.DictDeComplexOptionAutoApi
    {
        public new static async Task<List<DictDeComplexOption>> List(string deId)
        {
            ResponseEntityV2 rpt = await ServiceRequestV2.Get("/emr/DictDeComplexOption/List/"+deId).RequestAsync();
            return rpt.List<DictDeComplexOption>("DictDeComplexOption");
        }
    }
}

/*
 * Hides the base class's List and Update with remote-service calls: List puts hospCode and kind
 * into the URL path, and Update sends a JSON PUT.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api
{
    public class DictDeDateNumberTextApi : Auto.DictDeDateNumberTextAutoApi
    {
        public new static async Task<List<DictDeDateNumberText>> List(string hospCode,int kind)
        {
            ResponseEntityV2 rpt = await ServiceRequestV2.Get("/emr/DictDeDateNumberText/List/"+hospCode+"/"+kind.ToString()).RequestAsync();
            return rpt.List<DictDeDateNumberText>("DictDeDateNumberText");
        }
        public new static async Task Update(long id,System.Collections.Generic.IDictionary<string,object> postData)
        {
            // Writes into the caller's own dictionary and replaces any id entry it already held,
            // so the body always carries the id argument.
            postData["id"] = id;
            ResponseEntityV2 rpt = await ServiceRequestV2.Put("/emr/DictDeDateNumberText/Update").Json().AddDataValues(postData).RequestAsync();

        }
    }
}

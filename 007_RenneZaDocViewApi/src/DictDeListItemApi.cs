/*
 * Wraps the list-item endpoints under ApiRoot: Move reorders an item with a PUT, Delete removes
 * one item by owner id and index, and List fetches all items for an id. Each method awaits the
 * request it builds with ServiceRequestV2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.DocView.Models;
using Renneza.Service.Client;

namespace RenneZa.DocView.Api
{
    public class DictDeListItemApi : Auto.DictDeListItemAutoApi, IDictDeListItemApi
    {
        public DictDeListItemApi(string parentModule, string apiRoot) : base(parentModule, apiRoot)
        {
        }

        public async Task Move(string deId,string from, string to)
        {
            // Unlike Delete and List, which put their ids in the URL path, this call sends deId,
            // from and to as named request values.
            await ServiceRequestV2.Put($"{this.ApiRoot}/Move").Add("deId", deId).Add("from", from).Add("to",to).RequestAsync("");
        }

        public async Task Delete(string deId, string idx)
        {
            await ServiceRequestV2.Delete($"{this.ApiRoot}/{deId}/{idx}").RequestAsync("");
        }

        public async Task<List<DictDeListItem>> List(string deId)
        {
            var r = await ServiceRequestV2.Get($"{this.ApiRoot}/List/{deId}").RequestAsync("");
            return r.List<DictDeListItem>();
        }
    }
}

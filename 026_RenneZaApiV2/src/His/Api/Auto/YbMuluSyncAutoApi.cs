/*
 * Static wrappers that send YbMuluSync records to the Api/V2/His/YbMuluSync endpoint. Insert uses
 * POST and Update uses PUT, each carrying the record as JSON, while Delete and Get address one
 * record by id.
 */
using System;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class YbMuluSyncAutoApi
    {
        public static async Task Insert(YbMuluSync data)
        {
            await ServiceRequestV2.Post("Api/V2/His/YbMuluSync").Json().AddDataValues(data, true, false).RequestAsync("", true, 1);
        }
        public static async Task Update(YbMuluSync data)
        {
            await ServiceRequestV2.Put("Api/V2/His/YbMuluSync").Json().AddDataValues(data, true, false).RequestAsync("", true, 1);
        }
        public static async Task Delete(object id)
        {
            // The id's string form goes straight after the question mark with no parameter name,
            // so a null id leaves the query empty.
            await ServiceRequestV2.Delete("Api/V2/His/YbMuluSync?" + id?.ToString()).RequestAsync("", true, 1);
        }
        public static async Task<YbMuluSync> Get(object id)
        {
            // The record is taken from the response with One under the name data.
            return (await ServiceRequestV2.Get("Api/V2/His/YbMuluSync?" + id?.ToString()).RequestAsync("", true, 1)).One<YbMuluSync>("data", true);
        }
    }
}

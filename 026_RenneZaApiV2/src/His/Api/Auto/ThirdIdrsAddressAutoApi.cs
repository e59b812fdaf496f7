/*
 * Static helpers that call a remote service for ThirdIdrsAddress records, with no shared state.
 * Insert and Update send the record's values as JSON by POST and PUT, Delete and Get address one
 * record by id in the path, and Get reads one record from the reply.
 */
using System;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class ThirdIdrsAddressAutoApi
    {
        public static async Task Insert(ThirdIdrsAddress data)
        {
            await ServiceRequestV2.Post("ThirdIdrsAddress").Json().AddDataValues(data, true).RequestAsync();
        }

        public static async Task Update(ThirdIdrsAddress data)
        {
            await ServiceRequestV2.Put("ThirdIdrsAddress").Json().AddDataValues(data, true).RequestAsync();
        }

        public static async Task Delete(object id)
        {
            // The id is joined by string concatenation, so its ToString text becomes the path
            // segment, and a null id leaves just "ThirdIdrsAddress/".
            await ServiceRequestV2.Delete("ThirdIdrsAddress/" + id).RequestAsync();
        }

        public static async Task<ThirdIdrsAddress> Get(object id)
        {
            return (await ServiceRequestV2.Get("ThirdIdrsAddress/" + id).RequestAsync()).One<ThirdIdrsAddress>(isHis: true);
        }
    }
}

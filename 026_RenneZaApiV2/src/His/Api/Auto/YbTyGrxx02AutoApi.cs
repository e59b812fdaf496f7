/*
 * Wraps the HisApi/YbTyGrxx02 endpoint the same way, but this record is addressed by a single id
 * in the URL path rather than by query arguments.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class YbTyGrxx02AutoApi
    {
        public static async Task Insert(YbTyGrxx02 data)
        {
            await ServiceRequestV2.Post("HisApi/YbTyGrxx02").Json().AddDataValues(data, true).RequestAsync();
        }

        public static async Task Update(YbTyGrxx02 data)
        {
            await ServiceRequestV2.Put("HisApi/YbTyGrxx02").Json().AddDataValues(data, true).RequestAsync();
        }

        public static async Task Delete(object id)
        {
            // The id is interpolated into the path, so an id of 5 gives "HisApi/YbTyGrxx02/5".
            await ServiceRequestV2.Delete($"HisApi/YbTyGrxx02/{id}").RequestAsync();
        }

        public static async Task<YbTyGrxx02> Get(object id)
        {
            return (await ServiceRequestV2.Get($"HisApi/YbTyGrxx02/{id}").RequestAsync()).One<YbTyGrxx02>("data");
        }
    }
}

/*
 * Sends create, update, delete and read requests for BaseDjlx records to the
 * His/Api/Db/BaseDjlxApi path. Each method builds one ServiceRequestV2 request and awaits it, and
 * no state is kept between calls.
 */
using System;
using System.Threading.Tasks;
namespace RenneZa.Api.V2.His.Api.Auto
{
    public class BaseDjlxAutoApi
    {
        public static async Task Insert(RenneZa.His.Models.Db.BaseDjlx data)
        {
            await global::Renneza.Service.Client.ServiceRequestV2.Post("His/Api/Db/BaseDjlxApi").Json().AddDataValues(data).RequestAsync();
        }

        public static async Task Update(RenneZa.His.Models.Db.BaseDjlx data)
        {
            await global::Renneza.Service.Client.ServiceRequestV2.Put("His/Api/Db/BaseDjlxApi").Json().AddDataValues(data).RequestAsync();
        }

        public static async Task Delete(object id)
        {
            // The id is appended by string concatenation, so its ToString form becomes the last
            // path segment; a null id leaves the path ending in a slash.
            await global::Renneza.Service.Client.ServiceRequestV2.Delete("His/Api/Db/BaseDjlxApi/" + id ).RequestAsync();
        }

        public static async Task<RenneZa.His.Models.Db.BaseDjlx> Get(object id)
        {
            return (await global::Renneza.Service.Client.ServiceRequestV2.Get("His/Api/Db/BaseDjlxApi/" + id).RequestAsync()).One<RenneZa.His.Models.Db.BaseDjlx>("data", true);
        }


    }
}

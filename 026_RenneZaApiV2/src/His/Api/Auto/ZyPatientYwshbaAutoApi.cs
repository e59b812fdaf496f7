/*
 * Sends ZyPatientYwshba records to the remote his/ZyPatientYwshba endpoint: Insert and Update post
 * or put the record as JSON, while Delete and Get name one record by appending its id to the path.
 */
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class ZyPatientYwshbaAutoApi
    {
        public async static Task Insert(ZyPatientYwshba data)
        {
            await ServiceRequestV2.Post("his/ZyPatientYwshba")
                        .Json()
                        .AddDataValues(data)
                        .RequestAsync();
        }
        public async static Task Update(ZyPatientYwshba data)
        {
            await ServiceRequestV2.Put("his/ZyPatientYwshba")
                        .Json()
                        .AddDataValues(data)
                        .RequestAsync();
        }
        public async static Task Delete(object id)
        {
            // A null id adds nothing to the path, so the request goes to the path ending in a bare
            // slash.
            await ServiceRequestV2.Delete("his/ZyPatientYwshba/" + id?.ToString())
                        .RequestAsync();
        }
        public async static Task<ZyPatientYwshba> Get(object id)
        {
            var res = await ServiceRequestV2.Get("his/ZyPatientYwshba/" + id?.ToString())
                        .RequestAsync();
            // The response is read as one ZyPatientYwshba and returned unchanged.
            var data = res.One<ZyPatientYwshba>();
            return data;
        }
    }
}

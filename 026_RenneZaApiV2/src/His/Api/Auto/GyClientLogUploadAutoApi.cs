/*
 * Wraps the remote /His/GyClientLogUpload endpoint as static calls: insert uses POST and update
 * uses PUT, both sending the record as JSON, while delete and get pass the identifier as the
 * basic.id query parameter.
 */
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
namespace RenneZa.Api.V2.His.Api.Auto
{
    public class GyClientLogUploadAutoApi
    {
        public static async Task Insert(GyClientLogUpload data)
        {
            await ServiceRequestV2.Post("/His/GyClientLogUpload").Json().AddDataValues(data).RequestAsync();
        }
        public static async Task Update(GyClientLogUpload data)
        {
            await ServiceRequestV2.Put("/His/GyClientLogUpload").Json().AddDataValues(data).RequestAsync();
        }
        public static async Task Delete(object id)
        {
            // The id is concatenated unescaped; a null id leaves the basic.id value empty.
            await ServiceRequestV2.Delete("/His/GyClientLogUpload?basic.id="+id?.ToString()).RequestAsync();
            return ;
        }
        public static async Task<GyClientLogUpload> Get(object id)
        {
            // The awaited response is turned into the returned record through One with the key
            // "item".
            return (await ServiceRequestV2.Get("/His/GyClientLogUpload?basic.id="+id?.ToString()).RequestAsync()).One<GyClientLogUpload>("item");
        }
    }
}

/*
 * Mirrors the client log API for /His/GyDictDeptExtends: POST inserts, PUT updates, DELETE removes
 * and GET reads, each awaiting one ServiceRequestV2 call and keyed by basic.id where an id is
 * given.
 */
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
namespace RenneZa.Api.V2.His.Api.Auto
{
    public class GyDictDeptExtendsAutoApi
    {
        public static async Task Insert(GyDictDeptExtends data)
        {
            await ServiceRequestV2.Post("/His/GyDictDeptExtends").Json().AddDataValues(data).RequestAsync();
        }
        public static async Task Update(GyDictDeptExtends data)
        {
            await ServiceRequestV2.Put("/His/GyDictDeptExtends").Json().AddDataValues(data).RequestAsync();
        }
        public static async Task Delete(object id)
        {
            // A null id gives "basic.id=" with no value, since the null-conditional yields null
            // and concatenation treats it as empty.
            await ServiceRequestV2.Delete("/His/GyDictDeptExtends?basic.id="+id?.ToString()).RequestAsync();
            return ;
        }
        public static async Task<GyDictDeptExtends> Get(object id)
        {
            // Reads the "item" entry of the response as a GyDictDeptExtends through One.
            return (await ServiceRequestV2.Get("/His/GyDictDeptExtends?basic.id="+id?.ToString()).RequestAsync()).One<GyDictDeptExtends>("item");
        }
    }
}

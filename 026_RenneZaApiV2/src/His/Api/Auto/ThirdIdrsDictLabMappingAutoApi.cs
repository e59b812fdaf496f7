/*
 * Mirrors the drug mapping calls for ThirdIdrsDictLabMapping records. Insert and Update post or
 * put the record as JSON to one shared path. Delete and Get append the id to another path, and Get
 * extracts a single record from the reply.
 */
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.Common;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class ThirdIdrsDictLabMappingAutoApi
{       
    public static async Task Insert(ThirdIdrsDictLabMapping data) {
            await Renneza.Service.Client.ServiceRequestV2.Post($"{btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(40036)}")
                .Json()
                .AddDataValues(data)
                .RequestAsync();
    }
    public static async Task Update(ThirdIdrsDictLabMapping data){
        await Renneza.Service.Client.ServiceRequestV2.Put($"{btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(40036)}")
            .Json()
            .AddDataValues(data)
            .RequestAsync();
    }
    public static async Task Delete(object id)
    {
    // The id is concatenated directly onto the path text, so that text must supply any separator.
    await Renneza.Service.Client.ServiceRequestV2.Delete($"{btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(39952)}{id}")
                .RequestAsync();
}    
         public static async Task<ThirdIdrsDictLabMapping> Get(object id)
        {
            var response =await Renneza.Service.Client.ServiceRequestV2.Get($"{btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(39952)}{id}")
                .RequestAsync();

            // Uses the same response key, ol99ukmDA(138), as the drug mapping lookup.
            var data = response.One<ThirdIdrsDictLabMapping>(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(138));

            return data;
        }
    }
}

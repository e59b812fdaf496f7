/*
 * Creates, updates, deletes and fetches ThirdIdrsDictDrugMapping records through ServiceRequestV2,
 * each as an independent static async call. Insert and Update send the whole record as JSON to the
 * same path. Delete and Get build their URL from a second path plus the id, and Get reads one
 * record from the response.
 */
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.Common;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class ThirdIdrsDictDrugMappingAutoApi
{       
    public static async Task Insert(ThirdIdrsDictDrugMapping data) {
            await Renneza.Service.Client.ServiceRequestV2.Post($"{btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(39868)}")
                .Json()
                .AddDataValues(data)
                .RequestAsync();
    }
    public static async Task Update(ThirdIdrsDictDrugMapping data){
        await Renneza.Service.Client.ServiceRequestV2.Put($"{btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(39868)}")
            .Json()
            .AddDataValues(data)
            .RequestAsync();
    }
    public static async Task Delete(object id)
    {
    // The id is appended with no separator, so any slash must already end the path text.
    await Renneza.Service.Client.ServiceRequestV2.Delete($"{btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(39782)}{id}")
                .RequestAsync();
}    
         public static async Task<ThirdIdrsDictDrugMapping> Get(object id)
        {
            var response =await Renneza.Service.Client.ServiceRequestV2.Get($"{btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(39782)}{id}")
                .RequestAsync();

            // One takes a single record from the response under the key from ol99ukmDA(138).
            var data = response.One<ThirdIdrsDictDrugMapping>(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(138));

            return data;
        }
    }
}

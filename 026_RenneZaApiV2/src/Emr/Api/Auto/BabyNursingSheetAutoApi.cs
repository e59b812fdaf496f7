/*
 * Static wrappers for BabyNursingSheet records on the "emr/babyNursingSheet/single" endpoint.
 * Insert and Update send the record as JSON, while Delete and Get append the id to the path
 * instead of sending it as an argument.
 */
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    public class BabyNursingSheetAutoApi
    {
        public static async Task Insert(BabyNursingSheet data)
        {
            var response = await ServiceRequestV2.Post("emr/babyNursingSheet/single").Json()
                .AddDataValues(data)
                .RequestAsync();
        }
        public static async Task Update(BabyNursingSheet data)
        {
            var response = await ServiceRequestV2.Put("emr/babyNursingSheet/single").Json()
                .AddDataValues(data)
                .RequestAsync();
        }
        public static async Task Delete(object id)
        {
            // The id is turned into text and joined onto the path. A null id adds nothing, so the
            // request goes to the path ending in "single/".
            var response = await ServiceRequestV2.Delete("emr/babyNursingSheet/single/"+id?.ToString()).RequestAsync();
        }

        public static async Task<BabyNursingSheet> Get(object id)
        {
            var response = await ServiceRequestV2.Get("emr/babyNursingSheet/single/"+id?.ToString()).RequestAsync();
            return response.One<BabyNursingSheet>();

        }
    }
}

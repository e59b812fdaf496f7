/*
 * Static wrappers that send BabyInfo records to the "emr/babyInfo" service endpoint. Insert and
 * Update post or put the whole record as JSON data values, while Delete and Get address one record
 * by patient id plus number.
 */
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    public class BabyInfoAutoApi
    {
        public static async Task Insert(BabyInfo data)
        {
            var response = await ServiceRequestV2.Post("emr/babyInfo").Json()
                .AddDataValues(data)
                .RequestAsync();
        }
        public static async Task Update(BabyInfo data)
        {
            var response = await ServiceRequestV2.Put("emr/babyInfo").Json()
                .AddDataValues(data)
                .RequestAsync();
        }
        /// <summary>
        /// The response is awaited but never read, so the caller learns only that the request
        /// finished. Both keys are sent as string arguments.
        /// </summary>
        public static async Task Delete(long patientId, int no)
        {
            var response = await ServiceRequestV2.Delete("emr/babyInfo")
                .Arg("patientId", patientId.ToString())
                .Arg("no", no.ToString())
                .RequestAsync();
        }

        public static async Task<BabyInfo> Get(long patientId, int no)
        {
            var response = await ServiceRequestV2.Get("emr/babyInfo")
                .Arg("patientId", patientId.ToString())
                .Arg("no", no.ToString())
                .RequestAsync();
            // Turns the response into the one BabyInfo that Get returns.
            return response.One<BabyInfo>();

        }
    }
}

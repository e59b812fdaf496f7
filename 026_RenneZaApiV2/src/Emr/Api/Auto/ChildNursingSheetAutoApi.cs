/*
 * Wraps the /childNursingSheets endpoint in four static async calls built through
 * ServiceRequestV2. Insert and Update send a ChildNursingSheet as JSON, while Delete and Get pick
 * out a sheet by both id and patientId. Each call awaits its request, so a caller sees completion
 * or any thrown exception. Get turns the response into a single ChildNursingSheet.
 */
using Renneza.Service.Client;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    public class ChildNursingSheetAutoApi
    {
        public async static System.Threading.Tasks.Task Insert(RenneZa.Emr.Models.Db.ChildNursingSheet data)
        {
            await ServiceRequestV2.Post("/childNursingSheets")
                .Json()
                .AddDataValues(data, true)
                .RequestAsync("", true);
        }
        public async static System.Threading.Tasks.Task Update(RenneZa.Emr.Models.Db.ChildNursingSheet data)
        {
            await ServiceRequestV2.Put("/childNursingSheets")
                .Json()
                .AddDataValues(data, true)
                .RequestAsync("", true);
        }
        /// <summary>
        /// The sheet is picked out by two named arguments added through Arg, not by a path segment,
        /// so both id and patientId have to be supplied.
        /// </summary>
        public async static System.Threading.Tasks.Task Delete(string id , string patientId)
        {
            await ServiceRequestV2.Delete("/childNursingSheets")
                .Arg("id", id).Arg("patientId", patientId)
                .RequestAsync("", true);
        }
        public async static System.Threading.Tasks.Task<ChildNursingSheet> Get(string id, string patientId)
        {
            return (await ServiceRequestV2.Get("/childNursingSheets")
                .Arg("id", id).Arg("patientId", patientId)
                .RequestAsync("", true)).One<ChildNursingSheet>("");
        }
    }
}

/*
 * Static wrappers for PatientCostRec records: Insert and Update send the whole record as JSON data
 * values, while Delete and Get address one record by its id in the path.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;

using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    public class PatientCostRecAutoApi
    {
        public static async Task Insert(PatientCostRec data)
        {
            await ServiceRequestV2.Post("PatientCostRec").Json().AddDataValues(data).RequestAsync();
        }

        public static async Task Update(PatientCostRec data)
        {
            await ServiceRequestV2.Put("PatientCostRec").Json().AddDataValues(data).RequestAsync();
        }

        public static async Task Delete(object id)
        {
            await ServiceRequestV2.Delete("PatientCostRec/" + id).RequestAsync();
        }

        public static async Task<PatientCostRec> Get(object id)
        {
            var rep = await ServiceRequestV2.Get("PatientCostRec/" + id).RequestAsync();
            // The reply's "data" entry is read back as a single PatientCostRec and returned to the
            // caller.
            return rep.One<PatientCostRec>("data", true);
        }
    }
}

/*
 * Static wrappers that send create, update, delete and fetch calls for PatientCaseQcRec records
 * through ServiceRequestV2, one request per call, with no state kept between calls.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;

using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    public class PatientCaseQcRecAutoApi
    {
        public static async Task Insert(PatientCaseQcRec data)
        {
            await ServiceRequestV2.Post("PatientCaseQcRec").Json().AddDataValues(data).RequestAsync();
        }

        public static async Task Update(PatientCaseQcRec data)
        {
            await ServiceRequestV2.Put("PatientCaseQcRec").Json().AddDataValues(data).RequestAsync();
        }

        public static async Task Delete(object id)
        {
            // The id is joined to the path by string concatenation, so 42 gives
            // "PatientCaseQcRec/42" and a null id leaves just the trailing slash.
            await ServiceRequestV2.Delete("PatientCaseQcRec/" + id).RequestAsync();
        }

        public static async Task<PatientCaseQcRec> Get(object id)
        {
            var rep = await ServiceRequestV2.Get("PatientCaseQcRec/" + id).RequestAsync();
            return rep.One<PatientCaseQcRec>("data", true);
        }
    }
}

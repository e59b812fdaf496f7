/*
 * Fetches one patient's surgery records from the remote service through ServiceRequestV2, as
 * PatientSurgeryRec rows in List or as PatientSurgeryRecModel rows in ListWithYb2. Both calls put
 * the patient id into the request name and read the LIST1 entry of the reply.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;

namespace RenneZa.Api.V2.Emr.Api
{
    public class PatientSurgeryRecApi : Auto.PatientSurgeryRecAutoApi
    {
        public static async System.Threading.Tasks.Task<List<PatientSurgeryRec>> List(long patientId)
        {
            // The id is appended to the name with no separator, so patientId 42 requests
            // "手术-LIST142".
            return (await ServiceRequestV2
                .Get("手术-LIST1" + patientId.ToString())
                .RequestAsync()
                .ConfigureAwait(false)
                ).List<PatientSurgeryRec>("LIST1", true);
        }

        public static async System.Threading.Tasks.Task<List<PatientSurgeryRecModel>> ListWithYb2(long patientId)
        {
            return (await ServiceRequestV2
                .Get("手术-新增2" + patientId.ToString())
                .RequestAsync()
                .ConfigureAwait(false)
                ).List<PatientSurgeryRecModel>("LIST1", true);
        }

    }
}

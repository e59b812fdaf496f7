/*
 * Adds to the inherited base API a static async lookup that GETs audit records for one patient
 * visit. It passes the hospital, patient and visit identifiers as query arguments.
 */
using RenneZa.Api.V2.His.Api.Auto;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System;

namespace RenneZa.Api.V2.His.Api
{
    public class YbCostDetailUploadAuditApi: YbCostDetailUploadAuditAutoApi
    {
        public static async Task<List<YbCostDetailUploadAudit>> ListPatientAudit(String hospCode, String patientCode, String mdtrtId)
        {
            // Awaits RequestAsync, so the calling thread is not blocked while the service answers.
            var resp = await ServiceRequestV2
                .Get("YbCostListApi/ListPatientAuditV2")
                .Arg("hospCode", hospCode)
                .Arg("patientCode", patientCode)
                .Arg("mdtrtId", mdtrtId)
                .RequestAsync();
            // Reads the list from the response's "data" field.
            return resp.List<YbCostDetailUploadAudit>("data", true);
        }
        public YbCostDetailUploadAuditApi() : base() { }
    }
}

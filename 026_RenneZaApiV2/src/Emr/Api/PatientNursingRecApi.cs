/*
 * Wraps the EMR service's nursing-record endpoints as static async calls for listing, paged
 * querying, saving, signing and deleting. Each builds a request with the service client's fluent
 * builders and awaits it, and only the two list calls return data.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Common;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api
{
    public class PatientNursingRecApi
    {
        public async static Task<List<PatientNursingRec>> List(long patientId, string table, string code)
        {
            var result = await ServiceRequestV2.Get("emr/api/v2/nursingRecord/list")
                .Arg("patientId", patientId.ToString())
                .Arg("table", table)
                .Arg("code", code)
                .RequestAsync();
            // The records are read from the "rows" field of the response.
            return result.List<PatientNursingRec>("rows");
        }
        public async static Task<Paged<PatientNursingRec>> ListByPage(Dictionary<string, object> queryData, int size, int page)
        {
            var req = new ReqV2();
            req.Api(@"emr/api/v2/nursingRecord/listByPage")
                .Json()
                .AddDataValues(queryData)
                .Add("size", size, false)
                .Add("page", page, false);
            var paged = await req.ListPage<PatientNursingRec>();
            return paged;
        }
        public async static Task Save(string table, PatientNursingRec data)
        {
            await ServiceRequestV2.Post("emr/api/v2/patient/nursingRecord")
                .Json()
                .AddDataValues(new Dictionary<string, object>
                {
                    { "data",data},
                    {"table",table }
                }, false).RequestAsync();
        }
        public async static Task Sign(string table, long id, Boolean isCancel = false)
        {
            await ServiceRequestV2.Post("emr/api/v2/patient/nursing/record/sign")
                .Json()
                .Add("table", table, false)
                .Add("id", id, false)
                .Add("status", isCancel ? "cancel" : "sign", false)
                .RequestAsync();
        }
        public async static Task Delete(string table, Object id)
        {
            // Table and id are joined into the path unescaped, so table "t1" and id 5 give
            // ".../nursingRecord/t1/5".
            await ServiceRequestV2.Delete("emr/api/v2/patient/nursingRecord/" + table + "/" + id).RequestAsync();
        }
    }
}

/*
 * Static helpers on top of the generated base class for the EMR patient info resource: one deletes
 * an upload by id, and two fetch paged lists from different endpoints. Each list call builds a
 * JSON request from the caller's filters plus size and page, and returns the rows untyped.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.Api.V2.His.Api
{
    public class ThirdIdrsEmrPatientInfoApi : ThirdIdrsEmrPatientInfoAutoApi
    {
        public static async Task DeleteUpload(object id)
        {
            // The id is appended to the path as text, so a null id leaves the path ending in
            // Upload/.
            await ServiceRequestV2.Delete("IdrsEmrPatientInfo/Upload/" + id + "").RequestAsync("");
        }

        public async static Task<Paged<object>> ListByPage(Dictionary<string, object> queryData,
          int size,
          int page)
        {
            var req = new ReqV2();
            req.Api("IdrsEmrPatientInfo/ListByPage").Json().AddDataValues(queryData).Add("size", size).Add("page", page);
            // ListPageDynamics returns each row as a plain object rather than a typed model.
            return await req.ListPageDynamics();
        }

        public async static Task<Renneza.Service.Client.Data.Paged<object>> ListHisIdrsPatientByPage(Dictionary<string, object> queryData,
        int size,
        int page)
        {
            var req = new ReqV2();
            // Same request shape as ListByPage, sent to a different endpoint.
            req.Api("IdrsEmrPatientInfo/ListHisIdrsPatientByPage").Json().AddDataValues(queryData).Add("size", size).Add("page", page);
            return await req.ListPageDynamics();
        }
    }
}

/*
 * Wraps remote HIS trace-code endpoints as static async calls, each building a new ReqV2 request
 * for a named endpoint, adding the caller's values and awaiting the reply. Patient queries add
 * paging and return a Paged result, trace-code lookups return lists, and status updates return an
 * integer. Calls share no state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models;

namespace RenneZa.Api.V2.His.Api
{
    public class AliHealthTraceCodeApi
    {
        /// <summary>
        /// Filter values go in first, then size and page.
        /// </summary>
        public static async Task<Renneza.Service.Client.Data.Paged<object>> ListPatient(Dictionary<string, object> data, int size, int page)
        {
            return await new ReqV2().Api("v2.his.aliTracingcode.patientList")
                .AddDataValues(data)
                .Add("size", size)
                .Add("page", page)
               .ListPageDynamics();
        }

        public static async Task<Renneza.Service.Client.Data.Paged<object>> ListPatientFareDetail(Dictionary<string, object> data, int size, int page)
        {
            return await new ReqV2().Api("v2.his.aliTracingcode.patientFareDetail")
                .AddDataValues(data)
                .Add("size", size)
                .Add("page", page)
               .ListPageDynamics();
        }

        /// <summary>
        /// Sends parameters through Json() and returns a plain list, without paging.
        /// </summary>
        public static async Task<List<Object>> ListTracingCode(Dictionary<string, object> data)
        {
            return await (new ReqV2())
                .Api("v2.his.aliTracingcode.patientTracingCode")
                .Json().AddDataValues(data)
                .RequestList<Object>();
        }

        public static async Task<List<Object>> ListAliTracingCode(string id)
        {
            return await (new ReqV2()).Api("v2.his.aliTracingcode.aliTracingCode")
                .Json().Add("id", id, false)
                .RequestList<Object>();
        }

        /// <summary>
        /// The endpoint's reply is read as one integer and returned.
        /// </summary>
        public static async Task<int> UpdatePatientStatus(Dictionary<string, object> data)
        {
            return await (new ReqV2())
              .Api("v2.his.aliTracingcode.updatePatientStatus")
              .Json().AddDataValues(data)
              .RequestOne<int>();
        }

        /// <summary>
        /// Same endpoint name as UpdatePatientStatus, with Json() set before Api().
        /// </summary>
        public static async Task<int> UpdateXiaoShouStatus(Dictionary<string, object> data)
        {
            return await new ReqV2().Json()
            .Api("v2.his.aliTracingcode.updatePatientStatus")
            .AddDataValues(data)
            .RequestOne<int>();
        }
    }
}

/*
 * Wraps remote calls on hospital authorization records: a paged list query, a single-record lookup
 * built on that list, and two POST requests that change a hospital's authorization time. All
 * methods are static and share no state.
 */
using System;
using Renneza.Service.Client.Data;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;
using RenneZa.Common;
using RenneZa.Api.V2.His.Api.Auto;

namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// 授权文件api
    /// </summary>
    public class GyHospAuthorizationApi : GyHospAuthorizationAutoApi
    {
        public static async Task<Paged<GyHospAuthorization>> List(Dictionary<string, object> queryData, int size, int page)
        {
            var request = new ReqV2();
            // The JSON body carries every queryData entry plus size and page, and the reply is
            // read as a page of GyHospAuthorization records.
            request.Api("V2/GyHospAuthorization/list")
                .Json()
                .AddDataValues(queryData)
                .Add("size", size)
                .Add("page", page);
            return await request.ListPage<GyHospAuthorization>();
        }


        public static async Task<GyHospAuthorization> GetHospitalAuth(string hospCode) 
        {
            // Asks for one record, with size 1 and page 0, filtered by hospCode. If DataList is
            // null or empty, null is returned.
            var result = await List(new Dictionary<string, object>() { { "hospCode" , hospCode } }, 1, 0);
            return result.DataList?.FirstOrDefault();
        }

        /// <summary>
        /// 延长授权时间
        /// </summary>
        public static async Task HospitalCharged(string hospitalCode, string lastYear, string contractDate = "") 
        {
            // contractDate defaults to an empty string and is still sent, and lastYear is passed
            // on as text.
            await ServiceRequestV2.Post("V2/GyHospAuthorization/authTime")
                .Add("hospCode", hospitalCode)
                .Add("contractDate", contractDate)
                .Add("lastYear", lastYear)
                .RequestAsync();
        }


        /// <summary>
        /// 延长授权时间
        /// </summary>
        public static async Task HospitalExpandDay(string hospitalCode, int days)
        {
            await ServiceRequestV2.Post($"V2/GyHospAuthorization/expandDay")
                .Add("hospCode", hospitalCode)
                .Add("days", days)
                .RequestAsync();
        }
    }
    }

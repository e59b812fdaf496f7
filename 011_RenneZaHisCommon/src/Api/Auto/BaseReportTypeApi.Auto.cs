/*
 * Static, stateless wrappers map BaseReportType insert, update, delete and get onto POST, PUT,
 * DELETE and GET requests through ServiceRequestV2, with insert and update sending the record as
 * JSON.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Api.V2;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Common.Api.Auto
{
    public class BaseReportTypeAutoApi
    {
        public static async Task Insert(BaseReportType data)
        {
            await ServiceRequestV2
                .Post("BaseReportTypeInsertv1")
                .Json()
                .AddDataValues(data)
                .RequestAsync("", true, 1);
        }
        public static async Task Update(BaseReportType data)
        {
            await ServiceRequestV2.Put("BaseReportTypeUpdatev1")
                    .Json()
                    .AddDataValues(data)
                    .RequestAsync("", true, 1);
        }
        public static async Task Delete(object id)
        {
            await ServiceRequestV2.Delete("BaseReportTypeDeletev1/" + id)
                   .RequestAsync("", true, 1);
        }
        /// <summary>
        /// No body is sent; the id is concatenated into the path, so Get(7) calls
        /// "BaseReportTypeGetv1/7", and the response is turned into a BaseReportType by One with
        /// the "data" key.
        /// </summary>
        public static async Task<BaseReportType> Get(object id)
        {
            return (await ServiceRequestV2.Get("BaseReportTypeGetv1/" + id)
                 .RequestAsync("", true, 1)).One<BaseReportType>("data");
        }
    }
}

/*
 * Retrieves BaseReportType records with a GET request to a fixed path and returns the list read
 * from the response's items field.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api
{
    public class BaseReportTypeApi : Auto.BaseReportTypeAutoApi
    {
        /// <summary>
        /// 不分页列表
        /// </summary>
        /// <returns></returns>
        public static async Task<List<BaseReportType>> List(object id)
        {
            // The request carries no arguments.
            var response = await ServiceRequestV2.Get(ApiConstant.BaseReportTypeList)

                .RequestAsync();

            return response.List<BaseReportType>("items");
        }
    }
}

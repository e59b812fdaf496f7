/*
 * Retrieves BaseModuleReport records in a single unpaged GET request and returns them as a list
 * taken from the response's items field.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api
{
    public class BaseModuleReportApi : Auto.BaseModuleReportAutoApi
    {
        /// <summary>
        /// 不分页列表
        /// </summary>
        /// <returns></returns>
        public static async Task<List<BaseModuleReport>> List()
        {
            // The request carries no arguments or paging values.
            var response = await ServiceRequestV2.Get(ApiConstant.BaseModuleReportList)
                .RequestAsync();
            return response.List<BaseModuleReport>("items");
        }
    }
}

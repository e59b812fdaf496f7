/*
 * Fetches every BaseFinancialCategory record with one GET request that sends no arguments, and
 * returns the list read from the response's items field.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api
{
    public class BaseFinancialCategoryApi : Auto.BaseFinancialCategoryAutoApi
    {
        public static async Task<List<BaseFinancialCategory>> ListAll()
        {
            var response = await ServiceRequestV2.Get(ApiConstant.BaseFinancialCategoryListAll)
                .RequestAsync();
            return response.List<BaseFinancialCategory>("items");
        }
    }
}

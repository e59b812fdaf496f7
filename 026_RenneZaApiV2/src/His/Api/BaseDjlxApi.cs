/*
 * Fetches BaseDjlx records for a numeric type with a GET request and returns the list read from
 * the response's items field.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api
{
    public class BaseDjlxApi : Auto.BaseDjlxAutoApi
    {
        /// <summary>
        /// 根据医保登记类型
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static async Task<List<BaseDjlx>> List(int type)
        {
            // The type goes straight onto the path with no separator, so type 3 gives the constant
            // followed by 3.
            var response = await ServiceRequestV2.Get(ApiConstant.BaseDjlxList + type.ToString())
                .RequestAsync();
            return response.List<BaseDjlx>("items");
        }
    }
}

/*
 * Queries BasePayType records for one hospital code and type with a GET request, and returns the
 * list read from the response's items field.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api
{
    public class BasePayTypeApi : Auto.BasePayTypeAutoApi
    {
        /// <summary>
        /// 根据支付模式编码
        /// </summary>
        /// <param name="hospitalCode">医院编码</param>
        /// <param name="type">支付模式编码</param>
        /// <returns></returns>
        public static async Task<List<BasePayType>> List(string hospitalCode, long type)
        {
            // Both filters travel as named arguments, not in the path; the long type is sent as
            // text, so 2 becomes "2".
            var response = await ServiceRequestV2.Get(ApiConstant.BasePayTypeList)
                .Arg("hospitalCode", hospitalCode)
                .Arg("type", type.ToString())
                .RequestAsync();
            return response.List<BasePayType>("items");
        }
    }
}

/*
 * Fetches ThirdFylxDz mapping rows for one external system and business type through a GET to a
 * fixed relative path. The rows are returned as dynamic objects rather than a model type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.His.Api
{
    public class ThirdFylxDzApi : Auto.ThirdFylxDzAutoApi
    {
        /// <summary>
        /// 应用类型对照
        /// </summary>
        /// <param name="thirdType">外部系统标识</param>
        /// <param name="buiType">业务类型</param>
        /// <returns>应用类型对照</returns>
        public static async Task<List<dynamic>> List(string thirdType, string buiType)
        {
            var response = await Renneza.Service.Client.ServiceRequestV2
                .Get("Api/His/ThirdFylxDz/List")
                .Arg("thirdType", thirdType)
                .Arg("buiType", buiType)
                .RequestAsync();

            return response.Dynamics();
        }
    }
}

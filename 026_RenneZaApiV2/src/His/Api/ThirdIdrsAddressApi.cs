/*
 * Looks up ThirdIdrsAddress records for one key code through a GET request. The reply is mapped
 * into a typed list, unlike the dynamic rows its sibling lookup classes return.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.His.Api
{
    public class ThirdIdrsAddressApi : Auto.ThirdIdrsAddressAutoApi
    {
        /// <summary>
        /// 区域
        /// </summary>
        /// <param name="key">key 编码</param>
        /// <returns>区域</returns>
        public static async Task<List<RenneZa.His.Models.Db.ThirdIdrsAddress>> ListAddress(string key)
        {
            var response = await Renneza.Service.Client.ServiceRequestV2
                .Get("Api/His/ThirdIdrsAddress/ListAddress")
                .Arg("key", key)
                .RequestAsync();

            return response.List<RenneZa.His.Models.Db.ThirdIdrsAddress>();
        }
    }
}

/*
 * Fetches a hospital's units by sending the hospital code as a query argument on a GET request.
 * The reply's "unit" entry is mapped to BaseUnit objects.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.Api.V2.His.Api.Auto;

namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// BaseUnit CLS（CS）
    /// </summary>
    public class BaseUnitApi:BaseUnitAutoApi 
    {

        /// <summary>
        /// 获取医院科室
        /// </summary>
        /// <param name="hospCode"></param>
        /// <returns></returns>
        public static async Task<List<BaseUnit>> List(string hospCode)
        {
            // hospCode goes to the service unchanged, since no check is made on it here.
            ResponseEntityV2 responseEntity = await ServiceRequestV2.Get("10762")
                .Arg("hospCode",hospCode)
                .RequestAsync();
            return responseEntity.List<BaseUnit>("unit");
        }
        
    }
}

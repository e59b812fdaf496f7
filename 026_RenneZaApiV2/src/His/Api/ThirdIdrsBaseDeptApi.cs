/*
 * Reads and saves ThirdIdrsBaseDept mapping records against the HIS service. List sends the
 * hospital code as a GET argument and returns dynamic rows. Save posts one entity as JSON. The two
 * calls share no state and need no order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.His.Api
{
    public class ThirdIdrsBaseDeptApi : Auto.ThirdIdrsBaseDeptAutoApi
    {
        /// <summary>
        /// 平台科室对照信息列表
        /// </summary>
        /// <param name="hospitalCode">院区</param>
        /// <returns>平台科室对照信息列表</returns>
        public static async Task<List<dynamic>> List(string hospitalCode)
        {
            var response = await Renneza.Service.Client.ServiceRequestV2
                .Get("Api/His/ThirdIdrsBaseDept/List")
                .Arg("hospitalCode", hospitalCode)
                .RequestAsync();

            // Dynamic rows let the list carry mapping columns without a fixed model, unlike the
            // typed entity that Save accepts.
            return response.Dynamics();
        }

        /// <summary>
        /// 保存平台科室对照信息
        /// </summary>
        /// <param name="data">数据实体</param>
        /// <returns>保存结果</returns>
        public static async Task Save(RenneZa.His.Models.Db.ThirdIdrsBaseDept data)
        {
            var response = await Renneza.Service.Client.ServiceRequestV2
                .Post("Api/His/ThirdIdrsBaseDept/Save")
                .Json()
                .AddDataValues(data, true)
                .RequestAsync();
        }
    }
}

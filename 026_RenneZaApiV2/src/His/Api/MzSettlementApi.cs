/*
 * Wraps two POST calls to the HIS service for settlement at registration. RegisterSettlement sends
 * a parameter dictionary as JSON and maps the reply to a single MzSettlement. YbUploadUpdate posts
 * an existing MzSettlement and hands nothing back. Both build their URL from one configured base
 * address rather than a fixed relative path.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZa.Api.V2.His.Api
{
    public class MzSettlementApi : Auto.MzSettlementAutoApi
    {
        /// <summary>
        /// Read once, when the class is first used. Endpoint names are appended with no separator,
        /// so the configured value must already end with one.
        /// </summary>
        private static readonly string strApiUrl = Setting.GetValue("HisServiceRequestUrl");

        /// <summary>
        /// 医保挂号结算
        /// </summary>
        /// <param name="param">params</param>
        /// <returns>结果</returns>
        public static async Task<RenneZa.His.Models.Db.MzSettlement> RegisterSettlement(IDictionary<string, object> param)
        {
            var response = await Renneza.Service.Client.ServiceRequestV2
                .Post(strApiUrl + "RegisterSettlement")
                .Json()
                .AddDataValues(param)
                .RequestAsync();

            return response.One<RenneZa.His.Models.Db.MzSettlement>();
        }

        /// <summary>
        /// 更新挂号结算上传医保状态
        /// </summary>
        /// <param name="mzSettlement">参数</param>
        /// <returns></returns>
        public static async Task YbUploadUpdate(RenneZa.His.Models.Db.MzSettlement mzSettlement)
        {
            // Only completion is awaited; no value from the reply reaches the caller.
            await Renneza.Service.Client.ServiceRequestV2
                .Post(strApiUrl + "YbUploadUpdate")
                .Json()
                .AddDataValues(mzSettlement, true)
                .RequestAsync();
        }
    }
}

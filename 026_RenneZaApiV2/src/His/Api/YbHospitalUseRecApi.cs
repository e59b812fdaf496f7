/*
 * Lists the daily usage records for one hospital code through a blocking GET call, extending the
 * generated YbHospitalUseRec API.
 */
using System.Collections.Generic;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;

namespace RenneZa.Api.V2.His.Api
{
    public class YbHospitalUseRecApi : Auto.YbHospitalUseRecAutoApi
    {
        /// <summary>
        /// 查询每日启明使用信息
        /// </summary>
        /// <param name="hospitalCode"></param>
        /// <returns></returns>
        public static List<YbHospitalUseRec> List(string hospitalCode)
        {
            // This uses Request rather than RequestAsync, so the calling thread waits until the
            // reply arrives.
            return ServiceRequestV2.Get("/api/yb-hospital-use-rec/list")
                .Arg("hospitalCode", hospitalCode)
                .Request().ResponseEntity.List<YbHospitalUseRec>();
        }
    }
}

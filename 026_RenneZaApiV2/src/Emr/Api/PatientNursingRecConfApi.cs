/*
 * Fetches the nursing record configuration list for one hospital from the EMR service and returns
 * it as typed objects.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Emr.Models.Db;
using RenneZa.Api.V2.Emr.Api.Auto;


namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// 病人护理记录配置接口
    /// </summary>
    public class PatientNursingRecConfApi : PatientNursingRecConfAutoApi
    {

        /// <summary>
        /// 请求医院的护理记录配置列表
        /// </summary>
        /// <param name="hospCode">医院编码</param>
        /// <returns>响应数据</returns>
        public static async Task<List<PatientNursingRecConf>> List(string hospCode)
        {
            // The hospital code is appended to the path as its query string exactly as given,
            // rather than through Arg.
            var resp = await ServiceRequestV2.Get(ServiceName.Api.EMR_API + @"/PatientNursingRecConf/List?hospCode=" + hospCode)
                .RequestAsync("", true);
            return resp.List<PatientNursingRecConf>();
        }
    }
}

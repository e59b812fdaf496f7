/*
 * Wraps two calls to the EMR service for anesthesia records. Save posts one record as a JSON body,
 * and List fetches one patient's records at one hospital and turns the response into typed
 * objects. The methods are static, share no state and can be called in any order.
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
    /// 麻醉记录接口
    /// </summary>
    public class AnesthesiaRecApi : AnesthesiaRecAutoApi
    {
        /// <summary>
        /// 请求插入的接口
        /// </summary>
        /// <param name="data">入参类型的实例</param>
        public static async Task Save(AnesthesiaRec data)
        {
            // The record's values are sent as a JSON body, and the response is awaited but never
            // read, so nothing from it reaches the caller.
            await ServiceRequestV2.Post(ServiceName.Api.EMR_API + "/AnesthesiaRec/Save")
                .Json()
                .AddDataValues(data)
                .RequestAsync();
        }

        /// <summary>
        /// 请求病人麻醉记录列表
        /// </summary>
        /// <param name="hospCode">医院编码</param>
        /// <param name="patientId">病人id</param>
        /// <returns>响应数据</returns>
        public static async Task<List<AnesthesiaRec>> List(string hospCode, long patientId)
        {
            // The patient id is sent as decimal text next to the hospital code, so 1024 goes out
            // as "1024".
            var resp = await ServiceRequestV2.Get(ServiceName.Api.EMR_API + "/AnesthesiaRec/List")
                .Arg("hospCode", hospCode)
                .Arg("patientId", patientId.ToString())
                .RequestAsync("", true);
            return resp.List<AnesthesiaRec>();
        }
    }
}

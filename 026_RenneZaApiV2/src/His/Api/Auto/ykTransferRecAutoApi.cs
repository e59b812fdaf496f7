/*
 * Sends create, update, delete and fetch requests for YkTransferRec records to the
 * "api/his/ykTransferRec" route of a remote service, using the fluent ServiceRequestV2 builder.
 * Insert and Update send the whole record as a JSON body, while Delete and Get name the record by
 * its id and hospitalCode. No state is kept between calls, and each method awaits a single
 * request.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class YkTransferRecAutoApi
    {
        /// <summary>
        /// 增加医师开立药品转药记录
        /// </summary>
        /// <param name="data">数据</param>
        public static async Task Insert(YkTransferRec data)
        {
            // POST creates the record; Update sends the same JSON body to the same route and
            // differs only in using PUT.
            await ServiceRequestV2.Post("api/his/ykTransferRec")
                .Json()
                .AddDataValues(data, true)
                .RequestAsync();
        }
                
        
        /// <summary>
        /// 更改医师开立药品转药记录
        /// </summary>
        /// <param name="data">数据</param>
        public static async Task Update(YkTransferRec data)
        {
            await ServiceRequestV2.Put("api/his/ykTransferRec")
                .Json()
                .AddDataValues(data, true)
                .RequestAsync();
        }
                
        
        /// <summary>
        /// 删除医师开立药品转药记录
        /// </summary>
        /// <param name="id">主键Id</param>
        /// <param name="hospitalCode">医疗机构代码</param>
        public static async Task Delete(string id, string hospitalCode)
        {
            // Both id and hospitalCode are passed as request arguments, so the record is located
            // by that pair, not by the id alone.
            await ServiceRequestV2.Delete("api/his/ykTransferRec")
                .Arg("id", id)
                .Arg("hospitalCode", hospitalCode)
                .RequestAsync();
        }
                
        
        /// <summary>
        /// 获取医师开立药品转药记录
        /// </summary>
        /// <param name="id">主键Id</param>
        /// <param name="hospitalCode">医疗机构代码</param>
        public static async Task<YkTransferRec> Get(string id, string hospitalCode)
        {
            ResponseEntityV2 responseEntity = await ServiceRequestV2.Get("api/his/ykTransferRec")
                .Arg("id", id)
                .Arg("hospitalCode", hospitalCode)
                .RequestAsync();

            // One turns the response into a single YkTransferRec for the caller.
            return responseEntity.One<YkTransferRec>();
        }
                
        
    }
}

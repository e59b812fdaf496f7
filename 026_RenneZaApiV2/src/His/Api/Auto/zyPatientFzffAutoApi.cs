/*
 * Sends the same four requests for ZyPatientFzff records to "api/his/zyPatientFzff". Unlike the
 * transfer-record calls, Delete and Get take no hospital code and put the id into the URL path.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class ZyPatientFzffAutoApi
    {
        /// <summary>
        /// 病历附属诊断表 增加
        /// </summary>
        /// <param name="data">数据</param>
        public static async Task Insert(ZyPatientFzff data)
        {
            await ServiceRequestV2.Post("api/his/zyPatientFzff")
                .Json()
                .AddDataValues(data, true)
                .RequestAsync();
        }
                
        
        /// <summary>
        /// 病历附属诊断表 更改
        /// </summary>
        /// <param name="data">数据</param>
        public static async Task Update(ZyPatientFzff data)
        {
            await ServiceRequestV2.Put("api/his/zyPatientFzff")
                .Json()
                .AddDataValues(data, true)
                .RequestAsync();
        }
                
        
        /// <summary>
        /// 病历附属诊断表 删除
        /// </summary>
        /// <param name="id">主键Id</param>
        public static async Task Delete(object id)
        {
            // The id becomes the last path segment, so an id of 42 gives
            // "api/his/zyPatientFzff/42". A null id leaves the route ending in a bare slash.
            await ServiceRequestV2.Delete("api/his/zyPatientFzff/" + id?.ToString())
                .RequestAsync();
        }
                
        
        /// <summary>
        /// 病历附属诊断表 获取
        /// </summary>
        /// <param name="id">主键Id</param>
        public static async Task<ZyPatientFzff> Get(object id)
        {
            // The URL is built the same way as in Delete, so Get and Delete always address the
            // same path for a given id.
            ResponseEntityV2 responseEntity = await ServiceRequestV2.Get("api/his/zyPatientFzff/" + id?.ToString())
                .RequestAsync();

            return responseEntity.One<ZyPatientFzff>();
        }
                
        
    }
}

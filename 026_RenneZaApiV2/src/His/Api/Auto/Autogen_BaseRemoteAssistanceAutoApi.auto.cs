/*
 * Wraps the HIS service's remote-assistance record endpoints as stateless static async calls built
 * with ServiceRequestV2. Insert and Update send the record as JSON, while Delete and Get address
 * one record by appending its id to the path.
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;

namespace RenneZa.Api.V2.His.Api.Auto
{
    /// <summary>
    /// His接口文件 RenneZa.Master:GenJavaApiClient
    /// </summary>
    public class BaseRemoteAssistanceAutoApi
    {
        /// <summary>
        /// 自动接口 RenneZa.Master:GenJavaApiClient
        /// </summary>
        public static async Task Insert(BaseRemoteAssistance data)
        {
            // Insert and Update target the same insertOrUpdate path and differ only in verb, POST
            // here and PUT in Update.
            await ServiceRequestV2.Post($"/api/his/baseremoteassistance/insertOrUpdate")
                .Json()
                 .AddDataValues(data)
                .RequestAsync();
        }

        /// <summary>
        /// 自动接口 RenneZa.Master:GenJavaApiClient
        /// </summary>
        public static async Task Update(BaseRemoteAssistance data)
        {
            await ServiceRequestV2.Put($"/api/his/baseremoteassistance/insertOrUpdate")
                .Json()
                 .AddDataValues(data)
                .RequestAsync();
        }

        /// <summary>
        /// 自动接口 RenneZa.Master:GenJavaApiClient
        /// </summary>
        public static async Task Delete(object id)
        {
            // A null id makes id?.ToString() null, which concatenates as empty, so the request
            // goes to the bare path ending in a slash.
            await ServiceRequestV2.Delete($"/api/his/baseremoteassistance/" + id?.ToString())
                .RequestAsync();
        }

        /// <summary>
        /// 自动接口 RenneZa.Master:GenJavaApiClient
        /// </summary>
        public static async Task<BaseRemoteAssistance> Get(object id)
        {
            return (await ServiceRequestV2.Get($"/api/his/baseremoteassistance/" + id?.ToString())
                .RequestAsync()).One<BaseRemoteAssistance>();
        }
    }
}

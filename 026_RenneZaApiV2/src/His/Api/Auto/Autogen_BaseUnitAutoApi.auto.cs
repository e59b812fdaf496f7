/*
 * Wraps the HIS service's unit endpoints in the same stateless pattern: Insert and Update send a
 * BaseUnit as JSON, Delete and Get address one unit by id.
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
    public class BaseUnitAutoApi
    {
        /// <summary>
        /// 自动接口 RenneZa.Master:GenJavaApiClient
        /// </summary>
        public static async Task Insert(BaseUnit data)
        {
            // Both writes go to the save path, POST for Insert and PUT for Update, and no response
            // is read back.
            await ServiceRequestV2.Post($"/api/his/baseUnit/save")
                .Json()
                 .AddDataValues(data)
                .RequestAsync();
        }

        /// <summary>
        /// 自动接口 RenneZa.Master:GenJavaApiClient
        /// </summary>
        public static async Task Update(BaseUnit data)
        {
            await ServiceRequestV2.Put($"/api/his/baseUnit/save")
                .Json()
                 .AddDataValues(data)
                .RequestAsync();
        }

        /// <summary>
        /// 自动接口 RenneZa.Master:GenJavaApiClient
        /// </summary>
        public static async Task Delete(object id)
        {
            await ServiceRequestV2.Delete($"/api/his/baseUnit/" + id?.ToString())
                .RequestAsync();
        }

        /// <summary>
        /// 自动接口 RenneZa.Master:GenJavaApiClient
        /// </summary>
        public static async Task<BaseUnit> Get(object id)
        {
            // The id is appended as text, so an int 42 gives /api/his/baseUnit/42, and
            // One<BaseUnit> reads the response into a single unit.
            return (await ServiceRequestV2.Get($"/api/his/baseUnit/" + id?.ToString())
                .RequestAsync()).One<BaseUnit>();
        }
    }
}

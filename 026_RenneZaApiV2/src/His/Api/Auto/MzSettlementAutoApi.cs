/*
 * Maps creating, updating, deleting and fetching an MzSettlement record onto the remote
 * "SettlementNoRegister" route. Each static method builds one ServiceRequestV2 call and awaits it,
 * and nothing is shared between calls.
 */
using System;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class MzSettlementAutoApi
    {
        /// <summary>
        /// MzSettlementAuto插入表单
        /// </summary>
        /// <param name="data">表单数据</param>
        public static async Task Insert(MzSettlement data)
        {
            // Serializes the whole record as the JSON body; Update sends the same body with PUT to
            // this path, with no id in the URL.
            await ServiceRequestV2.Post("/api/v1_0/SettlementNoRegister").Json()
                .AddDataValues(data)
                .RequestAsync();
        }

        /// <summary>
        /// MzSettlementAuto修改表单
        /// </summary>
        /// <param name="data">表单数据</param>
        public static async Task Update(MzSettlement data)
        {
            await ServiceRequestV2.Put("/api/v1_0/SettlementNoRegister").Json()
                .AddDataValues(data)
                .RequestAsync();
        }

        /// <summary>
        /// MzSettlementAuto删除表单
        /// </summary>
        /// <param name="id">记录Id</param>
        public static async Task Delete(object id)
        {
            // The id is added to the path by string concatenation, as in the fetch below.
            await ServiceRequestV2.Delete("/api/v1_0/SettlementNoRegister/"+id)
                .RequestAsync();
        }
        
        /// <summary>
        /// MzSettlementAuto查询表单
        /// </summary>
        public static async Task<MzSettlement> Get(object id)
        {
            var response=await ServiceRequestV2.Get("/api/v1_0/SettlementNoRegister/"+id)
                    .RequestAsync();
			// Reads the response's "data" member as a single MzSettlement.
			return response.One<MzSettlement>("data");
        }
    }
}

/*
 * Maps creating, updating, deleting and fetching an MzRegisterInfo record onto one remote HTTP
 * route. Each static method builds a single ServiceRequestV2 call and awaits it. No state is kept
 * between calls, so they can be used in any order.
 */
using System;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api.Auto
{
    public class MzRegisterInfoAutoApi
    {
        /// <summary>
        /// MzRegisterInfoAuto插入表单
        /// </summary>
        /// <param name="data">表单数据</param>
        public static async Task Insert(MzRegisterInfo data)
        {
            // Sends the whole record as the JSON body; Update sends it with PUT to the same path.
            await ServiceRequestV2.Post("/api/v1_0/MzRegisterInfo").Json()
                .AddDataValues(data)
                .RequestAsync();
        }

        /// <summary>
        /// MzRegisterInfoAuto修改表单
        /// </summary>
        /// <param name="data">表单数据</param>
        public static async Task Update(MzRegisterInfo data)
        {
            await ServiceRequestV2.Put("/api/v1_0/MzRegisterInfo").Json()
                .AddDataValues(data)
                .RequestAsync();
        }

        /// <summary>
        /// MzRegisterInfoAuto删除表单
        /// </summary>
        /// <param name="id">记录Id</param>
        public static async Task Delete(object id)
        {
            // The id is added to the path by string concatenation, so 42 gives
            // "/api/v1_0/MzRegisterInfo/42" and a null id leaves the path ending in "/".
            await ServiceRequestV2.Delete("/api/v1_0/MzRegisterInfo/"+id)
                .RequestAsync();
        }
        
        /// <summary>
        /// MzRegisterInfoAuto查询表单
        /// </summary>
        public static async Task<MzRegisterInfo> Get(object id)
        {
            var response=await ServiceRequestV2.Get("/api/v1_0/MzRegisterInfo/"+id)
                    .RequestAsync();
			return response.One<MzRegisterInfo>("data");
        }
    }
}

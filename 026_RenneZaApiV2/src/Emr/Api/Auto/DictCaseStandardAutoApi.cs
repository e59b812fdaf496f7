/*
 * Mirrors the header/footer wrapper for the DictServiceV2/CaseStandard resource, mapping add,
 * update, delete and get onto POST, PUT, DELETE and GET. Each call awaits its own request and
 * shares no state with the others.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    /// <summary>
    /// CaseStandard 服务自动化接口
    /// </summary>
    public class DictCaseStandardAutoApi
    {

        /// <summary>
        /// 添加 DictCaseStandard
        /// </summary>
        /// <param name="data">数据</param>
        public static async Task Insert(DictCaseStandard data)
        {
            await Renneza.Service.Client.ServiceRequestV2.Post("DictServiceV2/CaseStandard")
                .Json()
                .AddDataValues(data, true)
                .RequestAsync();
        }

        /// <summary>
        /// 更新 DictCaseStandard
        /// </summary>
        /// <param name="data">数据</param>
        public static async Task Update(DictCaseStandard data)
        {
            // Update reuses Insert's path and body setup with PUT instead of POST, so the target
            // record travels only in the body built from data.
            await Renneza.Service.Client.ServiceRequestV2.Put("DictServiceV2/CaseStandard")
                .Json()
                .AddDataValues(data, true)
                .RequestAsync();
        }

        /// <summary>
        /// 删除 DictCaseStandard
        /// </summary>
        /// <param name="id">编号</param>
        public static async Task Delete(object id)
        {
            // The id's ToString value is appended as a path segment, e.g. "A7" gives
            // "DictServiceV2/CaseStandard/A7".
            await Renneza.Service.Client.ServiceRequestV2.Delete("DictServiceV2/CaseStandard/" + id)
                .RequestAsync();
        }

        /// <summary>
        /// 获取 DictCaseStandard
        /// </summary>
        /// <param name="id">编号</param>
        public static async Task<DictCaseStandard> Get(object id)
        {
            var result = await Renneza.Service.Client.ServiceRequestV2.Get("DictServiceV2/CaseStandard/" + id)
                .RequestAsync();
            // The result is read back as one DictCaseStandard, matching the id placed in the URL.
            return result.One<DictCaseStandard>();
        }
    }
}

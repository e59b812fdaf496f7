/*
 * Wraps the remote DictServiceV2/CaseHeaderFooter resource in four static async calls: POST adds,
 * PUT updates, and DELETE and GET address one record by id. No state is kept between calls, so
 * they can run in any order.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    /// <summary>
    /// CaseHeaderFooter 服务自动化接口
    /// </summary>
    public class DictCaseHeaderFooterAutoApi
    {

        /// <summary>
        /// 添加 DictCaseHeaderFooter
        /// </summary>
        /// <param name="data">数据</param>
        public static async Task Insert(DictCaseHeaderFooter data)
        {
            await Renneza.Service.Client.ServiceRequestV2.Post("DictServiceV2/CaseHeaderFooter")
                .Json()
                .AddDataValues(data, true)
                .RequestAsync();
        }

        /// <summary>
        /// 更新 DictCaseHeaderFooter
        /// </summary>
        /// <param name="data">数据</param>
        public static async Task Update(DictCaseHeaderFooter data)
        {
            // Same path and body setup as Insert; only the verb differs, and the URL holds no id,
            // so the record is named only by what AddDataValues takes from data.
            await Renneza.Service.Client.ServiceRequestV2.Put("DictServiceV2/CaseHeaderFooter")
                .Json()
                .AddDataValues(data, true)
                .RequestAsync();
        }

        /// <summary>
        /// 删除 DictCaseHeaderFooter
        /// </summary>
        /// <param name="id">编号</param>
        public static async Task Delete(object id)
        {
            // The id becomes the last path segment through string concatenation, e.g. id 15 gives
            // "DictServiceV2/CaseHeaderFooter/15"; a null id leaves a trailing slash.
            await Renneza.Service.Client.ServiceRequestV2.Delete("DictServiceV2/CaseHeaderFooter/" + id)
                .RequestAsync();
        }

        /// <summary>
        /// 获取 DictCaseHeaderFooter
        /// </summary>
        /// <param name="id">编号</param>
        public static async Task<DictCaseHeaderFooter> Get(object id)
        {
            var result = await Renneza.Service.Client.ServiceRequestV2.Get("DictServiceV2/CaseHeaderFooter/" + id)
                .RequestAsync();
            // One turns the awaited response into the single record the caller receives.
            return result.One<DictCaseHeaderFooter>();
        }
    }
}

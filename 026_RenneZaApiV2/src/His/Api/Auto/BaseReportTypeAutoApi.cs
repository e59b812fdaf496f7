/*
 * Wraps the remote report type endpoint in four static async calls that share no state and can run
 * in any order. Insert and Update send the whole entity as JSON to one collection path, and Delete
 * and Get append the id to that path.
 */
using System.Threading.Tasks;
using RenneZa.Common;
using RenneZa.His.Models;
using Renneza.Service.Client;

/// <summary>
/// 报告类型
/// </summary>
namespace RenneZa.Api.V2.His.Api.Auto
{
    /// <summary>
    /// 报告类型
    /// </summary>
    public class BaseReportTypeAutoApi
    {
        /// <summary>
        /// 插入报告类型
        /// </summary>
        public static async Task Insert(RenneZa.His.Models.Db.BaseReportType data)
        {
            // Insert and Update use the same path, so only the POST verb marks this request as a
            // create.
            await ServiceRequestV2.Post("/api/v2/his/par/BaseReportType").Json()
                .AddDataValues(data, true, false).RequestAsync("", true, 1);

        }

        /// <summary>
        /// 更新报告类型
        /// </summary>
        public static async Task Update(RenneZa.His.Models.Db.BaseReportType data)
        {
            // No id is put into the URL here, unlike Delete and Get; the request differs from
            // Insert only by the PUT verb.
            await ServiceRequestV2.Put("/api/v2/his/par/BaseReportType").Json()
                .AddDataValues(data, true, false).RequestAsync("", true, 1);

        }

        /// <summary>
        /// 删除报告类型
        /// </summary>
        public static async Task Delete(object id)
        {
            // A null id turns into an empty string, so the request then goes to a path ending in
            // "/"; an id of 5 gives ".../BaseReportType/5".
            await ServiceRequestV2.Delete("/api/v2/his/par/BaseReportType/" + id?.ToString()).RequestAsync("", true, 1);

        }

        /// <summary>
        /// 查询报告类型
        /// </summary>
        public static async Task<RenneZa.His.Models.Db.BaseReportType> Get(object id)
        {
            var result = await ServiceRequestV2.Get("/api/v2/his/par/BaseReportType/" + id?.ToString()).RequestAsync("", true, 1);
            // The typed entity is read from the response under the "data" key.
            return result.One<RenneZa.His.Models.Db.BaseReportType>("data", true);
        }
    }
}

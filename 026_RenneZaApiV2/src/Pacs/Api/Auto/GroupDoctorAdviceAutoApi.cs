/*
 * Wraps create, update, delete and read for GroupDoctorAdvice against the group-doctor-advice
 * endpoint, one awaited ServiceRequestV2 request per call with no shared state. Delete and read
 * carry the id in the URL path itself.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Pacs.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.Pacs.Api.Auto
{
    /// <summary>
    /// GroupDoctorAdviceAutoApi服务请求。
    /// </summary>
    public class GroupDoctorAdviceAutoApi
    {
        /// <summary>
        /// 新建。
        /// </summary>
        /// <param name="data">添加的数据。</param>
        /// <returns>任务。</returns>
        public static async Task Insert(GroupDoctorAdvice data)
        {
            // Create posts the whole entity as JSON; Update sends the same body with PUT, so the
            // two differ only in HTTP method.
            await ServiceRequestV2.Post("/api/group-doctor-advice/").Json().AddDataValues(data, true)
                .RequestAsync();
        }

        /// <summary>
        /// 修改。
        /// </summary>
        /// <param name="data">更新的数据。</param>
        /// <returns>任务。</returns>
        public static async Task Update(GroupDoctorAdvice data)
        {
            await ServiceRequestV2.Put("/api/group-doctor-advice/").Json().AddDataValues(data, true)
                .RequestAsync();
        }

        /// <summary>
        /// 删除。
        /// </summary>
        /// <param name="id">删除的数据编号。</param>
        /// <returns>任务。</returns>
        public static async Task Delete(object id)
        {
            // The id is appended with ToString, so 7 gives "/api/group-doctor-advice/7". A null id
            // adds nothing, since null concatenates as empty, which leaves the bare base path.
            await ServiceRequestV2.Delete("/api/group-doctor-advice/" + id?.ToString())
                .RequestAsync();
        }

        /// <summary>
        /// 获取。
        /// </summary>
        /// <param name="id">获取的数据编号。</param>
        /// <returns>GroupDoctorAdvice实例。</returns>
        public static async Task<GroupDoctorAdvice> Get(object id)
        {
            var retv = await ServiceRequestV2.Get("/api/group-doctor-advice/" + id?.ToString())
                .RequestAsync();

            // The response is read as one GroupDoctorAdvice through One.
            return retv.One<GroupDoctorAdvice>();
        }
    }
}

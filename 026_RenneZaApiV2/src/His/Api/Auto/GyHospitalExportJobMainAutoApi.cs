/*
 * Follows the same request pattern for cross-database export task main records. Delete and read
 * put the id in the route path instead of passing arguments, and send no hospital code.
 */
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;

namespace RenneZa.Api.V2.His.Api.Auto
{
    /// <summary>
    /// 医院跨库互导任务
    /// </summary>
    public class GyHospitalExportJobMainAutoApi
    {
        /// <summary>
        /// 插入
        /// </summary>
        public static async Task Insert(GyHospitalExportJobMain data)
        {
            await ServiceRequestV2.Post(HisApiRoutes.ExportJobMain)
                                .Json()
                                .AddDataValues(data)
                                .RequestAsync();
        }

        /// <summary>
        /// 更新
        /// </summary>
        public static async Task Update(GyHospitalExportJobMain data)
        {
            await ServiceRequestV2.Put(HisApiRoutes.ExportJobMain)
                                 .Json()
                                 .AddDataValues(data)
                                 .RequestAsync();
        }

        /// <summary>
        /// 删除
        /// </summary>
        public static async Task Delete(object id)
        {
            // The id is an object appended by string concatenation, so its ToString text ends the
            // path: prefix plus 7 gives prefix + "7". A null id appends nothing, which leaves the
            // bare prefix.
            await ServiceRequestV2.Delete(HisApiRoutes.ExportJobMainById + id)
                                .RequestAsync();
        }

        /// <summary>
        /// 获取
        /// </summary>
        public static async Task<GyHospitalExportJobMain> Get(object id)
        {
            // Builds the path the same way as Delete.
            var response = await Renneza.Service.Client.ServiceRequestV2.Get(HisApiRoutes.ExportJobMainById + id)
                                .RequestAsync();

            // Maps the "data" value to GyHospitalExportJobMain.
            return response.One<GyHospitalExportJobMain>("data");
        
        }
    }
}

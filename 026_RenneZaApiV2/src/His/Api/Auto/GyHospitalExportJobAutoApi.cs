/*
 * Wraps create, update, delete and read calls for export job records in static async requests
 * built with ServiceRequestV2. The two writes send the whole record as a JSON body to
 * HisApiRoutes.ExportJob. Delete and read identify a record by id plus hospital code, passed as
 * request arguments. The class keeps no fields, so the calls share no state and can be made in any
 * order.
 */
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;
using RenneZa.His.Models.Db;

namespace RenneZa.Api.V2.His.Api.Auto
{
    /// <summary>
    /// 数据导出Job
    /// </summary>
    public class GyHospitalExportJobAutoApi
    {
        /// <summary>
        /// 插入
        /// </summary>
        public static async Task Insert(GyHospitalExportJob data)
        {
            // Insert uses POST and Update uses PUT on the same route, so the HTTP verb alone tells
            // create from update.
            await ServiceRequestV2.Post(HisApiRoutes.ExportJob)
                                .Json()
                                .AddDataValues(data)
                                .RequestAsync();
        }

        /// <summary>
        /// 更新
        /// </summary>
        public static async Task Update(GyHospitalExportJob data)
        {
            await ServiceRequestV2.Put(HisApiRoutes.ExportJob)
                                 .Json()
                                 .AddDataValues(data)
                                 .RequestAsync();
        }

        /// <summary>
        /// 删除
        /// </summary>
        public static async Task Delete(long id, string hospitalCode)
        {
            // Both id and hospitalCode are sent, so a record is addressed by the pair. The id is
            // formatted with ToString, so 42 becomes "42".
            await ServiceRequestV2.Delete(HisApiRoutes.ExportJob)
                                .Arg(HisApiRoutes.IdArg, id.ToString())
                                .Arg(HisApiRoutes.HospitalCodeArg, hospitalCode)
                                .RequestAsync();
        }

        /// <summary>
        /// 获取
        /// </summary>
        public static async Task<GyHospitalExportJob> Get(long id, string hospitalCode)
        {
            // The read goes to ExportJobGet, while the three writes use ExportJob.
            var response = await Renneza.Service.Client.ServiceRequestV2.Get(HisApiRoutes.ExportJobGet)
                                .Arg(HisApiRoutes.IdArg, id.ToString())
                                .Arg(HisApiRoutes.HospitalCodeArg, hospitalCode)
                                .RequestAsync();

            // Deserializes the value under the response's "data" key into a GyHospitalExportJob.
            return response.One<GyHospitalExportJob>("data");
        
        }
    }
}

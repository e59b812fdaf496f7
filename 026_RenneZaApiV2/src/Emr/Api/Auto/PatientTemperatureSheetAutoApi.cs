/*
 * Wraps the remote service's Emr/PatientTemperatureSheet/ resource in four stateless static calls.
 * Insert and Update send the full sheet as a JSON body with POST and PUT. Delete and Get put the
 * id into the path, and Get turns the reply into a sheet.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Renneza.Service.Client;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    /// <summary>
    /// 患者体温单数据表 操作类;
    /// </summary>
	public class PatientTemperatureSheetAutoApi
	{
        /// <summary>
        /// 新增
        /// </summary>
        public static async Task Insert(PatientTemperatureSheet data)
        {
            await ServiceRequestV2.Post($"Emr/PatientTemperatureSheet/").Json().AddDataValues(data, true).RequestAsync();
        }

        /// <summary>
        /// 更新
        /// </summary>
        public static async Task Update(PatientTemperatureSheet data)
        {
            // Goes to the same path as Insert with no id in the URL; only PUT versus POST
            // separates an update from an insert.
            await ServiceRequestV2.Put($"Emr/PatientTemperatureSheet/").Json().AddDataValues(data, true).RequestAsync();
        }
        /// <summary>
        /// 删除
        /// </summary>
        public static async Task Delete(object id)
        {
            await ServiceRequestV2.Delete($"Emr/PatientTemperatureSheet/{id}").RequestAsync();
        }

        /// <summary>
        /// 获取
        /// </summary>
        public static async Task<PatientTemperatureSheet> Get(object id)
        {
            ResponseEntityV2 response = await ServiceRequestV2.Get($"Emr/PatientTemperatureSheet/{id}").RequestAsync();
            // Only the "object" entry of the response is read and converted to a
            // PatientTemperatureSheet; nothing else in the reply is used here.
            return response.One<PatientTemperatureSheet>("object");
        }
    }
}

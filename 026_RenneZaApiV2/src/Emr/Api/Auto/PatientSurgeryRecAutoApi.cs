/*
 * Wraps the remote service's Emr/PatientSurgeryRec/ resource in four static calls. Insert posts
 * the whole record as JSON and Update puts it, while Delete and Get address one record by writing
 * the id into the path. No state is kept between calls, so they can run in any order.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Renneza.Service.Client;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    /// <summary>
    /// 手术安全核查表记录 操作类;
    /// </summary>
	public class PatientSurgeryRecAutoApi
	{
        /// <summary>
        /// 新增
        /// </summary>
        public static async Task Insert(PatientSurgeryRec data)
        {
            await ServiceRequestV2.Post($"Emr/PatientSurgeryRec/").Json().AddDataValues(data, true).RequestAsync();
        }

        /// <summary>
        /// 更新
        /// </summary>
        public static async Task Update(PatientSurgeryRec data)
        {
            // Uses the same id-less path as Insert, so only the HTTP verb tells the two requests
            // apart.
            await ServiceRequestV2.Put($"Emr/PatientSurgeryRec/").Json().AddDataValues(data, true).RequestAsync();
        }
        /// <summary>
        /// 删除
        /// </summary>
        public static async Task Delete(object id)
        {
            // The id is formatted into the path; a null id gives an empty segment and leaves the
            // bare collection path.
            await ServiceRequestV2.Delete($"Emr/PatientSurgeryRec/{id}").RequestAsync();
        }

        /// <summary>
        /// 获取
        /// </summary>
        public static async Task<PatientSurgeryRec> Get(object id)
        {
            ResponseEntityV2 response = await ServiceRequestV2.Get($"Emr/PatientSurgeryRec/{id}").RequestAsync();
            return response.One<PatientSurgeryRec>("object");
        }
    }
}

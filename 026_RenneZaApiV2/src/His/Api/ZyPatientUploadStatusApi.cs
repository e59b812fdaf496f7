/*
 * Static helpers call the remote service: one GET fetches a patient's status records, and one POST
 * sends a status record back.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api
{
    public class ZyPatientUploadStatusApi : ZyPatientUploadStatusAutoApi
    {
        /// <summary>
        /// Sends hospital code, patient code and type as request arguments, then reads the
        /// response's "data" field as a list of status records.
        /// </summary>
        public static async Task<List<ZyPatientUploadStatus>> GetPatientStatus(string hospCode, string patientCode, string type)
        {
            return (await ServiceRequestV2.Get("特殊菜单/再编辑状态列表").Arg("hospCode", hospCode).Arg("patientCode", patientCode).Arg("type", type).RequestAsync())
                .List<ZyPatientUploadStatus>("data");
        }
        
        /// <summary>
        /// Sends the record's values as a JSON body and discards the response.
        /// </summary>
        public static async Task AddOverride(ZyPatientUploadStatus data)
        {
            await ServiceRequestV2.Post("出院病案再编辑修改状态入口").Json().AddDataValues(data).RequestAsync();
        }
    }
}

/*
 * Static helpers send create, update, delete and read requests for a patient diagnosis record to a
 * remote service through the ServiceRequestV2 builder. Insert and Update share one path and send
 * the record's values as a JSON body. Delete and Get append the id to a second path, and Get pulls
 * a single record out of the response.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Renneza.Service.Client;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Api.V2.Emr.Api.Auto
{
    public class PatientDiagnosisRecAutoApi
    {
        /// <summary>
        /// 新增数据
        /// </summary>
        /// <param name="data"></param>
        public static async Task Insert(PatientDiagnosisRec data)
        {
            await ServiceRequestV2.Post("<unreadable 3>")
                .Json()
                .AddDataValues(data)
                .RequestAsync();
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="data"></param>
        public static async Task Update(PatientDiagnosisRec data)
        {
            // This uses the same path as Insert and differs only in using Put instead of Post; the
            // response is not read.
            await ServiceRequestV2.Put("<unreadable 3>")
                .Json()
                .AddDataValues(data)
                .RequestAsync();
        }


        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="id"></param>
        public static async Task Delete(object id)
        {
            // A null id makes id?.ToString() null, and concatenating null adds nothing, so the
            // request goes to the path prefix alone.
            await ServiceRequestV2.Delete("<unreadable 4>" + id?.ToString())
                .RequestAsync();
        }


        /// <summary>
        /// 获取病人诊断记录
        /// </summary>
        public static async Task<PatientDiagnosisRec> Get(object id)
        {
            ResponseEntityV2 resp = await ServiceRequestV2.Get("<unreadable 4>" + id?.ToString())
                .RequestAsync();
            // The same response key is used as for the department record; the extracted record is
            // returned without further checks.
            var data = resp.One<PatientDiagnosisRec>("<unreadable 5>");
            return data;
        }


    }
}

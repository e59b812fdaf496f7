/*
 * Fetches a patient's records of orders issued by doctors from the remote service and maps them to
 * PatientDeptOpRec objects.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Emr.Models.Db;
using RenneZa.Api.V2.Emr.Api.Auto;

namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// 医生开医嘱单记录操作接口
    /// </summary>
    public class PatientDeptOpRecApi : PatientDeptOpRecAutoApi
    {
        /// <summary>
        /// 获取患者医生开医嘱单记录
        /// </summary>
        public static async Task<List<PatientDeptOpRec>> List(long patientId)
        {
            // The patient id is appended to the path, for example 123 gives ListByPatientId/123.
            var result = await ServiceRequestV2.Get("api/PatientDeptOpRec/Query/ListByPatientId/" + patientId.ToString()).RequestAsync(checkResult: true);
            // The rows are mapped with isHis set to true, as in the cost summary list.
            return result.List<PatientDeptOpRec>(isHis: true);
        }
    }
}

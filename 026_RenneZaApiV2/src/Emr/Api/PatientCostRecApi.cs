/*
 * Fetches a patient's cost summary rows, grouped by department, from the remote service and maps
 * them to PatientCostRec objects.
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
    /// 住院费用汇总表操作接口
    /// </summary>
    public class PatientCostRecApi : PatientCostRecAutoApi
    {
        /// <summary>
        /// 获取按科室的费用汇总信息
        /// </summary>
        public static async Task<List<PatientCostRec>> List(long patientId)
        {
            // The patient id is appended to the path, for example 123 gives ListByPatientId/123.
            var result = await ServiceRequestV2.Get("api/PatientCostRec/Query/ListByPatientId/" + patientId.ToString()).RequestAsync(checkResult: true);
            // The rows are mapped with isHis set to true.
            return result.List<PatientCostRec>(isHis: true);
        }
    }
}

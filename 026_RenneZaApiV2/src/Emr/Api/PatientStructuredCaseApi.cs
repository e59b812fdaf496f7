/*
 * Reads a patient's structured case records from the EMR service's AllList endpoint and builds on
 * that call to pick out one record. GetPatientStructuredCase calls List, so each call to either
 * method sends the same single request.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Emr.Models.Db;
using RenneZa.Api.V2.Emr.Api.Auto;


namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// 病人结构化病历接口
    /// </summary>
    public class PatientStructuredCaseApi : PatientStructuredCaseAutoApi
    {
        /// <summary>
        /// 获取病人结构化病历列表
        /// </summary>
        /// <param name="patientId">病人Id</param>
        /// <returns>响应数据</returns>
        public static async Task<List<PatientStructuredCase>> List(long patientId)
        {
            var resp = await ServiceRequestV2.Get(ServiceName.Api.EMR_API + "/PatientStructuredCase/AllList")
                .Arg("patientId", patientId.ToString())
                .RequestAsync("",true);
            return resp.List<PatientStructuredCase>();
        }

        /// <summary>
        /// 返回病人的第一条结构化病历
        /// </summary>
        /// <param name="patientId">病人Id</param>
        /// <returns>第一条记录，没有时为null</returns>
        public static async Task<PatientStructuredCase> GetPatientStructuredCase(long patientId)
        {
            // Each call sends a new request, and nothing is kept between calls.
            var data = await List(patientId);
            // The first record is the first in the order the service returned. The ?. gives null
            // when List yields null, and FirstOrDefault gives null for an empty list.
            return data?.FirstOrDefault();
        }


    }
}

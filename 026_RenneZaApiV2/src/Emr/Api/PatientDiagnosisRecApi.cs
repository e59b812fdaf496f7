/*
 * Wraps remote calls for a patient's diagnosis records: reading them as typed records or as
 * medical-insurance-coded dynamic rows, saving a whole list, and triggering a V1 ETL job. Both
 * reads and the save send the patient id with an admission-diagnosis flag, written as "1"/"0"
 * strings in query arguments but as 1/0 integers in the JSON body. List pushes the blocking
 * ListSync onto the thread pool, while the other methods await the client's asynchronous request
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Common;

using RenneZa.Emr.Models.Db;
using RenneZa.Api.V2.Emr.Api.Auto;


namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// Extends PatientDiagnosisRecAutoApi with calls scoped to one patient and the admission flag.
    /// </summary>
    public class PatientDiagnosisRecApi : PatientDiagnosisRecAutoApi
    {
        #region 查询患者诊断
        /// <summary>  
        /// 查询患者诊断
        /// </summary>  
        /// <param name="patientId">病人id</param>
        /// <param name="isRuYuanDiag">是否入院诊断</param>
        /// <returns>List<PatientDiagnosisRec></returns>
        public async static Task<List<PatientDiagnosisRec>> List(long patientId,bool isRuYuanDiag = false)
        {
            // Task.Run lets callers await the synchronous Request, but the wait still blocks a
            // pool thread rather than using asynchronous I/O.
            return await Task.Run(() =>
            {
                return ListSync(patientId, isRuYuanDiag);
            });
        }
        /// <summary>  
        /// 查询患者诊断
        /// </summary>  
        /// <param name="patientId">病人id</param>
        /// <param name="isRuYuanDiag">是否入院诊断</param>
        /// <returns>List<PatientDiagnosisRec></returns>
        public static List<PatientDiagnosisRec> ListSync(long patientId, bool isRuYuanDiag)
        {
            // Records are read from the Items field of the response entity; the true argument is
            // passed through to List unchanged.
            return ServiceRequestV2.Get(EmrApiMapping.PatientDiagnosisRec.ListPatientDiagnosis)
                .Arg(PatientDiagnosisRec.Fields.PatientId, patientId.ToString())
                .Arg(PatientDiagnosisRec.Fields.IsRuYuanDiag, isRuYuanDiag ? "1" : "0")
                .Request().ResponseEntity.List<PatientDiagnosisRec>(PatientDiagnosisRec.Fields.Items, true);
        }
        #endregion

        #region 查询在院患者医保编码
        /// <summary>  
        /// 查询在院患者医保编码
        /// </summary>  
        /// <param name="patientId">病人id</param>
        /// <param name="isRuYuanDiag">是否入院诊断</param>
        /// <returns>List<dynamic></returns>
        public async static Task<List<dynamic>> ListPatientYbDiag(long patientId,bool isRuYuanDiag)
        {
            var strUrl = EmrApiMapping.PatientDiagnosisRec.ListPatientYbDiag;
            var response = await ServiceRequestV2.Get(strUrl)
                .Arg(PatientDiagnosisRec.Fields.PatientId, patientId.ToString())
                .Arg(PatientDiagnosisRec.Fields.IsRuYuanDiag, isRuYuanDiag ? "1" : "0")
                .RequestAsync();
            return response.Dynamics();
        }
        #endregion

        #region 绑定住院病人诊断信息
        /// <summary>  
        /// 绑定住院病人诊断信息
        /// </summary>  
        /// <param name="patientId">病人id</param>
        /// <param name="list">绑定对象</param>
        /// <param name="isRuyuanDiag">入院诊断</param>
        public static async Task Save(long patientId, List<PatientDiagnosisRec> list,bool isRuyuanDiag)
        {

            var strUrl = EmrApiMapping.PatientDiagnosisRec.PostPatientDiagnosis;
            // The body carries the full list under Items plus the flag as a number, unlike the
            // string query arguments used by the reads.
            var jsonDic = new Dictionary<string, object>
            {
                { PatientDiagnosisRec.Fields.PatientId, patientId },
                { PatientDiagnosisRec.Fields.Items, list },
                { PatientDiagnosisRec.Fields.IsRuYuanDiag, isRuyuanDiag ? 1 : 0 }
            };
            // The response is not read, so the method completes once the request task finishes.
            await ServiceRequestV2.Post(strUrl).Json().AddDataValues(jsonDic).RequestAsync();

        }
        #endregion

        #region Etl V1医生信息医保信息
        /// <summary>  
        /// Etl V1医生信息医保信息
        /// </summary>  
        public async static Task EtlV1()
        {
            var strUrl = EmrApiMapping.PatientDiagnosisRec.EtlV1;
            // Takes no arguments and ignores the response; only the request task is awaited.
            await ServiceRequestV2.Get(strUrl).RequestAsync();
        }
        #endregion
    }
}

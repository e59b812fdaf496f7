/*
 * Calls named remote service operations for smart prescription audit of outpatient and inpatient
 * patients. Each call sends the caller's codes plus the hospital code, which is read from the
 * shared His instance. Every method sends its request synchronously when it is called. It then
 * returns a Task whose body only reads ResponseEntity from the request that has already finished.
 */
using Newtonsoft.Json;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.His;
using RenneZa.His.Common;

namespace RenneZa.ThirdParty.Interface.SmartAudit.Dao
{
    public partial class SmartAuditDao
    {
        /// <summary>
        /// 门诊病人登记信息智能审方
        /// </summary>
        /// <param name="regCode"></param>
        /// <param name="jzCode"></param>
        /// <param name="yzCodeList"></param>
        /// <returns></returns>
        public static Task<ResponseEntityV2> MzSmartAuditRegisterInfo(string regCode, string jzCode, string yzCodeList)
        {
            // Request() runs here, on the caller's thread, before any Task exists. yzCodeList is
            // passed as one string, so the caller decides how several codes are packed into it.
            var response = ServiceRequestV2.Get("MzSmartAuditRegisterInfo")
                .Arg("regCode", regCode)
                .Arg("jzCode", jzCode)
                .Arg("yzCodeList", yzCodeList)
                .Arg("hosCode", His.Common.His.his.HospitalCode)
                .Request();
            // Task.Run adds no concurrency to the request itself. Whatever work Request() does is
            // done before this method returns, and the Task only hands back a value that is
            // already fetched.
            return Task.Run(() =>
            {
                return response.ResponseEntity;
            });
        }

        /// <summary>
        /// 门诊病人处方智能审方
        /// </summary>
        /// <param name="regCode"></param>
        /// <param name="cfCodeList"></param>
        /// <returns></returns>
        public static Task<ResponseEntityV2> MzSmartAuditChuFangInfo(string regCode, string cfCodeList)
        {
            var response = ServiceRequestV2.Get("MzSmartAuditChuFangInfo")
                .Arg("regCode", regCode)
                .Arg("cfCodeList", cfCodeList)
                .Arg("hosCode", His.Common.His.his.HospitalCode)
                .Request();
            return Task.Run(() =>
            {
                return response.ResponseEntity;
            });
        }


        /// <summary>
        /// 住院病人登记信息智能审方
        /// </summary>
        /// <param name="patientCode"></param>
        /// <param name="patientYbCode"></param>
        /// <returns></returns>
        public static Task<ResponseEntityV2> ZySmartAuditRegisterInfo(string patientCode, int patientYbCode)
        {
            // patientYbCode is the only int argument in these methods, and it goes to Arg as an
            // int rather than as a string code.
            var response = ServiceRequestV2.Get("ZySmartAuditRegisterInfo")
                .Arg("patientCode", patientCode)
                .Arg("patientYbCode", patientYbCode)
                .Arg("hosCode", His.Common.His.his.HospitalCode)
                .Request();
            return Task.Run(() =>
            {
                return response.ResponseEntity;
            });
        }

        /// <summary>
        /// 住院病人结算信息智能审方
        /// </summary>
        /// <param name="patientCode"></param>
        /// <param name="patientType"></param>
        /// <returns></returns>
        public static Task<ResponseEntityV2> ZySmartAuditSettInfo(string patientCode, string patientType)
        {
            // hosCode is dereferenced from the shared His object on every call, so that object
            // must be set before any audit method runs.
            var response = ServiceRequestV2.Get("ZySmartAuditSettInfo")
                .Arg("patientCode", patientCode)
                .Arg("patientType", patientType)
                .Arg("hosCode", His.Common.His.his.HospitalCode)
                .Request();
            return Task.Run(() =>
            {
                return response.ResponseEntity;
            });
        }

    }
}

/*
 * Wraps remote service calls that read and save patient vital-sign data through ServiceRequestV2.
 * Each method builds one request and awaits it with ConfigureAwait(false). It then either maps the
 * reply's LIST1 entry onto a typed list or returns untyped dynamic rows. The methods share no
 * state and need no call order. The range queries send hospCode, patientId and a begin/end pair,
 * while the ward query filters by department, admission date and test time.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;

namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// Adds hand-written calls on top of the PatientTemperatureSheetAutoApi base; every member
    /// shown is static.
    /// </summary>
    public class PatientTemperatureSheetApi : Auto.PatientTemperatureSheetAutoApi
    {
        /// <summary>
        /// 应该记录日期，不一样（可能为空）
        /// </summary>
        /// <param name="patientId"></param>
        /// <returns></returns>
        public static async System.Threading.Tasks.Task<List<dynamic>> ListTestDate(long patientId)
        {
            // Unlike the other queries, this is a GET with the patient id passed as a string
            // argument, and the rows come back as dynamic objects.
            return (await ServiceRequestV2
                .Get("bt-应该记录的日期LIST2")
                .Arg("patientId", patientId.ToString())
                .RequestAsync()
                .ConfigureAwait(false)
                ).Dynamics();
        }
        /// <summary>
        /// 医嘱体征
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="patientId"></param>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public static async System.Threading.Tasks.Task<List<PatientBtModel>> ListTest(
            string hospCode,
            long patientId,
            DateTime begin,
            DateTime end)
        {
            // Posts the same endpoint and body as List, but without IgnoreTimeCheck, and reads
            // LIST1 as raw key/value rows instead of binding it straight to a model.
            List<Dictionary<string, object>> a1 = (await ServiceRequestV2
                .Post("bt-医嘱数据LIST2")
                .AddDataValues(new Dictionary<string, object>()
                {
                    {"hospCode", hospCode },
                    {"patientId", patientId },
                    {"begin", begin },
                    {"end", end },
                }, false, false)
                .RequestAsync()
                .ConfigureAwait(false)
                ).List<Dictionary<string, object>>("LIST1", true);
            // DbDataConvert.ParseCameCaseList maps the raw rows onto PatientBtModel, with '_'
            // passed as the separator character.
            return DbDataConvert.ParseCameCaseList<PatientBtModel>(a1, '_');
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async System.Threading.Tasks.Task Save(
            PatientTemperatureSheet data)
        {
            // A null Id is replaced by 0 so the posted JSON carries a number; the change is made
            // on the caller's object, which still holds Id = 0 after the call.
            if (data.Id == null)
            {
                data.Id = 0;
            }
            // Sends the whole entity as a JSON body; no value is read from the reply.
            await ServiceRequestV2
            .Post("bt-医嘱数据-保存3")
            .Json()
            .AddDataValues(data, true, false)
            .RequestAsync()
            .ConfigureAwait(false)
            ;
        }

        /// <summary>
        /// 请使用新接口，会自动保存
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="patientId"></param>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public static async System.Threading.Tasks.Task<List<PatientTemperatureSheet>> List(
            string hospCode,
            long patientId,
            DateTime begin,
            DateTime end)
        {
            // IgnoreTimeCheck is set here, and LIST1 binds directly to PatientTemperatureSheet,
            // with no ParseCameCaseList step as in ListTest.
            return (await ServiceRequestV2
                .Post("bt-医嘱数据LIST2")
                .AddDataValues(new Dictionary<string, object>()
                {
                    {"hospCode", hospCode },
                    {"patientId", patientId },
                    {"begin", begin },
                    {"end", end },
                }, false, false)
                .IgnoreTimeCheck()
                .RequestAsync()
                .ConfigureAwait(false)
                ).List<PatientTemperatureSheet>("LIST1", true);
        }
        /// <summary>
        /// 手术记录
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="patientId"></param>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public static async System.Threading.Tasks.Task<List<dynamic>> ListSurgery(
            string hospCode,
            long patientId,
            DateTime begin,
            DateTime end)
        {
            // Uses the same body as List and also sets IgnoreTimeCheck, but targets the surgery
            // endpoint and returns dynamic rows.
            return (await ServiceRequestV2
                .Post("bt-手术数据LIST2")
                .AddDataValues(new Dictionary<string, object>()
                {
                    {"hospCode", hospCode },
                    {"patientId", patientId },
                    {"begin", begin },
                    {"end", end },
                }, false, false)
                .IgnoreTimeCheck()
                .RequestAsync()
                .ConfigureAwait(false)
                ).Dynamics();
        }
        /// <summary>
        /// 病区患者体征数据
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="deptId"></param>
        /// <param name="ryDate"></param>
        /// <param name="testTimeId"></param>
        /// <param name="testDate"></param>
        /// <returns></returns>
        public static async System.Threading.Tasks.Task<List<PatientBtModel>> ListDeptPatientTest(
            string hospCode,
            long deptId,
            DateTime ryDate,
            long testTimeId,
            DateTime testDate)
        {
            // testTimeId and testDate are sent under the keys decorateTestTimeId and
            // decorateTestDate. Renaming the C# parameters leaves the request unchanged, but
            // renaming these dictionary keys changes it.
            List<Dictionary<string, object>> a1 = (await ServiceRequestV2
                .Post("bt-病区患者体征")
                .AddDataValues(new Dictionary<string, object>()
                {
                    {"hospCode", hospCode },
                    {"deptId", deptId },
                    {"ryDate", ryDate },
                    {"decorateTestTimeId", testTimeId },
                    {"decorateTestDate", testDate },
                }, false, false)
                .RequestAsync()
                .ConfigureAwait(false)
                ).List<Dictionary<string, object>>("LIST1", true);
            return DbDataConvert.ParseCameCaseList<PatientBtModel>(a1, '_');
        }
    }
}

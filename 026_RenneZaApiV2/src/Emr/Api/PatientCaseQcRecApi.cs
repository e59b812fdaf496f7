/*
 * Client-side wrappers that send patient-case quality-control record requests to a remote service:
 * paged and filtered warning queries, a lock check, and lock, unlock and apply-unlock commands.
 * Each method builds its request from a relative API path and awaits it, adding no local state.
 * CheckDocIsLocked reuses ListDoctorWarn with status "locked" and turns any match into an
 * exception, so callers can use it as a guard before changing a document.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Newtonsoft.Json.Linq;
using RenneZa.Emr.Models.Db;
using RenneZa.Api.V2.Emr.Api.Auto;
using Renneza.Service.Client.Data;

namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// 病例质控具体扣分记录表操作接口
    /// </summary>
    public class PatientCaseQcRecApi : PatientCaseQcRecAutoApi
    {
        /// <summary>
        /// 分页获取预警记录
        /// </summary>
        public static async Task<Paged<dynamic>> ListWarnByPage(string hospCode, string ksIds, DateTime begin, DateTime end,
            string warnType, string zyDoctorId, int size, int page)
        {
            var req = new ReqV2();
            // Filters go in as JSON data values, while size and page are added separately as
            // paging arguments.
            req.Api("api/PatientCaseQcRec/Query/ListWarnByPage").Json()
                .AddDataValues(new Dictionary<string, object>()
                {
                    { "hospCode", hospCode },
                    { "ksIds", ksIds },
                    { "begin", begin },
                    { "end", end },
                    { "warnType", warnType },
                    { "zyDoctorId", zyDoctorId },
                })
                .Add("size", size).Add("page", page);
            // ListPageDynamics returns the page of untyped rows as it comes back from the service.
            var result = await req.ListPageDynamics();
            return result;
        }

        public static async Task<List<dynamic>> ListDoctorWarn(Dictionary<string, object> queryData)
        {
            // queryData is forwarded unchanged, so its keys alone decide which filters the service
            // applies.
            var result = await ServiceRequestV2
                .Post("api/PatientCaseQcRec/Query/ListDoctorWarn").Json()
                .AddDataValues(queryData)
                .RequestAsync(checkResult: true);
            return result.Dynamics();
        }

        public static async Task CheckDocIsLocked(string hospCode, long patientId, int docId)
        {
            var locked = await ListDoctorWarn(new Dictionary<string, object>()
            {
                {"hospCode", hospCode },
                {"patientId", patientId },
                {"docId", docId },
                {"status", "locked" }
            });
            // The null-conditional check treats a null result the same as an empty one, meaning
            // not locked; only one or more rows throw.
            if (locked?.Count > 0)
            {
                throw new Exception("病例归档已被锁定，无法修改文书");
            }
        }

        public static async Task Lock(long id)
        {
            // The record id goes into the URL path and no body is sent.
            await ServiceRequestV2
                .Put("api/PatientCaseQcRec/Lock/" + id.ToString()).RequestAsync(checkResult: true);
        }

        public static async Task Unlock(long patientId, long zyDoctorId, long lockRecId)
        {
            // Unlike Lock, the three ids are sent as named string arguments rather than as a path
            // segment.
            await ServiceRequestV2
                .Put("api/PatientCaseQcRec/Unlock").Arg("patientId", patientId.ToString())
                .Arg("zyDoctorId", zyDoctorId.ToString()).Arg("lockRecId", lockRecId.ToString())
                .RequestAsync(checkResult: true);
        }

        public static async Task ApplyUnlock(long id)
        {
            // Like Lock, this sends only the id in the path.
            await ServiceRequestV2
                .Put("api/PatientCaseQcRec/ApplyUnlock/" + id.ToString()).RequestAsync(checkResult: true);
        }
    }
}

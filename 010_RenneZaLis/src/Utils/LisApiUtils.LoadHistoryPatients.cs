/*
 * Builds query-parameter dictionaries and sends GET requests through ServiceRequestV2 to endpoints
 * named by LisConstant. The endpoints cover group tree data for an organization, project data
 * under a group, and history records filtered by apply dates, patient, equipment, department,
 * doctors and sample types. Some methods return the whole ResponseEntityV2 from RequestAsync; the
 * rest return a list read by RequestList with the LisConstant.DATAS key. The methods keep no state
 * between calls, but one overload reads the current department id from His.Common.His.his each
 * time it runs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Lis.Models.Db;
using RenneZa.Common;

namespace RenneZa.Lis.Utils
{
    public partial class LisApiUtils
    {
        /// <summary>
        /// Passes orgCode to HIS_GROUP_DATAS and returns the whole response, so the caller has to
        /// check it for success and read the payload itself.
        /// </summary>
        public static async Task<ResponseEntityV2> LoadHospitalTreeData(string orgCode)
        {
            return await ServiceRequestV2.Get(LisConstant.HIS_GROUP_DATAS)
                                   .Arg("orgCode",orgCode)
                                   .RequestAsync();
        }


        public static async Task<ResponseEntityV2> LoadXiangMuData(string groupId)
        {
            // The paging values are fixed at pageSize 200 and pageIndex 0, so each call asks for
            // the first page only and the caller has no way to request a later one.
            var pArgs = new Dictionary<string, object>()
            {
                {"pageSize",200},
                {"pageIndex",0},
                {"toggle",1},
                {"groupId",groupId},
            };
            return await ServiceRequestV2.Get(LisConstant.GROUP_PROJECT_DATAS)
                                       .Args(pArgs)
                                       .RequestAsync();
        }

        /// <summary>
        /// This overload takes sixteen filters and returns a list, while the one further down adds
        /// applyState and returns the full response. Because every filter is a string, C# chooses
        /// between them by argument count: 16 arguments bind here and 17 bind to the other.
        /// </summary>
        public static async Task<List<object>> LoadHistoryPatients(
            int pageSize, 
            int pageIndex, 
            string applyBegin,
            string applyEnd,
            string patientName,
            string patientCode,
            string equipId,
            string applyDept,
            string applyDoctor,
            string testType,
            string groupId,
            string sendType,
            string exemplarType,
            string registerDoctor,
            string receiveDoctor,
            string auditDoctor
            )
        {
            // The keys must match the server's parameter names exactly. Every filter is forwarded
            // as given, and nothing here trims values or drops null or empty ones.
            var pArgs = new Dictionary<string, object>()
            {
                {"pageSize",pageSize},
                {"pageIndex",pageIndex},
                {"applyBegin",applyBegin},
                {"applyEnd",applyEnd},
                {"patientName",patientName},
                {"patientCode",patientCode},
                {"equipId",equipId},
                {"applyDept",applyDept},
                {"applyDoctor",applyDoctor},
                {"testType",testType},
                {"groupId",groupId},
                {"sendType",sendType},
                {"exemplarType",exemplarType},
                {"registerDoctor",registerDoctor},
                {"receiveDoctor",receiveDoctor},
                {"auditDoctor",auditDoctor},

            };
            // The caller gets only the list that RequestList reads under LisConstant.DATAS, not
            // the full response that the applyState overload returns.
            return await ServiceRequestV2.Get(LisConstant.HISTORY_APPLY_GROUPS)
              .Args(pArgs)
              .RequestList<object>(LisConstant.DATAS);
        }

        /// <summary>
        /// Uses the same sixteen filters and dictionary as the list overload of
        /// LoadHistoryPatients, and only the endpoint differs. When a filter is added to or renamed
        /// in one of these three methods, the dictionaries in the other two need the same change.
        /// </summary>
        public static async Task<List<object>> LoadHistoryPatientGroupDetails(
            int pageSize,
            int pageIndex,
            string applyBegin,
            string applyEnd,
            string patientName,
            string patientCode,
            string equipId,
            string applyDept,
            string applyDoctor,
            string testType,
            string groupId,
            string sendType,
            string exemplarType,
            string registerDoctor,
            string receiveDoctor,
            string auditDoctor
            )
        {
            var pArgs = new Dictionary<string, object>()
            {
                {"pageSize",pageSize},
                {"pageIndex",pageIndex},
                {"applyBegin",applyBegin},
                {"applyEnd",applyEnd},
                {"patientName",patientName},
                {"patientCode",patientCode},
                {"equipId",equipId},
                {"applyDept",applyDept},
                {"applyDoctor",applyDoctor},
                {"testType",testType},
                {"groupId",groupId},
                {"sendType",sendType},
                {"exemplarType",exemplarType},
                {"registerDoctor",registerDoctor},
                {"receiveDoctor",receiveDoctor},
                {"auditDoctor",auditDoctor},

            };
            return await ServiceRequestV2.Get(LisConstant.HISTORY_APPLY_GROUP_DETAILS)
              .Args(pArgs)
              .RequestList<object>(LisConstant.DATAS);
        }


        /// <summary>
        /// This is the third copy of the sixteen-filter query, sent to HISTORY_APPLY_RESULTS and
        /// read as a list of plain objects.
        /// </summary>
        public static async Task<List<object>> LoadHistoryPatientResults(
            int pageSize,
            int pageIndex,
            string applyBegin,
            string applyEnd,
            string patientName,
            string patientCode,
             string equipId,
            string applyDept,
            string applyDoctor,
            string testType,
            string groupId,
            string sendType,
            string exemplarType,
            string registerDoctor,
            string receiveDoctor,
            string auditDoctor
            )
        {
            var pArgs = new Dictionary<string, object>()
            {
                {"pageSize",pageSize},
                {"pageIndex",pageIndex},
                {"applyBegin",applyBegin},
                {"applyEnd",applyEnd},
                {"patientName",patientName},
                {"patientCode",patientCode},
                {"equipId",equipId},
                {"applyDept",applyDept},
                {"applyDoctor",applyDoctor},
                {"testType",testType},
                {"groupId",groupId},
                {"sendType",sendType},
                {"exemplarType",exemplarType},
                {"registerDoctor",registerDoctor},
                {"receiveDoctor",receiveDoctor},
                {"auditDoctor",auditDoctor},

            };
            return await ServiceRequestV2.Get(LisConstant.HISTORY_APPLY_RESULTS)
              .Args(pArgs)
              .RequestList<object>(LisConstant.DATAS);
        }


        /// <summary>
        /// Adds applyState between patientCode and equipId and returns the whole ResponseEntityV2,
        /// so the caller handles the status and the DATAS extraction itself.
        /// </summary>
        public static async Task<ResponseEntityV2> LoadHistoryPatients(
            int pageSize,
            int pageIndex,
            string applyBegin,
            string applyEnd,
            string patientName,
            string patientCode,
            string applyState,
            string equipId,
            string applyDept,
            string applyDoctor,
            string testType,
            string groupId,
            string sendType,
            string exemplarType,
            string registerDoctor,
            string receiveDoctor,
            string auditDoctor
)
        {
            var pArgs = new Dictionary<string, object>()
            {
                {"pageSize",pageSize},
                {"pageIndex",pageIndex},
                {"applyBegin",applyBegin},
                {"applyEnd",applyEnd},
                {"patientName",patientName},
                {"patientCode",patientCode},
                {"applyState",applyState},
                 {"equipId",equipId},
                {"deptId",His.Common.His.his.DepartmentId},
                {"applyDept",applyDept},
                {"applyDoctor",applyDoctor},
                {"testType",testType},
                {"groupId",groupId},
                {"sendType",sendType},
                {"exemplarType",exemplarType},
                {"registerDoctor",registerDoctor},
                {"receiveDoctor",receiveDoctor},
                {"auditDoctor",auditDoctor},

            };
            return await ServiceRequestV2.Get(LisConstant.HISTORY_APPLY_DATAS)
              .Args(pArgs)
              .RequestAsync();
        }

        /// <summary>
        /// Sends only applyId. The result is typed as DbResultCompare rather than object, so the
        /// entries in the response are mapped onto that model.
        /// </summary>
        public static async Task<List<DbResultCompare>> LoadHistoryResultCompare(
          string applyId
          )
        {
            var pArgs = new Dictionary<string, object>()
            {
                {"applyId",applyId},
            };
            return await ServiceRequestV2.Get(LisConstant.HOSTORY_RESULT_COMPARE)
              .Args(pArgs)
              .RequestList<DbResultCompare>(LisConstant.DATAS);
        }

        public static async Task<List<object>> GetHisDepartment()
        {
            try
            {
                // The wait comes first so that LoadTableData reads the department table only after
                // the local cache reports that it has loaded.
                await His.Common.HisCache.HisLocalCacheUtil.WaitCacheLoaded();
                return His.Common.HisCache.HisLocalCacheUtil.LoadTableData(His.Common.HisCache.HisLocalCacheUtil.Department,null);
            }
            catch (Exception e)
            {
                // Any exception, whether from waiting or from reading, becomes a null return
                // instead of propagating, so callers must check for null before using the list.
                return null;
            }
        }
    }
}

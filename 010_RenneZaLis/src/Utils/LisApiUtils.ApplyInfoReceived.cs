/*
 * Static wrappers around the LIS service's HTTP endpoints: tube types, base equipment items, exam
 * applications, application status, device numbers, device dictionaries and daily counts. Each
 * method builds a ServiceRequestV2 for a LisConstant route and attaches arguments from a
 * dictionary or Arg calls. Most then await either RequestAsync or RequestOne, which reads the
 * "datas" field. Methods taking isCrm switch both the route and the base URL between the CRM
 * service and the regular apply service.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.Lis.Models;
using RenneZa.Lis.Third;
using RenneZa.Lis.Valid;
using RenneZa.Common;

namespace RenneZa.Lis.Utils
{
    public partial class LisApiUtils
    {
        /// <summary>
        /// ==========================《试管类型管理》==============================
        /// </summary>
        public static async Task<List<ExemplarInfo>> ExemplarTypeDatas(StateType stateType)
        {
            // Paging is fixed, so only the first page of at most 200 tube types is requested. The
            // state is sent as the enum's GetHashCode value, not its name.
            var rsp = await ServiceRequestV2.Get(LisConstant.EXEMPLAR_TYPE_DATAS)
                .Args(new Dictionary<string, object> { { "pageSize", 200 }, { "pageIndex", 0 }, { "state", stateType.GetHashCode() } })
                .RequestAsync();

            // The entries are read from the "datas" field of the response.
            return rsp.List<ExemplarInfo>("datas", true);
        }
        /// <summary>
        /// =========================《基础项目管理》===============================
        /// </summary>
        public static async Task<ResponseEntityV2> BaseEquipmentDatasAsync(int pageSize, int pageIndex, StateType stateType, string key, string typeId, bool global)
        {
            // The awaited response entity is returned as is, so the caller reads the paging data
            // itself. The key, typeId and global filters are always sent.
            return await ServiceRequestV2.Get(LisConstant.BASE_EQUIPMENT_DATAS)
                .Args(new Dictionary<string, object> { { "pageSize", pageSize }, { "pageIndex", pageIndex }, { "state", stateType.GetHashCode() }, { "key", key },
                    {"typeId", typeId}, {"global", global } })
                .RequestAsync();
        }
        /// <summary>
        /// ==========================《项目申请单管理》=================================
        /// </summary>
        public static async Task<ResponseEntityV2> ExamTordaVioatasAsync(int pageSize, int pageIndex, string date)
        {
            return await ServiceRequestV2.Get(LisConstant.EXAM_PROJECT_DATAS)
                .Args(new Dictionary<string, object> { { "pageSize", pageSize }, { "pageIndex", pageIndex }, { "date", date } })
                .RequestAsync();
        }

        public static async Task<List<ApplyProject>> ApplyProjectAsync(string applyId)
        {
            // RequestOne deserializes the "datas" field straight into the project list for this
            // one application.
            return await ServiceRequestV2.Get(LisConstant.APPLY_PROJECT)
               .Args(new Dictionary<string, object> { { "applyId", applyId } })
               .RequestOne<List<ApplyProject>>("datas");
        }

        public static async Task ApplyResultsUpdateAsync(bool isCrm, ApplyResultsModel resultsModel)
        {
            // CRM updates go to CRM_INFO_AUTH at CRMRequestUrl, and other updates go to
            // APPLY_INFO_AUTH with "" passed as the URL argument. The model is sent as a JSON
            // body.
            await ServiceRequestV2.Post(isCrm ? LisConstant.CRM_INFO_AUTH : LisConstant.APPLY_INFO_AUTH)
                 .Json().AddDataValues(resultsModel)
                 .RequestAsync(isCrm ? LisConstant.CRMRequestUrl : "");
        }

        /// <summary>
        /// =========================《检验单状态接口》=====================================
        /// </summary>
        public static async Task<bool> ApplyInfoReceived(bool isCrm, string orgCode, string applyId, int state, string patientCode, List<string> groupIds, string lisApplyId = "")
        {
            // The two payloads differ. CRM gets state folded to 1 or 0 (state 1 gives 1, state 3
            // gives 0) plus patientCode. The apply service gets the state unchanged plus
            // lisApplyId.
            var args = isCrm ? new Dictionary<string, object> {
                { "orgCode", orgCode }, { "applyId", applyId },{ "state",state == 1 ? 1 : 0},{ "patientCode",patientCode}, { "groupIds", groupIds },
            }
             : new Dictionary<string, object> {
                { "orgCode", orgCode }, { "applyId", applyId },{ "state",state},{ "lisApplyId", lisApplyId},{ "groupIds", groupIds },
            };

            await ServiceRequestV2.Post(isCrm ? LisConstant.CRM_INFO_RECEIVED : LisConstant.APPLY_INFO_RECEIVED)
              .Json().AddDataValues(args)
              .RequestAsync(isCrm ? LisConstant.CRMRequestUrl : "");

            // The response is not inspected, so the result is true whenever the awaited post
            // returns.
            return true;
        }
        /// <summary>
        ///【检验单状态更新】
        /// </summary>
        public static async Task<int> ApplyStateChange(string applyId, int state)
        {
            // No Json() call precedes AddDataValues here, unlike the two isCrm posts. The updated
            // value is read as an int from "datas".
            return await ServiceRequestV2.Post(LisConstant.APPLY_STATE_CHANGE)
               .AddDataValues(new Dictionary<string, object> { { "applyId", applyId }, { "state", state } })
               .RequestOne<int>("datas");
        }

        //修改设备号
        public static async Task<bool> MachineNoChange(string machineCode, string applyId)
        {
            return await ServiceRequestV2.Post(LisConstant.MACHINE_NO_CHANGE)
              .AddDataValues(new Dictionary<string, object> { { "machineCode", machineCode }, { "applyId", applyId } })
              .RequestOne<bool>("datas");
        }
        /// <summary>
        /// ==========================《设备字典查询接口》=======================
        /// 【获取波特率数据】
        /// </summary>
        public static async Task<List<WdDict>> WdDictDatasByCommuSpeed()
        {
            // Both dictionary getters delegate to WdDictDatas and differ only in the dictionary
            // type constant passed.
            return await WdDictDatas(LisConstant.CommuSpeed);
        }
        /// <summary>
        /// 【获取数据位】
        /// </summary>
        public static async Task<List<WdDict>> WdDictDatasByDataBits()
        {
            return await WdDictDatas(LisConstant.DataBits);
        }
        /// <summary>
        /// 获取某一设备当天添加的申请单数量
        /// </summary>
        public static async Task<int> GetDayMachineNoCount(string applyDate, string endDate, bool isLoadEquip, string equipId)
        {
            // isLoadEquip is sent as "Y_" or "N_" under the key "isLockEquip". The static His.his
            // is cast to His, so any other type throws InvalidCastException, and a null value
            // throws when DepartmentId is read.
            return await ServiceRequestV2.Get(LisConstant.DAY_MACHINE_NO_COUNTS).Arg("applyDate", applyDate).Arg("endDate", endDate)
              .Arg("isLockEquip", isLoadEquip ? "Y_" : "N_").Arg("equipId", equipId).Arg("his", ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).DepartmentId).RequestOne<int>("datas");
        }
    }
}

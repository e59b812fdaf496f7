/*
 * Wraps calls to a laboratory service through ServiceRequestV2 by building each request from the
 * method arguments, sending it to a LisConstant endpoint, and returning a typed result or the raw
 * response entity. The methods keep no state between calls, so they can be called in any order.
 * GetDayMachineNoDataList also reads a department id from a static member instead of taking it as
 * a parameter. DeleteApplyGroupProjectAsync and EquipResult pick their endpoint at run time, by
 * the isAdd flag and by whether an instrument id was given.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Lis.Models;
using RenneZa.Lis.Models.Db;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.Utils
{
    /// <summary>
    /// 检验Api
    /// </summary>
    public partial class LisApiUtils
    {
        /// <summary>
        /// 根据申请号删除申请信息
        /// </summary>
        /// <param name="applyCode">applyCode</param>
        /// <returns></returns>
        public static async Task DeleteApplyInfoAsync(string applyCode)
        {
            // The server expects the key "applyId", so the application code is sent under that
            // name, and the string reply is awaited but discarded.
            await Renneza.Service.Client.ServiceRequestV2.Post($"{LisConstant.DELETE_APPLY_INFO}")
                .Add("applyId", applyCode)
                .RequestOne<string>();
        }
        /// <summary>
        /// 根据申请号添加或删除申请组合信息
        /// </summary>
        /// <param name="applyCode">applyCode</param>
        /// <param name="isAdd">added</param>
        /// <param name="id">id</param>
        /// <param name="name">name</param>
        /// <param name="projectId">projectId</param>
        /// <returns></returns>
        public static async Task DeleteApplyGroupProjectAsync(string applyCode, bool isAdd, string id, string name, string projectId)
        {
            // Despite the method name, isAdd true posts to the add endpoint with the same four
            // fields, and only false deletes.
            await Renneza.Service.Client.ServiceRequestV2.Post($"{(isAdd ? LisConstant.ADD_APPLY_GROUP : LisConstant.DELETE_APPLY_GROUP_PROJECT)}")
                .Add("applyId", applyCode)
                .Add("id", id)
                .Add("name", name)
                .Add("projectId", projectId)
                .RequestAsync();
        }
        /// <summary>
        /// 当日机器号数据
        /// </summary>
        public static async Task<List<ApplyPatientInfo>> GetDayMachineNoDataList(int pageSize, int pageIndex, string applyDate, string applyDateEnd, string applyId, bool isLoadEquip, string equipId)
        {
            // The flag goes out as the string "1" or "0" rather than a boolean, and the department
            // comes from shared state, so every caller queries the department currently set there.
            var req = new Dictionary<string, object>
            {
                [nameof(pageSize)] = pageSize,
                [nameof(pageIndex)] = pageIndex,
                [nameof(applyDate)] = applyDate,
                [nameof(applyDateEnd)] = applyDateEnd,
                [nameof(applyId)] = applyId,
                [nameof(isLoadEquip)] = isLoadEquip ? "1" : "0",
                ["department"] = His.Common.His.his.DepartmentId,
                [nameof(equipId)] = equipId,
            };
            // The response is read as a list of ApplyPatientInfo, while the list methods below
            // return the raw ResponseEntityV2 for the caller to unpack.
            return await Renneza.Service.Client.ServiceRequestV2.Get($"{LisConstant.DAY_MACHINE_NO_DATAS}")
                .Args(req)
                .RequestList<ApplyPatientInfo>();
        }
        /// <summary>
        /// 通道变更数据
        /// </summary>
        public static async Task<Renneza.Service.Client.ResponseEntityV2> ChannelChangeDataList(int pageSize, int pageIndex, string key)
        {
            // stateType is fixed at 1 here, unlike GroupDataList, where the caller supplies it.
            var req = new Dictionary<string, object>
            {
                [nameof(pageSize)] = pageSize,
                [nameof(pageIndex)] = pageIndex,
                ["stateType"] = 1,
                [nameof(key)] = key,
            };
            return await Renneza.Service.Client.ServiceRequestV2.Get($"{LisConstant.CHANNEL_CHANGE_DATAS}")
                .Args(req)
                .RequestAsync();
        }
        /// <summary>
        /// 组合
        /// </summary>
        public static async Task<Renneza.Service.Client.ResponseEntityV2> GroupDataList(int pageSize, int pageIndex, StateType stateType, string key, string typeId, bool @global)
        {
            // The @ only escapes the keyword, so nameof(@global) yields the key "global", and the
            // enum goes out as its GetHashCode value, not as its name.
            var req = new Dictionary<string, object>
            {
                [nameof(pageSize)] = pageSize,
                [nameof(pageIndex)] = pageIndex,
                [nameof(stateType)] = stateType.GetHashCode(),
                [nameof(key)] = key,
                [nameof(typeId)] = typeId,
                [nameof(@global)] = @global,
            };
            return await Renneza.Service.Client.ServiceRequestV2.Get($"{LisConstant.GROUP_DATAS}")
                .Args(req)
                .RequestAsync();
        }
        /// <summary>
        /// 仪器组
        /// </summary>
        public static async Task<Renneza.Service.Client.ResponseEntityV2> EquipmentGroupDataList()
        {
            // Asks for one page of up to 200 groups starting at page index 0, with stateType 1,
            // and any groups past the first 200 are not fetched.
            var req = new Dictionary<string, object>
            {
                ["pageSize"] = 200,
                ["pageIndex"] = 0,
                ["stateType"] = 1
            };
            return await Renneza.Service.Client.ServiceRequestV2.Get($"{LisConstant.EQUIPMENT_GROUP_DATAS_HOS}")
                .Args(req)
                .RequestAsync();
        }
        /// <summary>
        /// 紧急程度
        /// </summary>
        /// <returns></returns>
        public static async Task<List<WdDict>> GetWdDictDatas()
        {
            // Emergency levels are loaded through the shared dictionary lookup with the
            // EmergencyLevel key.
            return await WdDictDatas(LisConstant.EmergencyLevel);
        }
        /// <summary>
        /// 仪器的检验结果
        /// </summary>
        /// <param name="equipId">仪器Id</param>
        /// <param name="applyId">申请Id</param>
        /// <param name="date">年月日</param>
        /// <param name="number">样本号</param>
        /// <returns></returns>
        public static async Task<List<HospitalEquipResult>> EquipResult(string equipId, string applyId, string date, string number)
        {
            var hasApply = false;
            var req = new Dictionary<string, object>();
            // The instrument id decides the query mode: with equipId null or empty only applyId is
            // sent, and otherwise applyId is dropped even if it was given.
            if (string.IsNullOrEmpty(equipId))
            {
                // For example, EquipResult(null, "A1", d, n) sends only applyId "A1" to the apply
                // endpoint and ignores d and n.
                hasApply = true;
                req.Add("applyId", applyId);
            }
            else
            {
                // For example, EquipResult("E1", "A1", d, n) sends equipId, date and number to the
                // day endpoint, and "A1" is not sent.
                req.Add("equipId", equipId);
                req.Add("date", date);
                req.Add("number", number);
            }
            // The endpoint must match the keys added above, so hasApply selects APPLY_EQUIP_RESULT
            // only in the applyId mode.
            return await Renneza.Service.Client.ServiceRequestV2.Get($"{(hasApply ? LisConstant.APPLY_EQUIP_RESULT : LisConstant.DAY_EQUIP_RESULT)}")
                .Args(req)
                .RequestOne<List<HospitalEquipResult>>();
        }
        /// <summary>
        /// 仪器的机器号
        /// </summary>
        /// <returns></returns>
        public static async Task<EquipMachineNumber> MachineNumberGet(string equipmentId)
        {
            // The instrument id goes in the POST body under "equipmentId", and the reply is read
            // as one EquipMachineNumber.
            return await Renneza.Service.Client.ServiceRequestV2.Post($"{LisConstant.MACHINE_NUMBER_GET}")
                .Add("equipmentId", equipmentId)
                .RequestOne<EquipMachineNumber>();
        }
        /// <summary>
        /// 获取质量控制的仪器组
        /// </summary>
        /// <returns></returns>
        public static async Task<List<QcEquipFunction>> EquipList()
        {
            // Takes no arguments and sends no query parameters, so the full quality-control
            // instrument list comes back in one call.
            return await Renneza.Service.Client.ServiceRequestV2.Get($"{LisConstant.QC_EQUIP_FUNCTION_LIST}")
                .RequestList<QcEquipFunction>();
        }
    }
}

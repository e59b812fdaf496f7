/*
 * Static helpers that call the backend through ServiceRequestV2 for hospital parameters,
 * dictionary entries, machine numbering settings and paged lists. Hospital parameters are kept in
 * the shared static LisConstant.HospitalParamDatas, so once it holds entries no further request is
 * made and that list is returned whatever hospitalCode is passed. Dictionary lookups all go
 * through WdDictDatas, which turns any failure into null; the single-entry getters take the first
 * item of its list. Paged queries send limit, page, stateType and key as query arguments and hand
 * back the raw ResponseEntityV2 for the caller to unpack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.Lis.Agreement;
using RenneZa.Lis.Models;
using RenneZa.Lis.Valid;
using Renneza.Service.Client;

namespace RenneZa.Lis.Utils
{
    public partial class LisApiUtils
    {
        /// <summary>
        /// 获取医院参数
        /// </summary>
        /// <returns></returns>
        public static async Task<List<DictSysParam>> GetSysParam(string hospitalCode)
        {
            // The parameters are fetched with one request only; no further pages are asked for.
            var parameters = new Dictionary<string, object>
            {
                { "limit", 200 },
                { "page", 0 },
                { "stateType", 2 },
                { "hospitalCode", hospitalCode }
            };
            try
            {
                // A new request is made whenever the shared list is null or empty, so an empty
                // response means the next call asks again.
                if ((LisConstant.HospitalParamDatas?.Count ?? 0) == 0)
                    LisConstant.HospitalParamDatas = await ServiceRequestV2.Get(LisConstant.SYS_PARAM_DATAS)
                                                          .Args(parameters)
                                                          .RequestList<DictSysParam>("param");
            }
            catch (Exception er)
            {
                // A failure is only written to the console; the method still returns the shared
                // list, which may be null or an earlier result.
                Console.WriteLine(er.Message);
            }
            return LisConstant.HospitalParamDatas;
        }

        /// <summary>
        /// 业务类型
        /// </summary>
        /// <param name="hospitalCode"></param>
        /// <returns></returns>
        public static async Task<WdDict> GetOtherSys(string hospitalCode)
        {
            // The hospitalCode argument is not used; the result is the first OutSysSource entry,
            // or null if the lookup failed or returned nothing.
            return (await WdDictDatas(LisConstant.OutSysSource))?.FirstOrDefault() ?? null;
        }

        /// <summary>
        /// 获取奇偶性
        /// </summary>
        /// <returns></returns>
        public static async Task<WdDict> GetOddEven()
        {
            // Null when WdDictDatas fails or the Parity list is empty, otherwise its first entry.
            return (await WdDictDatas(LisConstant.Parity))?.FirstOrDefault() ?? null;
        }

        /// <summary>
        /// 获取点数
        /// </summary>
        /// <returns></returns>
        public static async Task<WdDict> GetDictPointCount()
        {
            // Same pattern as GetOddEven, but over the PointCount list.
            return (await WdDictDatas(LisConstant.PointCount))?.FirstOrDefault() ?? null;
        }

        /// <summary>
        /// 方法外调次数
        /// </summary>
        /// <param name="no">接口编码</param>
        /// <param name="applyDate"></param>
        /// <returns></returns>
        public static async Task<bool> MachineNoExists(string no, string applyDate)
        {
            // The boolean is read from the "data" field of the response to the post carrying
            // applyDate and no.
            return (await ServiceRequestV2.Post(LisConstant.DAY_MACHINE_NO_EXISTS)
                  .Add("applyDate", applyDate, false)
                  .Add("no", no, false)
                .RequestOne<bool>("data"));
        }

        /// <summary>
        /// 项目外调
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="isDingLiang"></param>
        /// <returns></returns>
        public static async Task<ResponseEntityV2> MachineProjectSetting(string projectId, bool isDingLiang)
        {
            // projectId and isDingLiang are put into the URL query string rather than the body;
            // the bool is written with its ToString form, "True" or "False".
            return await ServiceRequestV2.Post(LisConstant.MACHINE_PROJECT_SETTING
              + "?projectId=" + projectId
              + "&isDingLiang=" + isDingLiang)
                .RequestAsync("", true, 1);
        }

        /// <summary>
        /// 编号方式
        /// </summary>
        /// <param name="equipmentId">仪器编号</param>
        /// <param name="number">编号方式</param>
        /// <returns></returns>
        public static async Task MachineNoSetting(string equipmentId, string number)
        {
            // These values go as data values of the post; the response is awaited but not
            // returned, so the caller cannot see the result.
            var paramers = new Dictionary<string, object>
            {
                { "equipmentId", equipmentId},
                { "number", number }
            };
            await ServiceRequestV2.Post(LisConstant.MACHINE_NO_SETTING)
              .AddDataValues(paramers, false)
                .RequestAsync("", true, 1);
        }

        #region 出参

        /// <summary>
        /// 匹配值出参(分页)
        /// </summary>
        /// <returns></returns>
        public async static Task<ResponseEntityV2> GetEquiResultPage(int pageSize, int pageIndex, string key)
        {
            // stateType is fixed at 1 here, unlike GetExamProjectPage where the caller chooses it.
            var parameters = new Dictionary<string, object>
            {
                { "limit", pageSize },
                { "page", pageIndex },
                { "stateType", 1 },
                { "key", key }
            };

            return await ServiceRequestV2.Get(LisConstant.OUT_SYS_MATCH_DATAS)
                    .Args(parameters)
                    .RequestAsync("", true, 1);
        }

        /// <summary>
        /// 反馈项目信息(分页)
        /// </summary>
        /// <returns></returns>
        public async static Task<ResponseEntityV2> GetExamProjectPage(int pageSize, int pageIndex, StateType stateType, string key)
        {
            // stateType is sent as GetHashCode of the enum value, which for an int-based enum
            // equals its underlying number.
            var parameters = new Dictionary<string, object>
            {
                { "limit", pageSize },
                { "page", pageIndex },
                { "stateType", stateType.GetHashCode() },
                { "key", key }
            };

            return await ServiceRequestV2.Get(LisConstant.EXAM_PROJECT_DATAS)
                    .Args(parameters)
                    .RequestAsync("", true, 1);
        }
        #endregion


        #region 通用方法
        /// <summary>
        /// 关键字列表
        /// </summary>
        /// <returns></returns>
        public async static Task<List<WdDict>> WdDictDatas(string typeId)
        {
            // typeId is URL-encoded before it is handed to Args.
            var parameters = new Dictionary<string, object>
            {
                { "typeId", System.Net.WebUtility.UrlEncode(typeId) }
            };
            try
            {
                return await ServiceRequestV2.Get(LisConstant.WD_DICT_TYPE_ID)
                  .Args(parameters)
                    .RequestList<WdDict>("data");
            }
            catch (Exception err)
            {
                // Any exception yields null rather than an empty list, which is why the callers
                // above use ?. before FirstOrDefault.
                return null;
            }
        }

        /// <summary>
        /// 点数计算方式
        /// </summary>
        /// <returns></returns>
        public async static Task<List<WdDict>> PointCount()
        {
            // Returns the whole PointCount list, while GetDictPointCount keeps only the first
            // entry.
            return await WdDictDatas(LisConstant.PointCount);
        }

        /// <summary>
        /// 奇偶性
        /// </summary>
        /// <returns></returns>
        public async static Task<List<WdDict>> Parity()
        {
            // Whole Parity list; GetOddEven is the single-entry form.
            return await WdDictDatas(LisConstant.Parity);
        }

        /// <summary>
        /// 接口类型
        /// </summary>
        /// <returns></returns>
        public async static Task<List<WdDict>> InterfaceType()
        {
            // Returns null when the lookup fails, as for the other wrappers.
            return await WdDictDatas(LisConstant.InterfaceType);
        }

        /// <summary>
        /// 医院/科室
        /// </summary>
        public async static Task<List<WdDict>> HospitalDepartment()
        {
            // Same OutSysSource list whose first entry GetOtherSys returns.
            return await WdDictDatas(LisConstant.OutSysSource);
        }

        /// <summary>
        /// 医院_设备列表
        /// </summary>
        /// <param name="pageSize">分页量</param>
        /// <param name="pageIndex">当前页索引</param>
        /// <param name="stateType">匹配状态</param>
        /// <param name="key">关键字</param>
        /// <param name="typeId">接口类型</param>
        /// <returns></returns>
        public async static Task<ResponseEntityV2> GetHospitalEquipDataPage(int pageSize, int pageIndex, StateType stateType, string key, string typeId)
        {
            // Same paging arguments as GetExamProjectPage plus typeId, which narrows the list to
            // one interface type.
            var parameters = new Dictionary<string, object>
            {
                { "limit", pageSize },
                { "page", pageIndex },
                { "stateType", stateType.GetHashCode() },
                { "key", key },
                { "typeId", typeId },
            };

            return await ServiceRequestV2.Get(LisConstant.HOSPITAL_EQUIP_DATAS)
                    .Args(parameters)
                    .RequestAsync("", true, 1);
        }

        /// <summary>
        /// 设备医生匹配
        /// </summary>
        /// <returns> 支持下拉和input </returns>
        public async static Task<List<object>> LoadDoctorDatas()
        {
            // WaitCacheLoaded is awaited first so LoadTableData does not read the doctor table
            // before the local cache has finished loading.
            try
            {
                // 阻断控制
                await HisLocalCacheUtil.WaitCacheLoaded();
                // 加载数据
                return HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Doctor_Info);
            }
            catch (Exception err)
            {
                // Errors from waiting or loading are swallowed and reported to the caller as null.
                return null;
            }
        }
        #endregion
    }
}

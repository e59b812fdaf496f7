/*
 * Static client wrappers for the remote HIS service's inpatient registration, bed, cost and
 * medical-insurance upload endpoints; the class keeps no state of its own. Each method builds one
 * request, either with ServiceRequestV2.Get/Post/Put on a route path or with ReqV2.Api on a dotted
 * API name. It adds query arguments or a JSON body, awaits the call, and unpacks the response as
 * one record, a list of dynamics, a typed list or a paged result. A few methods call other methods
 * here rather than the service: one ListRegister overload wraps the other, and GetPatientCost and
 * ListPatientCost reuse ListPatientCostByPage. FindZyInfoById and GetModel also post-process what
 * the service returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.His.Models.Model;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using RenneZa.Api.V2.His.Api.Auto;
using Renneza.Service.Client.Data;
using RenneZa.His.Models.View;
using RenneZa.Common.Util;
using System.Text.RegularExpressions;

namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// 住院信息服务
    /// </summary>
    public class ZyRegisterInfoApi: ZyRegisterInfoAutoApi
    {


        #region 医保统筹
        /// <summary>
        /// 查询 医保上传费用
        /// </summary> 
        /// <param name="queryData"></param>
        /// <param name="size">每页数量</param> 
        /// <param name="page">页码（从零开始）</param> 
        /// <returns></returns>
        public static async Task<Paged<dynamic>> ListYhYbUploadCost(
           Dictionary<string, object> queryData, int size, int page)
        {
            // Paged queries in this class all follow this ReqV2 pattern: caller filters go into
            // the JSON body, then size and a zero-based page index are appended.
            var req = new ReqV2();
            // The filter dictionary is merged into the body as-is, so any key the caller supplies
            // reaches the service unchanged; size and page are added after it under fixed names.
            req.Api("Emr.ZyRegisterInfo.ListYhYbUploadCost")
                .Json().AddDataValues(queryData, true, false).Add("size", size, false).Add("page", page, false);
            // ListPageDynamics returns the total count and the current page's rows as dynamic
            // objects, with no typed mapping, so callers read fields by the names the service
            // returns.
            var resp = await req.ListPageDynamics();
            return resp;


        }

        /// <summary>
        /// 查询 医保上传费用
        /// </summary> 
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param> 
        /// <param name="isMz">是否门诊</param> 
        /// <returns></returns>
        public static async Task<dynamic> GetYhYbUploadCost( string hospCode, string registerId, bool isMz = false)
        {
            // The outpatient/inpatient flag is not sent as a boolean: the "mz" argument carries
            // the text 门诊 when isMz is true and 住院 otherwise, which is the default.
            var resp = await ServiceRequestV2.Get("Api/Emr/ZyRegisterInfo/GetYhYbUploadCost")
                .Arg("hospCode", hospCode).Arg("registerId", registerId).Arg("mz", isMz ? "门诊" : "住院")
                .RequestAsync();
            // One() unpacks a single record from the response rather than a list.
            return resp.One();
        }

        /// <summary>
        /// 查询 医保上传费用
        /// </summary> 
        /// <param name="queryData"></param> 
        /// <param name="size">每页数量</param> 
        /// <param name="page">页码（从零开始）</param> 
        /// <returns></returns>
        public static async Task<Paged<dynamic>> ListDrYbUploadCost(
        Dictionary<string, object> queryData, int size, int page)
        {
            // Identical in shape to ListYhYbUploadCost; only the API name differs, so paging and
            // filter handling behave the same way.
            var req = new ReqV2();
            req.Api("Emr.ZyRegisterInfo.ListDrYbUploadCost")
                .Json().AddDataValues(queryData, true, false).Add("size", size, false).Add("page", page, false);
            var resp = await req.ListPageDynamics();
            return resp;


        }

        /// <summary>
        /// 查询 医保上传费用
        /// </summary> 
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param> 
        /// <param name="isMz">是否门诊</param> 
        /// <returns></returns>
        public static async Task<dynamic> GetDrYbUploadCost(string hospCode, string registerId, bool isMz = false)
        {
            // Same argument set and mz text mapping as GetYhYbUploadCost, aimed at the
            // GetDrYbUploadCost route.
            var resp = await ServiceRequestV2.Get("Api/Emr/ZyRegisterInfo/GetDrYbUploadCost")
                .Arg("hospCode", hospCode).Arg("registerId", registerId).Arg("mz", isMz ? "门诊" : "住院")
                .RequestAsync();
            return resp.One();
        }


        /// <summary>
        /// 查询 医保上传费用
        /// </summary> 
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param> 
        /// <param name="isMz">是否门诊</param> 
        /// <returns></returns>
        public static async Task<dynamic> GetDrYbUploadCostV2(string hospCode, string registerId, bool isMz = false)
        {
            // Same arguments as GetDrYbUploadCost; only the route differs.
            var resp = await ServiceRequestV2.Get("Api/Emr/ZyRegisterInfo/GetDrYbUploadCostV2")
                .Arg("hospCode", hospCode).Arg("registerId", registerId).Arg("mz", isMz ? "门诊" : "住院")
                .RequestAsync();
            return resp.One();
        }
        #endregion

        /// <summary>
        /// 门诊  医保项目匹配
        /// </summary> 
        /// <param name="hospCode"></param>
        /// <param name="hisSettId">HIS结算ID</param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListDrMzYbCost(string hospCode, string hisSettId)
        {
            // The settlement id passed in as hisSettId is sent under the argument name
            // "registerId", so the service sees it in the registerId slot.
            var resp = await ServiceRequestV2.Get("Api/Emr/ZyRegisterInfo/ListDrMzYbCost")
                .Arg("hospCode", hospCode)
                .Arg("registerId", hisSettId).RequestAsync();
            // Dynamics(false) returns every row of the response as a dynamic object.
            return resp.Dynamics(false);

        }

        /// <summary>
        /// 门诊  诊断匹配
        /// </summary> 
        /// <param name="hospCode"></param> 
        /// <param name="registerId"></param> 
        /// <returns></returns>
        public static async Task<List<dynamic>> ListDrMzYbDiag(string hospCode, string registerId)
        {
            // Unlike the literal route strings above, this route comes from the
            // HisRoutes.ZyRegisterInfo constants.
            var resp = await ServiceRequestV2.Get(HisRoutes.ZyRegisterInfo.ListDrMzYbDiag)
                .Arg("hospCode", hospCode)
                .Arg("registerId", registerId).RequestAsync();
            return resp.Dynamics(false);

        }
         

        /// <summary>
        /// 查询 求出住院天数
        /// </summary> 
        /// <param name="hospCode"></param> 
        /// <param name="registerId"></param>
        /// <param name="itemIds"></param> 
        /// <returns></returns>
        public static async Task<List<dynamic>> FindPatientNursingDaysByCost(string hospCode,
            string registerId, string itemIds)
        {
            // itemIds travels as one string argument; any splitting of several ids is left to the
            // service.
            var resp = await ServiceRequestV2.Get("Api/Emr/ZyRegisterInfo/FindPatientNursingDaysByCost")
                .Arg("hospCode", hospCode)
                .Arg("registerId", registerId).Arg("itemIds", itemIds).RequestAsync();
            return resp.Dynamics(false);
        }

        /// <summary>
        /// 医保转入 获取大债结算备案
        /// </summary>
        /// <param name="hospCode"></param> 
        /// <param name="registerId"></param> 
        /// <returns></returns>
        public static async Task<object> FindDrZhuanYuanBeiAn(string hospCode, string registerId)
        {
            // Declared to return object, but the value is the single record from One(), so callers
            // must cast or use it dynamically.
            var resp = await ServiceRequestV2.Get("Api/Emr/ZyRegisterInfo/FindDrZhuanYuanBeiAn")
                .Arg("hospCode", hospCode)
                .Arg("registerId", registerId).RequestAsync();
            return resp.One();
        }

        /// <summary>
        /// 根据 姓名查询
        /// </summary> 
        /// <param name="hospCode"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static async Task<ZyRegisterInfo> FindByName(string hospCode, string name)
        {
            // The name is sent as an exact argument; any matching rule, exact or partial, belongs
            // to the service.
            var resp = await ServiceRequestV2.Get("Api/Emr/ZyRegisterInfo/FindByName")
                .Arg("hospCode", hospCode)
                .Arg("name", name).RequestAsync();
            // The rows are read from the "ZyRegisterInfo" key, and only the first is returned.
            // When no row matches, FirstOrDefault yields null.
            return resp.List<ZyRegisterInfo>("ZyRegisterInfo", true).FirstOrDefault();
        }


        /// <summary>
        /// 住院登记
        /// </summary> 
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task<JObject> Register(ZyRegisterInfoModel data)
        {
            // The whole model is serialized into the JSON body of a POST.
            var resp = await ServiceRequestV2.Post("Api/Emr/ZyRegisterInfo/Register")
                .Json().AddDataValues(data).RequestAsync();
            // The created registration comes back as a raw JObject taken from the "ZyRegisterInfo"
            // key, not as a typed entity.
            return resp.One<JObject>("ZyRegisterInfo", true);

        }


        /// <summary>
        /// 查询住院登记列表
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <param name="opUserId"></param>
        /// <param name="key"></param>
        /// <param name="pStatus"></param>
        /// <returns></returns>
        public static async Task<List<ZyRegisterInfo>> ListRegister(string hospCode,
            DateTime begin, DateTime end, long? opUserId, string key, string pStatus)
        {

            // Convenience overload that packs its six parameters into the dictionary form and
            // delegates to the other ListRegister. A null opUserId, key or pStatus is still put in
            // the dictionary; the other overload's AddDataValues flags decide how it is sent.
            var resp = await ListRegister(new Dictionary<string, object>
            {
                {"hospCode",hospCode}, {"begin",begin}, {"end",end},
                {"opUserId",opUserId}, {"key",key}, {"pStatus",pStatus}
            });

            return resp;
        }


        /// <summary>
        /// 查询住院登记列表
        /// </summary>
        /// <param name="queryData"></param> 
        /// <returns></returns>
        public static async Task<List<ZyRegisterInfo>> ListRegister(Dictionary<string, object> queryData)
        {

            // The query dictionary is posted as a JSON body rather than as URL arguments. The
            // result is the full list, with no paging.
            var resp = await ServiceRequestV2.Post("Api/Emr/ZyRegisterInfo/ListRegister")
                .Json().AddDataValues(queryData, true, false).RequestAsync();
            return resp.List<ZyRegisterInfo>("ZyRegisterInfo", true);
        }



        /// <summary>
        /// 查询相同的登记信息
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="name"></param>
        /// <param name="idNo"></param> 
        /// <param name="registerId"></param>
        /// <returns></returns>
        public static async Task<List<ZyRegisterInfo>> FindSameRegister(
            string hospCode,
            string name, string idNo, string registerId)
        {
            // Name, id number and registerId are all sent together; how they are combined in the
            // match is decided by the service.
            var resp = await ServiceRequestV2.Get("Api/Emr/ZyRegisterInfo/FindSameRegister")
                .Arg("hospCode", hospCode)
                .Arg("name", name).Arg("idNo", idNo)
                .Arg("registerId", registerId).RequestAsync();
            return resp.List<ZyRegisterInfo>("ZyRegisterInfo", true);
        }

        /// <summary>
        /// 修改登记信息
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task<string> Edit(ZyRegisterInfoModel data)
        {
            // PUT with the full model as the body; the service's reply under "ZyRegisterInfo" is
            // returned as a string.
            var resp = await ServiceRequestV2.Put(HisRoutes.ZyRegisterInfo.Edit)
                .Json().AddDataValues(data).RequestAsync();
            return resp.One<string>("ZyRegisterInfo", true);
        }

        /// <summary>
        /// 修改登记信息
        /// </summary> 
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task EditModel(ZyRegisterInfoModel data)
        {
            // Same body as Edit but a different route, and no result is read from the response.
            await ServiceRequestV2.Put(HisRoutes.ZyRegisterInfo.EditModel)
                .Json().AddDataValues(data).RequestAsync();
        }

        /// <summary>
        /// 根据登记号获取登记信息
        /// </summary>
        /// <param name="registerId"></param> 
        /// <returns></returns>
        public static async Task<ZyRegisterInfo> FindById(string registerId)
        {
            // RequestOne both sends the request and deserializes the "ZyRegisterInfo" record as
            // ZyRegisterInfo in one step.
            var resp = await ServiceRequestV2.Get(HisRoutes.ZyRegisterInfo.FindById)
                .Arg("registerId", registerId).RequestOne<ZyRegisterInfo>("ZyRegisterInfo");
            return resp;
        }


        /// <summary>
        /// 根据登记号获取住院信息
        /// </summary>
        /// <param name="registerId"></param>
        /// <returns></returns>
        public static async Task<ZhuYuanRegisterInfo> FindZyInfoById(string registerId)
        {
            // Calls the same FindById route as FindById, but deserializes into ZhuYuanRegisterInfo
            // so that the display fields set below can be filled.
            var resp = await ServiceRequestV2.Get(HisRoutes.ZyRegisterInfo.FindById)
                .Arg("registerId", registerId).RequestOne<ZhuYuanRegisterInfo>("ZyRegisterInfo");

            // Builds the age text from only the non-zero parts. For example, AgeYear 3, AgeMonth
            // 2, AgeDay 0 gives "3岁2月", and all three at zero leave AgeInfo empty.
            resp.AgeInfo = resp.AgeYear > 0 ? resp.AgeYear.ToString() + "岁" : "";
            resp.AgeInfo += resp.AgeMonth > 0 ? resp.AgeMonth.ToString() + "月" : "";
            resp.AgeInfo += resp.AgeDay > 0 ? resp.AgeDay.ToString() + "天" : "";


            // A patient with no LeaveDate is treated as still in hospital, so the stay is counted
            // up to the current local time. The count therefore grows on each call until a leave
            // date is recorded.
            var leaveDate = DateTime.Now;
            if (!string.IsNullOrEmpty(resp.LeaveDate))
            {
                // A non-empty LeaveDate string is parsed with DateTimeUtil.GetDateTime before it
                // is handed to the day count.
                leaveDate = DateTimeUtil.GetDateTime(resp.LeaveDate);
            }
            // The day count itself comes from ZyApiUtils.BuildRuYuanDays, given the entry time and
            // the chosen end date.
            resp.TotalDays = ZyApiUtils.BuildRuYuanDays(resp.EnterTime, leaveDate);

            // Derives a numeric bed number from the bed text. The regex only strips the literal
            // text 病室, with the parentheses acting as a capture group, and a null BedNo is treated
            // as empty. For example, "病室12" becomes "12" and gives 12. Anything that still fails
            // to parse, such as "A12" or empty text, leaves n at 0, because TryParse writes 0 on
            // failure.
            int n = 0;
            int.TryParse(Regex.Replace(resp.BedNo ?? "", @"(病室)", ""), out n);
            resp.BedNumber = n;

            return resp;

        }


        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="hospitalCode"></param>
        /// <param name="registerId"></param>
        /// <returns></returns>
        public static async Task<ZyRegisterInfoModel> GetModel(string hospitalCode, string registerId)
        {
            // The record is fetched as a loose dictionary rather than a typed entity, so its keys
            // can be converted before it is mapped to the model.
            var resp = await ServiceRequestV2.Get(HisRoutes.ZyRegisterInfo.GetModel)
                .Arg("hospCode", hospitalCode).Arg("registerId", registerId)
                .RequestAsync();

            var item = resp.One<Dictionary<string, object>>("ZyRegisterInfo", true);
            // When the service returns no record under "ZyRegisterInfo", null is returned instead
            // of an empty model.
            if (item == null)
            {
                return null;
            }
            // The keys go through DbDataConvert.ParseCamelCase with '_' as the separator. The
            // result is serialized to JSON and deserialized into ZyRegisterInfoModel, so fields
            // reach the model through Json.NET's property-name matching, and keys that match no
            // property are dropped.
            return JsonConvert.DeserializeObject<ZyRegisterInfoModel>(
                JsonConvert.SerializeObject(DbDataConvert.ParseCamelCase(item, '_')));
        }

        /// <summary>
        /// 病房床位图
        /// </summary>
        /// <param name="queryData"></param>
        /// <returns></returns>
        public static async Task<List<Dictionary<string, object>>
            > ListOnBed(Dictionary<string, object> queryData)
        {
            // Unlike most queries here, the body is built with AddDataValues(queryData, true,
            // true). Rows come back as plain dictionaries under "ZyRegisterInfo".
            var resp = await ServiceRequestV2.Post(HisRoutes.ZyRegisterInfo.ListOnBed)
                .Json().AddDataValues(queryData, true, true)
                .RequestAsync();
            return resp.List<Dictionary<string, object>>("ZyRegisterInfo", true);
        }

        /// <summary>
        /// 查询有床位列表数据
        /// </summary> 
        /// <param name="queryData"></param>
        /// <returns></returns>
        public static async Task<List<Dictionary<string, object>>
            > ListForBed(Dictionary<string, object> queryData)
        {
            // Uses the same AddDataValues flags and the same result shape as ListOnBed; only the
            // route differs.
            var resp = await ServiceRequestV2.Post(HisRoutes.ZyRegisterInfo.ListForBed)
                .Json().AddDataValues(queryData, true, true)
                .RequestAsync();
            return resp.List<Dictionary<string, object>>("ZyRegisterInfo", true);
        }

        /// <summary>
        /// 入科
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task RuKe(ZyRegisterInfoModel data)
        {
            // The model overload of RuKe; the dictionary overload below sends to the same route.
            await ServiceRequestV2.Put(HisRoutes.ZyRegisterInfo.RuKe)
                .Json().AddDataValues(data).RequestAsync();
        }

        /// <summary>
        /// 入科（字典参数）
        /// </summary>
        public static async Task RuKe(Dictionary<string, object> data)
        {
            // Lets callers send only the fields they have, instead of a full ZyRegisterInfoModel,
            // to the same RuKe route.
            await ServiceRequestV2.Put(HisRoutes.ZyRegisterInfo.RuKe)
                .Json().AddDataValues(data).RequestAsync();
        }

        /// <summary>
        /// 转入科
        /// </summary> 
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task ZhuanRuKe(ZyRegisterInfoModel data)
        {
            // PUT with the full model as the body; nothing is read from the response.
            await ServiceRequestV2.Put(HisRoutes.ZyRegisterInfo.ZhuanRuKe)
                .Json().AddDataValues(data).RequestAsync();
        }
        
        /// <summary>
        /// 分配床号或检查床位
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task AllowBed(Dictionary<string, object> data)
        {
            // Takes a dictionary body; nothing is read back, so any failure only shows through
            // RequestAsync itself.
            await ServiceRequestV2.Put(HisRoutes.ZyRegisterInfo.AllowBed)
                .Json().AddDataValues(data).RequestAsync();
        }

        /// <summary>
        /// 取消登记的最后状态为：入科登记；非信息科权限
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param>
        /// <returns></returns>
        public static async Task CancelAudit(string hospCode, string registerId)
        {
            // The two identifiers travel as request arguments on a PUT, with no JSON body.
            await ServiceRequestV2.Put(HisRoutes.ZyRegisterInfo.CancelAudit)
                .Arg("hospCode", hospCode).Arg("registerId", registerId).RequestAsync();
        }

        /// <summary>
        /// 转科
        /// </summary> 
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task ZhuanKe(Dictionary<string, object> data)
        {
            // The transfer details are passed through unchanged as a dictionary body.
            await ServiceRequestV2.Put(HisRoutes.ZyRegisterInfo.ZhuanKe)
                .Json().AddDataValues(data).RequestAsync();
        }

        /// <summary>
        /// 分页查询患者费用
        /// </summary>
        /// <param name="queryData"></param>
        /// <param name="size">每页数量</param> 
        /// <param name="page">页码（从零开始）</param> 
        /// <returns></returns>
        public static async Task<Paged<PatientCostModel>> ListPatientCostByPage(
            Dictionary<string, object> queryData, int size, int page)
        {
            // Loads one page of patient costs. GetPatientCost and ListPatientCost both get their
            // results through this method.
            var req = new ReqV2();
            req.Api("Emr.ZyRegisterInfo.ListPatientCostByPage")
                .Json().AddDataValues(queryData, true, false).Add("size", size, false).Add("page", page, false);
            // The rows are read as raw dictionaries first, so their keys can be converted before
            // they are mapped to PatientCostModel.
            var resp = await req.ListPage<Dictionary<string, object>>();

            // Each row's keys are passed through DbDataConvert.ParseCameCaseList with '_' as the
            // separator.
            var list = DbDataConvert.ParseCameCaseList<Dictionary<string, object>>(resp.DataList, '_');
            // The converted rows are mapped to PatientCostModel through a JSON round trip, and the
            // service's total is kept. Total therefore still reports the full match count, not the
            // page length.
            return new Paged<PatientCostModel>(resp.Total,
                JsonConvert.DeserializeObject<List<PatientCostModel>>(JsonConvert.SerializeObject(list)));
        }

        /// <summary>
        /// 获取患者费用
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param>
        /// <returns></returns>
        public static async Task<PatientCostModel> GetPatientCost(string hospCode, string registerId)
        {
            // Asks for page 0 with size 1, so at most one row is fetched. When several costs
            // match, only the first in the service's order is kept.
            var resp = await ListPatientCostByPage(new Dictionary<string, object>
            {
                {"hospCode",hospCode}, {"registerId",registerId}
            }, 1, 0);

            var list = resp.DataList;
            // Returns null both when DataList is null and when it is empty, since FirstOrDefault
            // yields null on an empty list.
            return list == null ? null : list.FirstOrDefault();
        }

        /// <summary>
        /// 查询患者费用列表
        /// </summary>
        /// <param name="queryData"></param>
        /// <returns></returns>
        public static async Task<List<PatientCostModel>> ListPatientCost(Dictionary<string, object> queryData)
        {
            // A page size of 1,000,000 on page 0 fetches every match in one call. Any rows beyond
            // that count would not be returned.
            var resp = await ListPatientCostByPage(queryData, 1000000, 0);
            return resp.DataList;
        }

        /// <summary>
        /// 审核登记信息
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task<string> Audit(
           ZyRegisterInfoModel data)
        {
            // PUT with the full model; the reply under "ZyRegisterInfo" is returned as a string,
            // as Edit does.
            var resp = await ServiceRequestV2.Put(HisRoutes.ZyRegisterInfo.Audit)
                .Json().AddDataValues(data).RequestAsync();
            return resp.One<string>("ZyRegisterInfo", true);
        }


        /// <summary>
        /// 撤销登记信息，只能撤销未审核的
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param>
        ///  <param name="debugDelete">前端传过来标志值不为空的话，直接删掉登记信息</param>
        /// <param name="opInfo">操作记录 Avalue|Bvalue 保存登记信息，保存登记历程。opInfo 操作记录对象 Avalue|Bvalue  保存当前操作信息登记信息，保存登记历程</param>
        /// <param name="remark">备注</param>
        /// <returns></returns>
        public static async Task UndoRegister(string hospCode, string registerId,
            string debugDelete, string opInfo, string remark)
        {
            // All five parameters are packed into one JSON body under fixed keys; null values are
            // still put in the dictionary. The method returns once the request completes.
            await ServiceRequestV2.Put(HisRoutes.ZyRegisterInfo.UndoRegister)
                .Json().AddDataValues(new Dictionary<string, object>
                {
                    {"hospCode",hospCode},
                    {"registerId",registerId},
                     {"debugDelete",debugDelete},
                      {"opInfo",opInfo},
                       {"remark",remark}

                }).RequestAsync();
            return;
        }





        /// <summary>
        /// 查询门诊入院患者列表
        /// </summary>
        /// <param name="queryData"></param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListMzRuYuanPatient(Dictionary<string, object> queryData)
        {
            // The filters are posted as a JSON body; the whole result list comes back as dynamics,
            // with no paging.
            var resp = await ServiceRequestV2.Post(HisRoutes.ZyRegisterInfo.ListMzRuYuanPatient)
                .Json().AddDataValues(queryData, true, false)
                .RequestAsync();
            return resp.Dynamics(false);
        }

        /// <summary>
        /// 获取院患者基本数据（xxx--xml）
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param>
        /// <returns></returns>
        public static async Task<dynamic> GetPatientYbCaseInfo(string hospCode, string registerId)
        {
            // Returns the single record from the response as a dynamic, with no typed mapping.
            var resp = await ServiceRequestV2.Get(HisRoutes.ZyRegisterInfo.GetPatientYbCaseInfo)
                .Arg("hospCode", hospCode)
                .Arg("registerId", registerId).RequestAsync();
            return resp.One();
        }
        
        /// <summary>
        /// 获取患者护理记录数据（xxx--xml）
        /// </summary>
        /// <param name="hospCode"></param> 
        /// <param name="patientId"></param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListPatientYbNursingRec(string hospCode, string patientId)
        {
            // Keyed by patientId rather than registerId, unlike most lookups in this class.
            var resp = await ServiceRequestV2.Get(HisRoutes.ZyRegisterInfo.ListPatientYbNursingRec)
                .Arg("hospCode", hospCode).Arg("patientId", patientId).RequestAsync();

            return resp.Dynamics(false);
        }

        /// <summary>
        /// 查询医保病例列表数据
        /// </summary>
        /// <param name="queryData"></param> 
        /// <param name="size">每页数量</param> 
        /// <param name="page">页码（从零开始）</param> 
        /// <returns></returns>
        public static async Task<Paged<dynamic>> ListPatientYbCase(Dictionary<string, object> queryData, int size, int page)
        {
            // Same paged ReqV2 pattern as ListYhYbUploadCost, but the API name comes from
            // HisRoutes.
            var req = new ReqV2();
            req.Api(HisRoutes.ZyRegisterInfo.ListPatientYbCase)
                .Json().AddDataValues(queryData, true, false)
                .Add("size", size, false)
                .Add("page", page, false);
            var resp = await req.ListPageDynamics();

            return resp;

        }

        /// <summary>
        /// 查询患者病例结构数据
        /// </summary>
        /// <param name="patientId"></param>
        /// <param name="ids"></param> 
        /// <returns></returns>
        public static async Task<List<dynamic>> ListPatientYbCaseStruct(string patientId, string ids)
        {
            // ids is passed as one string argument alongside patientId, with no hospCode.
            var resp = await ServiceRequestV2.Get(HisRoutes.ZyRegisterInfo.ListPatientYbCaseStruct)
                .Arg("patientId", patientId).Arg("ids", ids).RequestAsync();

            return resp.Dynamics(false);
        }

        /// <summary>
        ///  查询医保病例列表数据
        /// </summary> 
        /// <param name="hospCode"></param>
        /// <param name="patientCode"></param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListZyYbCost(string hospCode, string patientCode)
        {
            // Looked up by patientCode; every returned row is passed back as a dynamic.
            var resp = await ServiceRequestV2.Get(HisRoutes.ZyRegisterInfo.ListZyYbCost)
                .Arg("hospCode", hospCode).Arg("patientCode", patientCode).RequestAsync();

            return resp.Dynamics(false); ;
        }

        /// <summary>
        /// 按病人ID查住院登记记录（医保上传用）；没有时为 null
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="patId">病人ID</param>
        /// <returns></returns>
        public static async Task<dynamic> Query(string hospCode, string patId)
        {
            // One() returns the single matching record; as the summary notes, the result is null
            // when none exists.
            var resp = await ServiceRequestV2.Get(HisRoutes.ZyRegisterInfo.Query)
                .Arg("hospCode", hospCode).Arg("patId", patId).RequestAsync();
            return resp.One();
        }

        /// <summary>
        /// 病案的医保病历段（每行 类别、数据：Base64 的 JSON）
        /// </summary>
        /// <param name="caseNo">病案号</param>
        /// <param name="names">病历类别名，以分隔符连接</param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListYbOperation(string caseNo, string names)
        {
            // Rows are returned untouched; any Base64 or JSON decoding of their data field is left
            // to the caller.
            var resp = await ServiceRequestV2.Get(HisRoutes.ZyRegisterInfo.ListYbOperation)
                .Arg("caseNo", caseNo).Arg("names", names).RequestAsync();

            return resp.Dynamics(false);
        }

        /// <summary>
        /// 查询医保病例列表数据详情以ybjslsh为主键，下面多明细
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="ybjslsh">医保登记流水号</param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListMzYbCost(string hospCode, string ybjslsh)
        {
            // Filters on the settlement serial number ybjslsh rather than on a registration id.
            var resp = await ServiceRequestV2.Get(HisRoutes.ZyRegisterInfo.ListMzYbCost)
                .Arg("hospCode", hospCode).Arg("ybjslsh", ybjslsh).RequestAsync();

            return resp.Dynamics(false); ;
        }


        /// <summary>
        /// 查信息，出来的东西是头，多行一列的形式
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param>
        /// <returns></returns>
        public static async Task<Dictionary<string, object>> ListZyPatientYbCostProps(string hospCode, string registerId)
        {
            // The service returns one row per property; this method turns those rows into a single
            // name-to-value dictionary.
            var aa = await ServiceRequestV2.Get(HisRoutes.ZyRegisterInfo.ListZyPatientYbCostProps)
                .Arg("hospCode", hospCode).Arg("registerId", registerId).RequestAsync();

            List<dynamic> list = aa.Dynamics(false);
            // When the service returns no list, null is returned rather than an empty dictionary.
            // An empty list produces an empty dictionary.
            if (list == null)
            {
                return null;
            }

            // Each row's propName becomes a key and its propValue the value. For example, rows
            // (p1, 5) and (p2, "x") give {p1: 5, p2: "x"}. ToDictionary throws ArgumentException
            // when two rows share a propName.
            var bb = list.ToDictionary(x => (string)x.propName.ToString(), x => (object)x.propValue);

            return bb;
        }


        /// <summary>
        /// 广州医保  统筹 上传费用
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param> 
        /// <param name="isMz">是否门诊</param> 
        /// <returns></returns>
        public static async Task<dynamic> GetGzOrgYbUploadCost(string hospCode, string registerId, bool isMz = false)
        {
            // Same argument set and mz text mapping as GetYhYbUploadCost, sent to the
            // GetGzOrgYbUploadCost route.
            var resp = await ServiceRequestV2.Get("Api/Emr/ZyRegisterInfo/GetGzOrgYbUploadCost")
                .Arg("hospCode", hospCode).Arg("registerId", registerId).Arg("mz", isMz ? "门诊" : "住院")
                .RequestAsync();

            return resp.One();
        }





        /// <summary>
        /// 广州医保  统筹 上传费用
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param> 
        /// <param name="isMz">是否门诊</param> 
        /// <returns></returns>
        public static async Task<dynamic> GetGzOrgYbUploadCostYd(string hospCode, string registerId, bool isMz = false)
        {
            // Same arguments as GetGzOrgYbUploadCost, sent to its Yd route.
            var resp = await ServiceRequestV2.Get("Api/Emr/ZyRegisterInfo/GetGzOrgYbUploadCostYd")
                .Arg("hospCode", hospCode).Arg("registerId", registerId).Arg("mz", isMz ? "门诊" : "住院")
                .RequestAsync();

            return resp.One();
        }


        /// <summary>
        /// 广州医保  统筹 上传费用
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param> 
        /// <param name="isMz">是否门诊</param> 
        /// <returns></returns>
        public static async Task<dynamic> GetGzOrgYbUploadCostYdA(string hospCode, string registerId, bool isMz = false)
        {
            // Same arguments again, sent to the YdA route.
            var resp = await ServiceRequestV2.Get("Api/Emr/ZyRegisterInfo/GetGzOrgYbUploadCostYdA")
                .Arg("hospCode", hospCode).Arg("registerId", registerId).Arg("mz", isMz ? "门诊" : "住院")
                .RequestAsync();

            return resp.One();
        }

        /// <summary>
        /// 查询 医保上传费用
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param> 
        /// <param name="isMz">是否门诊</param> 
        /// <returns></returns>
        public static async Task<dynamic> GetHxYbUploadCost(string hospCode, string registerId, bool isMz = false)
        {
            // Sends exactly the same route and arguments as GetDrYbUploadCost, so the two methods
            // issue identical requests.
            var resp = await ServiceRequestV2.Get("Api/Emr/ZyRegisterInfo/GetDrYbUploadCost")
                .Arg("hospCode", hospCode).Arg("registerId", registerId).Arg("mz", isMz ? "门诊" : "住院")
                .RequestAsync();

            return resp.One();
        }
        
        /// <summary>
        /// 查询 医保上传费用
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param> 
        /// <param name="isMz">是否门诊</param> 
        /// <returns></returns>
        public static async Task<dynamic> GetHxYbUploadCostV2(string hospCode, string registerId, bool isMz = false)
        {
            // Sends exactly the same route and arguments as GetDrYbUploadCostV2.
            var resp = await ServiceRequestV2.Get("Api/Emr/ZyRegisterInfo/GetDrYbUploadCostV2")
                .Arg("hospCode", hospCode).Arg("registerId", registerId).Arg("mz", isMz ? "门诊" : "住院")
                .RequestAsync();

            return resp.One();
        }

        /// <summary>
        /// 医保结算的病人全部信息（门诊或住院）
        /// </summary>
        public static async Task<dynamic> GetYBSettleAllInfo(string hospCode, string registerId, bool isMz = false)
        {
            // The mz argument takes the same 门诊/住院 text as the upload-cost lookups; the route
            // comes from HisRoutes.
            var resp = await ServiceRequestV2.Get(HisRoutes.ZyRegisterInfo.GetYBSettleAllInfo)
                .Arg("hospCode", hospCode).Arg("registerId", registerId).Arg("mz", isMz ? "门诊" : "住院")
                .RequestAsync();

            return resp.One();
        }

        /// <summary>
        /// 医保结算的费用明细
        /// </summary>
        public static async Task<dynamic> GetYbCostDetail(string hospCode, object id)
        {
            // id is typed as object and passed straight to Arg, so its text form is whatever the
            // request builder makes of that value.
            var resp = await ServiceRequestV2.Get(HisRoutes.ZyRegisterInfo.GetYbCostDetail)
                .Arg("hospCode", hospCode).Arg("id", id).RequestAsync();

            // Declared to return dynamic, but the value is the list produced by Dynamics(false).
            return resp.Dynamics(false);
        }

        /// <summary>
        /// 病人的诊断信息
        /// </summary>
        public static async Task<List<object>> GetDiseInfo(string hospCode, object patientId)
        {
            // The list from Dynamics(false) is returned through a List<object> signature, so its
            // elements are still the dynamic rows.
            var resp = await ServiceRequestV2.Get(HisRoutes.ZyRegisterInfo.GetDiseInfo)
                .Arg("hospCode", hospCode).Arg("patientId", patientId).RequestAsync();

            return resp.Dynamics(false);
        }

        /// <summary>
        /// 费用类别汇总
        /// </summary>
        public static async Task<List<object>> GetCostCategoryList(string hospCode, object registerId)
        {
            // Returns the category rows as produced by Dynamics(false), typed as List<object>.
            var resp = await ServiceRequestV2.Get(HisRoutes.ZyRegisterInfo.GetCostCategoryList)
                .Arg("hospCode", hospCode).Arg("registerId", registerId).RequestAsync();

            return resp.Dynamics(false);
        }

        /// <summary>
        /// 接收一体机的在院病人记录
        /// </summary>
        public static async Task<dynamic> InstateHospitalCode(Dictionary<string, object> data)
        {
            // The incoming record dictionary is posted as a JSON body; the single record in the
            // reply is returned.
            var resp = await ServiceRequestV2.Post(HisRoutes.ZyRegisterInfo.InstateHospitalCode)
                .Json().AddDataValues(data, true, false).RequestAsync();

            return resp.One();
        }

        /// <summary>
        /// 复制登记信息
        /// </summary> 
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task<dynamic> CopyRegister(Dictionary<string, object> data)
        {
            // The dictionary describing what to copy is posted as-is; the service's single reply
            // record is returned.
            var resp = await ServiceRequestV2.Post(HisRoutes.ZyRegisterInfo.CopyRegister)
                .Json().AddDataValues(data, true, false).RequestAsync();

            return resp.One();
        }

        /// <summary>
        /// 判断是否重复登记
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="name"></param>
        /// <param name="idNo"></param>
        /// <param name="ryDate"></param>
        /// <param name="diagCode"></param>
        /// <returns></returns>
        public static async Task<ZyRegisterInfo> FindRepeat(string hospCode, string name,
         string idNo, DateTime ryDate, string diagCode)
        {
            // The admission time is sent as text in "yyyy-MM-dd HH:mm:ss" form, with a 24-hour
            // clock, using the current culture's calendar. The other criteria are sent as plain
            // arguments.
            var resp = await ServiceRequestV2.Get(HisRoutes.ZyRegisterInfo.FindRepeat)
                .Arg("hospCode", hospCode).Arg("name", name)
                .Arg("idNo", idNo).Arg("diagCode", diagCode)
                .Arg("ryDate", ryDate.ToString("yyyy-MM-dd HH:mm:ss")).RequestAsync();
            // Only the first matching registration is returned, and null when there is none, so
            // callers can treat a non-null result as a repeat.
            return resp.List<ZyRegisterInfo>("ZyRegisterInfo", true).FirstOrDefault();
        }
    }
}

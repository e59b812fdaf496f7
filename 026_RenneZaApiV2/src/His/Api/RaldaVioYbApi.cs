using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// Static, stateless wrappers over the RaldaVioYb service routes. Each method sends exactly one
    /// request and returns what the service sends back, with no retry or caching here. Reads that
    /// take a dictionary of conditions go through ReqV2 as JSON, and the ones that take codes go
    /// through ServiceRequestV2.Get as query arguments.
    /// </summary>
    public class RaldaVioYbApi
    {
        /// <summary>
        /// 获取东软医保科室信息数据
        /// </summary>
        /// <param name="hospCode">医院编码</param>
        /// <param name="uploadStatus">上传状态</param>
        /// <param name="key">关键字</param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListYbUploadDeptInfo(string hospCode, string uploadStatus, string key)
        {
            var result = await ServiceRequestV2.Get("His/RaldaVioYb/YbUploadDeptInfo")
                .Arg("hospCode", hospCode)
                .Arg("uploadStatus", uploadStatus)
                .Arg("key", key)
                .RequestAsync();

            return result.Dynamics();
        }

        /// <summary>
        /// 获取盘点上传信息
        /// </summary>
        /// <param name="data">查询条件</param>
        /// <param name="size">页大小</param>
        /// <param name="page">页号</param>
        /// <returns></returns>
        public static async Task<Paged<dynamic>> ListYbUploadPanDianInfo(Dictionary<string, object> data,int size, int page)
        {
            // size and page are added after the caller's conditions, so callers should not also
            // put those keys in data. The result is one Paged page, not the full set, and the same
            // pattern holds for every paged list in this class.
            return await new ReqV2().Api("/His/RaldaVioYb/ListYbUploadPanDianInfo")
                .Json().AddDataValues(data).Add("size",size).Add("page", page).ListPageDynamics();
        }

        /// <summary>
        /// 更新盘存上传状态
        /// </summary>
        /// <param name="data">盘存表信息 documentId:更新对应的值 uploadStatus:1:已上传</param>
        /// <returns></returns>
        public static async Task<int> UpdatePanCunStatus(YbYkPanCunUpload data)
        {
            // The service marks the given documentId as uploaded, where uploadStatus 1 means
            // uploaded. UpdatePanCunChangeStatus below takes only documentId and reverses this, so
            // the two calls must target the same document.
            return await ServiceRequestV2.Post("His/RaldaVioYb/UpdatePanCunStatus")
                .Json().AddDataValues(data).RequestOne<int>();
        }
        /// <summary>
        /// 更新盘存单状态
        /// </summary>
        /// <param name="data">盘存表信息 documentId:更新对应的值 </param>
        /// <returns></returns>
        public static async Task<int> UpdatePanCunChangeStatus(YbYkPanCunUpload data)
        {
            return await ServiceRequestV2.Post("His/RaldaVioYb/UpdatePanCunChangeStatus")
                .Json().AddDataValues(data).RequestOne<int>();
        }

        /// <summary>
        /// 获取采购入库单上传信息
        /// </summary>
        /// <param name="data">查询条件</param>
        /// <param name="size">页大小</param>
        /// <param name="page">页号</param>
        /// <returns></returns>
        public static async Task<Paged<dynamic>> ListYbUploadKuCunChangeInfo(Dictionary<string, object> data, int size, int page)
        {
            return await new ReqV2().Api("/His/RaldaVioYb/ListYbUploadKuCunChangeInfo")
                .Json().AddDataValues(data).Add("size", size).Add("page", page).ListPageDynamics();
        }

        /// <summary>
        /// 获取药品采购上传信息
        /// </summary>
        /// <param name="data">查询条件</param>
        /// <param name="size">页大小</param>
        /// <param name="page">页号</param>
        /// <returns></returns>
        public static async Task<Paged<dynamic>> ListYbUploadCaiGouInfo(Dictionary<string, object> data, int size, int page)
        {
            return await new ReqV2().Api("/His/RaldaVioYb/ListYbUploadCaiGouInfo")
                .Json().AddDataValues(data).Add("size", size).Add("page", page).ListPageDynamics();
        }

        /// <summary>
        /// 更新采购单状态
        /// </summary>
        /// <param name="data">采购单信息 documentId:更新对应的值 uploadStatus:1:已上传 2:已部分上传 3:已全部上传</param>
        /// <returns></returns>
        public static async Task<int> UpdateCaiGouStatus(Dictionary<string, object> data)
        {
            // uploadStatus here has three states: 1 uploaded, 2 partly uploaded, 3 fully uploaded.
            // The caller decides which one applies, for example 2 when some but not all lines of a
            // purchase document have been reported.
            return await ServiceRequestV2.Post("His/RaldaVioYb/UpdateCaiGouStatus")
                .Json().AddDataValues(data).RequestOne<int>();
        }

        /// <summary>
        /// 获取采购入库单明细上传信息
        /// </summary>
        /// <param name="data">查询条件</param>
        /// <param name="size">页大小</param>
        /// <param name="page">页号</param>
        /// <returns></returns>
        public static async Task<Paged<dynamic>> ListYbUploadCaiGouDetail(Dictionary<string, object> data, int size, int page)
        {
            return await new ReqV2().Api("/His/RaldaVioYb/ListYbUploadCaiGouDetail")
                .Json().AddDataValues(data).Add("size", size).Add("page", page).ListPageDynamics();
        }
        /// <summary>
        /// 更新采购明细上传状态
        /// </summary>
        /// <param name="data">采购明细信息 documentId:更新对应的值 uploadStatus:1:已上传</param>
        /// <returns></returns>
        public static async Task<int> UpdateCaiGouDetailStatus(YbYkCaiGouItemUpload data)
        {
            // This updates a single detail line, while UpdateCaiGouStatus works on the whole
            // purchase document. The line state and the document state are set by separate calls
            // and are not kept in step here.
            return await ServiceRequestV2.Post("His/RaldaVioYb/UpdateCaiGouDetailStatus")
                .Json().AddDataValues(data).RequestOne<int>();
        }

        /// <summary>
        /// 更新采购明细撤回上传状态
        /// </summary>
        /// <param name="data">采购明细信息 documentId:更新对应的值 </param>
        /// <returns></returns>
        public static async Task<int> UpdateCaiGouDetailChangeStatus(YbYkCaiGouItemUpload data)
        {
            return await ServiceRequestV2.Post("His/RaldaVioYb/UpdateCaiGouDetailChangeStatus")
                .Json().AddDataValues(data).RequestOne<int>();
        }

        /// <summary>
        /// 获取药品采购退货上传信息
        /// </summary>
        /// <param name="data">查询条件</param>
        /// <param name="size">页大小</param>
        /// <param name="page">页号</param>
        /// <returns></returns>
        public static async Task<Paged<dynamic>> ListYbUploadCaiGouTuiHuoInfo(Dictionary<string, object> data, int size, int page)
        {
            return await new ReqV2().Api("/His/RaldaVioYb/ListYbUploadCaiGouTuiHuoInfo")
                .Json().AddDataValues(data).Add("size", size).Add("page", page).ListPageDynamics();
        }


        /// <summary>
        /// 获取药品采购追溯码信息
        /// </summary>
        /// <param name="data">查询条件</param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListYbCaiGouTracingCode(Dictionary<string, object> data)
        {
            // Tracing codes are not paged, so one request returns every match for the conditions.
            // Keep the conditions narrow.
            var result = await new ReqV2().Api("/His/RaldaVioYb/ListYbCaiGouTracingCode")
                .Json().AddDataValues(data).RequestList();
            return result;
        }


        /// <summary>
        /// 获取消耗上传信息
        /// </summary>
        /// <param name="data">查询条件</param>
        /// <param name="size">页大小</param>
        /// <param name="page">页号</param>
        /// <returns></returns>
        public static async Task<Paged<dynamic>> ListYbUploadXiaoShouInfo(Dictionary<string, object> data, int size, int page)
        {
            return await new ReqV2().Api("/His/RaldaVioYb/ListYbUploadXiaoShouInfo")
                .Json().AddDataValues(data).Add("size", size).Add("page", page).ListPageDynamics();
        }
        /// <summary>
        /// 获取消耗上传病人列表
        /// </summary>
        /// <param name="data">查询条件</param>
        /// <param name="size">页大小</param>
        /// <param name="page">页号</param>
        /// <returns></returns>
        public static async Task<Paged<dynamic>> ListYbUploadXiaoShouPatient(Dictionary<string, object> data, int size, int page)
        {
            return await new ReqV2().Api("/His/RaldaVioYb/ListYbUploadXiaoShouPatient")
                .Json().AddDataValues(data).Add("size", size).Add("page", page).ListPageDynamics();
        }

        /// <summary>
        /// 获取消耗病人上传明细
        /// </summary>
        /// <param name="data">查询条件</param>
        /// <param name="size">页大小</param>
        /// <param name="page">页号</param>
        /// <returns></returns>
        public static async Task<Paged<dynamic>> ListYbUploadPatientXiaoShouDetail(Dictionary<string, object> data, int size, int page)
        {
            return await new ReqV2().Api("/His/RaldaVioYb/ListYbUploadPatientXiaoShouDetail")
                .Json().AddDataValues(data).Add("size", size).Add("page", page).ListPageDynamics();
        }

        /// <summary>
        /// 更新消耗表上传状态
        /// </summary>
        /// <param name="data">消耗表信息 documentId:更新对应的值 uploadStatus:1:已上传 2:已部分上传 3:已全部上传</param>
        /// <returns></returns>
        public static async Task<string> UpdateXiaoShouStatus(Dictionary<string, object> data)
        {
            // The consumption update calls return a string, while the stock-count and purchase
            // updates return an int. Callers must not treat the two kinds of result alike.
            return await new ReqV2().Api("His/RaldaVioYb/UpdateXiaoShouStatus")
                .Json().AddDataValues(data).RequestOne<string>();
        }
        /// <summary>
        /// 更新消耗表撤回上传状态
        /// </summary>
        /// <param name="data">消耗表信息 documentId:更新对应的值 </param>
        /// <returns></returns>
        public static async Task<string> UpdateXiaoShouChangeStatus(Dictionary<string, object> data)
        {
            return await new ReqV2().Api("His/RaldaVioYb/UpdateXiaoShouChangeStatus")
                .Json().AddDataValues(data).RequestOne<string>();
        }
        /// <summary>
        /// 更新患者上传接口的返回值
        /// </summary>
        /// <param name="data">消耗表信息 documentId:更新对应的值 </param>
        /// <returns></returns>
        public static async Task<string> ResultUploadXiaoShouStatus(Dictionary<string, object> data)
        {
            // This records the reply from a patient upload against the consumption record named by
            // documentId. It is a separate step from setting the upload status.
            return await new ReqV2().Api("His/RaldaVioYb/ResultUploadXiaoShouStatus")
                .Json().AddDataValues(data).RequestOne<string>();
        }

        /// <summary>
        /// 更新消耗表病人处方上传状态
        /// </summary>
        /// <param name="data">消耗表病人信息 </param>
        /// <returns></returns>
        public static async Task<int> UpdatePatientXiaoShouStatus(Dictionary<string, object> data)
        {
            // This one returns an int, unlike the three consumption updates above that return a
            // string.
            return await new ReqV2().Api("His/RaldaVioYb/UpdatePatientXiaoShouStatus")
                .Json().AddDataValues(data).RequestOne<int>();
        }

        /// <summary>
        /// 获取消耗病人追溯码信息
        /// </summary>
        /// <param name="data">查询条件</param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListYbUploadXiaoShouTracingCode(Dictionary<string, object> data)
        {
            // Like the purchase tracing codes, this list is not paged.
            var result = await new ReqV2().Api("/His/RaldaVioYb/ListYbUploadXiaoShouTracingCode")
                .Json().AddDataValues(data).RequestList();
            return result;
        }









        /// <summary>
        /// 获取东软医嘱上传病人数据
        /// </summary>
        /// <param name="hospCode">医院编码</param>
        /// <param name="registerId">挂号ID</param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListYbUploadYiZhuInfo(string hospCode, string registerId)
        {
            // This fetches all order rows for one registration in a single unpaged list.
            var result = await ServiceRequestV2.Get("His/RaldaVioYb/YbUploadYiZhuInfo")
                .Arg("hospCode", hospCode)
                .Arg("registerId", registerId)
                .RequestAsync();

            return result.Dynamics();
        }

        /// <summary>
        /// 获取东软检查影像信息
        /// </summary>
        /// <param name="hospCode">医院编码</param>
        /// <param name="applyId">申请单ID</param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListYbUploadJianChaImageinfoInfo(string hospCode, string applyId)
        {
            // Images are looked up per examination request id. ListYbUploadJianChaInfo lists the
            // requests themselves.
            var result = await ServiceRequestV2.Get("His/RaldaVioYb/YbUploadJianChaImageinfoInfo")
                .Arg("hospCode", hospCode)
                .Arg("applyId", applyId)
                .RequestAsync();

            return result.Dynamics();
        }
        /// <summary>
        /// 获取东软检查申请单上传病人数据
        /// </summary>
        /// <param name="data">查询条件</param>
        /// <param name="size">页大小</param>
        /// <param name="page">页号</param>
        /// <returns></returns>
        public static async Task<Paged<dynamic>> ListYbUploadJianChaInfo(Dictionary<string, object> data, int size, int page)
        {
            return await new ReqV2().Api("/His/RaldaVioYb/ListYbUploadJianChaInfo")
                .Json().AddDataValues(data).Add("size", size).Add("page", page).ListPageDynamics();
        }

        /// <summary>
        /// 获取东软检验申请的标本项目
        /// </summary>
        /// <param name="hospCode">医院编码</param>
        /// <param name="applyId">申请单ID</param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListYbUploadJianYanItemInfo(string hospCode, string applyId)
        {
            // Sample items are looked up per lab request id. ListYbUploadJianYanInfo pages the
            // requests.
            var result = await ServiceRequestV2.Get("His/RaldaVioYb/YbUploadJianYanItemInfo")
                .Arg("hospCode", hospCode)
                .Arg("applyId", applyId)
                .RequestAsync();

            return result.Dynamics();
        }

        /// <summary>
        /// 获取东软检验申请单上传病人数据
        /// </summary>
        /// <param name="data">查询条件</param>
        /// <param name="size">页大小</param>
        /// <param name="page">页号</param>
        /// <returns></returns>
        public static async Task<Paged<dynamic>> ListYbUploadJianYanInfo(Dictionary<string, object> data, int size, int page)
        {
            return await new ReqV2().Api("/His/RaldaVioYb/ListYbUploadJianYanInfo")
                .Json().AddDataValues(data).Add("size", size).Add("page", page).ListPageDynamics();
        }

        /// <summary>
        /// 获取对账清单
        /// </summary>
        /// <param name="queryData">对账参数</param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListDuiZhang(Dictionary<string, object> queryData)
        {
            // Unlike every other call in this class, this one posts to a HospitalHenan route
            // written with the full RenneZa.Api.V2 prefix, passes two extra flags to
            // AddDataValues, and checks the result with a one-minute timeout, so its wait and failure
            // behaviour can differ from the RaldaVioYb calls.
            var res = await ServiceRequestV2.Post("/RenneZa.Api.V2/His/HospitalHenan/ListDuiZhang").Json()
                .AddDataValues(queryData, false, true)
                .SetTimeout(60).RequestAsync("", checkResult: true);
            // Dynamics is called with false here, while the GET calls above use the default
            // overload; keep the two in step if the result shape changes.
            return res.Dynamics(false);
        }
    }
}

/*
 * Static helpers that each forward one call to a remote service and convert the reply, covering
 * reconciliation lookup, tracing-code maintenance, upload-list queries for catalogue, consumable
 * and inspection records, personal-info lookups and upload-status updates. Each method builds a
 * single request with ServiceRequestV2 or ReqV2, awaits it once and returns the converted body.
 * Paged queries add size and page, plain lists are unpacked with Dynamics, and updates read an
 * integer from the response's "data" field. No state is shared between methods, so they can be
 * called in any order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.Api.V2.His.Api
{
    /// <summary>
    /// 华信医保相关API
    /// </summary>
    public class HuaXinYbApi : RaldaVioYbApi
    {

        /// <summary>
        /// Posts the caller's dictionary as a JSON body, passing AddDataValues the flags false,
        /// true (the reverse of the paged queries below), and returns the whole reply as an unpaged
        /// list of untyped objects.
        /// </summary>
        public static async Task<List<Object>> ListDuiZhang(Dictionary<String, Object> queryData)
        {
            var resp = await ServiceRequestV2.Post(Urls.Data_YbiGetDuiZhangQueryPageNew)
                .Json()
                .AddDataValues(queryData, false, true)
                .RequestAsync();

            return resp.Dynamics();
        }

        /// <summary>
        /// 删除追溯码
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static async Task DeleteTracingCode(Dictionary<String, Object> postData)
        {
            // Uses the same flags as ListDuiZhang; the response is awaited but never read, so the
            // caller gets no result value back.
            await ServiceRequestV2.Post(Urls.Data_YbiDeleteOupaTracingCode)
                .Json()
                .AddDataValues(postData, false, true)
                .RequestAsync();
        }
        public static async Task SaveTracingCode(Dictionary<String, Object> postData, String mzOrZy)
        {
            // The comparison is an exact string match, and calling Equals on the literal means a
            // null mzOrZy simply returns false. For example "门诊" selects the outpatient URL, while
            // "住院", null or "门诊 " with a trailing space all select the inpatient URL.
            String remote = "门诊".Equals(mzOrZy) ? Urls.Data_YbiAddOutpLastTracingCode : Urls.Data_YbiAddInptLastTracingCode;

            await ServiceRequestV2.Post(remote)
                .Json()
                .AddDataValues(postData, false, true)
                .RequestAsync();
        }

        #region 医药目录上传

        /// <summary>
        /// 动态查询医保-3492 医药机构目录是否已上传
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task<Paged<Object>> ListYbUploadKuCunChangeInfo(Dictionary<String, Object> data, int size, int page)
        {
            // The value returned by the builder chain is discarded and the page is requested from
            // req itself. Size and page are added after the caller's fields, with the flags true,
            // false.
            var req = new ReqV2();
            req.Api(Urls.Data_YbiQueryYBuploadkucunchangeinfo)
                .Json()
                .AddDataValues(data, true, false)
                .Add(FieldKey.SIZE, size, false)
                .Add(FieldKey.PAGE, page, false);
            // Awaits the paged call and returns it as Paged<Object>. The same four-step pattern
            // repeats in every List...Info method that takes size and page.
            return await req.ListPageDynamics();
        }

        public static async Task<int> UpdatePanCunStatus(YbYkPanCunUpload data)
        {
            // Sends a typed model rather than a dictionary and returns whatever integer the reply
            // carries under "data"; the code does not check that value.
            var resp = await ServiceRequestV2.Post(Urls.Data_YbiUpdateyBypancundelflag)
                .Json()
                .AddDataValues(data, true, false)
                .RequestOne<int>("data");
            return resp;
        }
        #endregion

        #region 医用耗材上传

        /// <summary>
        /// 动态查询医保-3494 医药机构医用耗材上传表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task<Paged<Object>> ListYbUploadCaiGouInfo(Dictionary<String, Object> data, int size, int page)
        {
            // Same paged pattern as ListYbUploadKuCunChangeInfo, differing only in the endpoint.
            var req = new ReqV2();
            req.Api(Urls.Data_YbiQueryYBCaiGouUploadInfo)
                .Json()
                .AddDataValues(data, true, false)
                .Add(FieldKey.SIZE, size, false)
                .Add(FieldKey.PAGE, page, false);
            return await req.ListPageDynamics();
        }

        public static async Task<Paged<Object>> ListYbUploadCaiGouDetail(Dictionary<String, Object> data, int size, int page)
        {
            var req = new ReqV2();
            // Same paged pattern, aimed at the detail endpoint. The filter values that tie details
            // to an upload record must be supplied in data by the caller.
            req.Api(Urls.Data_YbiQueryYBCaiGouDetail)
                .Json()
                .AddDataValues(data, true, false)
                .Add(FieldKey.SIZE, size, false)
                .Add(FieldKey.PAGE, page, false);
            return await req.ListPageDynamics();
        }

        public static async Task<int> UpdateCaiGouDetailStatus(YbYkCaiGouItemUpload data)
        {
            // Mirrors UpdatePanCunStatus: the model is posted as JSON and the integer under "data"
            // is returned unchanged.
            var resp = await ServiceRequestV2.Post(Urls.Data_YbiUpdateTaskCaiGouItemStatus)
                .Json()
                .AddDataValues(data, true, false)
                .RequestOne<int>("data");
            return resp;
        }

        #endregion

        #region 文件补报

        public static async Task<int> RepairRefundData(String setlId, String mdtrtId, String mzOrZy, String hospCode)
        {
            // Builds the body from four fixed keys rather than a dictionary. The keys mix
            // snake_case and camelCase exactly as written, and mzOrZy is forwarded raw instead of
            // being mapped to a URL as SaveTracingCode does.
            var resp = await ServiceRequestV2.Post(Urls.Data_YbRepairRefunditemdataForRemoveSetlid)
                .Json()
                .Add("setl_id", setlId, false)
                .Add("mdtrt_id", mdtrtId, false)
                .Add("mz_or_zy", mzOrZy, false)
                .Add("hospCode", hospCode, false)
                .RequestOne<int>("data");

            return resp;
        }
        #endregion

        #region 系统信息
        /// <summary>
        /// 人员个人信息
        /// </summary>
        /// <param name="psnNo"></param>
        /// <param name="medicalTypeCode"></param>
        /// <param name="hospCode"></param>
        /// <returns></returns>
        public static async Task<YbTyGrxx01> MzGrxxByPsnNo(String psnNo, int medicalTypeCode, String hospCode)
        {
            // A GET whose arguments travel as query parameters; the int medicalTypeCode is handed
            // to Arg as is. The "data" field is deserialized into YbTyGrxx01.
            return await ServiceRequestV2.Get(Urls.Data_SelectMzGrxxByPsnNoFromDatabase)
                .Arg("psnNo", psnNo)
                .Arg("hospCode", hospCode)
                .Arg("medicalTypeCode", medicalTypeCode)
                .RequestOne<YbTyGrxx01>("data");
        }

        /// <summary>
        /// 人员个人信息
        /// </summary>
        /// <param name="psnNo"></param>
        /// <param name="medicalTypeCode"></param>
        /// <param name="hospCode"></param>
        /// <returns></returns>
        public static async Task<YbZyGrxx01> ZyGrxxByPsnNo(String psnNo, int medicalTypeCode, String hospCode)
        {
            // Identical to MzGrxxByPsnNo except for the endpoint and the result type, YbZyGrxx01.
            return await ServiceRequestV2.Get(Urls.Data_SelectZyGrxxByPsnNoFromDatabase)
                .Arg("psnNo", psnNo)
                .Arg("hospCode", hospCode)
                .Arg("medicalTypeCode", medicalTypeCode)
                .RequestOne<YbZyGrxx01>("data");
        }
        #endregion

        #region 检查信息上传

        /// <summary>
        /// 检查信息-2408 检查基本信息表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task<Paged<Object>> ListYbUploadJianChaInfo(Dictionary<String, Object> data, int size, int page)
        {
            var req = new ReqV2();
            // Same paged pattern as the other List...Info methods, pointed at the inspection
            // basic-information endpoint.
            req.Api(Urls.Data_YbiQueryYBuploadjianchainfo)
                .Json()
                .AddDataValues(data, true, false)
                .Add(FieldKey.SIZE, size, false)
                .Add(FieldKey.PAGE, page, false);
            return await req.ListPageDynamics();
        }

        /// <summary>
        /// 检查信息-2608 检查报告表
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="applyId"></param>
        /// <returns></returns>
        public static async Task<List<Object>> ListYbUploadJianChaItemInfo(String hospCode, String applyId)
        {
            // A GET keyed by hospital code and apply id that returns the reply as an unpaged list,
            // with no size or page parameters.
            var resp = await ServiceRequestV2.Get(Urls.Data_YbiQueryYBuploadjianchaiteminfo)
                .Arg("hospCode", hospCode)
                .Arg("applyId", applyId)
                .RequestAsync();

            return resp.Dynamics();
        }

        /// <summary>
        /// 检查信息-2708 标本采集信息表
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="applyId"></param>
        /// <returns></returns>
        public static async Task<List<Object>> ListYbUploadJianChaSampleInfo(String hospCode, String applyId)
        {
            // Same request shape as ListYbUploadJianChaItemInfo, sent to the sample endpoint.
            var resp = await ServiceRequestV2.Get(Urls.Data_YbiQueryYBuploadjianchasampleinfo)
                .Arg("hospCode", hospCode)
                .Arg("applyId", applyId)
                .RequestAsync();

            return resp.Dynamics();
        }

        /// <summary>
        /// 检查信息-2308 检查明细表
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="applyId"></param>
        /// <returns></returns>
        public static async Task<List<Object>> ListYbUploadJianChaImageInfo(String hospCode, String applyId)
        {
            // Same request shape again, sent to the image endpoint.
            var resp = await ServiceRequestV2.Get(Urls.Data_YbiQueryYBuploadjianchaimageinfo)
                .Arg("hospCode", hospCode)
                .Arg("applyId", applyId)
                .RequestAsync();
            return resp.Dynamics();
        }

        /// <summary>
        /// 检查信息-2408 检查基本信息表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static async Task<Paged<Object>> ListYbUploadJianYanInfo(Dictionary<String, Object> data, int size, int page)
        {
            var req = new ReqV2();
            // Same paged pattern as ListYbUploadJianChaInfo, but it targets a separate jianyan
            // endpoint.
            req.Api(Urls.Data_YbiQueryYBuploadjianyaninfo)
                .Json()
                .AddDataValues(data, true, false)
                .Add(FieldKey.SIZE, size, false)
                .Add(FieldKey.PAGE, page, false);
            return await req.ListPageDynamics();
        }

        /// <summary>
        /// 检查信息-2608 检查报告表
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="applyId"></param>
        /// <param name="examItemCode"></param>
        /// <returns></returns>
        public static async Task<List<Object>> ListYbUploadJianYanItemInfo(String hospCode, String applyId, String examItemCode)
        {
            // Adds examItemCode as a third query argument, so results are narrowed per item within
            // one apply id.
            var resp = await ServiceRequestV2.Get(Urls.Data_YbiQueryYBuploadjianyanalyiteminfo)
                .Arg("hospCode", hospCode)
                .Arg("applyId", applyId)
                .Arg("examItemCode", examItemCode)
                .RequestAsync();

            return resp.Dynamics();
        }

        /// <summary>
        /// 检查信息-2708 标本采集信息表
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="applyId"></param>
        /// <param name="examItemCode"></param>
        /// <returns></returns>
        public static async Task<List<Object>> ListYbUploadJianYanSampleInfo(String hospCode, String applyId, String examItemCode)
        {
            // Takes the same three arguments as ListYbUploadJianYanItemInfo but queries the sample
            // endpoint.
            var resp = await ServiceRequestV2.Get(Urls.Data_YbiQueryYBuploadjianyansampleinfo)
                .Arg("hospCode", hospCode)
                .Arg("applyId", applyId)
                .Arg("examItemCode", examItemCode)
                .RequestAsync();

            return resp.Dynamics();
        }

        public static async Task<int> UpdateJianChaUploadStatus(Dictionary<String, Object> data)
        {
            // Posts the dictionary with the flags true, false, the same as the paged queries, and
            // returns the integer under "data".
            var resp = await ServiceRequestV2.Post(Urls.Data_YbiUpdateTaskJianChaStatus)
                .Json()
                .AddDataValues(data, true, false)
                .RequestOne<int>("data");

            return resp;
        }

        public static async Task<int> UpdateJianYanUploadStatus(Dictionary<String, Object> data)
        {
            // Counterpart of UpdateJianChaUploadStatus for the jianyan status endpoint, with an
            // identical body and result handling.
            var resp = await ServiceRequestV2.Post(Urls.Data_YbiUpdateTaskJianyanStatus)
                .Json()
                .AddDataValues(data, true, false)
                .RequestOne<int>("data");
            return resp;
        }

        #endregion
    }
}

/*
 * Static helpers that post JSON bodies to service endpoints and return the response as dynamic
 * rows, a paged result or nothing. Most callers supply the body as a dictionary that AddDataValues
 * adds to the request. One method builds fixed fields instead. These methods keep no state between
 * calls, so their order does not matter.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Common;

namespace RenneZa.Api.V2.His.Api
{
    public class GzOrgYbApi : RaldaVioYbApi
    {
        /// <summary>
        /// 续方凭证对账（参保地，参保地，人员编码，秘钥编码，2019年5月5日~222019年7月5日）
        /// </summary>
        /// <param name="queryData">org_code, com_code, psn_code, insu_psn_code, start_time, end_time</param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListDuiZhang(Dictionary<string, object> queryData)
        {
            return (await ServiceRequestV2.Post(ApiConstValue.YbDuiZhang).Json().AddDataValues(queryData)
                .RequestAsync()).Dynamics();
        }

        public static async Task DeleteTracingCode(Dictionary<string, object> postData)
        {
            // No response is read, so the caller only learns that the awaited request completed.
            await ServiceRequestV2.Post(ApiConstValue.DeleteTrace).Json().AddDataValues(postData)
                .RequestAsync();
        }

        public static async Task SaveTracingCode(Dictionary<string, object> postData, string mzOrZy)
        {
            // Equals compares exactly, so any other value, including null or a different letter
            // case, selects UploadIpTracingCodeV2.
            var urlPath = ApiConstValue.MzOrZy.Equals(mzOrZy)
                ? ApiConstValue.UploadOpTracingCode
                : ApiConstValue.UploadIpTracingCodeV2;
            // Unlike the other calls here, the chosen path is appended to ApiConstValue.Yb before
            // posting.
            await ServiceRequestV2.Post($"{ApiConstValue.Yb}{urlPath}").Json().AddDataValues(postData)
                .RequestAsync();
        }

        /// <summary>
        /// 医保接口 3505B 小售药门诊汇总
        /// </summary>
        /// <param name="data"> "mdtrt_id":"","psn_no":"","begntime":"2019-01-02 00:00:00", "endtime":"2019-01-05 00:00:00" 医保收费单Id，医保自动生成编码,开始时间,结束时间</param>
        /// <param name="size"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public static async Task<Paged<dynamic>> ListYbUploadPatientXiaoShouDetailFor3505B(Dictionary<string, object> data, int size, int page)
        {
            var request = new ReqV2();
            // Paging values are added after the data entries, so with size 20 and page 2 the body
            // carries those two extra fields alongside the entries of data.
            request.Api(ApiConstValue.XiaoShouDetailFor3505B).Json()
                .AddDataValues(data, true, false)
                .Add(ApiConstValue.PageSize, size, false)
                .Add(ApiConstValue.PageNumber, page, false);
            return await request.ListPageDynamics();
        }
        
        /// <summary>
        /// 3502查询机构追溯标志
        /// </summary>
        /// <param name="data"> "begntime": "", "endtime": "" 项目编码列表 等等</param>
        /// <returns></returns>
        public static async Task<List<dynamic>> ListYbUploadXiaoShouTracingCode(Dictionary<string, object> data)
        {
            // The new ReqV2 is held as ServiceRequestV2, so the fluent calls and RequestList
            // resolve on that type.
            var request = (ServiceRequestV2)new ReqV2();
            request.Api(ApiConstValue.GetTracingCodeFor3501).Json()
                .AddDataValues(data, true, false);
            return await request.RequestList();
        }

        /// <summary>
        /// 病人医嘱上传数据（按病案号，每行 value_01…value_13）；没有记录时为 null
        /// </summary>
        public static async Task<List<dynamic>> ListYiZhu(string hospCode, string caseNumber)
        {
            // Both identifiers go into the JSON body through Add rather than as query arguments,
            // unlike the GET helpers.
            return (await ServiceRequestV2.Post(ApiConstValue.ListYiZhu).Json()
                .Add(ApiConstValue.HospCode, hospCode).Add(ApiConstValue.CaseNumber, caseNumber)
                .RequestAsync()).Dynamics();
        }
        
    }
}

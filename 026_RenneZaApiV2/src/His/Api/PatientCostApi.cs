/*
 * Static wrappers over a remote service for inpatient cost auditing, prescription dates,
 * settlement, undoing settlement and medical-insurance (yb) settlement records. Each method builds
 * a ServiceRequestV2 GET with query arguments or a POST with a JSON body, sends it to a URL
 * constant, and turns the response into one value, a typed object or a list of dynamics. The
 * methods share no state, and none calls another except GetYbzyjsxx01, which runs
 * GetYbzyjsxx01Sync. Most methods are async and use ConfigureAwait(false), but UpdateUploadStatus,
 * ListPatientAllYbCost and GetYbzyjsxx01Sync block the calling thread on Request().
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.Api.V2.His.Api
{
    public class PatientCostApi
    {
        #region 获取住院收费审核

        /// <summary>
        /// The query keys come from nameof, so renaming a parameter here also renames the key sent
        /// to the service.
        /// </summary>
        public static async System.Threading.Tasks.Task<JToken> GetCostAuditInfo(string hospCode, string registerId)
        {
            return (await ServiceRequestV2.Get(URL.GetPatientCostAuditList)
                .Arg(nameof(hospCode), hospCode)
                .Arg(nameof(registerId), registerId)
                .RequestAsync().ConfigureAwait(false)
            ).One<JToken>();
        }
        #endregion

        #region 获取最新的住院处方
        /// <summary>
        /// 获取最新的住院处方
        /// </summary>
        /// <param name="hospCode">医院代码</param>
        /// <param name="registerId">住院流水号</param>
        /// <returns></returns>
        public static async System.Threading.Tasks.Task<DateTime?> GetLatestChuFangDate(string hospCode, string registerId)
        {
            // Unlike the other methods, this one uses literal key strings, so renaming the
            // parameters does not change the request.
            var latestChuFangDate = (await ServiceRequestV2.Get(URL.GetLatestChuFangDate)
                .Arg("hospCode", hospCode)
                .Arg("registerId", registerId)
                .RequestAsync().ConfigureAwait(false)
            ).One<string>();

            // A null or empty reply becomes null. Any other text goes through DateTime.Parse with
            // the current culture and throws FormatException if it cannot be parsed.
            return string.IsNullOrEmpty(latestChuFangDate) ? null : DateTime.Parse(latestChuFangDate);
        }
        /// <summary>
        /// Works like GetLatestChuFangDate against its own endpoint: null on an empty reply,
        /// otherwise DateTime.Parse with the same culture and exception behaviour.
        /// </summary>
        public static async System.Threading.Tasks.Task<DateTime?> GetEarliestChuFangDate(string hospCode, string registerId)
        {
            var earliestChuFangDate = (await ServiceRequestV2.Get(URL.GetEarliestChuFangDate)
                .Arg(nameof(hospCode), hospCode)
                .Arg(nameof(registerId), registerId)
                .RequestAsync().ConfigureAwait(false)
            ).One<string>();

            return string.IsNullOrEmpty(earliestChuFangDate) ? null : DateTime.Parse(earliestChuFangDate);
        }
        /// <summary>
        /// The type argument is passed through unchanged, and the service's reply is returned as a
        /// raw string with no parsing or null handling.
        /// </summary>
        public static async System.Threading.Tasks.Task<string> CheckYiZhuNotDone(string hospCode, string registerId, string type)
        {
            return (await ServiceRequestV2.Get(URL.CheckYiZhuNotDone)
                .Arg(nameof(hospCode), hospCode)
                .Arg(nameof(registerId), registerId)
                .Arg(nameof(type), type)
                .RequestAsync().ConfigureAwait(false)
            ).One<string>();
        }
        #endregion
        #region 查询住院结算清单
        /// <summary>
        /// 查询住院结算清单
        /// </summary>
        /// <param name="queryData"></param>
        /// <returns></returns>
        public static async System.Threading.Tasks.Task<List<dynamic>> ListPatientSettlement(Dictionary<string, object> queryData)
        {
            // The caller's dictionary becomes the JSON body, and each returned row is read through
            // dynamic, so a wrong member name only fails at runtime.
            return (await ServiceRequestV2.Post(URL.ListPatientSettlement)
                .Json()
                .AddDataValues(queryData, true, true)
                .RequestAsync().ConfigureAwait(false)
            ).Dynamics();
        }
        #endregion

        #region 获取结算流水号（勿删）
        /// <summary>
        /// 获取结算流水号（勿删）
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param>
        /// <returns></returns>
        public static async System.Threading.Tasks.Task<long> GetSettlementId(string hospCode, string registerId)
        {
            // The response is read as a single long. If a change alters what this returns, check
            // what depends on it first.
            return (await ServiceRequestV2.Get(URL.GetSettlementId)
                .Arg("hospCode", hospCode)
                .Arg("registerId", registerId)
                .RequestAsync().ConfigureAwait(false)
            ).One<long>();
        }
        #endregion

        #region 取消结算
        /// <summary>
        /// The zyJsxx01 object is added with an extra true argument, unlike the plain fields. The
        /// response is awaited but discarded, so nothing about the service's result is returned.
        /// </summary>
        public static async System.Threading.Tasks.Task UndoSettlement(string hospCode, string registerId, long settlementId, string payType, string remark, YbZyJsxx01 zyJsxx01)
        {
            await ServiceRequestV2.Post(URL.UndoSettlement)
                .Json()
                .Add("hospCode", hospCode)
                .Add("registerId", registerId)
                .Add("settlementId", settlementId)
                .Add("remark", remark)
                .Add("payType", payType)
                .Add("zyJsxx01", zyJsxx01, true)
                .RequestAsync().ConfigureAwait(false)
            ;
        }
        #endregion

        #region 查询要结算的住院费用（制造响应清单）
        /// <summary>
        /// One() with no type argument gives a dynamic, so callers' member accesses are checked
        /// only at runtime.
        /// </summary>
        public static async System.Threading.Tasks.Task<dynamic> GetSettlementInfo(string hospCode, string registerId)
        {
            return (await ServiceRequestV2.Get(URL.GetSettlementInfo)
                .Arg(nameof(hospCode), hospCode)
                .Arg(nameof(registerId), registerId)
                .RequestAsync().ConfigureAwait(false)
            ).One();
        }

        #endregion
        #region 获取当前患者的非医保费用信息(结算信息)
        /// <summary>
        /// Same call shape as GetSettlementInfo against a different endpoint, again returning an
        /// untyped dynamic.
        /// </summary>
        public static async System.Threading.Tasks.Task<dynamic> GetSettlementCost(string hospCode, string registerId)
        {
            return (await ServiceRequestV2.Get(URL.GetSettlementCost)
                .Arg(nameof(hospCode), hospCode)
                .Arg(nameof(registerId), registerId)
                .RequestAsync().ConfigureAwait(false)
            ).One();
        }
        #endregion
        #region 院内结算
        /// <summary>
        /// The data dictionary is sent as the JSON body with flags false, true, unlike
        /// ListPatientSettlement's true, true. The reply is read as one long.
        /// </summary>
        public static async System.Threading.Tasks.Task<long> Settlement(Dictionary<string, object> data)
        {
            return (await ServiceRequestV2.Post(URL.Settlement)
                .Json()
                .AddDataValues(data, false, true)
                .RequestAsync().ConfigureAwait(false)
            ).One<long>();
        }
        #endregion
        #region 查询医保结算状态
        /// <summary>
        /// Returns the service's single result as a dynamic, without interpreting it.
        /// </summary>
        public static async System.Threading.Tasks.Task<dynamic> GetYbSettlementStatus(string hospCode, string registerId)
        {
            return (await ServiceRequestV2.Get(URL.GetYbSettlementStatus)
                .Arg(nameof(hospCode), hospCode)
                .Arg(nameof(registerId), registerId)
                .RequestAsync().ConfigureAwait(false)
            ).One();
        }
        #endregion
        #region 更新上传状态(医保)
        /// <summary>
        /// 更新上传状态(医保)
        /// </summary>
        /// <param name="hospCode">医院Code</param>
        /// <param name="registerId">住院流水号</param>
        /// <param name="uploadId">上传编码</param>
        /// <param name="items">上传结果数据</param>
        /// <param name="ybCostList">医保上传费用</param>
        public static void UpdateUploadStatus(string hospCode, string registerId, long uploadId, Dictionary<string, string> items, List<Dictionary<string, object>> ybCostList)
        {
            // This call is synchronous and blocks the calling thread until the service replies.
            // The response is ignored, and uploadId is boxed into the object-valued body
            // dictionary.
            ServiceRequestV2.Post(URL.UpdateUploadStatus)
                     .Json()
                     .AddDataValues(new Dictionary<string, object>
                     {
                             { "hospCode", hospCode},
                             {"registerId", registerId },
                             { "uploadId", uploadId },
                             { "items", items},
                             { "ybCostList", ybCostList }
                     }, false, false)
                    .Request();
        }
        #endregion
        #region 获取全部医保病人费用
        /// <summary>
        /// (医保)获取全部患者费用(his端已转换成医保格式)
        /// </summary>
        /// <param name="hospCode"></param>
        /// <param name="registerId"></param>
        /// <param name="ybId"></param>
        /// <param name="reUpload">需要重新上传 is true : 只提取自费部分 is not true : 只提取医保部分</param>
        /// <returns></returns>
        public static List<dynamic> ListPatientAllYbCost(string hospCode, string registerId, long ybId, bool reUpload)
        {
            // ybId is sent as text, and reUpload is sent under the key "ob" as "1" or "0". Per the
            // doc comment, true selects only the self-paid part and false only the insured part.
            // The call blocks the calling thread.
            return ServiceRequestV2.Get(URL.ListPatientAllYbCost)
                     .Arg(nameof(hospCode), hospCode)
                     .Arg(nameof(registerId), registerId)
                     .Arg(nameof(ybId), ybId.ToString())
                     .Arg("ob", reUpload ? "1" : "0")
                     .Request().ResponseEntity.Dynamics();
        }
        #endregion
        #region 更新医保结算状态
        public static async System.Threading.Tasks.Task UpdateYbSettlementStatus(ZyRegisterInfo data)
        {
            // The register-info object itself is handed to AddDataValues as the body, and nothing
            // is returned to the caller.
            await ServiceRequestV2.Post(URL.UpdateYbSettlementStatus)
                .Json()
                .AddDataValues(data, true, false)
                .RequestAsync().ConfigureAwait(false)
            ;
        }
        #endregion
        #region 获取医保结算记录
        public static async System.Threading.Tasks.Task<List<dynamic>> ListYbSettlementRec(string yblx, string insureType, string qingSuanType, DateTime dtBegin,
            DateTime dtEnd, string hospCode, string type = "0", string ybFenLei = "0", string isHaveRefund = "0")
        {
            // The optional type, ybFenLei and isHaveRefund filters default to "0" and are sent as
            // given.
            return (await ServiceRequestV2.Post(URL.ListYbSettlementRec)
                .Json()
                .AddDataValues(new Dictionary<string, object>
                {
                    {nameof(hospCode) , hospCode},
                    {nameof(yblx) , yblx },
                    {nameof(insureType) , insureType},
                    {nameof(qingSuanType) , qingSuanType},
                    {nameof(dtBegin) , dtBegin.Date},
                    {nameof(dtEnd) , dtEnd.Date.AddDays(1).AddSeconds(-1)},
                    {nameof(type) , type},
                    {nameof(ybFenLei) , ybFenLei},
                    {nameof(isHaveRefund) , isHaveRefund}
                }, false, false)
                .RequestAsync().ConfigureAwait(false)
            ).Dynamics();
        }
        #endregion
        #region 获取住院医保结算信息
        public static async System.Threading.Tasks.Task<YbZyJsxx01> GetYbzyjsxx01(string hospCode, string registerId, string ybjslsh)
        {
            // Runs the blocking request on a thread-pool thread. This await has no
            // ConfigureAwait(false), so unlike the other async methods it resumes on the captured
            // context.
            return await System.Threading.Tasks.Task.Run(() => GetYbzyjsxx01Sync(hospCode, registerId, ybjslsh));
        }
        public static YbZyJsxx01 GetYbzyjsxx01Sync(string hospCode, string registerId, string ybjslsh)
        {
            // This synchronous version blocks until the response arrives and maps it straight onto
            // a YbZyJsxx01.
            return ServiceRequestV2.Get(URL.GetYbzyjsxx01)
                .Arg(nameof(hospCode), hospCode)
                .Arg(nameof(registerId), registerId)
                .Arg(nameof(ybjslsh), ybjslsh)
                .Request()
                .ResponseEntity
                .One<YbZyJsxx01>();
        }
        #endregion
        #region 定时-修复已结算患者
        public static async System.Threading.Tasks.Task<int> FixSettlement(string hospCode, DateTime begin, DateTime end)
        {
            // Both dates are sent as yyyy-MM-dd, so their time of day is dropped before the
            // request, and the reply is read as one Int32.
            return (await ServiceRequestV2.Get(URL.FixSettlement)
                .Arg(nameof(hospCode), hospCode)
                .Arg("dtBegin", begin.ToString("yyyy-MM-dd"))
                .Arg("dtEnd", end.ToString("yyyy-MM-dd"))
                .RequestAsync().ConfigureAwait(false)
            ).One<Int32>();
        }
        #endregion
    }
}

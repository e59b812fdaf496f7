/*
 * Wraps calls to a drug-traceability service made through the TOP SDK. One static configuration
 * and one shared client serve every call. Each method builds an SDK request, stamps it with the
 * configured enterprise reference id, and executes it. It then checks the transport error flag
 * first and the business success flag second, and either returns the response model or throws with
 * the service's message. Init must run before any call, because the client is built lazily from
 * the key and secret it stores. UploadTracingCodeToSoldevex combines a per-code sale upload with
 * polling of the bill status through UploadBillResultQuery.
 */
namespace RenneZa.ThirdParty.Interface.Soldevex
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using RenneZa.His.Common;
    using RenneZa.Common.Util;
    using Top.Api;
    using Top.Api.Request;
    using Top.Api.Response;

    public class AliSoldevexApiUtil
    {
        /// <summary>
        /// The client reads this URL only when it is constructed, so a change made after the first
        /// call takes effect only after Init discards the cached client.
        /// </summary>
        public static string ApiUrl = "http://drugtrace-inner.cloudapi.taobao.com/router/rest";
        /// <summary>
        /// Sent as RefEntId on every query and as RefUserId on uploads, so it must be set through
        /// Init before any request.
        /// </summary>
        public static string RefEntId { get; set; }
        public static string EntId { get; set; }

        private static string AppKey { get; set; }
        private static string AppSecret { get; set; }
        /// <summary>
        /// Call this before the first request. Clearing _client makes the next SingleClient access
        /// build a new client with the new key and secret, so calling Init again switches
        /// credentials.
        /// </summary>
        public static void Init(string refEntId, string entId, string appKey, string appSecret)
        {
            RefEntId = refEntId;
            EntId = entId;

            AppKey = appKey;
            AppSecret = appSecret;

            _client = null;
        }

        /// <summary>
        /// Volatile so the unlocked null check in SingleClient sees a client that another thread
        /// has fully published.
        /// </summary>
        private static volatile ITopClient _client = null;
        private static readonly object _lock = new object();
        /// <summary>
        /// Double-checked locking: the common path skips the lock, and the second check inside the
        /// lock stops two threads that both saw null from each building a client.
        /// </summary>
        private static ITopClient SingleClient
        {
            get
            {
                if (_client == null)
                {
                    lock (_lock)
                    {
                        if (_client == null)
                        {
                            // Responses are requested in JSON format. AppKey and AppSecret are
                            // read here, so they must already be set by Init.
                            _client = new DefaultTopClient(ApiUrl, AppKey, AppSecret, "json");
                        }
                    }
                }
                return _client;
            }
        }

        #region 查询药品信息

        /// <summary>
        /// 【1.3】查询药品信息
        /// </summary>
        /// <param name="drugName">药品名称</param>
        /// <param name="appNo">国药准字号</param>
        /// <param name="packageSpec">药品规格(可选)</param>
        /// <param name="prepnSpec">剂型(可选)</param>
        public static List<AlibabaAlihealthDrugtraceTopYljgGetdruglistResponse.DrugDetailInfoDtoDomain> FindDrugInfo(string drugName, string appNo, string packageSpec = "", string prepnSpec = "")
        {
            var client = SingleClient;
            // Only the first page of at most 100 matches is requested, so any matches beyond 100
            // are never returned.
            var req = new AlibabaAlihealthDrugtraceTopYljgGetdruglistRequest()
            {
                RefEntId = RefEntId,
                PhysicName = drugName,
                ApprovalLicenceNo = appNo,
                PackageSpec = packageSpec,
                PrepnSpec = prepnSpec,
                PageSize = 100,
                Page = 1
            };

            AlibabaAlihealthDrugtraceTopYljgGetdruglistResponse rsp = client.Execute(req);
            if (rsp != null && !rsp.IsError)
            {
                var response = rsp.Result;
                // Both conditions must hold: the success flag is compared as the string "true" and
                // the code as "200". A success flag with any other code is thrown as the service's
                // message.
                if ("true".Equals(response.ResponseSuccess) && "200".Equals(response.MsgCode))
                {
                    return response.Model.ResultList;
                }
                else
                {
                    throw new Exception(response.MsgInfo);
                }
            }
            else
            {
                throw new Exception(rsp.ErrMsg);
            }
        }
        #endregion

        #region 查询企业信息
        /// <summary>
        /// 【1.8】查询企业信息
        /// </summary>
        /// <param name="entName">企业名称</param>
        public static AlibabaAlihealthDrugYljgGetentinfolistResponse.TopEntInfoRespDtoDomain FindCompanyEntInfo(string entName)
        {
            var client = SingleClient;
            var req = new AlibabaAlihealthDrugYljgGetentinfolistRequest();
            req.RefEntId = RefEntId;

            // The company name is nested in a query-parameter object rather than set on the
            // request directly.
            AlibabaAlihealthDrugYljgGetentinfolistRequest.TopEntInfoReqDtoDomain info = new AlibabaAlihealthDrugYljgGetentinfolistRequest.TopEntInfoReqDtoDomain();
            info.EntName = entName;
            req.QueryParam_ = info;

            AlibabaAlihealthDrugYljgGetentinfolistResponse rsp = client.Execute(req);
            if (rsp != null && !rsp.IsError)
            {
                var response = rsp.Result;
                if (response.ResponseSuccess)
                {
                    // Exactly one matching company is required. Two or more throw and ask the
                    // caller to query by reference id; zero throws the certificate-audit message.
                    if (response.Model.Count > 1)
                    {
                        throw new Exception("employee's code=4141 message=中台该企业平台下有多个符合条件的企业信息返回，请自行参照企业引用编号调用本接口！");
                    }
                    else if (response.Model.Count == 1)
                    {
                        var item = response.Model[0];
                        // The single match is returned only when AuditStatus is 1; any other
                        // status throws.
                        if (item.AuditStatus == 1)
                        {
                            return item;
                        }
                        throw new Exception("企业信息未通过审核");
                    }
                    else
                    {
                        throw new Exception("employee's errorCode=4143 errorMsg=集团签约证书未通过审核");
                    }
                }
            }
            // Reached when the call errored or the success flag was false, so those cases throw
            // the same text as the zero-match case.
            throw new Exception("employee's errorCode=4143 errorMsg=集团签约证书未通过审核");
        }

        /// <summary>
        /// 【1.11】 通过企业引用id查询企业及企业人员信息
        /// </summary>
        /// <param name="refEntId">企业引用ID</param>
        public static AlibabaAlihealthDrugtraceTopYljgQueryGetbyrefentidResponse.PUserEntInfoDtoDomain FindCompanyById(string refEntId)
        {
            var client = SingleClient;
            var req = new AlibabaAlihealthDrugtraceTopYljgQueryGetbyrefentidRequest();
            // The caller's own reference id identifies who is asking, and DestRefEntId names the
            // company being looked up.
            req.RefEntId = RefEntId;
            req.DestRefEntId = refEntId;

            AlibabaAlihealthDrugtraceTopYljgQueryGetbyrefentidResponse rsp = client.Execute(req);
            if (rsp != null && !rsp.IsError)
            {
                var response = rsp.Result;
                if (response.ResponseSuccess)
                {
                    return response.Model;
                }
            }
            // Transport errors and unsuccessful responses both end here with a not-found message.
            throw new Exception("找不到对应的企业");
        }
        #endregion

        #region 查询入库单详细信息
        /// <summary>
        ///【1.10】查询出入库单详细信息
        /// </summary>
        /// <param name="billCode">入库单号</param>
        /// <param name="fromRefUserId">出入库发起方引用id(入库时为供应商的引用ID，出库时为采购机构的引用ID)</param>
        public static AlibabaAlihealthDrugtraceTopYljgListupoutDetailResponse.BillUpOutDetailDtoDomain FindBillRuKuDatas(string billCode, string fromRefUserId)
        {
            var client = SingleClient;
            var req = new AlibabaAlihealthDrugtraceTopYljgListupoutDetailRequest()
            {
                RefEntId = RefEntId,
                BillCode = billCode,
                FromRefUserId = fromRefUserId,
                ToRefUserId = RefEntId,
            };

            AlibabaAlihealthDrugtraceTopYljgListupoutDetailResponse rsp = client.Execute(req);
            if (rsp != null && !rsp.IsError)
            {
                var response = rsp.Result;
                if (response.Success)
                {
                    // The null-conditional chain makes a missing model or list compare as false,
                    // so an empty or absent drug list throws instead of returning.
                    if (response.Model?.DrugInfosDtoList?.Count > 0)
                    {
                        return response.Model;
                    }
                    throw new Exception("详细入库明细为空，入库可能失败");
                }
                else
                {
                    throw new Exception(response.MsgInfo);
                }
            }
            else
            {
                throw new Exception(rsp.ErrMsg);
            }
        }
        #endregion

        #region 上传入库单详细信息
        /// <summary>
        /// 【1.2】 出入库单信息备案
        /// </summary>
        public static void UploadInOutBill(AlibabaAlihealthDrugtraceTopYljgUploadinoutbillRequest req)
        {
            // These fixed values overwrite whatever the caller set on the same properties. The
            // operator IC code is filled with the app key.
            var client = SingleClient;
            req.PhysicType = 3;
            req.RefUserId = RefEntId;
            req.OperIcCode = AppKey;
            req.ClientType = "S";
            req.IgnorePartSuccessFlag = "0";

            AlibabaAlihealthDrugtraceTopYljgUploadinoutbillResponse rsp = client.Execute(req);
            if (rsp != null && !rsp.IsError)
            {
                if (rsp.ResponseSuccess)
                {
                    return;
                }
                else
                {
                    throw new Exception(rsp.MsgInfo);
                }
            }
            else
            {
                throw new Exception(rsp.ErrMsg);
            }
        }

        /// <summary>
        /// 上传入库单结果查询
        /// </summary>
        public static RenneZa.ThirdParty.Interface.Soldevex.SoldevexBillQueryResult UploadBillResultQuery(string billBeginDate,
            string billCode, bool inOut = true, string billEndDate = "")
        {
            RenneZa.ThirdParty.Interface.Soldevex.SoldevexBillQueryResult result = new RenneZa.ThirdParty.Interface.Soldevex.SoldevexBillQueryResult()
            {
                Success = false,
                Msg = ""
            };
            var client = SingleClient;
            var req = new AlibabaAlihealthDrugtraceTopYljgQueryBillstatusRequest();
            req.RefEntId = RefEntId;
            req.BeginDate = billBeginDate;
            // A blank end date collapses the range to the single begin day.
            req.EndDate = string.IsNullOrWhiteSpace(billEndDate) ? billBeginDate : billEndDate;
            // A true inOut selects bill type "523" and false selects "516".
            // UploadTracingCodeToSoldevex passes !isSend, so a non-send bill is queried with
            // "523".
            req.BillType = inOut ? "523" : "516";
            req.BillCode = billCode;
            // Only the first 20 matching records are inspected.
            req.PageSize = 20;
            req.Page = 1;

            var rsp = client.Execute(req);
            if (rsp != null && !rsp.IsError)
            {
                var response = rsp.Result;
                if (response.ResponseSuccess)
                {
                    result.Msg = response.MsgInfo;
                    // No records leaves Success false but returns the service message, so callers
                    // can retry later.
                    if (response.Model.ResultList != null && response.Model.ResultList.Any())
                    {
                        // All returned records must share one ResultType. Mixed types throw, and a
                        // lone type "0" counts as success.
                        var dataType = response.Model.ResultList.Select(x => x.ResultType).Distinct().ToList();
                        if (dataType.Count > 1)
                        {
                            throw new Exception("入库单药监上传:数据异常");
                        }
                        result.Success = "0".Equals(dataType[0]);
                        return result;
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    throw new Exception(response.MsgInfo);
                }
            }
            else
            {
                throw new Exception(rsp.ErrMsg);
            }
        }
        #endregion

        #region 国药追溯码销售详细信息上传

        /// <summary>
        ///【1.4】上传销售信息并校验追溯码对应药品是否已销售
        /// </summary>
        public static bool UploadUseDetail(AlibabaAlihealthDrugtraceTopYljgUploadretailRequest req)
        {
            // Returns true or throws. A false result is never produced, so callers learn of
            // failure only through the exception.
            var client = SingleClient;
            req.PhysicType = 3;
            req.RefUserId = RefEntId;
            req.OperIcCode = AppKey;
            req.IgnorePartSuccessFlag = "0";
            AlibabaAlihealthDrugtraceTopYljgUploadretailResponse rsp = client.Execute(req);
            if (rsp != null && !rsp.IsError)
            {
                if (rsp.ResponseSuccess)
                {
                    return true;
                }
                else
                {
                    throw new Exception(rsp.MsgInfo);
                }
            }
            else
            {
                throw new Exception(rsp.ErrMsg);
            }
        }
        #endregion

        #region 国药追溯码销售详细信息上传
        /// <summary>
        /// 上传药品追溯码销售信息，并查询上传结果
        /// </summary>
        /// <param name="patient">患者</param>
        /// <param name="rec">单据</param>
        /// <param name="tcGroup">追溯码列表</param>
        /// <param name="isBatch">是否批量上传</param>
        public static async Task<UploadTracingCodeResult> UploadTracingCodeToSoldevex(dynamic patient, dynamic rec,
            List<string> tcGroup, bool isBatch)
        {
            // An empty or null code list is rejected before any message or request is built.
            if (tcGroup == null || tcGroup.Count == 0)
            {
                throw new Exception("无上传药品条码");
            }
            StringBuilder msg = new StringBuilder();
            if (isBatch)
            {
                msg.Append("药品【").Append(rec.BillName).AppendLine("】药监批量码上传：");
            }
            else
            {
                msg.Append("药品【").Append(rec.BillName).Append("】药监单码上传，共").Append(tcGroup.Count).AppendLine("个");
            }

            // A FeeBillType above zero marks a send bill. That choice sets the bill-code infix,
            // the upload BillType (323 vs 116), and the status query type.
            var isSend = rec.FeeBillType > 0;
            //限制并发上传数量
            var semaphore = new SemaphoreSlim(1);
            var tasks = tcGroup.Select(async item =>
            {
                await semaphore.WaitAsync();
                try
                {
                    // Each trace code gets its own bill code: bill number, type infix, then the
                    // code. For example, bill "B1" with code "X" on a non-send bill gives
                    // "B1EA2105X".
                    string billCode = rec.BillNo + (isSend ? "EA3103" : "EA2105") + item;
                    DateTime billDate = Convert.ToDateTime(rec.BillDate);
                    try
                    {
                        if (!await Task.Run(() =>
                        {
                            var retailRequest = new AlibabaAlihealthDrugtraceTopYljgUploadretailRequest();
                            retailRequest.BillCode = billCode;
                            retailRequest.BillTime = billDate;
                            retailRequest.BillType = isSend ? 323 : 116;
                            retailRequest.OperIcName = His.his.UserName;
                            retailRequest.TraceCodes = item;
                            retailRequest.CustomerIdType = "1";
                            retailRequest.CustomerId = patient.IdCardNo;
                            retailRequest.NetworkBillFlag = "0";
                            retailRequest.MedicDoctor = rec.Doctor;
                            retailRequest.MedicDispenser = rec.Operator;
                            retailRequest.UserName = patient.Name;
                            return UploadUseDetail(retailRequest);
                        }))
                        {
                            throw new Exception("药品上传失败");
                        }
                    }
                    catch
                    {
                    }

                    var success = false;
                    var billBeginDate = DateTimeUtil.DateFormatString(billDate, DateTimeUtil.DateFormatShort);
                    var billEndDate = billBeginDate;
                    // Up to three status checks are made, each one second after the previous step,
                    // and the loop stops at the first success.
                    for (int i = 0; i < 3 && !success; i++)
                    {
                        await Task.Delay(1000);
                        //查询当日交易记录
                        dynamic queryResult = await Task.Run<dynamic>(() =>
                            AliSoldevexApiUtil.UploadBillResultQuery(billBeginDate,
                                billCode, !isSend, billEndDate));
                        success = queryResult.Success;
                        // After the second attempt the range is widened to end today. A bill dated
                        // yesterday is therefore checked for yesterday alone twice, then for
                        // yesterday through today.
                        if (i == 1)
                        {
                            billEndDate = DateTimeUtil.DateFormatString(DateTime.Now,
                                DateTimeUtil.DateFormatShort);
                        }
                    }
                    return new { Code = item, Success = success };
                }
                catch
                {
                    return new { Code = item, Success = false };
                }
                finally
                {
                    // Released in finally so a failing code cannot block the codes queued behind
                    // it.
                    semaphore.Release();
                }
            });
            // WhenAll keeps the input order, so the per-code messages below follow the order of
            // tcGroup.
            var results = await Task.WhenAll(tasks);
            var successList = new List<string>();
            var noError = true;
            foreach (var i in results)
            {
                if (i.Success)
                {
                    if (!isBatch)
                    {
                        msg.Append(i.Code).AppendLine(" 上传成功");
                    }
                    successList.Add(i.Code);
                }
                else
                {
                    // One failed code makes NoError false, while CallSuccess stays true because
                    // the method itself completed.
                    noError = false;
                    if (!isBatch)
                    {
                        msg.Append(i.Code).AppendLine(" 上传失败");
                    }
                }
            }

            if (isBatch)
            {
                // Batch mode reports only totals; for example 5 codes with 3 successes appends a
                // success count of 3 and a failure count of 2.
                msg.Append("总共上传成功").Append(successList.Count).Append(" 个条码，失败")
                    .AppendLine((tcGroup.Count - successList.Count).ToString());
            }

            return new UploadTracingCodeResult()
            {
                NoError = noError,
                CallSuccess = true,
                ShowMsg = msg.ToString(),
                SuccessList = successList,
            };
        }
        #endregion

        #region 入库单上传

        /// <summary>
        /// The text of the last failed stock-in upload (UploadRuKuBill returns null then).
        /// </summary>
        public static string LastErrorMsg { get; set; }

        /// <summary>
        /// 入库单上传: the stock-in bill (bill type 102) with its trace codes; the logged-in user
        /// receives it. dataJson gets the request as sent; u8Url, u8ErrorMsg and dataView stay as
        /// passed. Returns the reply by CodeQueryReturn ("0" accepted, "1" refused), or null when
        /// the call itself fails.
        /// </summary>
        public static List<string> UploadRuKuBill(string billId, DateTime createDate, string sendBillId, string sendUserNeme,
            string fromEntId, string traceCodes, ref string dataJson, ref string u8Url, ref string u8ErrorMsg,
            ref System.Data.DataView dataView, string fromAddress, string toAddress, string fromRefEntId)
        {
            // The logged-in user is recorded both as the operator and as the receiving person.
            string userName = RenneZa.His.Common.His.his.UserName;
            var req = new AlibabaAlihealthDrugtraceTopYljgUploadinoutbillRequest
            {
                BillCode = billId,
                BillTime = createDate,
                BillType = 102L,
                PhysicType = 3L,
                RefUserId = RefEntId,
                OperIcCode = AppKey,
                ClientType = "S",
                IgnorePartSuccessFlag = "0",
                FromUserId = fromEntId,
                ToUserId = EntId,
                OperIcName = userName,
                TraceCodes = traceCodes,
                FromAddress = fromAddress,
                ToAddress = toAddress,
                FromBillCode = sendBillId,
                OrderCode = "",
                FromPerson = sendUserNeme,
                ToPerson = userName,
                DisRefEntId = fromRefEntId,
                DisEntId = fromEntId
            };
            // Serialized before sending, so dataJson holds the request even when the call fails.
            dataJson = Newtonsoft.Json.JsonConvert.SerializeObject(req);
            try
            {
                var rsp = SingleClient.Execute(req);
                if (rsp == null || rsp.IsError)
                {
                    // When the response itself is null, LastErrorMsg becomes null. It is written
                    // only on failure, so after a success it may still hold an older error.
                    LastErrorMsg = rsp?.ErrMsg;
                    return null;
                }
                // Five entries are returned, laid out as CodeQueryReturn: result flag, message,
                // message code, the bill id passed in, and an empty request-id slot.
                return new List<string> { rsp.ResponseSuccess ? "0" : "1", rsp.MsgInfo, rsp.MsgCode, billId, "" };
            }
            catch (Exception e)
            {
                LastErrorMsg = e.Message;
                return null;
            }
        }
        #endregion
    }

    /// <summary>
    /// The places of UploadRuKuBill's answer.
    /// </summary>
    public enum CodeQueryReturn
    {
        /// <summary>
        /// Index 0 holds "0" when the service reported success and "1" otherwise.
        /// </summary>
        RESULT_CODE,
        RESULT_MSG,
        /// <summary>
        /// Holds the service's MsgCode.
        /// </summary>
        INFO_CONTENT,
        BILL_ID,
        /// <summary>
        /// Always an empty string in the list UploadRuKuBill builds.
        /// </summary>
        TOP_REQUEST_ID
    }
}

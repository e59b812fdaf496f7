/*
 * Sends hospital records and a mobile-payment refund confirmation to a remote insurance service
 * through CallService. Each public method wraps its payload under a "data" key, except the two
 * exam uploads, which send the caller's dictionary as is. It then picks a service code and a
 * MetodUrl endpoint and throws any YBException that CallService returns. Inside each try block,
 * any other exception is stored on the shared context field and rethrown as a YBException carrying
 * that context. Most methods ignore the reply and return a freshly generated Guid or Snowflake id;
 * only the refund parses the reply and writes it to a YbMobilePayment row.
 */
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.Common.Util;
using RenneZa.Api.V2.His.Api;
using System.Linq;
using Newtonsoft.Json.Serialization;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        /**
         * @描述 退款确认
         * @param refundInfo
         */
        public override void MobilePayRefund(YBMpRefundInfo refundInfo)
        {
            // The refund runs in three steps: build and send the request, check the reply's
            // ret_code, then write the returned serials onto the local payment record. A failure
            // at any step ends the call with an exception.
            try
            {
                // Always empty here, so the infer_optins_info field is sent as an empty string.
                string infer_optins_info_rslt = "";

                //处理退款确认
                String appRefdSn = SnowflakeTool.NextId().ToString();
                // The refund serial and time are generated once. Both are sent in the request and
                // later stored on the payment row, so the local record matches what the service
                // received.
                DateTime appRefdTime = DateTime.Now;

                Dictionary<String, Object> dict = new Dictionary<string, object>();
                dict["pay_ordid"] = refundInfo.PayOrdId;                       // 支付订单号
                dict["apprefd_sn"] = appRefdSn;                                 // 退款流水
                // Formatted with a 24-hour clock to whole seconds, for example 14:05:09 rather
                // than 2:05 PM.
                dict["apprefd_time"] = appRefdTime.ToString("yyyy-MM-dd HH:mm:ss");// 退款交易时间
                dict["totl_refd_amt"] = refundInfo.TotlRefdAmt;                 // 总退款金额
                dict["psn_acct_refd_amt"] = refundInfo.PsnAcctRefdAmt;          // 个人账户退款金额
                dict["fund_refd_amt"] = refundInfo.FundRefdAmt;                 // 基金退款金额
                dict["cash_refd_amt"] = refundInfo.CashRefdAmt;                 // 个人现金退款金额
                dict["infer_optins_info"] = infer_optins_info_rslt;
                dict["biz_opt_type"] = "7123"; // 业务操作类型
                dict["extd1"] = refundInfo.ExtData;

                // The service expects the fields nested under a top-level "data" object rather
                // than at the root.
                Dictionary<string, Object> data = new Dictionary<string, Object>();
                data["data"] = dict;

                // url starts empty and is passed both as the endpoint and as the ref output. After
                // the call, the code parses url as the reply JSON, so it must hold the response
                // text by then.
                string url = "";
                YBException err = null;

                string methodName = "1111";
                err = CallService(context, url, methodName, data, ref url);

                // A YBException returned by CallService is thrown as is. The YBException catch
                // below rethrows it unchanged, so its own context is kept.
                if (err != null) { throw err; }


                var reply = JsonConvert.DeserializeObject<JObject>(url);
                // Value<JObject> gives null when the reply has no "data" object. The next line
                // then throws NullReferenceException, which the outer catch turns into a
                // YBException.
                var mpRefund = reply.Value<JObject>("data");
                string refdSn = mpRefund.Value<string>("refd_sn");
                string hifefdSn = mpRefund.Value<string>("hifefd_sn");
                string hiTrnsDate = mpRefund.Value<string>("hi_trns_date");
                string hiTrnsTime = mpRefund.Value<string>("hi_trns_time");
                string extData = mpRefund.Value<string>("extd1");
                string retCode = mpRefund.Value<string>("ret_code");
                // Only the exact string "0" counts as success. A missing ret_code is null and also
                // fails, giving a message that starts with "[]".
                if (!"0".Equals(retCode))
                {
                    // The message is built as "[code]text". For example, ret_code "E1" with
                    // ret_msg "bad" gives "[E1]bad", and the outer catch wraps it into a
                    // YBException.
                    throw new Exception("[" + retCode + "]" + mpRefund.Value<string>("ret_msg"));
                }
                // This inner catch only rethrows. A database failure here still reaches the outer
                // Exception catch and becomes a YBException, even though the service has already
                // confirmed the refund.
                try
                {
                    // PayRec must convert to a 64-bit integer, since it becomes the Id of the row
                    // to update. Only Id and the fields assigned below are set on this object.
                    YbMobilePayment bp = new YbMobilePayment() { Id = Convert.ToInt64(refundInfo.PayRec) };
                    bp.RefdSn = refdSn;
                    bp.HiFefdSn = hifefdSn;
                    bp.HiTrnsDate = hiTrnsDate;
                    bp.HiTrnsTime = hiTrnsTime;
                    bp.ExtData = extData;

                    bp.AppRefdSn = appRefdSn;
                    bp.AppRefdTime = appRefdTime;

                    // The operator id comes from the application-wide His.his.UserId, not from
                    // refundInfo.
                    bp.OpUserId = RenneZa.His.Common.His.his.UserId;
                    bp.OpDate = DateTime.Now;
                    // Marks the row as refunded only after ret_code has been checked, so a
                    // rejected refund never reaches this status.
                    bp.Status = (int)YbMobilePaymentStatus.PAY_REFUNDED;

                    YbMobilePaymentApi.UpdateSync(bp);
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
            catch (YBException ybEx)
            {
                // Rethrown without wrapping so that the YBException's own context and message
                // reach the caller unchanged.
                throw;
            }
            catch (Exception ex)
            {
                // Records the original exception on the shared context before wrapping it, so
                // callers can inspect the underlying error through the context.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        /*
         * 获取要上传的费用明细条数 
         * @return 明细条数
         */
        public override int GetUploadCostDetailNumber()
        {
            // A positive static UploadCostCount overrides the base count. Zero or a negative value
            // falls back to base.GetUploadCostDetailNumber().
            if (GzOrgYbPlug.UploadCostCount > 0)
            {
                return GzOrgYbPlug.UploadCostCount;
            }
            return base.GetUploadCostDetailNumber();
        }


        /// <summary>
        /// 病例登记
        /// </summary>
        /// <param name="data"></param>
        /// <returns>病例流水号</returns>
        public override object UploadYbCaseDetail(IDictionary<string, object> data)
        {
            // The reply written into res is never read. The returned value is a new Guid that does
            // not come from the service.
            try
            {
                var para = new Dictionary<string, object>();
                para["data"] = data;

                YBException err = null;
                string methodName = "0000";
                string res = null;
                // The caller's dictionary is placed unchanged under "data" and sent to
                // MetodUrl.UploadCaseInfo.
                string url = MetodUrl.UploadCaseInfo;
                err = CallService(context, url, methodName, para, ref res);

                if (err != null) { throw err; }

                return Guid.NewGuid().ToString();
            }
            catch (YBException ybEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        /// <summary>
        /// 科室登记
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public  object UploadDeptInfo(IDictionary<string, object> data)
        {
            // Sends one department record under "data". The returned Guid is generated locally and
            // does not come from the reply.
            try
            {
                var para = new Dictionary<string, object>();
                para["data"] = data;

                YBException err = null;
                string methodName = "1502";
                string res = null;
                string url = MetodUrl.UploadDepartmentInfo;
                err = CallService(context, url, methodName, para, ref res);

                if (err != null) { throw err; }

                return Guid.NewGuid().ToString();
            }
            catch (YBException ybEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        /// <summary>
        /// 科室登记
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public object UploadDeptsInfo(List<IDictionary<string, object>> data)
        {
            // Same service code and endpoint as UploadDeptInfo, but "data" holds a list of
            // department dictionaries instead of a single one.
            try
            {
                var para = new Dictionary<string, object>();
                para["data"] = data;

                YBException err = null;
                string methodName = "1502";
                string res = null;
                string url = MetodUrl.UploadDepartmentInfo;
                err = CallService(context, url, methodName, para, ref res);

                if (err != null) { throw err; }

                return Guid.NewGuid().ToString();
            }
            catch (YBException ybEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        /// <summary>
        /// 科室登记
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public object EdidDeptInfo(IDictionary<string, object> data)
        {
            // Sends one department record to MetodUrl.UpdateDepartmentInfo. As with the other
            // department calls, the reply is discarded and a new Guid is returned.
            try
            {
                var para = new Dictionary<string, object>();
                para["data"] = data;

                YBException err = null;
                string methodName = "1504";
                string res = null;
                string url = MetodUrl.UpdateDepartmentInfo;
                err = CallService(context, url, methodName, para, ref res);

                if (err != null) { throw err; }

                return Guid.NewGuid().ToString();
            }
            catch (YBException ybEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        /// <summary>
        /// 科室登记
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public object CancelDeptInfo(IDictionary<string, object> data)
        {
            // Sends the record to MetodUrl.UploadDepartmentInfo under service code 1505. The reply
            // is discarded and a new Guid is returned.
            try
            {
                var para = new Dictionary<string, object>();
                para["data"] = data;

                YBException err = null;
                string methodName = "1505";
                string res = null;
                string url = MetodUrl.UploadDepartmentInfo;
                err = CallService(context, url, methodName, para, ref res);

                if (err != null) { throw err; }

                return Guid.NewGuid().ToString();
            }
            catch (YBException ybEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        /// <summary>
        /// 盘点信息上传
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public string  UploadPanDianInfo(IDictionary<string, object> data)
        {
            // The remaining upload methods return a Snowflake id rather than a Guid. In every case
            // the id is generated locally after a successful call.
            try
            {
                var para = new Dictionary<string, object>();
                para["data"] = data;

                YBException err = null;
                string methodName = "2204";
                string res = null;
                string url = MetodUrl.UploadInventoryInfo;
                err = CallService(context, url, methodName, para, ref res);

                if (err != null) { throw err; }

                return SnowflakeTool.NextId().ToString();
            }
            catch (YBException ybEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        /// <summary>
        /// 库存变更信息上传
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public string  UploadKuCunChangeInfo(IDictionary<string, object> data)
        {
            try
            {
                // Replaces any "dets" the caller supplied with an empty list. Because data is the
                // caller's own dictionary, the caller still sees this change after the method
                // returns.
                data["dets"] = new List<Dictionary<string, object>>();

                var para = new Dictionary<string, object>();
                para["data"] = data;

                YBException err = null;
                string methodName = "2207";
                string res = null;
                string url = MetodUrl.UploadStockInfo;
                err = CallService(context, url, methodName, para, ref res);

                if (err != null) { throw err; }

                return SnowflakeTool.NextId().ToString();
            }
            catch (YBException ybEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// 库存变更信息上传(绍兴)
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public string UploadKuCunChangeInfoA(IDictionary<string, object> data)
        {
            try
            {
                var para = new Dictionary<string, object>();
                // Unlike UploadKuCunChangeInfo, this wraps the single record in a one-element list
                // under "data" and leaves its "dets" entry untouched.
                para["data"] = new List<object> { data };

                YBException err = null;
                string methodName = "2211";
                string res = null;
                string url = MetodUrl.UploadStockInfoA;
                err = CallService(context, url, methodName, para, ref res);

                if (err != null) { throw err; }

                return SnowflakeTool.NextId().ToString();
            }
            catch (YBException ybEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// 采购信息上传
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public string UploadCaiGouInfo(IDictionary<string, object> data)
        {
            // Sends the purchase record unchanged under "data" to MetodUrl.UploadPurchInfo.
            try
            {
                var para = new Dictionary<string, object>();
                para["data"] = data;

                YBException err = null;
                string methodName = "2203";
                string res = null;
                string url = MetodUrl.UploadPurchInfo;
                err = CallService(context, url, methodName, para, ref res);

                if (err != null) { throw err; }

                return SnowflakeTool.NextId().ToString();
            }
            catch (YBException ybEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        /// <summary>
        /// 采购退货信息上传
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public string UploadCaiGouTuiHuoInfo(IDictionary<string, object> data)
        {
            // Sends the purchase-return record unchanged under "data" to MetodUrl.ReturnPurchInfo.
            try
            {
                var para = new Dictionary<string, object>();
                para["data"] = data;

                YBException err = null;
                string methodName = "2206";
                string res = null;
                string url = MetodUrl.ReturnPurchInfo;
                err = CallService(context, url, methodName, para, ref res);

                if (err != null) { throw err; }

                return SnowflakeTool.NextId().ToString();
            }
            catch (YBException ybEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }


        /// <summary>
        /// 销售信息上传
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public string UploadXiaoShouInfo(IDictionary<string, object> data)
        {
            // Chooses the endpoint by how many detail lines the record has. A missing "dets" key,
            // a value that is not a List<Dictionary<string, object>>, or a null value each throw
            // here, and the catch below wraps them.
            try
            {
                var p = new Dictionary<string, object>();
                var dets = (List<Dictionary<string, object>>)data["dets"];
                // More than one detail goes to the batch endpoint with code 2210, with the record
                // wrapped in a one-element list. Zero or one detail goes to the single endpoint
                // with code 2202, with the record sent directly. For example, 3 dets take the
                // first branch, while 1 or 0 dets take the second.
                if (dets.Count > 1)
                {
                    p["data"] = new List<object> { data };
                    var url1 = MetodUrl.SaleInfoNew;
                    
                    // url1 is also the ref output, so the reply overwrites it. It is not read
                    // afterwards.
                    YBException err1 = CallService(context, url1, "2210", p, ref url1);
                    if (err1 != null)
                    {
                        throw err1;
                    }
                    return SnowflakeTool.NextId().ToString();
                }
                else
                {
                    var p1 = new Dictionary<string, object>();
                    p1["data"] = data;
                    var url1 = MetodUrl.SaleInfo;

                    YBException err1 = CallService(context, url1, "2202", p1, ref url1);
                    if (err1 != null)
                    {
                        throw err1;
                    }
                    return SnowflakeTool.NextId().ToString();
                }
            }
            catch (YBException ybEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        /// <summary>
        /// 销售退货信息上传
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public string UploadXiaoShouTuiHuoInfo(IDictionary<string, object> data)
        {
            // Sends the sales-return record unchanged under "data" to MetodUrl.ReturnSaleInfo.
            try
            {
                var p = new Dictionary<string, object>();
                
                p["data"] = data;

                YBException err = null;
                string methodName = "2208";
                string res = null;
                string url = MetodUrl.ReturnSaleInfo;

                err = CallService(context, url, methodName, p, ref res);

                if (err != null)
                {
                    // An error whose message contains "备案不存在" is swallowed, and the method returns
                    // a new id as though the call succeeded. A null or empty message, or any other
                    // text, is thrown.
                    if (string.IsNullOrEmpty(err.Message)||(!err.Message.Contains("备案不存在")))
                    {
                        throw err;
                    }
                }

                return SnowflakeTool.NextId().ToString();
            }
            catch (YBException ybEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        public string UploadXiaoShouTuiHuoInfo(IDictionary<string, object> data, string insuplc_admdvs)
        {
            #region 参保地区与医保地区必须一致

            if (data["fixmedins_code"] != null && data["fixmedins_code"].ToString().Length > 30)
            {
                data["fixmedins_code"] = data["fixmedins_code"].ToString().Substring(0, 30);
            }
            // When the first four characters of insuplc_admdvs differ from those of AreaCode, the
            // code is replaced with AreaCode's first four characters plus "00". For example,
            // AreaCode "123456" and insuplc_admdvs "987654" give "123400", while "123499" is kept
            // as it is. A null or empty value is passed on unchanged, and a value shorter than
            // four characters makes Substring throw.
            if (!string.IsNullOrEmpty(insuplc_admdvs) && !object.Equals(AreaCode.Substring(0, 4), insuplc_admdvs.Substring(0, 4)))
            {
                insuplc_admdvs = AreaCode.Substring(0, 4) + "00";
            }
            #endregion

            try
            {
                var p = new Dictionary<string, object>();
                p["data"] = data;

                YBException err = null;
                string methodName = "2208";
                string res = null;
                string url = MetodUrl.ReturnSaleInfo;
                // The adjusted insuplc_admdvs goes to CallService as an extra argument. The
                // dictionary wrapping and error handling otherwise match the overload above.
                err = CallService(context, url, methodName, p, ref res, insuplc_admdvs);

                if (err != null)
                {
                    // Same tolerance as the other overload: only an error mentioning "备案不存在" is
                    // treated as success.
                    if (string.IsNullOrEmpty(err.Message) || (!err.Message.Contains("备案不存在")))
                    {
                        throw err;
                    }
                }

                return SnowflakeTool.NextId().ToString();
            }
            catch (YBException ybEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        /// <summary>
        /// 商品目录撤销
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public string UploadShangPinCancel(IDictionary<string, object> data)
        {
            try
            {
                if (data["fixmedins_code"] != null && data["fixmedins_code"].ToString().Length > 30)
                {
                    data["fixmedins_code"] = data["fixmedins_code"].ToString().Substring(0, 30);
                }
                var p = new Dictionary<string, object>();
                p["data"] = data;

                YBException err = null;
                string methodName = "2209";
                string res = null;
                string url = MetodUrl.CancelCatalogInfo;
                err = CallService(context, url, methodName, p, ref res);

                if (err != null) { throw err; }

                return SnowflakeTool.NextId().ToString();
            }
            catch (YBException ybEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }


        /// <summary>
        /// 医嘱信息病例登记
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public object UploadYiZhuInfo(List<IDictionary<string, object>> data)
        {
            // Sends the list of order dictionaries under "data" to MetodUrl.UploadMedicalAdvice,
            // using service code 2207. The reply is discarded and a new Guid is returned.
            try
            {
                var para = new Dictionary<string, object>();
                para["data"] = data;

                YBException err = null;
                string methodName = "2207";
                string res = null;
                string url = MetodUrl.UploadMedicalAdvice;
                err = CallService(context, url, methodName, para, ref res);

                if (err != null) { throw err; }

                return Guid.NewGuid().ToString();
            }
            catch (YBException ybEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// 检查登记
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public object UploadJianChaInfo(IDictionary<string, object> data)
        {
            // Unlike the other uploads, the caller's dictionary is passed to CallService directly,
            // without a "data" wrapper, so the caller must supply the complete request body.
            try
            {
                YBException err = null;
                string methodName = "2205";
                string res = null;
                string url = MetodUrl.UploadExam;
                err = CallService(context, url, methodName, data, ref res);

                if (err != null) { throw err; }

                return Guid.NewGuid().ToString();
            }
            catch (YBException ybEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        /// <summary>
        /// 检验登记
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public object UploadJianYanInfo(IDictionary<string, object> data)
        {
            // Also sends the caller's dictionary without a wrapper, here to MetodUrl.UploadCheck
            // with service code 2206, and returns a locally generated Guid.
            try
            {
                YBException err = null;
                string methodName = "2206";
                string res = null;
                string url = MetodUrl.UploadCheck;
                err = CallService(context, url, methodName, data, ref res);

                if (err != null) { throw err; }

                return Guid.NewGuid().ToString();
            }
            catch (YBException ybEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }


    }
}

/*
 * Sends hospital data to the Heilongjiang medical-insurance service: mobile-payment refunds, case
 * and outpatient chronic-disease filings, department registration, inventory, purchase and sales
 * records, and order, exam and lab details. Each method builds a request map, usually nesting the
 * payload under a "data" key, and passes it to CallService with the shared context, a path
 * constant and an API code. CallService reports failure by returning a YBException, which the
 * method throws. Any other exception is stored on context.Exception and rethrown wrapped in a
 * YBException; YBExceptions pass through unchanged. Only the refund reads the response and writes
 * it back to the payment record; every other method returns a newly generated GUID or snowflake id
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models;
using Renneza.Service.Client;
using System.Windows;
using log4net;
using RenneZa.Common.Util;
namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
	public partial class RaldaVioYbPlug : YBBase
	{
        /// <summary>
        /// 退款
        /// </summary>
        /// <param name="refundInfo"></param>
        public override void MobilePayRefund(YBMpRefundInfo refundInfo)
        {
            // A YBException from CallService or the inner update leaves through the first catch
            // unchanged; any other failure, such as a bad response or a rejected refund status, is
            // wrapped by the second.
            try
            {
                //退款结果。第一次就退款，服务异常超时情况下可以为空
                string refdsta = "";
                //应用退款订单号			
                string AppRefdSn = SnowflakeTool.NextId() + "";
                //应用办理退款时间：	
                DateTime? AppRefdTime = DateTime.Now;
            
                
                Dictionary<string, object> infoMap = new Dictionary<string, object>();
                // The pay order id of the original payment identifies what is being refunded.
                infoMap["MdtrtId"] = refundInfo.PayOrdId;
                infoMap["MdtrtSn"] = AppRefdSn;
                // The nullable DateTime is turned into text with the current culture's default
                // format.
                infoMap["AppRefdTime"] = AppRefdTime.ToString();
                infoMap["TotlRefdAmt"] = refundInfo.TotlRefdAmt;
                infoMap["PsnAcctRefdAmt"] = refundInfo.PsnAcctRefdAmt;
                infoMap["FundRefdAmt"] = refundInfo.FundRefdAmt;
                infoMap["CashRefdAmt"] = refundInfo.CashRefdAmt;
                infoMap["RefdSn"] = refdsta;
                infoMap["FixmedinsCode"] = "Hos50000";
                infoMap["ExtData"] = refundInfo.ExtData;
                Dictionary<string, object> requestMap = new Dictionary<string, object>();
                // The service expects the refund fields nested under a "data" key.
                requestMap["data"] = infoMap;
                YBException ex = null;
                string resultJson = null;
                string uri = Constant.PATH_HLJ;
                // resultJson is filled through the ref argument; it is only parsed after
                // CallService has returned no exception.
                ex = CallService(context, uri, Constant.API_TK, requestMap, ref resultJson);
                if (ex != null)
                {
                    throw ex;
                }
                // Only the "data" object of the response is read; if it is missing, reading the
                // fields below fails and the outer catch wraps that failure in a YBException.
                JObject result = JsonConvert.DeserializeObject<JObject>(resultJson).Value<JObject>("data");
                string OrigRefdSn = result.Value<string>("OrigRefdSn");
                string OrigHiRefdSn = result.Value<string>("OrigHiRefdSn");
                string RefdTime = result.Value<string>("RefdTime");
                string RefdDate = result.Value<string>("RefdDate");
                refdsta = result.Value<string>("RefdStas");
                string ExtData = result.Value<string>("ExtData");
                // Only the exact string "0" counts as success. Any other status, including a
                // missing one, throws before the payment record is touched.
                if (!"0".Equals(refdsta))
                {
                    throw new Exception("退款异常,返回结果为 " + refdsta);

                }
                try
                {
                    // A new object carrying only the record id and the refund fields is passed to
                    // UpdateSync.
                    var ybMobilePayment = new YbMobilePayment();

                    // The refund is recorded on the payment record it refunds.
                    ybMobilePayment.Id = refundInfo.PayRec.Id;
                    // The service's refund numbers, date and time are stored as returned, without
                    // parsing.
                    ybMobilePayment.RefdSn = OrigRefdSn;
                    ybMobilePayment.HiFefdSn = OrigHiRefdSn;
                    ybMobilePayment.HiTrnsDate = RefdDate;
                    ybMobilePayment.HiTrnsTime = RefdTime;
                    ybMobilePayment.ExtData = ExtData;
                    ybMobilePayment.AppRefdSn = AppRefdSn;
                    ybMobilePayment.AppRefdTime = AppRefdTime;
                    ybMobilePayment.OpUserId = Common.His.his.UserId;
                    ybMobilePayment.OpDate = DateTime.Now;
                    // Status 9 is written only after the service has confirmed the refund with
                    // status "0".
                    ybMobilePayment.Status = 9;
                    YbMobilePaymentApi.UpdateSync(ybMobilePayment);

                }
                catch (Exception)
                {
                    // Rethrowing keeps the original stack; a non-YBException then reaches the
                    // outer catch and is wrapped there.
                    throw;
                }

            }
            catch (YBException ex)
            {
                throw;
            }
            catch (Exception e)
            {
                // The original exception is kept on the shared context so the caller can inspect
                // it from the wrapped YBException.
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

	  	/// <summary>
		/// 5.1.1.1411 提交病例明细信息
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public override object UploadYbCaseDetail(IDictionary<string, object> data)
		{
			// Same error flow as the refund: YBException passes through, anything else is recorded
			// on context and wrapped.
			try
			{
				// A missing key throws KeyNotFoundException, which is wrapped into a YBException
				// below.
				string insured_admin_division_code = data["insured_admin_division_code"].ToString();
				// The code is removed from the caller's own dictionary, so it travels only as the
				// extra CallService argument and not in the request body; the caller sees the key
				// gone afterwards.
				data.Remove("insured_admin_division_code");
				YBException ex = null;
				string resultJson = null;
				string uri = Constant.PATH_HLJ_DD;
				// The dictionary is sent as it is, with no "data" wrapper.
				ex = CallService(context, uri, Constant.API_DD001, data, ref resultJson, insured_admin_division_code);
				if (ex != null)
				{
					throw ex;
				}
				// The result is a new GUID and does not come from the response.
				return System.Guid.NewGuid().ToString();
			}
            catch (YBException ex)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
		}

		/// <summary>
		/// 4.2.1.1411 门诊慢特病备案
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public override object UploadMzYbCaseDetail(IDictionary<string, object> data, string insuplc_admdvs)
		{
			try
			{
                Dictionary<string, object> dataparam = new Dictionary<string, object>();
                dataparam["data"] = data;
                YBException ex = null;
				string resultJson = null;
				string uri = Constant.PATH_HLJ_DD;
				// The raw data map is sent without the "data" wrapper, and insuplc_admdvs is
				// passed as the extra area argument.
				ex = CallService(context, uri, Constant.API_MZBGADD, data, ref resultJson, insuplc_admdvs);
				if (ex != null)
				{
					throw ex;
				}
				// A new GUID is returned whatever the service answers, as long as no error came
				// back.
				return System.Guid.NewGuid().ToString();
			}
            catch (YBException ex)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
		}
		/// <summary>
		/// 机构基本信息登记
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public object UploadDeptInfo(IDictionary<string, object> data)
		{
			try
			{
                Dictionary<string, object> dataparam = new Dictionary<string, object>();
                dataparam["data"] = data;
                YBException ex = null;
				string resultJson = null;
				string uri = Constant.PATH_HLJ_G;
				// The single department record is sent nested under "data" through the PATH_HLJ_G
				// path.
				ex = CallService(context, uri, Constant.YB_KSJBD, dataparam, ref resultJson);
				if (ex != null)
				{
					throw ex;
				}
				return System.Guid.NewGuid().ToString();
			}
            catch (YBException ex)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
		}
		/// <summary>
		/// 批量机构基本信息登记
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public object UploadDeptsInfo(List<IDictionary<string, object>> data)
		{
            try
            {
                Dictionary<string, object> dataparam = new Dictionary<string, object>();
                // The whole list goes in one request under "data", so one failing call rejects the
                // batch.
                dataparam["data"] = data;
                YBException ex = null;
                string resultJson = null;
                string uri = Constant.PATH_HLJ_G;
                ex = CallService(context, uri, Constant.YB_PLKSJBD, dataparam, ref resultJson);
                if (ex != null)
                {
                    throw ex;
                }
                return System.Guid.NewGuid().ToString();
            }
            catch (YBException ex)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
		}
		/// <summary>
		/// 机构基本信息变更
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public object EdidDeptInfo(IDictionary<string, object> data)
		{
            try
            {
                Dictionary<string, object> dataparam = new Dictionary<string, object>();
                dataparam["data"] = data;
                YBException ex = null;
                string resultJson = null;
                string uri = Constant.PATH_HLJ_G;
                // Same request shape as registration, differing only in the API code.
                ex = CallService(context, uri, Constant.YB_KSJBBG, dataparam, ref resultJson);
                if (ex != null)
                {
                    throw ex;
                }
                return System.Guid.NewGuid().ToString();
            }
            catch (YBException ex)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
		}
		/// <summary>
		/// 机构基本信息注销
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public object CancelDeptInfo(IDictionary<string, object> data)
		{
            try
            {
                Dictionary<string, object> dataparam = new Dictionary<string, object>();
                dataparam["data"] = data;
                YBException ex = null;
                string resultJson = null;
                string uri = Constant.PATH_HLJ_G;
                // Same shape again, sent with the YB_KSJBXX API code.
                ex = CallService(context, uri, Constant.YB_KSJBXX, dataparam, ref resultJson);
                if (ex != null)
                {
                    throw ex;
                }
                return System.Guid.NewGuid().ToString();
            }
            catch (YBException ex)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
		}
		/// <summary>
		/// 盘点信息登记
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public string UploadPanDianInfo(IDictionary<string, object> data)
		{
			try
			{
                Dictionary<string, object> dataparam = new Dictionary<string, object>();
                dataparam["data"] = data;
                YBException ex = null;
				string resultJson = null;
				string uri = Constant.PATH_HLJ_G;
				// The inventory count is sent through PATH_HLJ_G, like the department calls.
				ex = CallService(context, uri, Constant.YB_KCPD, dataparam, ref resultJson);
				if (ex != null)
				{
					throw ex;
				}
                // The returned id is a fresh snowflake value, not anything from the response.
                return SnowflakeTool.NextId() + "";
			}
            catch (YBException ex)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
		}
        /// <summary>
        /// 库存变更提交接口
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public string UploadKuCunChangeInfo(IDictionary<string, object> data, string insuplc_admdvs)
        {
            // This check runs before the try block, so a missing "medins_list_sn" key surfaces as
            // a KeyNotFoundException rather than a YBException. A 35-character value is cut to its
            // first 30 characters; values of 30 or fewer are left alone.
            if (data["medins_list_sn"] != null && data["medins_list_sn"].ToString().Length > 30)
            {
                data["medins_list_sn"] = data["medins_list_sn"].ToString().Substring(0, 30);
            }
            try
            {
                data["fixmedins_setl_cnt"] = new List<Dictionary<string, object>>();
                Dictionary<string, object> dataparam = new Dictionary<string, object>();
                dataparam["data"] = data;
                YBException ex = null;
                string resultJson = null;
                string uri = Constant.PATH_HLJ_HS;
                // The area argument is passed through unchanged here, unlike the sales methods
                // that rewrite it.
                ex = CallService(context, uri, Constant.YB_KCBDTJ, dataparam, ref resultJson, insuplc_admdvs);
                if (ex != null)
                {
                    throw ex;
                }
                return SnowflakeTool.NextId() + "";
            }
            catch (YBException ex)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }
        /// <summary>
        /// 采购入库登记接口
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public string UploadCaiGouInfo(IDictionary<string, object> data)
        {
            try
            {
                Dictionary<string, object> dataparam = new Dictionary<string, object>();
                dataparam["data"] = data;
                YBException ex = null;
                string resultJson = null;
                string uri = Constant.PATH_HLJ_HS;
                // Purchase-in records go through the PATH_HLJ_HS path with no area argument.
                ex = CallService(context, uri, Constant.YB_CGRKDJ, dataparam, ref resultJson);
                if (ex != null)
                {
                    throw ex;
                }
                return SnowflakeTool.NextId() + "";
            }
            catch (YBException ex)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }
        /// <summary>
        /// 采购退货取消接口
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public string UploadCaiGouTuiHuoInfo(IDictionary<string, object> data)
        {
            try
            {
                Dictionary<string, object> dataparam = new Dictionary<string, object>();
                dataparam["data"] = data;
                YBException ex = null;
                string resultJson = null;
                string uri = Constant.PATH_HLJ_HS;
                // Same request shape as purchase registration, using the YB_CGTHQX API code.
                ex = CallService(context, uri, Constant.YB_CGTHQX, dataparam, ref resultJson);
                if (ex != null)
                {
                    throw ex;
                }
                return SnowflakeTool.NextId() + "";
            }
            catch (YBException ex)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }
        /// <summary>
        /// 销售信息登记
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public string UploadXiaoShouInfo(IDictionary<string, object> data, string insuplc_admdvs)
        {
            // Truncation to 30 characters happens outside the try, so a missing key is not wrapped
            // into a YBException.
            if (data["medins_list_sn"] != null && data["medins_list_sn"].ToString().Length > 30)
            {
                data["medins_list_sn"] = data["medins_list_sn"].ToString().Substring(0, 30);
            }
            // When an area is given and its first four characters differ from AreaCode's, it is
            // replaced with AreaCode's first four plus six zeros: AreaCode "123456" and
            // insuplc_admdvs "654321" give "1234000000". An area shorter than four characters
            // makes Substring throw here, outside the try block.
            if (!string.IsNullOrEmpty(insuplc_admdvs) && !object.Equals(AreaCode.Substring(0, 4), insuplc_admdvs.Substring(0, 4)))
            {
                insuplc_admdvs = AreaCode.Substring(0, 4) + "000000";
            }
            try
            {
                YBException ex = null;
                string resultJson = null;
                // The cast throws InvalidCastException, wrapped below, if the entry is missing or
                // is not a List<Dictionary<string, object>>. With two or more entries the record
                // is sent as a one-element list under YB_DPXSDD; with zero or one it is sent as a
                // single object under YB_DPXSDJ.
                if (((List<Dictionary<string, object>>)data["fixmedins_setl_cnt"]).Count > 1)
                {
                    Dictionary<string, object> dataparam = new Dictionary<string, object>();
                    dataparam["data"] = new List<object> { data };
                    string uri = Constant.PATH_HLJ_HS;
                    ex = CallService(context, uri, Constant.YB_DPXSDD, dataparam, ref resultJson, insuplc_admdvs);
                }
                else
                {
                    Dictionary<string, object> dataparam = new Dictionary<string, object>();
                    dataparam["data"] = data;
                    string uri = Constant.PATH_HLJ_HS;
                    ex = CallService(context, uri, Constant.YB_DPXSDJ, dataparam, ref resultJson, insuplc_admdvs);
                }
                if (ex != null)
                {
                    throw ex;
                }
                return SnowflakeTool.NextId() + "";
            }
            catch (YBException ex)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }
        /// <summary>
        /// 销售退货登记
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public string UploadXiaoShouTuiHuoInfo(IDictionary<string, object> data, string insuplc_admdvs)
        {
            if (data["medins_list_sn"] != null && data["medins_list_sn"].ToString().Length > 30)
            {
                data["medins_list_sn"] = data["medins_list_sn"].ToString().Substring(0, 30);
            }
            // Same area rewrite as in UploadXiaoShouInfo, also done before the try block.
            if (!string.IsNullOrEmpty(insuplc_admdvs) && !object.Equals(AreaCode.Substring(0, 4), insuplc_admdvs.Substring(0, 4)))
            {
                insuplc_admdvs = AreaCode.Substring(0, 4) + "000000";
            }
            try
            {
                Dictionary<string, object> dataparam = new Dictionary<string, object>();
                dataparam["data"] = data;
                YBException ex = null;
                string resultJson = null;
                string uri = Constant.PATH_HLJ_HS;
                ex = CallService(context, uri, Constant.YB_DPXSTHDJ, dataparam, ref resultJson, insuplc_admdvs);
                if (ex != null)
                {
                    // An error whose message contains "已经退货" is treated as success and still
                    // returns an id, so resubmitting a return that was already recorded does not
                    // fail; an empty or different message throws.
                    if (string.IsNullOrEmpty(ex.Message) || !ex.Message.Contains("已经退货"))
                        throw ex;
                }
                return SnowflakeTool.NextId() + "";
            }
            catch (YBException ex)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }
        /// <summary>
        /// 商品信息撤销
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public string UploadShangPinCancel(IDictionary<string, object> data)
        {
            try
            {
                Dictionary<string, object> dataparam = new Dictionary<string, object>();
                dataparam["data"] = data;
                YBException ex = null;
                string resultJson = null;
                string uri = Constant.PATH_HLJ_HS;
                // Product cancellation uses the PATH_HLJ_HS path and returns a snowflake id on
                // success.
                ex = CallService(context, uri, Constant.YB_SPXXCX, dataparam, ref resultJson);
                if (ex != null)
                {
                    throw ex;
                }
                return SnowflakeTool.NextId() + "";
            }
            catch (YBException ex)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }
        /// <summary>
		/// 提交医嘱明细信息
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public object UploadYiZhuInfo(List<IDictionary<string, object>> data)
		{
			try
			{
                Dictionary<string, object> dataparam = new Dictionary<string, object>();
                // The full list of order records goes in one request under "data".
                dataparam["data"] = data;
                YBException ex = null;
				string resultJson = null;
				string uri = Constant.PATH_HLJ_YZ;
				ex = CallService(context, uri, Constant.YB_PLYZ, dataparam, ref resultJson);
				if (ex != null)
				{
					throw ex;
				}
				return System.Guid.NewGuid().ToString();
			}
            catch (YBException ex)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
		}
		/// <summary>
		/// 提交检查明细信息
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public object UploadJianChaInfo(IDictionary<string, object> data)
		{
			try
			{
				YBException ex = null;
				string resultJson = null;
				string uri = Constant.PATH_HLJ_YZ;
				// The map is sent as it is, without a "data" wrapper, under the YB_JCYJJGSR code.
				ex = CallService(context, uri, Constant.YB_JCYJJGSR, data, ref resultJson);
				if (ex != null)
				{
					throw ex;
				}
				return System.Guid.NewGuid().ToString();
			}
            catch (YBException ex)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
		}
		/// <summary>
		/// 提交检验明细信息
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public object UploadJianYanInfo(IDictionary<string, object> data)
		{
			try
			{
				YBException ex = null;
				string resultJson = null;
				string uri = Constant.PATH_HLJ_YZ;
				// Sent unwrapped under the same YB_JCYJJGSR API code used by UploadJianChaInfo.
				ex = CallService(context, uri, Constant.YB_JCYJJGSR, data, ref resultJson);
				if (ex != null)
				{
					throw ex;
				}
				return System.Guid.NewGuid().ToString();
			}
            catch (YBException ex)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
		}
	}
}

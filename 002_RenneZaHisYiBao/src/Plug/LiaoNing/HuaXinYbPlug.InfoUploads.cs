/*
 * Sends insurance-platform requests for mobile-payment refunds, case-detail and department
 * uploads, drug inventory, purchase and sales records, and the 3511 hospital real-time relief
 * query. Most methods put the caller's dictionary into a request payload, often under a fixed key
 * such as "data", and pass it to CallService with the shared context, a function name and a
 * QueryPath route. CallService returns a YBException instead of throwing, and each caller throws
 * it itself. Apart from MobilePayRefund and the 3511 pair, the methods ignore the reply and return
 * an id made locally. In methods with the outer try/catch, YBExceptions pass through unchanged,
 * while any other exception is stored on context.Exception and rethrown wrapped in a YBException.
 * Query3511 relies on Query3511Data, which retries with a changed hi_no until a reply comes back.
 */
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Common.Util;
using RenneZa.Emr.Models;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using rennezaApi = RenneZa.Api.V2;
using RenneZa.Api.V2.His.Api;


#region 医保插件


namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {

        /// <summary>
        /// 手机支付退款
        /// </summary>
        /// <param name="refundInfo"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void MobilePayRefund(YBMpRefundInfo refundInfo)
        {
            // The outer try lets YBExceptions through unchanged. Any other failure, including the
            // appCd check and the database update below, is recorded on context and converted into
            // a YBException.
            try
            {
                // This value is never reassigned, so hiRefdCancNo is always sent as an empty
                // string.
                string refdCancelNo = "";
                //退款流水号  AppRefdSn
                string AppRefdSn = SnowflakeTool.NextId().ToString();
                //退款请求时间 AppRefdTime
                DateTime AppRefdTime = DateTime.Now;
                // Refund fields are copied straight from refundInfo with no checks or rounding. At
                // 58-59 the dictionary is nested under a "data" key before it is sent.
                var dataArg = new Dictionary<string, object>();
                dataArg["oriSetlId"] = refundInfo.PayOrdId;//原支付订单号
                dataArg["refdSn"] = AppRefdSn;//退款流水号
                // Seconds precision with a 24-hour clock, e.g. 2:05:09 PM becomes "... 14:05:09".
                // AppRefdTime keeps the full DateTime and is stored locally at 92.
                dataArg["refdTime"] = AppRefdTime.ToString("yyyy-MM-dd HH:mm:ss");//退款时间
                dataArg["totlRefdAmt"] = refundInfo.TotlRefdAmt;//退款金额  退款总金额 TotlRefdAmt
                dataArg["perfAcctRefdAmt"] = refundInfo.PsnAcctRefdAmt;//个人账户退款金额 PsnAcctRefdAmt
                dataArg["fundRefdAmt"] = refundInfo.FundRefdAmt;//统筹退款金额 FundRefdAmt
                dataArg["cashRefdAmt"] = refundInfo.CashRefdAmt;//现金退款金额 CashRefdAmt

                // The request reuses the empty refdCancelNo from above.
                dataArg["hiRefdCancNo"] = refdCancelNo;//医保中心回传的退款撤销流水号 HiRefdSn
                dataArg["indvPayData"] = "";//个人支付信息数据
                dataArg["extData"] = refundInfo.ExtData;//扩展字段
                Dictionary<string, object> data = new Dictionary<string, object>();
                data["data"] = dataArg;
                YBException exception = null;
                string retData = null;
                // The function name here is a literal, unlike the FunName constants used by the
                // other methods.
                string methodName = "mobileCommPayCancel";
                // retData is filled through the ref parameter. It can only be read once the
                // exception is known to be null.
                exception = CallService(context, methodName, QueryPath.MobilePayRefund, data, ref retData);
                if (exception != null)
                {
                    throw exception;
                }
                //处理返回结果
                JObject jo = (JObject)JsonConvert.DeserializeObject(retData);
                // The reply fields are read from the "data" object. If that object is missing,
                // joOutParams is null, and the next line throws a NullReferenceException that the
                // outer catch wraps.
                JObject joOutParams = jo.Value<JObject>("data");
                // Value<string> returns null for an absent key, so missing reply fields are stored
                // as null instead of raising an error.
                string refdSn = joOutParams.Value<string>("refdSn");
                string hiRefdSn = joOutParams.Value<string>("hiRefdSn");
                string hiTrnsDate = joOutParams.Value<string>("hiTrnsDate");
                string hiTrnsTime = joOutParams.Value<string>("hiTrnsTime");
                string appCd = joOutParams.Value<string>("appCd");
                string extData = joOutParams.Value<string>("extData");
                // Only appCd "0" counts as success. Any other code, including a missing one
                // (null), raises an error carrying the code, and the database row is not touched.
                if (!"0".Equals(appCd))
                {
                    throw new Exception("请求金融医保返回出错：" + appCd);
                }
                try
                {
                    
                    // The update is keyed on the id of the original payment record. It stores both
                    // the locally generated AppRefdSn and the refdSn and hiRefdSn that the center
                    // returned.
                    YbMobilePayment model = new YbMobilePayment();
                    model.Id = refundInfo.PayRec.Id;
                    model.RefdSn = refdSn;
                    model.HiFefdSn = hiRefdSn;
                    model.HiTrnsDate = hiTrnsDate;
                    model.HiTrnsTime = hiTrnsTime;
                    model.ExtData = extData;
                    model.AppRefdSn = AppRefdSn;
                    model.AppRefdTime = AppRefdTime;
                    // The operator is the user currently logged into the HIS client, and OpDate is
                    // the time of this update, not AppRefdTime.
                    model.OpUserId = Common.His.his.UserId;
                    model.OpDate = DateTime.Now;
                    // Status is set to 9 on the same row that held the payment.
                    model.Status = 9;
                    // This runs only after the center has accepted the refund. If it throws, the
                    // exception is rethrown and reaches the outer catch, which returns it to the
                    // caller as a YBException.
                    rennezaApi.His.Api.YbMobilePaymentApi.UpdateSync(model);
                }
                catch (Exception ex)
                {
                    throw;
                }
                
            }
            catch (YBException ex)
            {
                throw;
            }
            catch (Exception e)
            {
                // The exception is stored on the shared context before wrapping, so code holding
                // the context can inspect the original error.
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        /// <summary>
        /// Uploads inpatient fee details. The insured area code is taken out of the payload, and
        /// the rest of the dictionary is sent as it is, without a "data" wrapper.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override object UploadYbCaseDetail(IDictionary<string, object> data)
        {
            try
            {
                // The caller must include "insuplc_admdvs". A missing key or a null value throws,
                // and the error is wrapped as a YBException.
                string insuplc_admdvs = data["insuplc_admdvs"].ToString();
                // The code is removed from the caller's own dictionary, so the dictionary no
                // longer holds it after the call. It is passed to CallService as a separate
                // argument instead.
                data.Remove("insuplc_admdvs");
                YBException exception = null;
                String retData = null;
                string methodName = FunName.saveOrUpdateInpFeeDetails;
                exception = CallService(context, methodName, QueryPath.UploadYbCaseDetail, data, ref retData, insuplc_admdvs);
                if (exception != null)
                {
                    throw exception;
                }
                // The reply is not read. A new GUID is returned as the success marker, so calling
                // twice gives two different values.
                return Guid.NewGuid().ToString();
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
        /// Uploads outpatient settlement info. Unlike the inpatient version, the area code arrives
        /// as a parameter, so the caller's dictionary is not modified.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override object UploadMzYbCaseDetail(IDictionary<string, object> data, string insuplc_admdvs)
        {
            try
            {
                var dataArg = new Dictionary<string, object>();
                dataArg["data"] = data;
                YBException exception = null;
                String retData = null;
                string methodName = FunName.upload_outp_setlInfo;
                // The data dictionary itself is what goes to CallService, together with the area
                // code.
                exception = CallService(context, methodName, QueryPath.UploadMzYbCaseDetail, data, ref retData, insuplc_admdvs);
                if (exception != null)
                {
                    throw exception;
                }
                return Guid.NewGuid().ToString();//暂无返回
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
        /// 推送科室信息
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object UploadDeptInfo(IDictionary<string, object> data)
        {
            // Pushes one department record wrapped under "data". On success it returns a new GUID,
            // not anything from the reply.
            try
            {
                var dataArg = new Dictionary<string, object>();
                dataArg["data"] = data;
                YBException exception = null;
                String retData = null;
                string methodName = FunName.saveOrUpdateDeptInfo;
                exception = CallService(context, methodName, QueryPath.UploadDeptInfo, dataArg, ref retData);
                if (exception != null)
                {
                    throw exception;
                }
                return Guid.NewGuid().ToString();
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
        /// 推送科室信息(多个)
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object UploadDeptsInfo(List<IDictionary<string, object>> data)
        {
            try
            {
                // The whole list is sent under the single "data" key in one request, so one
                // failure rejects the entire batch.
                var dataArg = new Dictionary<string, object>();
                dataArg["data"] = data;
                YBException exception = null;
                String retData = null;
                string methodName = FunName.upLoadMergeDeptInfo;
                exception = CallService(context, methodName, QueryPath.UploadDeptsInfo, dataArg, ref retData);
                if (exception != null)
                {
                    throw exception;
                }
                return Guid.NewGuid().ToString();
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
        /// 停用科室信息
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object EdidDeptInfo(IDictionary<string, object> data)
        {
            // Named EdidDeptInfo. It sends the dictionary under "data" through
            // FunName.dupsertDeptInfo and the QueryPath.EdidDeptInfo route.
            try
            {
                var dataArg = new Dictionary<string, object>();
                dataArg["data"] = data;
                YBException exception = null;
                String retData = null;
                string methodName = FunName.dupsertDeptInfo;
                exception = CallService(context, methodName, QueryPath.EdidDeptInfo, dataArg, ref retData);
                if (exception != null)
                {
                    throw exception;
                }
                return Guid.NewGuid().ToString();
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
        /// 撤销科室信息
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object CancelDeptInfo(IDictionary<string, object> data)
        {
            try
            {
                // Same envelope as the other department calls. Only the function name and route
                // differ.
                var dataArg = new Dictionary<string, object>();
                dataArg["data"] = data;
                YBException exception = null;
                String retData = null;
                string methodName = FunName.cancleDeptInfo;
                exception = CallService(context, methodName, QueryPath.CancelDeptInfo, dataArg, ref retData);
                if (exception != null)
                {
                    throw exception;
                }
                return Guid.NewGuid().ToString();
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
        /// 上传盘点信息
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string UploadPanDianInfo(IDictionary<string, object> data)
        {
            try
            {
                // Inventory-count upload. Uses FunName.invcntInfoUL, the same function name as
                // UploadKuCunChangeInfo, so only the QueryPath route tells the two requests apart.
                var dataArg = new Dictionary<string, object>();
                dataArg["data"] = data;
                YBException exception = null;
                String retData = null;
                string methodName = FunName.invcntInfoUL;
                exception = CallService(context, methodName, QueryPath.UploadPanDianInfo, dataArg, ref retData);
                if (exception != null)
                {
                    throw exception;
                }
                // The returned count-order number comes from the local Snowflake generator, not
                // from the reply. A new id is issued on every successful call.
                long invcntOrdSn = SnowflakeTool.NextId();
                return invcntOrdSn.ToString();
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
        /// 上传库存变化情况
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string UploadKuCunChangeInfo(IDictionary<string, object> data)
        {
            try
            {
                var dataArg = new Dictionary<string, object>();
                dataArg["data"] = data;
                YBException exception = null;
                String retData = null;
                // Same function name as UploadPanDianInfo with a different route. The payload
                // envelope is identical.
                string methodName = FunName.invcntInfoUL;
                exception = CallService(context, methodName, QueryPath.UploadKuCunChangeInfo, dataArg, ref retData);
                if (exception != null)
                {
                    throw exception;
                }
                long invcntOrdSn = SnowflakeTool.NextId();
                return invcntOrdSn.ToString();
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

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string UploadKuCunChangeInfoA(IDictionary<string, object> data)
        {
            try
            {
                // This variant wraps the single record in a one-element list under "invcntHsiInfo"
                // rather than putting it directly under "data".
                var dataArg = new Dictionary<string, object>();
                List<Object> list = new List<Object>();
                list.Add(data);
                dataArg["invcntHsiInfo"] = list;
                YBException exception = null;
                String retData = null;
                string methodName = FunName.uploadInvChgInfo;
                exception = CallService(context, methodName, QueryPath.UploadKuCunChangeInfoA, dataArg, ref retData);
                if (exception != null)
                {
                    throw exception;
                }
                long invcntOrdSn = SnowflakeTool.NextId();
                return invcntOrdSn.ToString();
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
        /// 药品采购入库
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string UploadCaiGouInfo(IDictionary<string, object> data)
        {
            try
            {
                var dataArg = new Dictionary<string, object>();
                // Purchase records go under "purInv" as a single object. The purchase-return call
                // at 437 wraps its record in a list under "rtnPurInv" instead.
                dataArg["purInv"] = data;
                YBException exception = null;
                String retData = null;
                string methodName = FunName.upload_goodsOrd;
                exception = CallService(context, methodName, QueryPath.UploadCaiGouInfo, dataArg, ref retData);
                if (exception != null)
                {
                    throw exception;
                }
                long invcntOrdSn = SnowflakeTool.NextId();
                return invcntOrdSn.ToString();
            }
            catch (YBException ex)
            {
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                // Same wrapping as the other methods. The exception type is written with its full
                // name here, but it is the same YBException.
                throw new RenneZa.His.YiBao.Exceptions.YBException(e.Message, context);
            }
        }

        /// <summary>
        /// 药品采购退货
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string UploadCaiGouTuiHuoInfo(IDictionary<string, object> data)
        {
            try
            {
                var dataArg = new Dictionary<string, object>();
                List<Object> list = new List<Object>();
                list.Add(data);
                // Purchase returns send a one-element array, so the payload shape differs from
                // UploadCaiGouInfo even for one record.
                dataArg["rtnPurInv"] = list;
                YBException exception = null;
                String retData = null;
                string methodName = FunName.upload_goodsOrdR;
                exception = CallService(context, methodName, QueryPath.UploadCaiGouTuiHuoInfo, dataArg, ref retData);
                if (exception != null)
                {
                    throw exception;
                }
                long invcntOrdSn = SnowflakeTool.NextId();
                return invcntOrdSn.ToString();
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
        /// 药品销售出库
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string UploadXiaoShouInfo(IDictionary<string, object> data)
        {
            try
            {
                RenneZa.His.YiBao.Exceptions.YBException exception = null;
                String retData = null;
                var dataArg = new Dictionary<string, object>();
                // Sales records are sent as a single object under "medSalInv".
                dataArg["medSalInv"] = data;
                string methodName = FunName.upload_medSalInv;
                exception = CallService(context, methodName, QueryPath.UploadXiaoShouInfo, dataArg, ref retData);
                if (exception != null)
                {
                    throw exception;
                }
                long invcntOrdSn = SnowflakeTool.NextId();
                return invcntOrdSn.ToString();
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
        /// 药品销售入库
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string UploadXiaoShouTuiHuoInfo(IDictionary<string, object> data)
        {
            try
            {
                var dataArg = new Dictionary<string, object>();
                List<Object> list = new List<Object>();
                list.Add(data);

                // Sales returns, like purchase returns, are sent as a one-element list, here under
                // "rtnMedInv".
                dataArg["rtnMedInv"] = list;
                YBException exception = null;
                String retData = null;
                string methodName = FunName.upload_medInvR;
                exception = CallService(context, methodName, QueryPath.UploadXiaoShouTuiHuoInfo, dataArg, ref retData);
                if (exception != null)
                {
                    throw exception;
                }
                long invcntOrdSn = SnowflakeTool.NextId();
                return invcntOrdSn.ToString();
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
        /// 查询医院实时减免数据
        /// </summary>
        /// <param name="data"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string Query3511Data(IDictionary<string, object> data)
        {
            // There is no try/catch here. A YBException from CallService reaches the caller
            // directly, and any other exception is not wrapped.
            var dataArg = new Dictionary<string, object>();
            dataArg["data"] = data;
            YBException exception = null;
            String retData = null;
            String methodName = FunName.query3511;//查询
            // First attempt, using hi_no exactly as the caller supplied it.
            exception = CallService(context, methodName, QueryPath.Query_3511, dataArg, ref retData);
            if (exception != null)
            {
                throw exception;
            }
            //方法执行成功,但没有数据返回
            if (String.IsNullOrEmpty(retData))
            {
                // The retries change entries in data. dataArg["data"] points to that same
                // dictionary, so resending dataArg sends the updated hi_no. The first retry uses
                // the person's name as hi_no.
                if (!String.IsNullOrEmpty(data["psn_name"]?.ToString()))
                {
                    // This overwrites the caller's hi_no, and the caller sees the change after the
                    // method returns.
                    data["hi_no"] = data["psn_name"];
                    //再次发起请求
                    exception = CallService(context, methodName, QueryPath.Query_3511, dataArg, ref retData);
                    if (exception != null)
                    {
                        throw exception;
                    }
                }
            }
            // Second retry, only if the first still returned nothing. It builds hi_no as name,
            // hyphen, certificate number. For example, a 12-character name plus "-" plus an
            // 18-character number is 31 characters, so it is cut to 30 and the last digit is
            // dropped. A 4-character name gives 23 characters and is left whole.
            if (String.IsNullOrEmpty(retData))
            {
                if (!String.IsNullOrEmpty(data["psn_name"]?.ToString()))
                {
                    // A null cert_no yields just the name followed by "-".
                    String personName = data["psn_name"]?.ToString() + "-" + data["cert_no"]?.ToString();
                    //需要截取30个  否则又不能识别
                    personName = personName.Length > 30 ? personName.Substring(0, 30) : personName;
                    data["hi_no"] = personName;
                    //再次发起请求
                    exception = CallService(context, methodName, QueryPath.Query_3511, dataArg, ref retData);
                    if (exception != null)
                    {
                        throw exception;
                    }
                }
            }
            // The result may still be null or empty after every attempt. When psn_name is empty
            // neither retry runs, and the first result is returned.
            return retData;
        }

        /// <summary>
        /// Runs the 3511 query and shows the result in a modal dialog. It returns null after an
        /// alert when nothing is found, and otherwise returns a new GUID once the dialog closes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object Query3511(IDictionary<string, object> data)
        {
            try
            {
                var retData = Query3511Data(data);
                if (String.IsNullOrEmpty(retData))
                {
                    WdWinUtils.Alert("没有查询到医院实时减免数据，请检查信息是否正确！", "消息提示");
                    return null;
                }
                // The reply must be a JSON array. Each element is cast to JObject below, so any
                // other shape throws and the error is wrapped as a YBException.
                var arr = JsonConvert.DeserializeObject<JArray>(retData);
                var infoGroups = new List<List<YBProperty>>();
                for (int i = 0; i < arr.Count; i++)
                {
                    JObject jo = (JObject)arr[i];
                    var ybPropertyGroup = new YBPropertyGroup<YBProperty>();
                    // Every row gets the same group Id and Name. Only the Properties list is kept,
                    // one list per row, in reply order.
                    ybPropertyGroup.Id = "group";
                    ybPropertyGroup.Name = "医院实时减免数据";
                    foreach (var item in jo)
                    {
                        // Each top-level field of the row becomes one property under its JSON key
                        // name, with the value read as a string.
                        AddGroupProperty(ybPropertyGroup, item.Key, item.Value.Value<string>());
                    }
                    infoGroups.Add(ybPropertyGroup.Properties);
                }
                var dialog = new RenneZa.His.YiBao.Fragments.YBInfoShowFgm2() ;
                dialog.Model.Title = "3511-医院实时减免数据";
                // All rows go into one display group with the same title as the dialog.
                YBPropertyGroupShowInfo showInfoGroup = dialog.Model.BuildPropertiesGroupShowInfo("3511-医院实时减免数据", infoGroups);
                dialog.Model.ShowPropertiesGroup = new List<YBPropertyGroupShowInfo>() { showInfoGroup };
                RenneZa.Common.Fragments.FragmentDialogWindow dialogWindow = new RenneZa.Common.Fragments.FragmentDialogWindow(dialog);
                // ShowDialog blocks until the user closes the window, so the method returns only
                // after that.
                dialogWindow.ShowDialog();
                return Guid.NewGuid().ToString();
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
#endregion

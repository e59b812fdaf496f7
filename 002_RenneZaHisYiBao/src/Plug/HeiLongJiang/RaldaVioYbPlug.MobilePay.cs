/*
 * Runs an outpatient mobile medical-insurance payment as a chain of remote calls. It submits the
 * visit's diagnoses and fee items as a hospital order (f2302), then reconciles that order (f2306),
 * then polls for its payment status (f2307) while a modal progress dialog stays open. A local
 * payment record, keyed by the generated hospital order number, is inserted after f2302 and
 * updated after f2306. The payment order id and token returned by f2302 are reused by every later
 * call. If anything fails after that id exists, the catch block asks for the order to be cancelled
 * (f2309), deletes the local record and rethrows as a YBException.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Web.Services;
using System.Windows;
using log4net;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    /// <summary>
    /// 东软医保插件
    /// </summary>
    public partial class RaldaVioYbPlug : YBBase
    {
        /// <summary>
        /// 创建医保移动支付二维码
        /// </summary>
        /// <param name="payInfo"></param>
        /// <returns></returns>
        public override YBMpJieSuan MobilePay(YBMobilePayment payInfo)
        {
            //门诊结算模型
            YBMpJieSuan jieSuanModel = new YBMpJieSuan();
            jieSuanModel.MzJieSuan = new YBMenZhenJieSuan();
            // The single property group is keyed by the outpatient number and is the target of
            // every later AddGroupProperty call in this method, so the values returned by each
            // step are attached to it under fixed names.
            YBJieSuanPropertyGroup pat = new YBJieSuanPropertyGroup() { Id = payInfo.MzPatient.Info.MenZhenNo };
            List<YBJieSuanPropertyGroup> ybPropertyGroupList = new List<YBJieSuanPropertyGroup>() { pat };
            jieSuanModel.MzJieSuan.Properties = ybPropertyGroupList;
            //调用返回结果
            Exception ex = null;
            string result = null;
            string method = "";
            Dictionary<string, object> postData = null;
            //支付订单的信息, 用于创建二维码和进度条的操作
            string payOrdId = "";
            string payToken = "";
            //医疗机构订单号
            string yiLiaoOrderId = SnowflakeTool.NextId().ToString();
            string jsonMedOrgOrd = yiLiaoOrderId;
            //以电子凭证就诊
            YBPatient ybPatient = MobileScanQR();
            //电子凭证号
            string ecToken = ybPatient.EcToken;
            try
            {
                #region 1-医疗机构订单提交（2302）
                // Most request fields go out as empty strings; only medOrgOrd and ecToken carry
                // values, and the diseInfo and feedetailList placeholders are replaced by the
                // built lists further down.
                Dictionary<string, object> data = new Dictionary<string, object>();
                data["nwebDevCode"] = "";					                    //智能硬件代码
                data["dateTime"] = "";					                        //交易时间           	C20                  否
                data["dataType"] = "";					                        //交易数据类型       	C20                  否                       暂时不做处理
                data["dataInfo"] = "";					                        //交易数据           	S              Y     是                       暂时不做处理
                data["medOrgOrd"] = yiLiaoOrderId;				                //医疗机构订单号     	C20	                大
                data["opter"] = "";					                            //操作员             	C20                  否
                data["opterName"] = "";					                        //操作员姓名         	C20                  否
                data["sign"] = "";					                            //智能硬件设备签名数据   	C                    否
                data["certno"] = "";					                        //证件号码           	C18    是
                data["psnName"] = "";					                        //人员姓名           	C50    是
                data["psnCertType"] = "";					                    //人员证件类型       	C6    是
                data["ecToken"] = ecToken;					                    //电子凭证令牌       	C7              Y     是
                data["surrDevCode"] = "";					                    //智能硬件设备代码   	C20                  否
                data["trdType"] = "";					                        //交易类型           	C6                   否
                data["encrypter"] = "";					                        //数据加密人员       	C20                  否
                data["openId"] = "";					                        //微信唯一标识       	C28                  否
                data["openAcctType"] = "";					                    //开户账户类型       	C6                   否
                data["origTrdOrd"] = "";					                    //原交易订单号       	C20                  否
                data["payType"] = "";					                        //支付方式           	C6    是
                data["mdtrtId"] = "";					                        //就诊登记号
                data["busType"] = "";					                        //业务类型           	C6                   否
                data["evtTrdType"] = "";					                    //第三方业务类型     	C6                   否
                data["evtTrdOrd"] = "";					                        //第三方交易订单号   	C30    是
                data["evtOrdTime"] = "";					                    //第三方订单时间     	C14    是
                data["evtPayAmt"] = "";					                        //第三方支付金额     	N                    否
                data["totalAmt"] = "";					                        //小票总金额         	N        是                       暂时不做处理
                data["qrCodeLength"] = "";					                    //二维码码长         	J                    否
                data["origPayOrdId"] = "";					                    //原交易订单号       	C20                  否                       暂时不做处理
                data["qrCodeInfo"] = "";					                    //二维码内容         	S            是 Y     是
                data["evtOrdTime"] = "";
                data["feeDetailInfo"] = "";					                    //费用信息           	S            是 Y     是
                data["fixmedinsCode"] = "";
                data["fixmedinsName"] = "";
                data["psnNo"] = "";
                data["insutype"] = "";
                data["medType"] = "";
                data["iptOtpNo"] = "";
                data["begntime"] = "";
                data["atddrNo"] = "";
                data["drName"] = "";
                data["deptCode"] = "";
                data["deptName"] = "";
                data["caty"] = "";
                data["mainCondDscr"] = "";
                data["psnSetlway"] = "";
                data["pubHospRfomFlag"] = "";
                data["acctUsedFlag"] = "";
                data["insuplcAdmdvs"] = "";
                data["mdtrtCertType"] = "";
                data["mdtrtCertNo"] = "";
                data["orgCodg"] = "";
                data["orgId"] = "";
                data["uploadTime"] = "";
                data["extData"] = "";					                        //扩展数据
                data["expContent"] = "";
                data["diseInfo"] = "";                                          //诊断信息           	S  无                    是
                data["feedetailList"] = "";                                     //费用明细           	S  无                    是
                List<Dictionary<string, object>> diseInfoList = new List<Dictionary<string, object>>();
                // The null-conditional call means a null diagnosis list sends an empty diseInfo
                // array rather than failing; each diagnosis contributes only its code and name.
                payInfo.MzPatient.DiagList?.ForEach(diag =>
                {
                    Dictionary<string, object> ybDiag = new Dictionary<string, object>();
                    ybDiag["diseCodg"] = diag.BingZhongCode;				    //疾病编码           	C30      是
                    ybDiag["diseName"] = diag.BingZhongName;				    //疾病名称           	C200     是
                    ybDiag["diagType"] = "";				                    //诊断类型           	C50                         暂时不做处理
                    ybDiag["maindiagFlag"] = "";				                //主诊断标志         	C1       是    暂时不做处理
                    // This is sent as the number 0, not an empty string, as are the numeric fee
                    // fields below.
                    ybDiag["diagSrtNo"] = 0;				                    //诊断排序号         	J        是    暂时不做处理
                    ybDiag["diagDscr"] = "";				                    //诊断说明           	C500     是    暂时不做处理    
                    ybDiag["itemType"] = "";				                    //项目类型           	C6              否  
                    diseInfoList.Add(ybDiag);
                });
                List<Dictionary<string, object>> feedetailList = new List<Dictionary<string, object>>();
                // Each prescription item becomes one fee-detail entry with its insurance item code
                // and type, count, price and fee time; the remaining fields are sent blank or
                // zero.
                payInfo.MzPatient.ChuFangList?.ForEach(chuFang =>
                {
                    Dictionary<string, object> ybFeedetail = new Dictionary<string, object>();
                    ybFeedetail["feedetlSn"] = "";				                //费用明细流水号       C30     是  暂时不做处理
                    ybFeedetail["cnlType"] = "";				                //渠道类型             C6      是  暂时不做处理
                    ybFeedetail["medListCodg"] = chuFang.YBItemCode;			//医疗目录编码         C30     是  
                    ybFeedetail["medChrgitmType"] = chuFang.YBItemType;			//医药收费项目类别     C6      否     是
                    ybFeedetail["chrgBchno"] = "";				                //收费批次号           C20     是  暂时不做处理
                    ybFeedetail["haospReuProjNo"] = "";				            //医院复用的项目编码   C100    是  暂时不做处理
                    ybFeedetail["abosp_docauto_rgtId"] = "";				    //授权书       C16  是  暂时不做处理
                    ybFeedetail["rxno"] = "";				                    //处方号               C20     否  暂时不做处理
                    ybFeedetail["rxCirtFlag"] = "";				                //处方外带药标志       C6      否  暂时不做处理
                    ybFeedetail["maxSupDays"] = 0;				                //最大带药天数         N       否  暂时不做处理
                    ybFeedetail["medOrgDeptcd"] = "";				            //医疗机构科室编码     C20     是  暂时不做处理
                    ybFeedetail["medOrgDeptnm"] = "";				            //医疗机构科室名称     C100    是  暂时不做处理
                    ybFeedetail["dorNo"] = "";				                    //医生编码             C30     否  暂时不做处理
                    ybFeedetail["dorName"] = "";				                //医生名称             C30     是  暂时不做处理
                    ybFeedetail["drordDate"] = "";				                //开医嘱日期           C8      是  暂时不做处理
                    ybFeedetail["hilistName"] = "";				                //医院收费项目名称     C50     否  暂时不做处理
                    ybFeedetail["pricUplmtAmt"] = 0;				            //限价标准             N       否  暂时不做处理
                    ybFeedetail["detItemFeeSumamt"] = 0;				        //明细项目费用总额     N       是  
                    // Count and price are converted to float, so they are serialized as JSON
                    // numbers.
                    ybFeedetail["cnt"] = (float)chuFang.ItemCount;				//数量                 J       是     
                    ybFeedetail["pric"] = (float)chuFang.Price;				    //单价                 N       是     单价
                    ybFeedetail["feeOcurTime"] = chuFang.FeeTime;			    //发生时间             C14     是     费用发生时间
                    ybFeedetail["bilgDeptcd"] = "";				                //开单科室编码         C100    是     暂时不做处理
                    ybFeedetail["bilgDeptName"] = "";				            //开单科室名称         C100    是     暂时不做处理
                    ybFeedetail["dspnsTimes"] = 0;				                //配药日期             J       是     暂时不做处理
                    ybFeedetail["selfPayProp"] = "";				            //自费比例             J       否     暂时不做处理
                    ybFeedetail["outsideDrugMarking"] = "";				        //院外发药标记         C6      是     暂时不做处理
                    ybFeedetail["chrgItmLv"] = "";				                //收费项目等级         C6      是     暂时不做处理
                    ybFeedetail["listSpceCharPricProp"] = "";				    //目录特项标准系数     C100    是     暂时不做处理
                    ybFeedetail["valiFlag"] = "";				                //有效标志             C1      是     暂时不做处理
                    feedetailList.Add(ybFeedetail);
                });
                // Replaces the empty-string placeholders set earlier with the lists, so an empty
                // list goes out as an empty array.
                data["diseInfo"] = diseInfoList;
                data["feedetailList"] = feedetailList;
                // Each call wraps its fields under a single "data" key; this is the shape passed
                // to CallService for f2302, f2306, f2307 and f2309.
                postData = new Dictionary<string, object>();
                postData["data"] = data;
                //服务调用
                ex = null;
                result = null;
                method = "f2302";

                // CallService returns an exception instead of throwing and fills result through
                // the ref argument, so a non-null return is rethrown here to reach the catch
                // block.
                ex = CallService(context, method, "1.0.0", postData, ref result);
                if (ex != null)
                {
                    throw ex;
                }
                // The fields are read from the "data" object of the response. From here on
                // payOrdId is non-empty, which arms the cancellation path in the catch block.
                JObject resultObj = JsonConvert.DeserializeObject<JObject>(result);
                JObject resultData = (JObject)resultObj.Value<JObject>("data");
                payOrdId = (string)resultData.Value<string>("payOrdId");
                payToken = (string)resultData.Value<string>("payToken");
                string imgData = (string)resultData.Value<string>("imgData");
                // The values go both into the returned model's indexer and into the property
                // group, so the caller gets them through either route.
                jieSuanModel["payOrdId"] = payOrdId;
                jieSuanModel["payToken"] = payToken;
                jieSuanModel["imgData"] = imgData;
                AddGroupProperty(pat, "payOrdId", payOrdId);
                AddGroupProperty(pat, "payToken", payToken);
                AddGroupProperty(pat, "imgData", imgData);
                // The local record starts with Status 0, and its Id is the same numeric order
                // number used for the update and the delete.
                RenneZa.Api.V2.His.Api.YbMobilePaymentApi.InsertSync(new RenneZa.His.Models.Db.YbMobilePayment()
                {
                    Id = long.Parse(yiLiaoOrderId),
                    HospCode = RenneZa.His.Common.His.his.HospitalCode,
                    OpUserId = RenneZa.His.Common.His.his.UserId,
                    OpDate = DateTime.Now,
                    PatientId = payInfo.MzPatient.Info.MenZhenNo,
                    MdtrtId = payInfo.MzPatient.Info.YiBaoDjId,
                    PayOrdId = payOrdId,
                    PayToken = payToken,
                    MedOrgOrd = jsonMedOrgOrd,
                    Status = 0,
                });
                #endregion 医疗机构订单提交（2302）

                #region 5-医疗机构订单对账（2306）
                //唯一流水号 uuid
                string uuidFlag = Guid.NewGuid().ToString();
                data = new Dictionary<string, object>();
                data["artificialNo"] = "";					//人工审批单号     	C                是
                data["payOrdId"] = payOrdId;					//医保支付单号     	C	60	大                   是    医保支付单号。接口2302返回的支付单号。
                data["payToken"] = payToken;					//医保交易令牌     	C	60	大                   是
                data["nwebDevCode"] = RenneZa.His.Common.His.his.PointOrgCode;					//智能硬件代码     	C	50	大                   是                 医疗机构注册办理的智能终端唯一代码
                data["requestId"] = uuidFlag;					//请求流水ID       	C	50	大                   是                 每次请求内容唯一
                data["appId"] = "";					//发起方应用ID     	C	50                   是
                data["timestamp"] = "";
                data["signType"] = "";
                data["mdtrtId"] = payInfo.MzPatient.Info.YiBaoDjId;					//就诊登记号       	C	30                   “就诊登记”、医院挂号时医院向医保系统发送的唯一ID。
                data["qrCodeInfo"] = "";
                data["extData"] = "";
                postData = new Dictionary<string, object>();
                postData["data"] = data;

                ex = null;
                result = null;
                method = "f2306";

                ex = CallService(context, method, "1.0.0", postData, ref result);
                if (ex != null)
                {
                    throw ex;
                }
                resultObj = JsonConvert.DeserializeObject<JObject>(result);
                resultData = (JObject)resultObj.Value<JObject>("data");
                string ordStas = (string)resultData.Value<string>("ordStas");
                // The amounts are read as decimals from the reconciliation response and stored as
                // strings on the property group.
                decimal feeSumamt = (decimal)resultData.Value<decimal>("feeSumamt");
                decimal ownPayAmt = (decimal)resultData.Value<decimal>("ownPayAmt");
                decimal psnAcctPay = (decimal)resultData.Value<decimal>("psnAcctPay");
                decimal fundPay = (decimal)resultData.Value<decimal>("fundPay");
                string extData = (string)resultData.Value<string>("extData");
                AddGroupProperty(pat, "feeSumamt", feeSumamt.ToString());
                AddGroupProperty(pat, "ownPayAmt", ownPayAmt.ToString());
                AddGroupProperty(pat, "psnAcctPay", psnAcctPay.ToString());
                AddGroupProperty(pat, "fundPay", fundPay.ToString());
                // Only the Id, the amounts, ExtData and Status 1 are set here, and the record is
                // matched on the same order number as the insert.
                RenneZa.Api.V2.His.Api.YbMobilePaymentApi.UpdateSync(new RenneZa.His.Models.Db.YbMobilePayment()
                {
                    Id = long.Parse(yiLiaoOrderId),
                    OwnPayAmt = ownPayAmt,
                    PsnAcctPay = psnAcctPay,
                    FundPay = fundPay,
                    FeeSumamt = feeSumamt,
                    ExtData = extData,
                    Status = 1,
                });
                #endregion

                #region 6-医疗机构订单交易支付查询（2307）
                //循环中断标志
                bool isBreak = false;
                // This lock is shared by the polling task and the UI thread. The task checks
                // isBreak and stores ex and result inside it, so once the dialog closes and
                // isBreak is set, no later poll writes them.
                object pollLock = new object();
                //打开进度条对话框, 需要用户手动关闭
                WaitingTitleDialog fgm = new WaitingTitleDialog();
                // The dialog wraps the waiting fragment; it is shown modally after the polling
                // task has started.
                FragmentDialogWindow dialog = new FragmentDialogWindow(fgm);
                // Lookup from status code to display text, read once before the background task
                // starts and used inside it.
                var ordStasMap = FieldValueMap["ordStas"];
                // Polling runs on a thread-pool task, so it does not block the modal dialog; any
                // UI work from it must go through the dispatcher.
                System.Threading.Tasks.Task.Run(async () =>
                {
                    // Declared outside the loop, so a failed poll keeps the status from the last
                    // successful poll.
                    string _ordStas = null;
                    while (!isBreak)
                    {
                        data = new Dictionary<string, object>();
                        data["payOrdId"] = payOrdId;     //医保支付单号
                        data["payToken"] = payToken;     //医保交易令牌
                        data["nwebDevCode"] = RenneZa.His.Common.His.his.PointOrgCode;    //智能硬件设备代码
                        data["certno"] = ybPatient.IDNo;      //证件号码
                        data["psnName"] = ybPatient.Name;      //人员姓名
                        data["psnCertType"] = ybPatient.IDType;   //人员身份证件类型
                        data["evtOrdId"] = "";    //第三方订单和交易流水   退费、退号、退药发生的时候使用
                        Dictionary<string, object> _postData = new Dictionary<string, object>();
                        _postData["data"] = data;
                        //调用
                        string _result = null;
                        // Results go into locals first; the shared ex and result are only assigned
                        // under the lock.
                        Exception _ex = CallService(context, "f2307", "1.0.0", _postData, ref _result);
                        lock (pollLock)
                        {
                            // Set by the UI thread after the dialog closes, so a poll that
                            // finishes late is dropped here without overwriting ex or result.
                            if (isBreak)
                            {
                                break;
                            }
                            ex = _ex;
                            result = _result;
                        }
                        // The status is parsed only when the call succeeded; after an error the
                        // loop waits and tries again.
                        if (_ex == null)
                        {
                            dynamic javaScriptSerializerObj = JsonConvert.DeserializeObject<JObject>(_result);
                            dynamic javaScriptSerializerData = (JObject)javaScriptSerializerObj.Value<JObject>("data");
                            _ordStas = (string)javaScriptSerializerData.Value<string>("ordStas");
                        }
                        // Polling ends only on status "1" or "2", shown through the lookup map;
                        // any other value, or a failed call, waits 2000 ms and polls again.
                        if (_ordStas != null && (_ordStas == "1" || _ordStas == "2"))
                        {
                            if (fgm != null)
                            {
                                // The task is not on the UI thread, so the message and the cancel
                                // button are updated through the fragment's dispatcher.
                                fgm.Dispatcher.Invoke(() => { fgm.ShowMessage($"订单状态:{ordStasMap[_ordStas]}"); });
                                fgm.Dispatcher.Invoke(() => { fgm.ShowCancelBtn(); });
                            }
                            // Leaving the loop ends the task; the dialog stays open until the user
                            // closes it, since ShowDialog is what releases the UI thread.
                            break;
                        }
                        await System.Threading.Tasks.Task.Delay(2000);
                    }
                });
                // Blocks the calling thread until the user closes the dialog, while the task keeps
                // polling in the background.
                bool? lu1 = dialog.ShowDialog();
                // Setting the flag under the lock orders it against the task's own check, so after
                // this point the shared ex and result no longer change.
                lock (pollLock)
                {
                    isBreak = true;
                }
                // Only an explicit false counts as cancelling; true or null go on to settlement.
                // The thrown exception reaches the catch block, which cancels the order because
                // payOrdId is already set.
                if (lu1 == false)
                {
                    throw new Exception("已取消");
                }
                // This only asks the loop to stop at its next check. A poll already in flight
                // still finishes but no longer writes ex and result.
                isBreak = true;
                // ex holds the error from the last poll stored before the dialog closed, so a poll
                // that failed then is rethrown and leads to cancellation.
                if (ex != null)
                {
                    throw ex;
                }
                // When no poll result was stored, resultData still holds the f2306 reconciliation
                // data, and the fields below are read from that response.
                if (result != null)
                {
                    resultObj = JsonConvert.DeserializeObject<JObject>(result);
                    resultData = (JObject)resultObj.Value<JObject>("data");
                }
                // Settlement details are taken from the final response; the amounts replace the
                // reconciliation values read earlier.
                ordStas = (string)resultData.Value<string>("ordStas");
                string ordNo = (string)resultData.Value<string>("ordNo");
                string setlTime = (string)resultData.Value<string>("setlTime");
                string nwebDevCode = (string)resultData.Value<string>("nwebDevCode");
                string setlId = (string)resultData.Value<string>("setlId");
                string recpDettlId = (string)resultData.Value<string>("recpDettlId");
                feeSumamt = (decimal)resultData.Value<decimal>("feeSumamt");
                ownPayAmt = (decimal)resultData.Value<decimal>("ownPayAmt");
                psnAcctPay = (decimal)resultData.Value<decimal>("psnAcctPay");
                fundPay = (decimal)resultData.Value<decimal>("fundPay");
                string settleOrderId = (string)resultData.Value<string>("settleOrderId");
                extData = (string)resultData.Value<string>("extData");
                // Maps the amounts onto the settlement model: the total fee becomes Cost, the own
                // payment becomes GeRenCash, the personal account payment becomes YBGeRenCost and
                // the fund payment becomes YBTongChouCost.
                jieSuanModel.MzJieSuan.Cost = feeSumamt;
                jieSuanModel.MzJieSuan.GeRenCash = ownPayAmt;
                jieSuanModel.MzJieSuan.YBGeRenCost = psnAcctPay;
                jieSuanModel.MzJieSuan.YBTongChouCost = fundPay;
                jieSuanModel.MzJieSuan.SetlTime = setlTime;
                // The insurance payment order id from f2302 is used as the settlement id.
                jieSuanModel.MzJieSuan.YBJieSuanId = payOrdId;
                // The property group receives the amounts again under the same keys used after
                // reconciliation, this time with the query values.
                AddGroupProperty(pat, "feeSumamt", feeSumamt.ToString());
                AddGroupProperty(pat, "ownPayAmt", ownPayAmt.ToString());
                AddGroupProperty(pat, "psnAcctPay", psnAcctPay.ToString());
                AddGroupProperty(pat, "fundPay", fundPay.ToString());
                AddGroupProperty(pat, "setlTime", setlTime);
                AddGroupProperty(pat, "recpDettlId", recpDettlId);
                AddGroupProperty(pat, "settleOrderId", settleOrderId);
                AddGroupProperty(pat, "extData", extData);
                AddGroupProperty(pat, "ordNo", ordNo);
                #endregion
                return jieSuanModel;
            }
            catch (Exception e)
            {
                //报错时撤销已提交的订单
                if (!string.IsNullOrEmpty(payOrdId))
                {
                    // The cancel request identifies the order by payOrdId and payToken and carries
                    // the scanned patient's identity fields.
                    Dictionary<string, object> cancelData = new Dictionary<string, object>();
                    cancelData["payOrdId"] = payOrdId;       //医保支付单号
                    cancelData["nwebDevCode"] = RenneZa.His.Common.His.his.PointOrgCode;      //智能硬件代码
                    cancelData["payToken"] = payToken;       //医保交易令牌
                    cancelData["certno"] = ybPatient.IDNo;        //证件号码
                    cancelData["psnName"] = ybPatient.Name;        //人员姓名
                    cancelData["psnCertType"] = ybPatient.IDType;     //人员证件类型
                    cancelData["extData"] = "";      //扩展数据

                    postData = new Dictionary<string, object>();
                    postData["data"] = cancelData;
                    ex = null;
                    result = null;
                    method = "f2309";
                    // The cancellation call is not rethrown; its outcome only decides which
                    // exception is reported in the end.
                    ex = CallService(context, method, "1.0.0", postData, ref result);
                    if (ex != null)
                    {
                        // The alert names the hospital order number so the order can be traced,
                        // and the cancellation error replaces the original exception.
                        WdWinUtils.Alert("请求创建医保移动支付接口异常，医院订单" + jsonMedOrgOrd, "错误");
                        e = ex;
                    }
                    else
                    {
                        dynamic javaScriptSerializerObjErr = JsonConvert.DeserializeObject<JObject>(result);
                        dynamic javaScriptSerializerDataErr = (JObject)javaScriptSerializerObjErr.Value<JObject>("data");
                        // The cancel response's data.operation flag must be true; when false, an
                        // alert is shown and a new exception with the order number replaces the
                        // original one.
                        if (!javaScriptSerializerDataErr.Value<bool>("operation"))
                        {
                            WdWinUtils.Alert("请求创建医保移动支付接口异常，医院订单" + jsonMedOrgOrd, "错误");
                            e = new Exception("请求创建医保移动支付接口异常，医院订单" + jsonMedOrgOrd);
                        }
                    }
                    try
                    {
                        // The local record inserted after f2302 is removed whether or not
                        // cancellation succeeded.
                        YbMobilePaymentApi.DeleteSync(yiLiaoOrderId);
                    }
                    catch (Exception delEx)
                    {
                        // A delete failure throws at once with both messages, so the exception
                        // chosen above is not reported.
                        throw new YBException("请求创建医保移动支付接口异常，医院订单" + yiLiaoOrderId + "，本地删除失败：" + delEx.Message, context);
                    }
                }
                // A bare throw rethrows the exception caught by this block with its stack, even
                // when e was replaced during cancellation.
                if (e is YBException)
                {
                    throw;
                }
                // Any other exception is stored on the context and wrapped, so callers see only
                // YBException from inside the try block.
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }
    }
}

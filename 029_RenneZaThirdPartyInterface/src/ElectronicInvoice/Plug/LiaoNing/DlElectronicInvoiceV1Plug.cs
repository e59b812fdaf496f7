/*
 * Builds and submits an outpatient electronic bill for one settlement, then returns the bill
 * identifiers the service sends back. It loads a settlement header row and its line items by
 * settlement ID through ElectronicInvoiceDao. It copies header fields onto a
 * BelviVexMEBInvoiceEBillOutpatientRequest, and the line items become both the category summary
 * and the item list. The request goes through a DefaultWdMEBClient built from the class's url,
 * appId and appkey. A rejection for a repeated BusNo is handled as success by looking up the
 * existing bill with GetEBillByBusNo; any other rejection throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.Common.Util;
using RenneZa.ThirdParty.Interface.Utils;
using System.Windows.Controls;
using Newtonsoft.Json;
using RenneZa.Common.Model;
using RenneZa.ThirdParty.Api.MedicalEleBill;
using RenneZa.ThirdParty.Api.MedicalEleBill.Request;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain.EBill;
using RenneZa.ThirdParty.Api.MedicalEleBill.CusEnums;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Dao;
using RenneZa.His.Common;
using Newtonsoft.Json.Linq;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.LiaoNing
{
    /// <summary>
    /// 大连医保
    /// </summary>
    public partial class DlElectronicInvoiceV1Plug : InvoiceBase
    {
        /// <summary>
        /// Throws if the dataset, the header row or the detail list is missing, so a partial
        /// settlement is never sent. On success it returns an InvoiceTable with Status "0".
        /// </summary>
        public override InvoiceTable MzJieSuanKaiPiao(InvoiceInfo invoice)
        {
            // Both result sets read below are named sections of this one dataset, keyed by
            // invoice.JieSuanID.
            var dsInfo = ElectronicInvoiceDao.GetMzElectronicInvoiceData(invoice.JieSuanID);

            if (dsInfo == null)
            {
                throw new Exception("获取示例医院开票数据失败");
            }

            // The row is dynamic, so every Js… column name used below is bound only at runtime,
            // and a renamed column is not caught when compiling.
            dynamic jsInfo = dsInfo.One<dynamic>("SqlZhongXinJieSuan", true);

            var lstMx = dsInfo.List<dynamic>("SqlZhongXinMingXi", true);

            if (jsInfo == null || lstMx == null)
            {
                throw new Exception("获取示例医院开票数据失败");
            }

            InvoiceTable result = new InvoiceTable();

            // A new client is created for each call, so the connection settings are read again
            // every time.
            var eltaLia = new DefaultWdMEBClient(url, appId, appkey);
            BelviVexMEBInvoiceEBillOutpatientRequest request = new BelviVexMEBInvoiceEBillOutpatientRequest();
            request.InvoiceEBillOutpatientData = new InvoiceEBillOutpatient();
            //h3/单据唯一编号/S/20
            request.InvoiceEBillOutpatientData.BusNo = jsInfo.JsJsh;
            //h3/单据类型/N
            request.InvoiceEBillOutpatientData.BusTypeData = MEBBusTypeEnum.MenZhen;
            //h3/结算人员姓名/S/40
            request.InvoiceEBillOutpatientData.Payer = jsInfo.JsName;
            //h3/结算日期/S/10
            request.InvoiceEBillOutpatientData.BusDateTime = DateTimeUtil.GetDateTime(jsInfo.JsSj).ToString("yyyy-MM-dd");
            //h3/开票方编码/S/30
            request.InvoiceEBillOutpatientData.PlaceCode = RenneZa.His.Common.His.his.FpTzh;
            //h3/开票人姓名/S/40
            request.InvoiceEBillOutpatientData.Author = RenneZa.His.Common.His.his.FpUser;
            //h3/收款方姓名/S/40
            request.InvoiceEBillOutpatientData.Payee = jsInfo.JsPayee;
            //h3/复核人姓名/S/40
            request.InvoiceEBillOutpatientData.Checker = jsInfo.JsChecker;
            //h3/总金额/N
            request.InvoiceEBillOutpatientData.TotalAmt = NumberUtil.ToDecimal(jsInfo.JsZje);
            // The total is also stored in the class field toatalAmt, so the instance keeps the
            // last billed total after this call.
            toatalAmt = NumberUtil.ToDecimal(jsInfo.JsZje);
            //h3/备注信息/S/400
            request.InvoiceEBillOutpatientData.Remark = string.Format("共{0}条医嘱费用", jsInfo.JsZs);
            request.InvoiceEBillOutpatientData.AlipayCode = jsInfo.JsAlipayCode;
            request.InvoiceEBillOutpatientData.WeChatOrderNo = jsInfo.JsWeChatOrderNo;
            request.InvoiceEBillOutpatientData.WeChatMedTransNo = jsInfo.JsWeChatMedTransNo;
            request.InvoiceEBillOutpatientData.OpenID = jsInfo.JsOpenID;
            //h3/结算人电话/S/100
            request.InvoiceEBillOutpatientData.Tel = jsInfo.JsTel;
            request.InvoiceEBillOutpatientData.Email = jsInfo.JsEmail;
            //h3/付款人类型/N
            request.InvoiceEBillOutpatientData.PayerType = 1;
            //h3/证件类型编码/S
            request.InvoiceEBillOutpatientData.IdCardType = jsInfo.JsCertType;
            //h3/证件号/S/400
            request.InvoiceEBillOutpatientData.IdCardNo = jsInfo.JsCertID;
            request.InvoiceEBillOutpatientData.CardType = jsInfo.JsCardType;
            request.InvoiceEBillOutpatientData.CardNo = jsInfo.JsCardNo;
            request.InvoiceEBillOutpatientData.MedCareInstitution = jsInfo.JsMedCareInstitution;
            request.InvoiceEBillOutpatientData.MedCareTypeCode = jsInfo.JsMedCareTypeCode;
            request.InvoiceEBillOutpatientData.MedicalCareType = jsInfo.JsMedicalCareType;
            request.InvoiceEBillOutpatientData.MedicalInsuranceID = jsInfo.JsMedicalInsuranceID;
            request.InvoiceEBillOutpatientData.MedicalCareAreaCode = jsInfo.JsMedicalCareAreaCode;
            //h3/就诊日期/S
            request.InvoiceEBillOutpatientData.ConsultationDate = DateTimeUtil.GetDateTime(jsInfo.JsJzrq).ToString("yyyyMMdd");
            //h3/患者类别/S
            request.InvoiceEBillOutpatientData.PatientCategory = jsInfo.JsPatientSource;
            request.InvoiceEBillOutpatientData.PatientCategoryCode = jsInfo.JsPatientCategoryCode;
            //h3/医疗机构业务编号/S/20
            request.InvoiceEBillOutpatientData.PatientNo = jsInfo.JsMzh;
            //h3/病人ID/S/30
            request.InvoiceEBillOutpatientData.PatientId = jsInfo.JsPatientId;
            //h3/病人性别/N
            request.InvoiceEBillOutpatientData.Sex = jsInfo.JsSex;
            //h3/病人年龄/S/10
            request.InvoiceEBillOutpatientData.Age = jsInfo.JsAge;
            //h3/病例号/S/30
            request.InvoiceEBillOutpatientData.CaseNumber = jsInfo.JsCaseNumber;
            //h3/ICD10代码/S/30
            request.InvoiceEBillOutpatientData.ICD = jsInfo.JsICD;
            //h3/特殊病种名称/S/100
            request.InvoiceEBillOutpatientData.SpecialDiseasesName = jsInfo.JsSpecialDiseasesName;
            //h3/账户使用金额/N
            request.InvoiceEBillOutpatientData.AccountPay = NumberUtil.ToDecimal(jsInfo.JsYhzhzfje);
            //h3/其它基金使用金额/N
            request.InvoiceEBillOutpatientData.OtherfundPay = NumberUtil.ToDecimal(jsInfo.JsQtjjzfje);
            //h3/个人自负金额/N
            request.InvoiceEBillOutpatientData.OwnPay = NumberUtil.ToDecimal(jsInfo.JsGrzfje);
            //h3/自费金额/N
            request.InvoiceEBillOutpatientData.SelfConceitedAmt = NumberUtil.ToDecimal(jsInfo.JsZfje);
            //h3/自付金额/N
            request.InvoiceEBillOutpatientData.SelfPayAmt = NumberUtil.ToDecimal(jsInfo.JsZffje);
            //h3/现金支付金额/N
            request.InvoiceEBillOutpatientData.SelfCashPay = NumberUtil.ToDecimal(jsInfo.JsXjzfje);
            //h3/现金支付部分金额/N
            request.InvoiceEBillOutpatientData.CashPay = NumberUtil.ToDecimal(jsInfo.JsXjzffbjje);
            //h3/账户充值金额/N
            request.InvoiceEBillOutpatientData.CashRecharge = NumberUtil.ToDecimal(jsInfo.JsXjcz);
            //h3/账户退款金额/N
            request.InvoiceEBillOutpatientData.CashRefund = NumberUtil.ToDecimal(jsInfo.JsXjthfbjje);
            //h3/账户余额/N
            request.InvoiceEBillOutpatientData.OwnAcBalance = NumberUtil.ToDecimal(jsInfo.JsZhye);
            //h3/报销金额/N
            request.InvoiceEBillOutpatientData.ReimbursementAmt = NumberUtil.ToDecimal(jsInfo.JsBxje);
            //h3/结余编号/S/30
            request.InvoiceEBillOutpatientData.BalancedNumber = jsInfo.JsJybh;
            // Payment channels are derived from the reimbursement amount, the paid amount and the
            // channel code. The ?.ToString() call passes null instead of throwing when the code
            // column is null.
            request.InvoiceEBillOutpatientData.PayChannelDetailData = GetPayChannelDetail(NumberUtil.ToDecimal(jsInfo.JsBxje), NumberUtil.ToDecimal(jsInfo.JsPayAmt), jsInfo.JsPayChannelCode?.ToString());
            //h3/EBill必填相关号/S/30
            request.InvoiceEBillOutpatientData.EBillRelateNo = jsInfo.JsEBillRelateNo;
            //h3/基金支付金额/N
            request.InvoiceEBillOutpatientData.FundPay = Math.Round(NumberUtil.ToDecimal(jsInfo.JsJjzfje), 2);
            //h3/项目分类明细
            request.InvoiceEBillOutpatientData.ChargeDetailData = GetChargeDetail(lstMx, 1);
            //h3/项目明细
            request.InvoiceEBillOutpatientData.ListDetailData = GetListDetai(lstMx, 1);
            request.InvoiceEBillOutpatientData = request.InvoiceEBillOutpatientData;
            // Type = "0" is sent as a separate request parameter, outside the bill body.
            request.AddParam("Type", "0");

            try
            {
                // The request is logged under ID before Execute, so it stays in the log even if
                // the call throws before the response is logged.
                BiiLogger.Log(ID, "医保发票接口", JsonConvert.SerializeObject(request), "");
                var response = eltaLia.Execute(request);
                BiiLogger.Log(ID, "医保发票接口", "", JsonConvert.SerializeObject(response));
                if (!response.Success)
                {
                    // 单据唯一编号 BusNo 重复
                    if (!string.IsNullOrWhiteSpace(response.Data.Message) && response.Data.Message.Contains("已经存在, 请不要重复提交"))
                    {
                        // In the duplicate case the table comes from the lookup, and only JsID is
                        // set here. HospitalCode, CreateUser and Status are whatever
                        // GetEBillByBusNo fills, not the values set on the normal path.
                        result = GetEBillByBusNo(request.InvoiceEBillOutpatientData.BusNo, request.InvoiceEBillOutpatientData.BusDateTime);
                        result.JsID = invoice.JieSuanID;
                        return result;
                    }
                    else
                    {
                        // Any other rejection surfaces the service's result code and message
                        // together in one exception text.
                        throw new Exception(string.Format("result: {0}, message: {1}", response.Data.Result, response.Data.Message));
                    }
                }

                // From here on the bill was accepted, and the batch code, bill number and check
                // code come straight from RspObject.
                result.JsID = invoice.JieSuanID;
                result.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                result.BatchCode = response.RspObject.BillBatchCode;
                result.No = response.RspObject.BillNo;
                result.CheckCode = response.RspObject.Random;
                result.CreateTime = response.RspObject.CreateTime;
                // QRCodePath stays empty while QRCode carries the code returned by the service.
                result.QRCodePath = "";
                result.QRCode = response.RspObject.BillQRCode;
                result.PictureUrl = response.RspObject.PictureUrl;
                result.PictureNetUrl = response.RspObject.PictureNetUrl;
                // The creator is the current HIS user, and Status "0" marks the bill as issued on
                // this path.
                result.CreateUser = RenneZa.His.Common.His.his.UserId.ToString();
                result.Status = "0";
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}

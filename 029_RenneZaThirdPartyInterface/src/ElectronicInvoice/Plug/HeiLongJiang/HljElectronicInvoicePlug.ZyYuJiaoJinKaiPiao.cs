/*
 * Issues an electronic bill for an inpatient deposit settlement. It loads the bill record for the
 * settlement ID through the DAO and maps its BILLINFO fields onto a payment voucher request. The
 * request goes through the MEB client built from the class's url, appId and appkey values. On
 * success, the returned voucher batch code, number, creation time and picture URL are copied into
 * an InvoiceTable. Missing data throws before any request is built, and a failed response throws
 * with the returned code and message.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Web;

using Newtonsoft.Json;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Api.Busi.MedicalEleBill.Request;
using RenneZa.ThirdParty.Api.Busi.MedicalEleBill.Response;
using RenneZa.ThirdParty.Api.MedicalEleBill;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using RenneZa.ThirdParty.Api.MedicalEleBill.CusEnums;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Dao;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.Utils;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.HeiLongJiang
{
    /// <summary>
    /// 开票插件模块
    /// </summary>
    public partial class HljElectronicInvoicePlug : InvoiceBase
    {
        /// <summary>调用医院发票信息接口开票返回开票信息</summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override InvoiceTable ZyYuJiaoJinKaiPiao(InvoiceInfo invoice)
        {
            // A null result and a missing BILLINFO entry raise the same message, so a caller
            // cannot tell the two cases apart.
            ResponseEntityV2 data = ElectronicInvoiceDao.GetZyYjjElectronicInvoiceData(invoice.JieSuanID);
            if (data == null)
            {
                throw new Exception("开票信息不存在");
            }
            // billInfo is dynamic, so names such as BILLNO and TOTALAMOUNT are resolved only at
            // run time, and a renamed column is not caught when compiling.
            dynamic billInfo = data.One<dynamic>("BILLINFO", true);
            if (billInfo == null)
            {
                throw new Exception("开票信息不存在");
            }

                #region 数据构造

                // 实体类型字段含义：发票基本信息
                InvoiceTable invoice_request = new InvoiceTable();

            // 单据基础基本参数
            DefaultWdMEBClient client = new DefaultWdMEBClient(url, appId, appkey);
            client.SetDisableTrace(false);
            BelviVexMEBInvoicePaymentVoucherRequest req = new BelviVexMEBInvoicePaymentVoucherRequest();
            req.BusType = "ZY";
            req.BusNo = billInfo.BILLNO;
            req.Payer = billInfo.PAYERNAME;
            // The null-conditional ToString passes null when TOTALDATE is absent. The parsed time
            // is sent as a 14-digit yyyyMMddHHmmss string, as is InHospitalDate below.
            req.BusDateTime = DateTimeUtil.GetDateTime(billInfo.TOTALDATE?.ToString()).ToString("yyyyMMddHHmmss");
            req.PlaceCode = placeCode;
            req.Payee = billInfo.BILLUSERNAME;
            req.Drawee = billInfo.DRAWEE;
            req.Author = billInfo.AUTHOR;
            req.Tel = billInfo.TELEPHONE;
            req.IdCardNo = billInfo.IDCARDNO;
            // The card type is fixed at "A" whatever value MCARD holds.
            req.CardType = "A";
            req.CardNo = billInfo.MCARD;
            req.Amt = NumberUtil.ToDecimal(billInfo.TOTALAMOUNT);
            req.OwnAcBalance = NumberUtil.ToDecimal(billInfo.OWNAMOUNT);
            // The readable category name is looked up from MTYPE, while the raw MTYPE value is
            // sent separately as CategoryCode.
            req.Category = HisUtils.FindMedicalTypeName(billInfo.MTYPE?.ToString());
            req.CategoryCode = billInfo.MTYPE;
            req.InHospitalDate = DateTimeUtil.GetDateTime(billInfo.INSDATE?.ToString()).ToString("yyyyMMddHHmmss");
            req.HospitalNo = billInfo.ZYNO;
                req.VisitNo = billInfo.INSNO;
                req.PatientId = billInfo.PATID;
                req.PatientNo = billInfo.PATNO;
                req.CaseNumber = billInfo.CASENO;

            // 支付渠道参数：数组长度没实际控制，可直接写在此处；若需要动态传参，则可提出为代码块外单独声明对象集合
            List<PayChannelDetail> reqPayChannelDetailsList = new List<PayChannelDetail>();
            // One cash channel carries the whole TOTALAMOUNT, so the channel total always equals
            // Amt.
            PayChannelDetail payChannelDetail = new PayChannelDetail { PayChannelCodeEnum = MEBPayChannelEnum.XianJin, PayChannelValue = NumberUtil.ToDecimal(billInfo.TOTALAMOUNT) };
            reqPayChannelDetailsList.Add(payChannelDetail);
            req.PayChannelDetail = reqPayChannelDetailsList;
            // Bank account fields and the remark are sent as empty strings rather than left unset.
            req.AccountName = "";
            req.AccountNo = "";
            req.AccountBank = "";
            req.Remark = "";
            req.WorkUnit = billInfo.COMPANY;
            // The payment is flagged as not in arrears, so the arrears reason stays empty.
            req.PaymentIsArrears = "0";
            req.PaymentNoArrearsReason = "";
                #endregion

                #region 调用

                // 调用请求并接收返回值
                try
            {
                // The request is logged before Execute, so it is recorded even when the call
                // throws.
                BiiLogger.Log(ID, "开具票据请求数据", JsonConvert.SerializeObject(req), "");
                BelviVexMEBInvoicePaymentVoucherResponse response = client.Execute(req);//如此简洁，请求（request）与返回值（response）都带明确的类型
                // The log keeps the raw request URL and body next to the serialized response for
                // tracing.
                BiiLogger.Log(ID, "开具票据", $"请求url：{response.ReqUrl}，请求body：{response.ReqBody}", $"接口返回参数：{JsonConvert.SerializeObject(response)}");

                if (!response.Success)
                {
                    // The failure message uses Result and Message from response.Data, not the
                    // voucher fields.
                    throw new Exception(string.Format("收费平台申请billNo异常，返回码:{0},返回业务码:{1}", response.Data.Result, response.Data.Message));
                }
                    else
                {
                        invoice_request.JsID = invoice.JieSuanID;
                        invoice_request.HospitalCode = His.Common.His.his.HospitalCode;
                        invoice_request.BatchCode = response.VoucherBatchCode;
                        invoice_request.No = response.VoucherNo;
                        invoice_request.CheckCode = "";
                        invoice_request.CreateTime = response.CreateTime;
                        invoice_request.QRCodePath = "";
                        invoice_request.QRCode = "";
                        invoice_request.PictureUrl = response.PictureUrl;
                        invoice_request.PictureNetUrl = "";
                        invoice_request.CreateUser = His.Common.His.his.UserId.ToString();
                        // Status "2" is set only on this success path, together with the voucher
                        // data.
                        invoice_request.Status =  "2";
                }
            }
            catch (Exception ex)
            {
                // Every exception, including the failure raised above, reaches the caller, and
                // nothing is returned.
                throw ex;
            }

            #endregion

            // Only a successful response reaches this return, so the returned table is always
            // filled.
            return invoice_request;
        }
    }
}

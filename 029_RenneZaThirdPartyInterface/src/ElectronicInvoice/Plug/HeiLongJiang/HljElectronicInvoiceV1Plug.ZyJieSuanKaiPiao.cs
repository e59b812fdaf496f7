/*
 * Issues an electronic invoice for an inpatient settlement. It loads the settlement header and fee
 * details for the settlement ID and fills a ticket request from them and from fields shared across
 * the partial class (place code, bill code, client credentials). It sends the request through the
 * bill service client and turns a successful response into an InvoiceTable. Any missing data or a
 * failed call throws an exception instead of returning.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.Busi;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invoice;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invoice;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Dao;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.Utils;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.HeiLongJiang
{
    /// <summary>
    /// 黑龙江省医疗保险非税电子票据开票系统 v1.0
    /// </summary>
    public partial class HljElectronicInvoiceV1Plug : InvoiceBase
    {
        /// <summary>
        /// 住院结算单开票
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override InvoiceTable ZyJieSuanKaiPiao(InvoiceInfo invoice)
        {
            // A null result means no query rules are configured for this settlement, so issuing
            // stops at once.
            var dataResult = ElectronicInvoiceDao.GetZyElectronicInvoiceData(invoice.JieSuanID);
            if (dataResult == null)
            {
                throw new Exception("开票数据库规则未配置，请联系系统管理员");
            }
            // The header must come back as one record and the fee details as a list; if either is
            // missing, the same configuration error is raised.
            var jiesuanInfo = dataResult.One<dynamic>("结算信息", true);
            var mxInfo = dataResult.List<dynamic>("费用明细", true);
            if (jiesuanInfo == null || mxInfo == null)
            {
                throw new Exception("开票数据库规则未配置，请联系系统管理员");
            }
            var request = new BelviVexBSNTABInvoiceEIssueDoRequest();
            request.TicketData = new Ticket();
            request.TicketData.SerialNumber = jiesuanInfo.himisBillNo;
            request.TicketData.PlaceCode = placeCode;
            request.TicketData.Payer = jiesuanInfo.VisitPatientName;
            request.TicketData.PayerType = "1";
            request.TicketData.CreditCode = jiesuanInfo.ZikaNo;
            request.TicketData.PayerTel = jiesuanInfo.TelNo;
            // The settlement end time goes through a string, is parsed to a DateTime, and is then
            // sent as a long timestamp in text form.
            request.TicketData.Date = DateTimeUtil.DateTimeToLongTimeStamp(DateTimeUtil.GetDateTime(jiesuanInfo.endTime?.ToString())).ToString();
            request.TicketData.Author = jiesuanInfo.Master;
            request.TicketData.BillCode = zyBillCode;
            request.TicketData.TotalAmt = NumberUtil.ToDecimal(jiesuanInfo.payMoney);
            // The same paid amount is also kept in the class field toatalAmt, so other members of
            // this partial class can read the total of the last invoice issued.
            toatalAmt = NumberUtil.ToDecimal(jiesuanInfo.payMoney);
            request.TicketData.RecMode = "1";
            request.TicketData.Memo = jiesuanInfo.eledNote;
            request.TicketData.ExtendInfos = GetZyExtendInfos(jiesuanInfo);
            request.TicketData.NoticeInfos = null;
            request.TicketData.ItemDetails = GetChargeDetail(mxInfo, 2);
            request.TicketData.AssistInfos = null;
            InvoiceTable yonghu = new InvoiceTable();
            BiiLogger.Log(ID, "医院端开具发票接口：参数", JsonConvert.SerializeObject(request), "");
            // A new client is built for each call from the class's connection settings.
            BelviVexBSNTABInvoiceEIssueDoResponse response = ((IEltaLia)new DefaultWdBSTABClient(appId, appkey, url, agencyCode, regionCode)).Execute(request);
            // Raw request and response bodies are logged before the success check, so failed calls
            // are recorded too.
            BiiLogger.Log(ID, "医院端开具发票接口：请求结果", response.ReqBody, response.ResBody);
            if (!response.Success)
            {
                // The exception carries the service's error code and message, and no record is
                // returned.
                throw new Exception(string.Format("发票生成失败，错误信息：[{0}]{1}", response.ErrorCode, response.ErrMsg));
            }
            //赋值yonghutable数据
            yonghu.JsID = invoice.JieSuanID;
            yonghu.HospitalCode = His.Common.His.his.HospitalCode;
            yonghu.BatchCode = response.BillBatchCode;
            yonghu.No = response.BillNo;
            yonghu.CheckCode = response.Random;
            yonghu.CreateTime = response.CreateTime;
            // QR code and picture fields are set to empty strings, and Status "1" marks the record
            // as issued.
            yonghu.QRCodePath = "";
            yonghu.QRCode = "";
            yonghu.PictureUrl = "";
            yonghu.PictureNetUrl = "";
            yonghu.CreateUser = His.Common.His.his.UserId.ToString();
            yonghu.Status = "1";
            return yonghu;
        }
    }
}

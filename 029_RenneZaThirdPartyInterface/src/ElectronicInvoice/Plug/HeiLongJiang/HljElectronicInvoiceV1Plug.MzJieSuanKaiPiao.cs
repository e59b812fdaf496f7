/*
 * Issues an outpatient settlement electronic invoice. It loads the settlement's bill header and
 * fee rows through ElectronicInvoiceDao, maps them into a ticket request, and sends it with a
 * client built from the instance's connection fields. It logs both the request and the reply, then
 * returns an InvoiceTable filled from that reply. Missing data and a failed reply both throw, so
 * callers get either a filled record or an exception.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Data;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invoice;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invoice;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;
using RenneZa.ThirdParty.Api.Busi;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Dao;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using Renneza.Service.Client;
using RenneZa.ThirdParty.Interface.Utils;
using BribeFen;
using RenneZa.His.Common.Util;
using RenneZa.Common.Util;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.HeiLongJiang {
    public partial class HljElectronicInvoiceV1Plug : InvoiceBase
    {
        /// <summary>
        /// 门诊结算开票
        /// </summary>
        /// <param name="invoice">发票信息</param>
        /// <returns>操作信息</returns>
        public override InvoiceTable MzJieSuanKaiPiao(InvoiceInfo invoice)
        {
            ResponseEntityV2 response = ElectronicInvoiceDao.GetMzElectronicInvoiceData(invoice.JieSuanID);
            // A null result means nothing was found for this settlement ID, so issuing stops
            // before any request is built.
            if (response == null)
            {
                throw new Exception("没有获取到打印数据！");
            }
            dynamic billData = response.One<dynamic>("billptf", true);
            List<dynamic> fees = response.List<dynamic>("feedetails", true);
            // The header and the fee list are both required, and a missing one fails with the same
            // message as a missing response.
            if (billData == null || fees == null)
            {
                throw new Exception("没有获取到打印数据！");
            }
            BelviVexBSNTABInvoiceEIssueDoRequest req = new BelviVexBSNTABInvoiceEIssueDoRequest();
            req.TicketData = new Ticket();
            req.TicketData.SerialNumber = billData.rgstno;      //挂号序号 创建结算票据号
            req.TicketData.PlaceCode = placeCode;    //挂号发票时所开展的业务类型对应的发票导出的块编码
            req.TicketData.Payer = billData.patname;     //付款方
            req.TicketData.PayerType = "1";     //付款方类型 患者传1的值
            req.TicketData.CreditCode = billData.p_cardno;   //付款方信用代码 
            req.TicketData.PayerTel = billData.telphone;        //付款方联系电话 
            // The bill time is turned into a string, parsed, and reformatted as eight digits in
            // year, month, day order.
            req.TicketData.Date = DateTimeUtil.GetDateTime(billData.billtime?.ToString()).ToString("yyyyMMdd");     //开票日期 
            req.TicketData.Author = billData.usrname;     //开票人
            req.TicketData.BillCode = mzBillCode;    //票据分类编码
            req.TicketData.TotalAmt = NumberUtil.ToDecimal(billData.actpaymny);    //汇总总金额 
            // The same amount is also kept on the instance, and each call overwrites the earlier
            // value.
            this.toatalAmt = NumberUtil.ToDecimal(billData.actpaymny);
            req.TicketData.RecMode = "1";      //开票方式  0是收款，1付款，不填默认是1
            req.TicketData.Memo = billData.otherpaymny;       //备注 
            req.TicketData.ExtendInfos = GetMzExtendInfos(billData);  //代表人身份证件类型为例：如果发票内容中含有我的姓名，我想在发票中除了输入体现姓名外，还想输入身份证号，那么这个时候我就要新增一个字段叫身份证号，表达式：ExtendInfos=[{ name:"身份证号",content:"身份证号号码"}]
            req.TicketData.NoticeInfos = null; //通知公告信息
            req.TicketData.ItemDetails = GetChargeDetail(fees, 1);      //项目明细
            req.TicketData.AssistInfos = null;            //辅助信息

            InvoiceTable invoiceTable = new InvoiceTable();

            // The request is logged before sending, so it is recorded even if Execute throws.
            BiiLogger.Log(ID, "开具发票", JsonConvert.SerializeObject(req), "");
            IEltaLia client = new DefaultWdBSTABClient(appId, appkey, url, agencyCode, regionCode);
            BelviVexBSNTABInvoiceEIssueDoResponse response1 = client.Execute(req);
            // The raw bodies are logged before Success is checked, so failed calls are recorded
            // too.
            BiiLogger.Log(ID, "开具发票", response1.ReqBody, response1.ResBody);
            if (!response1.Success)
            {
                throw new Exception(string.Format("开具发票失败，开票编号：{0}，开票原因：{1}", response1.ErrorCode, response1.ErrMsg));
            }

            // These fields are only filled after a successful reply.
            invoiceTable.JsID = invoice.JieSuanID;
            invoiceTable.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
            invoiceTable.BatchCode = response1.BillBatchCode;
            invoiceTable.No = response1.BillNo;
            invoiceTable.CheckCode = response1.Random;
            invoiceTable.CreateTime = response1.CreateTime;
            // The QR code and picture fields are set to empty strings here, not taken from the
            // reply.
            invoiceTable.QRCodePath = "";
            invoiceTable.QRCode = "";
            invoiceTable.PictureUrl = "";
            invoiceTable.PictureNetUrl = "";
            invoiceTable.CreateUser = RenneZa.His.Common.His.his.UserId.ToString();
            invoiceTable.Status = "1";

            return invoiceTable;
        }
    }
}

/*
 * Outpatient refunds reverse an electronic bill by sending a write-off request for the stored bill
 * to the medical e-bill client. The response becomes a new invoice record marked as reversed.
 * Printing either opens the bill picture in a browser or uses the hospital voucher printer,
 * depending on a system parameter.
 */
using System;
using System.Web;
using RenneZa.His.Common;
using RenneZa.Common.Util;
using RenneZa.ThirdParty.Api.MedicalEleBill;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.MedicalEleBill.Request;
using RenneZa.ThirdParty.Interface.Utils;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.GuiZhou
{
    /// <summary>
    /// 贵州电子发票接口
    /// </summary>
    public partial class GzElectronicInvoicePlug : InvoiceBase
    {
        /// <summary>
        /// 【门诊】结算退费,用于退费后发票业务处理
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        public override InvoiceTable MzJieSuanUndo(ReturnInvoiceInfo invoice)
        {
            // A new client is built on each call from the plug's url, appId and appkey.
            IEltaLia client = new DefaultWdMEBClient(url, appId, appkey);
            BelviVexMEBWriteOffEBillRequest par = new BelviVexMEBWriteOffEBillRequest();
            // The bill to write off is identified by the batch code and number of the stored
            // invoice, and the original creator is sent as operator.
            par.BillBatchCode = invoice.InvoiceTable.BatchCode;
            par.BillNo = invoice.InvoiceTable.No;
            par.Reason = invoice.Reason;
            par.Operator = invoice.InvoiceTable.CreateUser;
            par.BusDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            par.PlaceCode = mzPlaceCode;
            // Request and response are both logged as JSON, so the exchange is recorded even when
            // the call fails.
            BiiLogger.Log(ID, "接口发送", JsonConvert.SerializeObject(par), "");
            BelviVexMEBWriteOffEBillResponse response = client.Execute(par);
            BiiLogger.Log(ID, "接口返回", "", JsonConvert.SerializeObject(response));
            if (response.IsError)
            {
                // On error no record is returned; the service message reaches the caller as an
                // exception.
                throw new Exception(response.Data.Message);
            }
            // Bill fields come from the write-off response, not the original invoice. CreateUser
            // is the current HIS user, and QRCodePath is left empty.
            return new RenneZa.ThirdParty.Interface.ElectronicInvoice.Model.InvoiceTable()
            {
                JsID = invoice.JieSuanID,
                HospitalCode = RenneZa.His.Common.His.his.HospitalCode,
                BatchCode = response.RspObject.EScarletBillBatchCode,
                No = response.RspObject.EScarletBillNo,
                CheckCode = response.RspObject.EScarletRandom,
                CreateTime = response.RspObject.CreateTime,
                QRCodePath = "",
                QRCode = response.RspObject.BillQRCode,
                PictureUrl = response.RspObject.PictureUrl,
                PictureNetUrl = response.RspObject.PictureNetUrl,
                CreateUser = RenneZa.His.Common.His.his.UserId.ToString(),
                Status = "4"//已冲红
            };
        }

        /// <summary>
        /// 打印电子发票
        /// </summary>
        /// <param name="invoice">Invoice.</param>
        public override void MzPrintInvoice(InvoiceInfo invoice, bool isShowPreview = false)
        {
            // Nothing is printed without an invoice and its table.
            if (invoice == null || invoice.InvoiceTable == null) return;
            //浏览器自动打印发票
            if (string.Equals(HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100116, "", false), "Y"))
            {
                // Browser mode quietly skips printing when there is no picture URL.
                if (string.IsNullOrWhiteSpace(invoice.InvoiceTable.PictureUrl)) return;
                WdCommUtil.OpenChromeBrowserUrl(invoice.InvoiceTable.PictureUrl);
            }
            else
            {
                //使用医院票据打印方式打印电子发票
                BillReportUtil.PrintBillVoucher(invoice, SysConstant.MZ, isShowPreview);
            }
        }
    }
}

/*
 * Reverses an outpatient electronic bill through the remote bill service, and prints or shows
 * outpatient bills. MzJieSuanUndo builds a write-off request from the original invoice's batch
 * code and number. It logs the request and the response as JSON, then maps the returned reversal
 * bill into a new InvoiceTable tied to the same settlement. MzPrintInvoice either opens the bill
 * picture in a browser or prints a report voucher, depending on a system parameter.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common.Util;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.MedicalEleBill;
using RenneZa.ThirdParty.Api.MedicalEleBill.Request;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.Utils;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.HeiLongJiang
{
    public partial class HljElectronicInvoicePlug:InvoiceBase
    {
        public override InvoiceTable MzJieSuanUndo(ReturnInvoiceInfo invoice)
        {
            // A new client is built on each call from the plug's url, appId and appkey fields.
            IEltaLia client = new DefaultWdMEBClient(url, appId, appkey);
            BelviVexMEBWriteOffEBillRequest request = new BelviVexMEBWriteOffEBillRequest();
            request.BillBatchCode = invoice.InvoiceTable.BatchCode;
            request.BillNo = invoice.InvoiceTable.No;
            request.Reason = invoice.Reason;
            request.Operator = invoice.InvoiceTable.CreateUser;
            // Business time is the local clock at send time, written as 14 digits from year to
            // second.
            request.BusDateTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            request.PlaceCode = placeCode;

            BiiLogger.Log(ID, "黑龙江冲红qrcode请求", JsonConvert.SerializeObject(request), "");
            BelviVexMEBWriteOffEBillResponse response = client.Execute<BelviVexMEBWriteOffEBillResponse>(request);
            BiiLogger.Log(ID, "黑龙江冲红qrcode返回", "", JsonConvert.SerializeObject(response));
            // On error, the service message becomes the exception message and no record is built,
            // so callers get an exception rather than a result.
            if (response.IsError)
            {
                throw new Exception(response.Data.Message);
            }
            // The record describes the reversal bill, not the original. Its batch code, number and
            // check code come from the response. JsID keeps the settlement id, and CreateUser is
            // the current HIS user rather than the original operator.
            InvoiceTable iiveock = new InvoiceTable()
            {
                JsID = invoice.JieSuanID,
                HospitalCode = His.Common.His.his.HospitalCode,
                BatchCode = response.RspObject.EScarletBillBatchCode,
                No = response.RspObject.EScarletBillNo,
                CheckCode = response.RspObject.EScarletRandom,
                CreateTime = response.RspObject.CreateTime,
                QRCodePath = "",
                QRCode = response.RspObject.BillQRCode,
                PictureUrl = response.RspObject.PictureUrl,
                PictureNetUrl = response.RspObject.PictureNetUrl,
                CreateUser = His.Common.His.his.UserId.ToString(),
                Status = "0"               
            };
            return iiveock;
        }

        public override void MzPrintInvoice(InvoiceInfo invoice, bool isShowPreview = false)
        {
            // A missing invoice or invoice table is ignored without any error.
            if (invoice == null || invoice.InvoiceTable == null)
            {
                return;
            }
            // The picture is opened only when the parameter is exactly "0". Any other value,
            // including empty, goes to report printing.
            if (string.Equals(His.Common.HisModule.HisParam(ModuleUtil.MODULE_ID, His.Common.HisSysParam.SYS_PA_100116, "", false), "0"))
            {
                // With no picture URL, nothing happens and there is no fallback to printing.
                if (string.IsNullOrWhiteSpace(invoice.InvoiceTable.PictureUrl))
                {
                    return;
                }
                WdCommUtil.OpenChromeBrowserUrl(invoice.InvoiceTable.PictureUrl);
            }
            else
            {
                BillReportUtil.PrintBillVoucher(invoice, His.Common.SysConstant.MZ, isShowPreview);
            }
        }
    }
}

/*
 * Voids and prints hospitalization (住院) electronic invoices for this partial plug class. Each
 * method builds a request from the stored invoice's batch code and number, together with the class
 * field zyBillCode. It logs the request, creates a new DefaultWdBSTABClient from the class's
 * appId, appkey, url, agencyCode and regionCode fields, executes the call and logs the response.
 * When the response reports failure, the method throws. Voiding returns a new InvoiceTable built
 * from the scarlet bill data in the response, while printing passes the returned image to
 * PrintInvoice.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.Utils;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invalidate;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invalidate;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.StatusQuery;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.StatusQuery;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.HeiLongJiang
{
    using His = RenneZa.His.Common.His;
    public partial class HljElectronicInvoiceV1Plug : InvoiceBase
    {
        #region "BSNTABInvoiceWriteOffDoExecute 住院作废"
        /// <summary>
        /// BSNTABInvoiceWriteOffDoExecute 住院作废
        /// </summary>
        /// <param name="invoice">发票信息</param>
        /// <returns>InvoiceTable</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override InvoiceTable ZyJieSuanUndo(ReturnInvoiceInfo invoice)
        {
            //实例化作废请求类。
            BelviVexBSNTABInvoiceWriteOffDoRequest req = new BelviVexBSNTABInvoiceWriteOffDoRequest();

            //必填，发票批次代码。
            req.BillBatchCode = invoice.InvoiceTable.BatchCode;

            //必填，发票号码。
            req.BillNo = invoice.InvoiceTable.No;

            //必填，要作废的发票为红字发票，则必填。
            req.ScarletBillCode = zyBillCode;

            //采用空串。发票批次代码。
            req.ScarletBillBatchCode = "";

            //采用空串。发票号码。
            req.ScarletBillNo = "";

            //采用空串。发票批次代码。
            req.PaperBillBatchCode = "";

            //采用空串。发票号码。
            req.PaperBillCode = "";

            //采用空串。发票号码。
            req.PaperBillNo = "";

            //作废原因。
            req.WriteoffReason = invoice.Reason;

            // The request is logged before any network call, so even a call that throws leaves its
            // parameters in the log under this plug's ID.
            BiiLogger.Log(ID, "BelviVexBSNTABInvoiceWriteOffDoRequest", req.GetParam("no_parent_node"), "");

            //创建WdApi客户对象（示范，实际程序里只需要定义一个公用静态对象即可）。
            IEltaLia client = new DefaultWdBSTABClient(appId, appkey, url, agencyCode, regionCode);

            //执行发票作废 API。
            BelviVexBSNTABInvoiceWriteOffDoResponse rsp = client.Execute(req);

            // Request and response bodies are logged before the success check, so failed responses
            // are recorded as well.
            BiiLogger.Log(ID, "BelviVexBSNTABInvoiceWriteOffDoResponse", rsp.ReqBody, rsp.ResBody);
            // When Success is false, no InvoiceTable is built, and the caller sees only the
            // exception.
            if (!rsp.Success)
            {
                // The service's error code and message go into the exception text, so the caller
                // can report them without reading the log.
                throw new Exception(string.Format("renneza.response返回异常：错误代码：{0}，错误信息：{1}", rsp.ErrorCode, rsp.ErrMsg));
            }

            // The new record ties the scarlet bill to the settlement through JsID. Its batch code,
            // number, check code and creation time come from the response. Hospital code and user
            // come from His.his. The image and QR fields are empty strings, and Status is set to
            // "1".
            return new InvoiceTable
            {
                JsID = invoice.JieSuanID,
                HospitalCode = His.his.HospitalCode,
                BatchCode = rsp.ScarletBillBatchCode,
                No = rsp.ScarletBillNo,
                CheckCode = rsp.ScarletRandom,
                CreateTime = rsp.CreateTime,
                QRCodePath = "",
                QRCode = "",
                PictureUrl = "",
                PictureNetUrl = "",
                CreateUser = His.his.UserId.ToString(),
                Status = "1",
            };
        }
        #endregion

        #region "BSNTABInvoiceImageGet 住院打印"
        /// <summary>
        /// BSNTABInvoiceImageGet 住院打印
        /// </summary>
        /// <param name="invoice">发票信息</param>
        /// <param name="isShowPreview">默认false：false-直接打印、true-打印预览</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ZyPrintInvoice(InvoiceInfo invoice, bool isShowPreview = false)
        {
            //实例化发票查询请求对象。
            var req = new BelviVexBSNTABInvoiceImageGetRequest();

            //非必填，如果直接使用，采用空串。票据代码，特定的用户可使用。
            req.BillCode = zyBillCode;

            //必填。票据批次代码。*
            req.BillBatchCode = invoice.InvoiceTable.BatchCode;

            //必填。票据号码。*
            req.BillNo = invoice.InvoiceTable.No;

            //必填。填写为：住院收费结算，非住院填写为：门急诊收费结算。
            req.SourceType = "住院收费结算";

            // The try block covers logging, the API call and printing, so a failure at any of
            // these steps leaves through the catch below.
            try
            {
                BiiLogger.Log(ID, "BelviVexBSNTABInvoiceImageGetRequest", req.GetParam("no_parent_node"),"");

                // 创建WdApi客户对象。
                IEltaLia client = new DefaultWdBSTABClient(appId, appkey, url, agencyCode, regionCode);

                // 执行回传请求。
                BelviVexBSNTABInvoiceImageGetResponse rsp = client.Execute(req);

                BiiLogger.Log(ID, "BelviVexBSNTABInvoiceImageGetResponse", rsp.ResBody, rsp.ResBody);

                // On failure the method throws before PrintInvoice, so nothing is printed for a
                // failed image request.
                if (!rsp.Success)
                {
                    throw new Exception(string.Format("renneza.response返回异常：错误代码：{0}，错误信息：{1}", rsp.ErrorCode, rsp.ErrMsg));
                }

                // The image is printed only after a successful response. isShowPreview chooses
                // between preview and direct print, and the third argument is passed as written.
                PrintInvoice(rsp.Image, isShowPreview, 2);
            }
            catch (Exception er)
            {
                // Any exception, including the one thrown for an unsuccessful response, is thrown
                // again to the caller.
                throw er;
            }
        }
        #endregion
    }
}

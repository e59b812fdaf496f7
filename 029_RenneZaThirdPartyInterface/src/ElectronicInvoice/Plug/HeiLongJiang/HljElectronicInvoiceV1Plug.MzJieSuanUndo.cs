/*
 * Writes off and prints outpatient invoices through the non-tax bill service. Both methods build a
 * request from the stored invoice's batch code and number plus the shared mzBillCode. Each logs
 * the serialized request, runs it through a new DefaultWdBSTABClient built from the plug's
 * connection fields, and logs the raw request and response bodies. If the call does not succeed,
 * each throws with the service's error code and message. A successful write-off returns a new
 * invoice record for the red-letter invoice, and a successful image fetch goes to PrintInvoice.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;

using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface;
using RenneZa.ThirdParty.Interface.Utils;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;

using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.His.Models;

using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.StatusQuery;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.StatusQuery;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invalidate;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invalidate;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.HeiLongJiang
{
    public partial class HljElectronicInvoiceV1Plug : InvoiceBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override InvoiceTable MzJieSuanUndo(ReturnInvoiceInfo invoice)
        {
            // Only the batch code, number, bill code and reason carry data; the red-letter and
            // paper-invoice fields are sent as empty strings.
            BelviVexBSNTABInvoiceWriteOffDoRequest req = new BelviVexBSNTABInvoiceWriteOffDoRequest();
            req.BillBatchCode = invoice.InvoiceTable.BatchCode;//随机码
            req.BillNo = invoice.InvoiceTable.No;//发票号码
            req.ScarletBillCode = mzBillCode;//发票代码
            req.ScarletBillBatchCode = "";//红字发票批次代码
            req.ScarletBillNo = "";//红字发票号码
            req.PaperBillBatchCode = "";//纸质发票批次代码
            req.PaperBillCode = "";//纸质发票代码
            req.PaperBillNo = "";//纸质发票号码
            req.WriteoffReason = invoice.Reason;//发票作废原因:1操作失误2发票丢失3被税务征收4发票内容不全或填写错误5客户要求退货6发票毁坏9其他
            
            BiiLogger.Log(ID, "发票作废入参", req.GetParam("json"), "");
            var result = new DefaultWdBSTABClient(appId, appkey, url, agencyCode, regionCode).Execute(req);
            BiiLogger.Log(ID, "发票作废出参", result.ReqBody, result.ResBody);
            // Throwing here means no record is returned, so the caller never gets a write-off the
            // service rejected.
            if (!result.Success)
            {
                throw new Exception(string.Format("发票作废失败，原因：{0}，{1}",
                     result.ErrorCode, result.ErrMsg));
            }
            // The record describes the red-letter invoice the service issued, not the original:
            // batch code, number and check code come from the response, JsID ties it back to the
            // settlement being undone, and the QR code and PDF fields stay empty.
            var data = new InvoiceTable()
            {
                JsID = invoice.JieSuanID,
                HospitalCode = RenneZa.His.Common.His.his.HospitalCode,
                BatchCode = result.ScarletBillBatchCode,
                No = result.ScarletBillNo,
                CheckCode = result.ScarletRandom,//随机码
                CreateTime = result.CreateTime,//出票时间
                QRCodePath = "",//二维码图片路径
                QRCode = "",//二维码信息
                PictureUrl = "",//发票PDF路径
                PictureNetUrl = "",//发票PDF外网路径
                CreateUser = RenneZa.His.Common.His.his.UserId.ToString(),
                Status = "2"//发票状态（0正常，1退票，2冲红）
            };
            return data;
        }

        /// <summary> 门诊发票打印
        /// 先获取发票图片再打印
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MzPrintInvoice(InvoiceInfo invoice, bool isShowPreview = false)
        {
            BelviVexBSNTABInvoiceImageGetRequest req = new BelviVexBSNTABInvoiceImageGetRequest();
            req.BillCode = mzBillCode;//发票代码
            req.BillBatchCode = invoice.InvoiceTable.BatchCode;//批次代码
            req.BillNo = invoice.InvoiceTable.No;//发票号码
            req.SourceType = "2";//票样类型:1POS打印2A4版
            try{
                BiiLogger.Log(ID, "发票下载入参", req.GetParam("json"), "");
                var result = new DefaultWdBSTABClient(appId, appkey, url, agencyCode, regionCode).Execute(req);
                BiiLogger.Log(ID, "发票下载出参", result.ReqBody, result.ResBody);
                if (!result.Success)
                {
                    throw new Exception(string.Format("发票下载失败，原因：{0}，{1}",
                        result.ErrorCode, result.ErrMsg));
                }
                // The image from the response goes straight to PrintInvoice; isShowPreview is
                // passed through and the last argument is fixed at 1.
                PrintInvoice(result.Image, isShowPreview, 1);
            }catch(Exception)
            {
                throw;
            }
        }
    }
}

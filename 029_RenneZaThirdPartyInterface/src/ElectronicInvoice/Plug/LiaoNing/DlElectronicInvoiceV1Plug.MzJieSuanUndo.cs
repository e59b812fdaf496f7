/*
 * Queries, writes off and prints electronic medical bills for a settlement. Each remote call
 * builds a new client from the class's url, appId and appkey fields, logs the request and response
 * as JSON under ID, and throws with the service's message when the response reports an error.
 * Successful responses are mapped into an InvoiceTable, with the hospital code and current user
 * taken from the global His context. Printing either opens the bill picture in a browser or sends
 * the bill to the report printer, depending on a system parameter.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.CompilerServices;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.MedicalEleBill;
using RenneZa.ThirdParty.Api.MedicalEleBill.Request;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.Utils;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.LiaoNing
{
    /// <summary>
    /// 电子票据V1
    /// </summary>
    public partial class DlElectronicInvoiceV1Plug : InvoiceBase
    {
        /// <summary>
        /// 获取电子发票信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InvoiceTable GetEBillByBusNo(string busNo, string busDateTime)
        {
            // The table is only returned once it is fully mapped; every failure path throws
            // instead.
            var result = new InvoiceTable();

            try
            {
                IEltaLia client = new DefaultWdMEBClient(url, appId, appkey);
                BelviVexMEBGetEBillInfoRequest req = new BelviVexMEBGetEBillInfoRequest();
                req.BusNo = busNo;
                req.BusDateTime = busDateTime;
                BiiLogger.Log(ID, "请求参数", JsonConvert.SerializeObject(req), "");
                BelviVexMEBGetEBillInfoResponse rsp = client.Execute<BelviVexMEBGetEBillInfoResponse>(req);
                BiiLogger.Log(ID, "返回参数", "", JsonConvert.SerializeObject(rsp));
                // IsError is checked before EBillInfo is read, so an error response never reaches
                // the mapping below.
                if (rsp.IsError)
                    throw new Exception(rsp.Data.Message);
                result.HospitalCode = His.Common.His.his.HospitalCode;
                result.BatchCode = rsp.EBillInfo.BillBatchCode;
                result.No = rsp.EBillInfo.BillNo;
                result.CheckCode = rsp.EBillInfo.Random;
                result.CreateTime = rsp.EBillInfo.CreateTime;
                result.QRCodePath = "";
                result.QRCode = rsp.EBillInfo.BillQRCode;
                result.PictureUrl = rsp.EBillInfo.PictureUrl;
                result.PictureNetUrl = rsp.EBillInfo.PictureNetUrl;
                result.CreateUser = His.Common.His.his.UserId.ToString();
                // "1" marks a bill fetched by lookup, while the write-off result below uses "2".
                result.Status = "1";
                return result;
            }
            catch (Exception ex)
            {
                // Every failure is rewrapped here, including the IsError exception above. Only the
                // original message text is carried into the new exception.
                throw new Exception(string.Format("获取电子发票发生异常:{0}", ex.Message));
            }


        }


        /// <summary>
        /// 作废
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override InvoiceTable MzJieSuanUndo(ReturnInvoiceInfo invoice)
        {
            // Unlike the lookup, there is no try/catch here, so client failures and the IsError
            // exception reach the caller unwrapped.
            IEltaLia client = new DefaultWdMEBClient(url, appId, appkey);
            BelviVexMEBWriteOffEBillRequest req = new BelviVexMEBWriteOffEBillRequest();
            req.BillBatchCode = invoice.InvoiceTable.BatchCode;
            req.BillNo = invoice.InvoiceTable.No;
            req.Reason = invoice.Reason;
            // The operator sent is the bill's stored creator, while the returned table records the
            // current user as CreateUser.
            req.Operator = invoice.InvoiceTable.CreateUser;
            // The format gives 14 digits, year through seconds, on a 24-hour clock.
            req.BusDateTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            req.PlaceCode = His.Common.His.his.FpTzh;
            BiiLogger.Log(ID, "请求参数", JsonConvert.SerializeObject(req), "");
            BelviVexMEBWriteOffEBillResponse rsp = client.Execute<BelviVexMEBWriteOffEBillResponse>(req);
            BiiLogger.Log(ID, "返回参数", "", JsonConvert.SerializeObject(rsp));
            if (rsp.IsError)
                throw new Exception(rsp.Data.Message);

            // The returned table describes the bill data from the write-off response (RspObject).
            // JsID ties it back to the settlement being undone.
            return new InvoiceTable
            {
                JsID = invoice.JieSuanID,
                HospitalCode = His.Common.His.his.HospitalCode,
                BatchCode = rsp.RspObject.EScarletBillBatchCode,
                No = rsp.RspObject.EScarletBillNo,
                CheckCode = rsp.RspObject.EScarletRandom,
                CreateTime = rsp.RspObject.CreateTime,
                QRCodePath = "",
                QRCode = rsp.RspObject.BillQRCode,
                PictureUrl = rsp.RspObject.PictureUrl,
                PictureNetUrl = rsp.RspObject.PictureNetUrl,
                CreateUser = His.Common.His.his.UserId.ToString(),
                Status = "2",//作废
            };
        }

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="invoice"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MzPrintInvoice(InvoiceInfo invoice, bool isShowPreview = false)
        {
            // With no invoice or no invoice table, nothing is printed and no error is raised.
            if (invoice == null || invoice.InvoiceTable == null)
            {
                return;
            }

            // Only the exact value "1" selects the browser path. Any other value, including an
            // empty one, goes to the report printer.
            var sysPara = His.Common.HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100116, "", false);

            if (string.Equals(sysPara, "1"))
            {
                //使用浏览器打开path
                if (string.IsNullOrWhiteSpace(invoice.InvoiceTable.PictureUrl))
                {
                    // With the browser option on and no PictureUrl, nothing is shown and there is
                    // no fallback to the report printer.
                    return;
                }
                WdCommUtil.OpenChromeBrowserUrl(invoice.InvoiceTable.PictureUrl);
                return;
            }
            else
            {
                // isShowPreview only takes effect here; the browser path ignores it.
                BillReportUtil.PrintBillVoucher(invoice, SysConstant.MZ, isShowPreview);
            }

        }
    }
}

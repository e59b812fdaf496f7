/*
 * Voids an inpatient advance-payment electronic invoice through the billing API's write-off
 * request, then prints by opening the stored invoice picture. The void loads settlement data by
 * settlement ID and reads its YjjPatientInfo row. It builds the request from that row's amounts
 * and the existing invoice's batch code and number, plus the class-level url, appId, appkey and
 * placeCode. Request and response are logged, and the method returns a new InvoiceTable for the
 * write-off voucher.
 */
using System;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Dao;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.Utils;
using RenneZa.Common.Util;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.MedicalEleBill;
using RenneZa.ThirdParty.Api.Busi.MedicalEleBill.Request;
using RenneZa.ThirdParty.Api.Busi.MedicalEleBill.Response;
using RenneZa.His.Common;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.HeiLongJiang
{
    /// <summary>
    /// 黑龙江开票组件
    /// </summary>
    public partial class HljElectronicInvoicePlug : InvoiceBase
    {
        #region 住院预交金 

        /// <summary>
        /// 住院预交金 发票作废
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override InvoiceTable ZyYuJiaoJinUndo(ReturnInvoiceInfo invoice)
        {
            // Both lookup failures throw the same message, so callers cannot tell a missing
            // settlement from a missing patient-info row.
            var result = ElectronicInvoiceDao.GetZyYjjElectronicInvoiceData(invoice.JieSuanID);
            if (result == null)
            {
                throw new Exception("无法获取账单数据,请联系技术处理!");
            }

            var dsSfxx = result.One<dynamic>("YjjPatientInfo", true);
            if (dsSfxx == null)
            {
                throw new Exception("无法获取账单数据,请联系技术处理!");
            }

            var api = new DefaultWdMEBClient(url, appId, appkey);
            var writeRequest = new BelviVexMEBWriteOffPayMentVoucherRequest();
            writeRequest.BusType = "1";
            writeRequest.Reason = "票据退回";
            writeRequest.Operator = invoice.InvoiceTable.CreateUser;
            writeRequest.BusDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            writeRequest.PlaceCode = placeCode;
            // The voucher to write off is identified by the passed-in invoice, not by the data
            // loaded above.
            writeRequest.VoucherBatchCode = invoice.InvoiceTable.BatchCode;
            writeRequest.VoucherNo = invoice.InvoiceTable.No;
            /*金额*/
            writeRequest.Amt = NumberUtil.ToDecimal(dsSfxx.Jlze);
            writeRequest.OwnAcBalance = NumberUtil.ToDecimal(dsSfxx.Ybxjzf);
            writeRequest.Remark = "";

            // The request is logged before the call and the response after it, so a rejected
            // write-off still leaves both in the log.
            BiiLogger.Log(ID, "电子发票住院预交金作废请求内容", JsonConvert.SerializeObject(writeRequest), "");
            // 发票冲销
            var writeOffResponse = api.Execute<BelviVexMEBWriteOffPayMentVoucherResponse>(writeRequest);
            BiiLogger.Log(ID, "电子发票住院预交金作废返回内容", "", JsonConvert.SerializeObject(writeOffResponse));
            // On error the API's message is rethrown and no InvoiceTable is built.
            if (writeOffResponse.IsError)
            {
                throw new Exception(writeOffResponse.Data.Message);
            }

            // Batch code, number, creation time and picture URL come from the write-off response,
            // while hospital code and user come from the current session.
            var newInvoiceTable = new InvoiceTable()
            {
                JsID = invoice.JieSuanID,
                HospitalCode = RenneZa.His.Common.His.his.HospitalCode,
                BatchCode = writeOffResponse.VoucherBatchCode,
                No = writeOffResponse.VoucherNo,
                CheckCode = "",
                CreateTime = writeOffResponse.CreateTime,
                QRCodePath = "",
                QRCode = "",
                PictureUrl = writeOffResponse.PictureUrl,
                PictureNetUrl = "",
                CreateUser = RenneZa.His.Common.His.his.UserId.ToString(),
                Status = "0"
            };

            return newInvoiceTable;
        }

        /// <summary>
        /// 住院预交金 发票打印
        /// </summary>
        /// <param name="invoice"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ZyYuJiaoJinPrint(InvoiceInfo invoice, bool isShowPreview = false)
        {
            // Printing silently does nothing when there is no invoice, no table or a blank picture
            // URL.
            if (invoice == null || invoice.InvoiceTable == null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(invoice.InvoiceTable.PictureUrl))
            {
                return;
            }

            WdCommUtil.OpenChromeBrowserUrl(invoice.InvoiceTable.PictureUrl);
        }

        /// <summary>
        /// 是否有住院预交金
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool IsHaveZyYjj()
        {
            // Always reports true, so callers treat this plug as supporting advance payments.
            return true;
        }

        #endregion
    }
}

/*
 * Drives a QR-code login through one shared string array: LoginCode stores the QR content in slot
 * 1 and the auth id in slot 3, then LoginCheck sends slots 2 and 3 to ask whether the code was
 * scanned.
 */
using System;
using RenneZa.Common;
using RenneZa.His.Models.Model.Third.GzHx.Res;
using RenneZa.BribeFen;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Api.Busi.EleInvoice.GzHx;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.GuiZhou
{
    /// <summary>
    /// 贵州电子发票
    /// </summary>
    public partial class GzHxElectronicInvoicePlug : InvoiceBase
    {
        /// <summary>
        /// 请求二维码
        /// </summary>
        /// <param name="loginData"></param>
        /// <returns></returns>
        public override string[] LoginCode(params string[] loginData)
        {
            // The array needs at least four entries. Slot 2 is sent, and slots 1 and 3 are
            // overwritten in place, so the caller's own array is changed and returned.
            AuthQRCodeResponse authResult = GzEleInvoiceRequest.AuthQRCode(loginData[2]);
            loginData[1] = authResult.QrCode;
            loginData[3] = authResult.AuthId;
            return loginData;
        }

        /// <summary>
        /// 检验扫码
        /// </summary>
        /// <param name="checkData"></param>
        /// <returns></returns>
        public override bool LoginCheck(params string[] checkData)
        {

            //arr[2] :accessToken
            //arr[3]:authId
            string responseCode = GzEleInvoiceRequest.QRCodeScanResult(checkData[2], checkData[3]);

            // Any response code other than the Success value, including null, gives false.
            return GzEleInvoiceRequest.Success.Equals(responseCode);
        }

    }
}

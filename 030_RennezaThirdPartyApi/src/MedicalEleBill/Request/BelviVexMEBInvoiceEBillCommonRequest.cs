/*
 * Builds the request that issues an outpatient/emergency e-bill through service
 * BelviVex.MedicalEleBill.Invoice.EBill.Common, on top of WdRequestBase typed with
 * BelviVexMEBInvoiceEBillCommonResponse. A caller assigns InvoiceEBillCommonData, and the
 * PrepareParam override copies that object's fields into the parameter dictionary under fixed key
 * names. The data must therefore be set before parameters are prepared.
 */
using System.Collections.Generic;

using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain.EBill;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Request
{
    /// <summary>
    /// 门（急）诊电子票据票据开具
    /// </summary>
    public class BelviVexMEBInvoiceEBillCommonRequest : WdRequestBase<BelviVexMEBInvoiceEBillCommonResponse>
    {
        /// <summary>
        /// ServiceName
        /// </summary>
        public override string ServiceName
        {
            // Fixed service identifier for this request; it differs from the outpatient request's
            // name only in the last segment.
            get { return "BelviVex.MedicalEleBill.Invoice.EBill.Common"; }
        }

        /// <summary>
        /// Backing field for InvoiceEBillCommonData; it stays null until a caller assigns it.
        /// </summary>
        private InvoiceEBillCommon invoiceEBillCommonData;

        /// <summary>
        /// 门（急）诊电子票据数据
        /// </summary>
        public InvoiceEBillCommon InvoiceEBillCommonData
        {
            get { return invoiceEBillCommonData; }
            set { invoiceEBillCommonData = value; }
        }

        /// <summary>
        /// PrepareParam
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // Every line below reads InvoiceEBillCommonData, so a null value throws
            // NullReferenceException on this first access. Add throws ArgumentException for a key
            // already present, so the dictionary passed in must not already hold any of these
            // keys, and new keys must not repeat them.
            paramters.Add("BusNo", InvoiceEBillCommonData.BusNo);
            // BusTypeData goes through StringEnum.GetStringValue, so the dictionary holds that
            // call's result rather than the field itself.
            paramters.Add("BusTypeData", StringEnum.GetStringValue(InvoiceEBillCommonData.BusTypeData));
            paramters.Add("Payer", InvoiceEBillCommonData.Payer);
            paramters.Add("BusDateTime", InvoiceEBillCommonData.BusDateTime);
            paramters.Add("PlaceCode", InvoiceEBillCommonData.PlaceCode);
            paramters.Add("Payee", InvoiceEBillCommonData.Payee);            
            paramters.Add("Author", InvoiceEBillCommonData.Author);            
            paramters.Add("Checker", InvoiceEBillCommonData.Checker);            
            paramters.Add("TotalAmt", InvoiceEBillCommonData.TotalAmt);
            paramters.Add("Remark", InvoiceEBillCommonData.Remark);
            paramters.Add("AlipayCode", InvoiceEBillCommonData.AlipayCode);
            paramters.Add("WeChatOrderNo", InvoiceEBillCommonData.WeChatOrderNo);            
            paramters.Add("OpenID", InvoiceEBillCommonData.OpenID);
            paramters.Add("Tel", InvoiceEBillCommonData.Tel);
            paramters.Add("Email", InvoiceEBillCommonData.Email);
            // PayerType is stored as its ToString() text, while the other fields keep their own
            // types.
            paramters.Add("PayerType", InvoiceEBillCommonData.PayerType.ToString());
            paramters.Add("IdCardType", InvoiceEBillCommonData.IdCardType);            
            paramters.Add("IdCardNo", InvoiceEBillCommonData.IdCardNo);            
            paramters.Add("Sex", InvoiceEBillCommonData.Sex);            
            paramters.Add("Age", InvoiceEBillCommonData.Age);            
            // These three entries hold the data objects whole rather than spreading their contents
            // over separate keys.
            paramters.Add("OtherInfoData", InvoiceEBillCommonData.OtherInfoData);
            paramters.Add("PayChannelDetailData", InvoiceEBillCommonData.PayChannelDetailData);
            paramters.Add("ChargeDetailData", InvoiceEBillCommonData.ChargeDetailData);
        }

        /// <summary>
        /// Validate
        /// </summary>
        public override void Validate()
        {
            // Only the base-class validation runs here; no field of InvoiceEBillCommonData is
            // checked by this override.
            base.Validate();            
        }
    }
}

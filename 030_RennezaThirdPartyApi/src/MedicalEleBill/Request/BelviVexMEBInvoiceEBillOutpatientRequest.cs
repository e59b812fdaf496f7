/*
 * Builds the request that issues and uploads an outpatient e-bill through service
 * BelviVex.MedicalEleBill.Invoice.EBill.Outpatient, on top of WdRequestBase typed with
 * BelviVexMEBInvoiceEBillOutpatientResponse. A caller assigns InvoiceEBillOutpatientData. Validate
 * checks that this data is present and then runs the data object's own Validate. PrepareParam
 * copies the object's fields into the parameter dictionary under fixed keys. Besides the fields
 * the common request sends, it adds card, insurance, patient, diagnosis, settlement-amount and
 * list-detail entries.
 */
using System.Collections.Generic;

using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain.EBill;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Request
{
    /// <summary>
    /// 门诊票据开具上传
    /// </summary>
    public class BelviVexMEBInvoiceEBillOutpatientRequest : WdRequestBase<BelviVexMEBInvoiceEBillOutpatientResponse>
    {
        /// <summary>
        /// ServiceName
        /// </summary>
        public override string ServiceName
        {
            // Fixed service identifier; only its last segment separates it from the common e-bill
            // request.
            get { return "BelviVex.MedicalEleBill.Invoice.EBill.Outpatient"; }
        }

        /// <summary>
        /// Backing field exposed through InvoiceEBillOutpatientData; it is null until assigned.
        /// </summary>
        private InvoiceEBillOutpatient invoiceEBillOutpatient;

        /// <summary>
        /// 门诊电子票据数据
        /// </summary>
        public InvoiceEBillOutpatient InvoiceEBillOutpatientData
        {
            get { return invoiceEBillOutpatient; }
            set { invoiceEBillOutpatient = value; }
        }

        /// <summary>
        /// PrepareParam
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // Every line reads InvoiceEBillOutpatientData, so PrepareParam throws
            // NullReferenceException here if the data was never set. The 56 keys added below are
            // all distinct. Add throws ArgumentException on a repeated key, so a new entry must
            // not reuse one, and the incoming dictionary must not already hold any of them.
            paramters.Add("BusNo", InvoiceEBillOutpatientData.BusNo);
            // Converted through StringEnum.GetStringValue, so the dictionary holds that result
            // rather than the BusTypeData value itself.
            paramters.Add("BusTypeData", StringEnum.GetStringValue(InvoiceEBillOutpatientData.BusTypeData));
            paramters.Add("Payer", InvoiceEBillOutpatientData.Payer);
            paramters.Add("BusDateTime", InvoiceEBillOutpatientData.BusDateTime);
            paramters.Add("PlaceCode", InvoiceEBillOutpatientData.PlaceCode);
            paramters.Add("Payee", InvoiceEBillOutpatientData.Payee);                        
            paramters.Add("Author", InvoiceEBillOutpatientData.Author);                        
            paramters.Add("Checker", InvoiceEBillOutpatientData.Checker);                        
            paramters.Add("TotalAmt", InvoiceEBillOutpatientData.TotalAmt);
            paramters.Add("Remark", InvoiceEBillOutpatientData.Remark);
            paramters.Add("AlipayCode", InvoiceEBillOutpatientData.AlipayCode);
            paramters.Add("WeChatOrderNo", InvoiceEBillOutpatientData.WeChatOrderNo);
            // WeChatMedTransNo is sent only by this request; the common request has no such key.
            paramters.Add("WeChatMedTransNo", InvoiceEBillOutpatientData.WeChatMedTransNo);            
            paramters.Add("OpenID", InvoiceEBillOutpatientData.OpenID);
            paramters.Add("Tel", InvoiceEBillOutpatientData.Tel);
            paramters.Add("Email", InvoiceEBillOutpatientData.Email);
            // Stored as ToString() text, unlike the neighbouring fields, which are added with
            // their own types.
            paramters.Add("PayerType", InvoiceEBillOutpatientData.PayerType.ToString());
            paramters.Add("IdCardType", InvoiceEBillOutpatientData.IdCardType);            
            paramters.Add("IdCardNo", InvoiceEBillOutpatientData.IdCardNo);            
            // From here to MedicalCareAreaCode come the card, institution and insurance fields,
            // which the common request does not send.
            paramters.Add("CardType", InvoiceEBillOutpatientData.CardType);            
            paramters.Add("CardNo", InvoiceEBillOutpatientData.CardNo);            
            paramters.Add("MedicalInstitution", InvoiceEBillOutpatientData.MedicalInstitution);
            paramters.Add("MedCareInstitution", InvoiceEBillOutpatientData.MedCareInstitution);
            paramters.Add("MedCareTypeCode", InvoiceEBillOutpatientData.MedCareTypeCode);
            paramters.Add("MedicalCareType", InvoiceEBillOutpatientData.MedicalCareType);
            paramters.Add("MedicalInsuranceID", InvoiceEBillOutpatientData.MedicalInsuranceID);
            paramters.Add("MedicalCareAreaCode", InvoiceEBillOutpatientData.MedicalCareAreaCode);
            paramters.Add("ConsultationDate", InvoiceEBillOutpatientData.ConsultationDate);
            paramters.Add("PatientCategory", InvoiceEBillOutpatientData.PatientCategory);
            paramters.Add("PatientCategoryCode", InvoiceEBillOutpatientData.PatientCategoryCode);
            paramters.Add("PatientNo", InvoiceEBillOutpatientData.PatientNo);
            paramters.Add("PatientId", InvoiceEBillOutpatientData.PatientId);
            paramters.Add("Sex", InvoiceEBillOutpatientData.Sex);            
            paramters.Add("Age", InvoiceEBillOutpatientData.Age);            
            paramters.Add("CaseNumber", InvoiceEBillOutpatientData.CaseNumber);
            paramters.Add("ICD", InvoiceEBillOutpatientData.ICD);            
            paramters.Add("SpecialDiseasesName", InvoiceEBillOutpatientData.SpecialDiseasesName);
            // The payment and balance amounts from AccountPay to BalancedNumber are each copied as
            // they stand; no arithmetic or cross-check against TotalAmt happens in this method.
            paramters.Add("AccountPay", InvoiceEBillOutpatientData.AccountPay);
            paramters.Add("FundPay", InvoiceEBillOutpatientData.FundPay);
            paramters.Add("OtherfundPay", InvoiceEBillOutpatientData.OtherfundPay);
            paramters.Add("OwnPay", InvoiceEBillOutpatientData.OwnPay);
            paramters.Add("SelfConceitedAmt", InvoiceEBillOutpatientData.SelfConceitedAmt);
            paramters.Add("SelfPayAmt", InvoiceEBillOutpatientData.SelfPayAmt);
            paramters.Add("SelfCashPay", InvoiceEBillOutpatientData.SelfCashPay);
            paramters.Add("CashPay", InvoiceEBillOutpatientData.CashPay);
            paramters.Add("CashRecharge", InvoiceEBillOutpatientData.CashRecharge);
            paramters.Add("CashRefund", InvoiceEBillOutpatientData.CashRefund);
            paramters.Add("OwnAcBalance", InvoiceEBillOutpatientData.OwnAcBalance);
            paramters.Add("ReimbursementAmt", InvoiceEBillOutpatientData.ReimbursementAmt);
            paramters.Add("BalancedNumber", InvoiceEBillOutpatientData.BalancedNumber);
            // The data-object entries among these last lines are placed in the dictionary whole,
            // not flattened into separate keys.
            paramters.Add("OtherInfoData", InvoiceEBillOutpatientData.OtherInfoData);
            paramters.Add("OtherMedicalListData", InvoiceEBillOutpatientData.OtherMedicalListData);
            paramters.Add("PayChannelDetailData", InvoiceEBillOutpatientData.PayChannelDetailData);
            paramters.Add("EBillRelateNo", InvoiceEBillOutpatientData.EBillRelateNo);
            paramters.Add("ChargeDetailData", InvoiceEBillOutpatientData.ChargeDetailData);
            paramters.Add("ListDetailData", InvoiceEBillOutpatientData.ListDetailData);
        }

        /// <summary>
        /// Validate
        /// </summary>
        public override void Validate()
        {
            // The required check has to come before the next line, because calling Validate on a
            // null InvoiceEBillOutpatientData would throw NullReferenceException instead of a
            // validation result. The property's own name is passed as the first argument.
            RequestValidator.ValidateRequired("InvoiceEBillOutpatientData", InvoiceEBillOutpatientData);
            // This override does not call base.Validate, so the only checks are the presence test
            // above and the data object's own rules.
            InvoiceEBillOutpatientData.Validate();
        }
    }
}

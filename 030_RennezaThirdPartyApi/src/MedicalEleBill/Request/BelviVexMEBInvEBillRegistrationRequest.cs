/*
 * Builds the request for the registration-bill service from one InvEBillRegistration object, typed
 * through WdRequestBase to BelviVexMEBInvEBillRegistrationResponse. Validate runs the base checks,
 * requires the object and then hands off to the object's own Validate. PrepareParam flattens the
 * object into the dictionary it is given. Its key set follows the hospitalized request but leaves
 * out the medical-care, case-number and hospital-stay keys and PayMentVoucherData. The data
 * property must be set before Validate or PrepareParam runs.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain.EBill;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Api.Util;
namespace RenneZa.ThirdParty.Api.MedicalEleBill.Request
{
    public class BelviVexMEBInvEBillRegistrationRequest : WdRequestBase<BelviVexMEBInvEBillRegistrationResponse>
    {

        /// <summary>
        /// This is a fixed string, the same for every instance whatever data is attached.
        /// </summary>
        public override string ServiceName
        {
            get { return "LowCellingBillService"; }
        }
        /// <summary>
        /// This stays null until assigned, because the class never creates one.
        /// </summary>
        private InvEBillRegistration invEBillRegistrationData;

        /// <summary>
        /// This is a plain get/set with no copy or check, so PrepareParam sees the caller's object
        /// as it stands when parameters are built.
        /// </summary>
        public InvEBillRegistration InvEBillRegistrationData
        {
            get { return invEBillRegistrationData; }
            set { invEBillRegistrationData = value; }
        }

        /// <summary>
        /// The method makes one Add per wire key, reading straight from the payload. A null payload
        /// throws NullReferenceException at the first line. A key already present in the dictionary
        /// makes IDictionary.Add throw ArgumentException.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("BusNo", InvEBillRegistrationData.BusNo);
            // BusTypeData is sent as the string StringEnum.GetStringValue returns for it, not as
            // the raw value.
            paramters.Add("BusType", StringEnum.GetStringValue(InvEBillRegistrationData.BusTypeData));
            paramters.Add("Payer", InvEBillRegistrationData.Payer);
            paramters.Add("BusDateTime", InvEBillRegistrationData.BusDateTime);
            paramters.Add("PlaceCode", InvEBillRegistrationData.PlaceCode);
            paramters.Add("Payee", InvEBillRegistrationData.Payee);
            paramters.Add("Author", InvEBillRegistrationData.Author);
            paramters.Add("Checker", InvEBillRegistrationData.Checker);
            paramters.Add("TotalAmt", InvEBillRegistrationData.TotalAmt);
            paramters.Add("Remark", InvEBillRegistrationData.Remark);
            paramters.Add("AlipayCode", InvEBillRegistrationData.AlipayCode);
            paramters.Add("WeChatOrderNo", InvEBillRegistrationData.WeChatOrderNo);
            paramters.Add("WeChatMedTransNo", InvEBillRegistrationData.WeChatMedTransNo);
            paramters.Add("OpenID", InvEBillRegistrationData.OpenID);
            paramters.Add("Tel", InvEBillRegistrationData.Tel);
            paramters.Add("Email", InvEBillRegistrationData.Email);
            // PayerType goes out as its ToString text, while most other values are passed
            // unconverted.
            paramters.Add("PayerType", InvEBillRegistrationData.PayerType.ToString());
            paramters.Add("IDCardType", InvEBillRegistrationData.IdCardType);
            paramters.Add("IDCardNo", InvEBillRegistrationData.IdCardNo);
            paramters.Add("CardType", InvEBillRegistrationData.CardType);
            paramters.Add("CardNo", InvEBillRegistrationData.CardNo);
            paramters.Add("MedicalInstitution", InvEBillRegistrationData.MedicalInstitution);
            paramters.Add("PatientId", InvEBillRegistrationData.PatientId);
            paramters.Add("PatientNo", InvEBillRegistrationData.PatientNo);
            // Sex is sent under SexCode. Together with BusType from BusTypeData and the IDCard
            // keys built from IdCardType and IdCardNo, these are the only keys that do not match
            // their property names.
            paramters.Add("SexCode", InvEBillRegistrationData.Sex);
            paramters.Add("Age", InvEBillRegistrationData.Age);
            paramters.Add("ICD", InvEBillRegistrationData.ICD);
            paramters.Add("AccountPay", InvEBillRegistrationData.AccountPay);
            paramters.Add("FundPay", InvEBillRegistrationData.FundPay);
            paramters.Add("OtherfundPay", InvEBillRegistrationData.OtherfundPay);
            paramters.Add("OwnPay", InvEBillRegistrationData.OwnPay);
            paramters.Add("SelfConceitedAmt", InvEBillRegistrationData.SelfConceitedAmt);
            paramters.Add("SelfPayAmt", InvEBillRegistrationData.SelfPayAmt);
            paramters.Add("SelfCashPay", InvEBillRegistrationData.SelfCashPay);
            paramters.Add("CashPay", InvEBillRegistrationData.CashPay);
            paramters.Add("CashRecharge", InvEBillRegistrationData.CashRecharge);
            paramters.Add("CashRefund", InvEBillRegistrationData.CashRefund);
            paramters.Add("OwnAcBalance", InvEBillRegistrationData.OwnAcBalance);
            paramters.Add("ReimbursementAmt", InvEBillRegistrationData.ReimbursementAmt);
            paramters.Add("BalancedNumber", InvEBillRegistrationData.BalancedNumber);
            // Nested lists and detail objects are added as the objects themselves, with no
            // conversion in this method.
            paramters.Add("OtherInfoData", InvEBillRegistrationData.OtherInfoData);
            paramters.Add("OtherMedicalListData", InvEBillRegistrationData.OtherMedicalListData);
            paramters.Add("PayChannelDetailData", InvEBillRegistrationData.PayChannelDetailData);
            paramters.Add("EBillRelateNo", InvEBillRegistrationData.EBillRelateNo);
            paramters.Add("ChargeDetailData", InvEBillRegistrationData.ChargeDetailData);
            paramters.Add("ListDetailData", InvEBillRegistrationData.ListDetailData);
            // These two keys are read from PatientCategory and PatientCategoryCode here, whereas
            // the hospitalized request fills the same keys from Category and CategoryCode.
            paramters.Add("PatientCategory", InvEBillRegistrationData.PatientCategory);
            paramters.Add("PatientCategoryCode", InvEBillRegistrationData.PatientCategoryCode);
            paramters.Add("IsArrears", InvEBillRegistrationData.IsArrears);
            paramters.Add("ArrearsReason", InvEBillRegistrationData.ArrearsReason);
        }

        /// <summary>
        /// Base checks run first, then the payload is required, then its own Validate runs. The
        /// required check must come before the call into the payload, because calling Validate on
        /// null would throw NullReferenceException instead of reporting the missing field.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("InvEBillRegistrationData", InvEBillRegistrationData);
            InvEBillRegistrationData.Validate();

        }
    }
}

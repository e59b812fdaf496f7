/*
 * Builds the request for the hospitalized-bill service from one InvEBillHospitalized object, typed
 * through WdRequestBase to BelviVexMEBInvEBillHospitalizedResponse. Validate checks that the
 * object is present and then hands off to the object's own Validate. PrepareParam flattens the
 * object's properties into the name/value dictionary it is given. ServiceName returns a fixed
 * service identifier. The data property must be assigned before Validate or PrepareParam runs,
 * because both read it directly.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Api.Util;
namespace RenneZa.ThirdParty.Api.MedicalEleBill.Request
{
    public class BelviVexMEBInvEBillHospitalizedRequest : WdRequestBase<BelviVexMEBInvEBillHospitalizedResponse>
    {

        /// <summary>
        /// This is a constant, so every instance of this request names the same service whatever
        /// payload it carries.
        /// </summary>
        public override string ServiceName
        {
            get { return "HosCellingBillService"; }
        }
        /// <summary>
        /// This holds the payload and stays null until the setter is called, because nothing in
        /// this class creates a default object.
        /// </summary>
        private InvEBillHospitalized invEBillHospitalizedData;

        /// <summary>
        /// This is a plain get/set with no copy or check, so changes the caller makes later to the
        /// same object still show up when PrepareParam reads it.
        /// </summary>
        public InvEBillHospitalized InvEBillHospitalizedData
        {
            get { return invEBillHospitalizedData; }
            set { invEBillHospitalizedData = value; }
        }

        /// <summary>
        /// The method adds one entry per wire key, reading each value from the payload, and does no
        /// null check of its own. A null payload therefore throws NullReferenceException at the
        /// first Add. Because IDictionary.Add throws ArgumentException for a key that already
        /// exists, the dictionary passed in must not already hold any of these keys.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("BusNo", InvEBillHospitalizedData.BusNo);
            // This is the only value converted through StringEnum.GetStringValue, so the wire
            // carries the string that helper maps BusTypeData to, not the value itself.
            paramters.Add("BusType", StringEnum.GetStringValue(InvEBillHospitalizedData.BusTypeData));
            paramters.Add("Payer", InvEBillHospitalizedData.Payer);
            paramters.Add("BusDateTime", InvEBillHospitalizedData.BusDateTime);
            paramters.Add("PlaceCode", InvEBillHospitalizedData.PlaceCode);
            paramters.Add("Payee", InvEBillHospitalizedData.Payee);
            paramters.Add("Author", InvEBillHospitalizedData.Author);
            paramters.Add("Checker", InvEBillHospitalizedData.Checker);
            paramters.Add("TotalAmt", InvEBillHospitalizedData.TotalAmt);
            paramters.Add("Remark", InvEBillHospitalizedData.Remark);
            paramters.Add("AlipayCode", InvEBillHospitalizedData.AlipayCode);
            paramters.Add("WeChatOrderNo", InvEBillHospitalizedData.WeChatOrderNo);
            paramters.Add("WeChatMedTransNo", InvEBillHospitalizedData.WeChatMedTransNo);
            paramters.Add("OpenID", InvEBillHospitalizedData.OpenID);
            paramters.Add("Tel", InvEBillHospitalizedData.Tel);
            paramters.Add("Email", InvEBillHospitalizedData.Email);
            // PayerType goes out as its ToString text. Most other values are added as they are.
            paramters.Add("PayerType", InvEBillHospitalizedData.PayerType.ToString());
            paramters.Add("IDCardType", InvEBillHospitalizedData.IdCardType);
            paramters.Add("IDCardNo", InvEBillHospitalizedData.IdCardNo);
            paramters.Add("CardType", InvEBillHospitalizedData.CardType);
            paramters.Add("CardNo", InvEBillHospitalizedData.CardNo);
            paramters.Add("MedicalInstitution", InvEBillHospitalizedData.MedicalInstitution);
            paramters.Add("MedCareInstitution", InvEBillHospitalizedData.MedCareInstitution);
            paramters.Add("MedCareTypeCode", InvEBillHospitalizedData.MedCareTypeCode);
            paramters.Add("MedicalCareType", InvEBillHospitalizedData.MedicalCareType);
            paramters.Add("MedicalInsuranceID", InvEBillHospitalizedData.MedicalInsuranceID);
            paramters.Add("MedicalCareAreaCode", InvEBillHospitalizedData.MedicalCareAreaCode);
            paramters.Add("PatientId", InvEBillHospitalizedData.PatientId);
            paramters.Add("PatientNo", InvEBillHospitalizedData.PatientNo);
            // From here, several wire keys differ from their property names. Sex goes out as
            // SexCode. Later, Category, LeaveCategory, HospitalNo, ConsultationDate, HospitalArea,
            // InHospitalDate and OutHospitalDate become PatientCategory, HospitalizedStatus,
            // HosNO, VisitTime, HospitalZoning, HospitalInDate and HospitalOutDate. Renaming a
            // property changes none of these keys.
            paramters.Add("SexCode", InvEBillHospitalizedData.Sex);
            paramters.Add("Age", InvEBillHospitalizedData.Age);
            paramters.Add("CaseNumber", InvEBillHospitalizedData.CaseNumber);
            paramters.Add("ICD", InvEBillHospitalizedData.ICD);
            paramters.Add("AccountPay", InvEBillHospitalizedData.AccountPay);
            paramters.Add("FundPay", InvEBillHospitalizedData.FundPay);
            paramters.Add("OtherfundPay", InvEBillHospitalizedData.OtherfundPay);
            paramters.Add("OwnPay", InvEBillHospitalizedData.OwnPay);
            paramters.Add("SelfConceitedAmt", InvEBillHospitalizedData.SelfConceitedAmt);
            paramters.Add("SelfPayAmt", InvEBillHospitalizedData.SelfPayAmt);
            paramters.Add("SelfCashPay", InvEBillHospitalizedData.SelfCashPay);
            paramters.Add("CashPay", InvEBillHospitalizedData.CashPay);
            paramters.Add("CashRecharge", InvEBillHospitalizedData.CashRecharge);
            paramters.Add("CashRefund", InvEBillHospitalizedData.CashRefund);
            paramters.Add("OwnAcBalance", InvEBillHospitalizedData.OwnAcBalance);
            paramters.Add("ReimbursementAmt", InvEBillHospitalizedData.ReimbursementAmt);
            paramters.Add("BalancedNumber", InvEBillHospitalizedData.BalancedNumber);
            // Nested list and detail objects are added as the objects themselves, with no
            // conversion in this method.
            paramters.Add("OtherInfoData", InvEBillHospitalizedData.OtherInfoData);
            paramters.Add("OtherMedicalListData", InvEBillHospitalizedData.OtherMedicalListData);
            paramters.Add("PayChannelDetailData", InvEBillHospitalizedData.PayChannelDetailData);
            paramters.Add("EBillRelateNo", InvEBillHospitalizedData.EBillRelateNo);
            paramters.Add("ChargeDetailData", InvEBillHospitalizedData.ChargeDetailData);
            paramters.Add("ListDetailData", InvEBillHospitalizedData.ListDetailData);
            paramters.Add("PatientCategory", InvEBillHospitalizedData.Category);
            paramters.Add("PatientCategoryCode", InvEBillHospitalizedData.CategoryCode);
            // The stay fields from here through HospitalDays exist only in this request and have
            // no counterpart in the registration request.
            paramters.Add("HospitalizedStatus", InvEBillHospitalizedData.LeaveCategory);
            paramters.Add("HospitalizedStatusCode", InvEBillHospitalizedData.LeaveCategoryCode);
            paramters.Add("HosNO", InvEBillHospitalizedData.HospitalNo);
            paramters.Add("VisitNO", InvEBillHospitalizedData.VisitNo);
            paramters.Add("VisitTime", InvEBillHospitalizedData.ConsultationDate);
            paramters.Add("HospitalZoning", InvEBillHospitalizedData.HospitalArea);
            paramters.Add("BedNo", InvEBillHospitalizedData.BedNo);
            paramters.Add("HospitalInDate", InvEBillHospitalizedData.InHospitalDate);
            paramters.Add("HospitalOutDate", InvEBillHospitalizedData.OutHospitalDate);
            paramters.Add("HospitalDays", InvEBillHospitalizedData.HospitalDays);
            paramters.Add("PayMentVoucherData", InvEBillHospitalizedData.PayMentVoucherData);
            paramters.Add("IsArrears", InvEBillHospitalizedData.IsArrears);
            paramters.Add("ArrearsReason", InvEBillHospitalizedData.ArrearsReason);

        }

        /// <summary>
        /// RequestValidator checks presence before the payload's own Validate is called, because
        /// calling Validate on a null payload would throw NullReferenceException instead of
        /// reporting the missing field. No base.Validate() call is made here, so only these two
        /// checks run.
        /// </summary>
        public override void Validate()
        {
            RequestValidator.ValidateRequired("InvEBillHospitalizedData", InvEBillHospitalizedData);
            InvEBillHospitalizedData.Validate();
        }
    }
}

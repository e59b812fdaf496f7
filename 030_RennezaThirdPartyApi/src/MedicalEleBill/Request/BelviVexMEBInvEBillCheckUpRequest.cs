/*
 * Builds the automatic reconciliation-confirmation request for invoicing from one InvEBillCheckUp
 * object set by the caller. PrepareParam flattens that object into the parameter dictionary, one
 * key per field named after the field, so the object must be assigned before parameters are
 * prepared. Most values go in as they are, including the nested list and detail objects; only
 * BusTypeData and PayerType are turned into strings first. Validate adds no checks of its own and
 * defers to the base class. ServiceName is the class name taken with nameof.
 */
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain.EBill;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.MedicalEleBill.Request
{
    /// <summary>
    /// 开票自动对账确认请求。
    /// </summary>
    public class BelviVexMEBInvEBillCheckUpRequest : WdRequestBase<BelviVexMEBInvEBillCheckUpResponse>
    {
        /// <summary>
        /// 开票自动对账确认对象。
        /// </summary>
        private InvEBillCheckUp _invEBillCheckUpData;

        #region implements ApiRequest

        /// <summary>
        /// Service name.
        /// <returns>Service name.</returns>
        /// </summary>
        public override string ServiceName => nameof(BelviVexMEBInvEBillCheckUpRequest);

        /// <summary>
        /// 开票自动对账确认对象。
        /// </summary>
        public InvEBillCheckUp InvEBillCheckUpData { get => _invEBillCheckUpData; set => _invEBillCheckUpData = value; }

        /// <summary>
        /// 转化为参数字典。
        /// </summary>
        /// <returns>参数字典。</returns>
        /// <param name="paramters">参数字典。</param>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // InvEBillCheckUpData is read without a null check. If it was never set, this first
            // access throws a NullReferenceException and no parameters are added.
            paramters.Add("BusNo", InvEBillCheckUpData.BusNo);
            // The key is BusType, but the value comes from BusTypeData passed through
            // StringEnum.GetStringValue. The dictionary therefore holds the string that call
            // returns, not the BusTypeData value itself.
            paramters.Add("BusType", StringEnum.GetStringValue(InvEBillCheckUpData.BusTypeData));
            paramters.Add("Payer", InvEBillCheckUpData.Payer);
            paramters.Add("BusDateTime", InvEBillCheckUpData.BusDateTime);
            paramters.Add("PlaceCode", InvEBillCheckUpData.PlaceCode);
            paramters.Add("Payee", InvEBillCheckUpData.Payee);
            paramters.Add("Author", InvEBillCheckUpData.Author);
            paramters.Add("Checker", InvEBillCheckUpData.Checker);
            // TotalAmt and the pay and amount fields below are added with their own types. No
            // rounding or formatting happens in this method.
            paramters.Add("TotalAmt", InvEBillCheckUpData.TotalAmt);
            paramters.Add("Remark", InvEBillCheckUpData.Remark);
            paramters.Add("AlipayCode", InvEBillCheckUpData.AlipayCode);
            paramters.Add("WeChatOrderNo", InvEBillCheckUpData.WeChatOrderNo);
            paramters.Add("WeChatMedTransNo", InvEBillCheckUpData.WeChatMedTransNo);
            paramters.Add("OpenID", InvEBillCheckUpData.OpenID);
            paramters.Add("Tel", InvEBillCheckUpData.Tel);
            paramters.Add("Email", InvEBillCheckUpData.Email);
            // PayerType is the second and last value converted before it is added; it is stored as
            // its ToString() text.
            paramters.Add("PayerType", InvEBillCheckUpData.PayerType.ToString());
            paramters.Add("IdCardType", InvEBillCheckUpData.IdCardType);
            paramters.Add("IdCardNo", InvEBillCheckUpData.IdCardNo);
            paramters.Add("CardType", InvEBillCheckUpData.CardType);
            paramters.Add("CardNo", InvEBillCheckUpData.CardNo);
            paramters.Add("MedicalInstitution", InvEBillCheckUpData.MedicalInstitution);
            paramters.Add("PatientId", InvEBillCheckUpData.PatientId);
            paramters.Add("PatientNo", InvEBillCheckUpData.PatientNo);
            paramters.Add("Sex", InvEBillCheckUpData.Sex);
            paramters.Add("Age", InvEBillCheckUpData.Age);
            paramters.Add("ICD", InvEBillCheckUpData.ICD);
            paramters.Add("AccountPay", InvEBillCheckUpData.AccountPay);
            paramters.Add("FundPay", InvEBillCheckUpData.FundPay);
            paramters.Add("OtherfundPay", InvEBillCheckUpData.OtherfundPay);
            paramters.Add("OwnPay", InvEBillCheckUpData.OwnPay);
            paramters.Add("SelfConceitedAmt", InvEBillCheckUpData.SelfConceitedAmt);
            paramters.Add("SelfPayAmt", InvEBillCheckUpData.SelfPayAmt);
            paramters.Add("SelfCashPay", InvEBillCheckUpData.SelfCashPay);
            paramters.Add("CashPay", InvEBillCheckUpData.CashPay);
            paramters.Add("CashRecharge", InvEBillCheckUpData.CashRecharge);
            paramters.Add("CashRefund", InvEBillCheckUpData.CashRefund);
            paramters.Add("OwnAcBalance", InvEBillCheckUpData.OwnAcBalance);
            paramters.Add("ReimbursementAmt", InvEBillCheckUpData.ReimbursementAmt);
            paramters.Add("BalancedNumber", InvEBillCheckUpData.BalancedNumber);
            // OtherInfoData, OtherMedicalListData, PayChannelDetailData and the later
            // ChargeDetailData, ListDetailData and PayMentVoucherData are each added as one whole
            // object. This method does not flatten their contents into separate keys.
            paramters.Add("OtherInfoData", InvEBillCheckUpData.OtherInfoData);
            paramters.Add("OtherMedicalListData", InvEBillCheckUpData.OtherMedicalListData);
            paramters.Add("PayChannelDetailData", InvEBillCheckUpData.PayChannelDetailData);
            paramters.Add("EBillRelateNo", InvEBillCheckUpData.EBillRelateNo);
            paramters.Add("ChargeDetailData", InvEBillCheckUpData.ChargeDetailData);
            paramters.Add("ListDetailData", InvEBillCheckUpData.ListDetailData);
            paramters.Add("PatientCategory", InvEBillCheckUpData.PatientCategory);
            paramters.Add("PatientCategoryCode", InvEBillCheckUpData.PatientCategoryCode);
            paramters.Add("CheckUpNo", InvEBillCheckUpData.CheckUpNo);
            paramters.Add("PayMentVoucherData", InvEBillCheckUpData.PayMentVoucherData);
        }

        /// <summary>
        /// 验证参数对象。
        /// </summary>
        public override void Validate()
        {
            // Only base.Validate runs here, so none of the InvEBillCheckUpData fields are checked,
            // nor whether the object is set at all. A null object is caught only when PrepareParam
            // reads it.
            base.Validate();
        }
        #endregion
    }
}

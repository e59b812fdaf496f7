/*
 * Builds an outpatient electronic bill from a stored settlement record, sends it to the medical
 * e-bill service, and maps the reply into an InvoiceTable. MzJieSuanKaiPiao loads the settlement
 * by invoice.JieSuanID and requires both a header record and a list of detail rows. It copies
 * header fields into the request and fills the payment-channel, charge and list sections through
 * helper methods fed with the same detail rows. It reads the class fields url, appId, appkey and
 * mzPlaceCode, and writes the settlement total into the toatalAmt field. The request and the
 * response are both logged as JSON under ID.
 */
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Dao;
using RenneZa.ThirdParty.Interface.Utils;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Api.MedicalEleBill;
using RenneZa.ThirdParty.Api.MedicalEleBill.CusEnums;
using RenneZa.ThirdParty.Api.MedicalEleBill.Request;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain.EBill;
using System.Runtime.CompilerServices;
using RenneZa.Common.Util;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.GuiZhou
{
    /// <summary>
    /// 贵州省电子发票接口
    /// </summary>
    public partial class GzElectronicInvoicePlug : InvoiceBase
    {
        #region 门诊电子票据开票
        /// <summary>
        /// 门诊电子票据开票
        /// </summary>
        /// <param name="invoice">电子票据信息</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override InvoiceTable MzJieSuanKaiPiao(InvoiceInfo invoice)
        {
            // The settlement is looked up only by the settlement ID carried on the incoming
            // invoice, so any other InvoiceInfo values play no part in building the request.
            ResponseEntityV2 entity = ElectronicInvoiceDao.GetMzElectronicInvoiceData(invoice.JieSuanID);
            #region 验证数据是否正确
            if (entity == null)
            {
                throw new Exception("请检查获取的结算信息是否为空！");
            }
            // Both the "结算信息" header and the "详细" rows must come back non-null. A missing part
            // raises the same message as a missing entity, so the message alone does not show
            // which one failed.
            dynamic baseJieSuan = entity.One<dynamic>("结算信息", true);
            List<dynamic> detail = entity.List<dynamic>("详细", true);
            if (baseJieSuan == null || detail == null)
            {
                throw new Exception("请检查获取的结算信息是否为空！");
            }
            #endregion
            // The result object stays empty until the service reports success, and it is returned
            // only from inside the try block.
            InvoiceTable t = new InvoiceTable();
            // A new client is built on every call from the class's url, appId and appkey fields,
            // so changing those fields affects the next bill issued.
            IEltaLia client = new DefaultWdMEBClient(url, appId, appkey);
            BelviVexMEBInvoiceEBillOutpatientRequest request = new BelviVexMEBInvoiceEBillOutpatientRequest();
            request.InvoiceEBillOutpatientData = new InvoiceEBillOutpatient();
            request.InvoiceEBillOutpatientData.BusNo = baseJieSuan.JieSuanID;
            // The business type is fixed to outpatient here, whatever the settlement data holds.
            request.InvoiceEBillOutpatientData.BusTypeData = MEBBusTypeEnum.MenZhen;
            request.InvoiceEBillOutpatientData.Payer = baseJieSuan.Collect;
            // The settlement time is parsed by DateTimeUtil and rewritten in DateFormatLong, so
            // the service receives one string format whatever the stored format is.
            // ConsultationDate below follows the same path.
            request.InvoiceEBillOutpatientData.BusDateTime = DateTimeUtil.GetDateTime(baseJieSuan.DateTime).ToString(DateTimeUtil.DateFormatLong);
            request.InvoiceEBillOutpatientData.PlaceCode = mzPlaceCode;
            request.InvoiceEBillOutpatientData.Payee = baseJieSuan.KpOption;
            request.InvoiceEBillOutpatientData.Author = baseJieSuan.Operator;
            request.InvoiceEBillOutpatientData.Checker = baseJieSuan.Checker;
            request.InvoiceEBillOutpatientData.TotalAmt = NumberUtil.ToDecimal(baseJieSuan.JsTotalFeesAmt);
            // The same total is also stored in the class field toatalAmt. This happens before the
            // service is called, so the field holds the new total even when issuing fails.
            toatalAmt = NumberUtil.ToDecimal(baseJieSuan.JsTotalFeesAmt);
            request.InvoiceEBillOutpatientData.Remark = baseJieSuan.MemoTxt;
            request.InvoiceEBillOutpatientData.AlipayCode = baseJieSuan.AlipayCode;
            request.InvoiceEBillOutpatientData.WeChatOrderNo = baseJieSuan.WechatBillNo;
            request.InvoiceEBillOutpatientData.WeChatMedTransNo = baseJieSuan.WeChatMedTransNo;
            request.InvoiceEBillOutpatientData.OpenID = baseJieSuan.AlipayBillNo;
            request.InvoiceEBillOutpatientData.Tel = baseJieSuan.TelTxt;
            request.InvoiceEBillOutpatientData.Email = baseJieSuan.EmailTxt;
            request.InvoiceEBillOutpatientData.PayerType = 1;//个人
            request.InvoiceEBillOutpatientData.IdCardType = baseJieSuan.IdCardType;
            request.InvoiceEBillOutpatientData.IdCardNo = baseJieSuan.IdCardNo;
            request.InvoiceEBillOutpatientData.CardType = baseJieSuan.CardType;
            request.InvoiceEBillOutpatientData.CardNo = baseJieSuan.CardNo;
            request.InvoiceEBillOutpatientData.MedCareInstitution = baseJieSuan.MedCareInstitution;
            request.InvoiceEBillOutpatientData.MedCareTypeCode = baseJieSuan.MedCareTypeCode;
            request.InvoiceEBillOutpatientData.MedicalCareType = baseJieSuan.MedicalCareType;
            request.InvoiceEBillOutpatientData.MedicalInsuranceID = baseJieSuan.MedicalInsuranceID;
            request.InvoiceEBillOutpatientData.ConsultationDate = DateTimeUtil.GetDateTime(baseJieSuan.ConsultationDateTime).ToString(DateTimeUtil.DateFormatLong);
            request.InvoiceEBillOutpatientData.PatientCategory = baseJieSuan.PatientCategory;
            request.InvoiceEBillOutpatientData.PatientCategoryCode = baseJieSuan.PatientCategoryCode;
            request.InvoiceEBillOutpatientData.PatientNo = baseJieSuan.PatientNo;
            request.InvoiceEBillOutpatientData.PatientId = baseJieSuan.PatientId;
            request.InvoiceEBillOutpatientData.Sex = baseJieSuan.Sex;
            request.InvoiceEBillOutpatientData.Age = baseJieSuan.Age;
            request.InvoiceEBillOutpatientData.CaseNumber = baseJieSuan.CaseNumber;
            request.InvoiceEBillOutpatientData.ICD = baseJieSuan.ICD;
            request.InvoiceEBillOutpatientData.SpecialDiseasesName = baseJieSuan.SpecialDiseasesName;
            // Every money field passes through NumberUtil.ToDecimal because the dynamic header
            // values are not typed as decimals.
            request.InvoiceEBillOutpatientData.AccountPay = NumberUtil.ToDecimal(baseJieSuan.AccountPay);
            request.InvoiceEBillOutpatientData.FundPay = NumberUtil.ToDecimal(baseJieSuan.FundPay);
            request.InvoiceEBillOutpatientData.OtherfundPay = NumberUtil.ToDecimal(baseJieSuan.OtherfundPay);
            request.InvoiceEBillOutpatientData.OwnPay = NumberUtil.ToDecimal(baseJieSuan.OwnPay);
            request.InvoiceEBillOutpatientData.SelfConceitedAmt = NumberUtil.ToDecimal(baseJieSuan.SelfConceitedAmt);
            request.InvoiceEBillOutpatientData.SelfPayAmt = NumberUtil.ToDecimal(baseJieSuan.SelfPayAmt);
            request.InvoiceEBillOutpatientData.SelfCashPay = NumberUtil.ToDecimal(baseJieSuan.SelfCashPay);
            request.InvoiceEBillOutpatientData.CashPay = NumberUtil.ToDecimal(baseJieSuan.CashPay);
            request.InvoiceEBillOutpatientData.CashRecharge = NumberUtil.ToDecimal(baseJieSuan.CashRecharge);
            request.InvoiceEBillOutpatientData.CashRefund = NumberUtil.ToDecimal(baseJieSuan.CashRefund);
            request.InvoiceEBillOutpatientData.OwnAcBalance = NumberUtil.ToDecimal(baseJieSuan.OwnAcBalance);
            request.InvoiceEBillOutpatientData.ReimbursementAmt = NumberUtil.ToDecimal(baseJieSuan.ReimbursementAmt);
            request.InvoiceEBillOutpatientData.BalancedNumber = baseJieSuan.BalancedNumber;
            request.InvoiceEBillOutpatientData.EBillRelateNo = baseJieSuan.EBillRelateNo;
            // Payment channels are derived from two values, with the reimbursement amount passed
            // first and the patient's own-pay amount second. Swapping them would change the
            // channel split.
            request.InvoiceEBillOutpatientData.PayChannelDetailData = GetPayChannelDetail(NumberUtil.ToDecimal(baseJieSuan.ReimbursementAmt), NumberUtil.ToDecimal(baseJieSuan.OwnPay));
            // The charge and list sections are built from the same detail rows with the same
            // second argument, so both sections describe one set of items.
            request.InvoiceEBillOutpatientData.ChargeDetailData = GetChargeDetail(detail, 1);
            request.InvoiceEBillOutpatientData.ListDetailData = GetListDetai(detail, 1);
            try
            {
                // The request is logged before Execute, so it is still on record if the call
                // throws.
                BiiLogger.Log(ID, "开具电子发票json请求", JsonConvert.SerializeObject(request), "");
                var response = client.Execute<BelviVexMEBInvoiceEBillOutpatientResponse>(request);
                BiiLogger.Log(ID, "开具电子发票json响应", "", JsonConvert.SerializeObject(response));
                // On failure the message uses response.Data. Only on success is RspObject read for
                // the bill fields.
                if (!response.Success)
                {
                    throw new Exception(string.Format("开票接口返回错误符号：Result:{0} Message:{1} ", response.Data.Result, response.Data.Message));
                }
                #region
                // The settlement ID comes from the caller's invoice rather than from the response.
                // Hospital code and creating user come from the shared his object of the running
                // HIS session.
                t.JsID = invoice.JieSuanID;
                t.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                t.BatchCode = response.RspObject.BillBatchCode;
                t.No = response.RspObject.BillNo;
                t.CheckCode = response.RspObject.Random;
                t.CreateTime = response.RspObject.CreateTime;
                // QRCodePath is left as an empty string, while QRCode holds the code returned by
                // the service.
                t.QRCodePath = "";
                t.QRCode = response.RspObject.BillQRCode;
                t.PictureUrl = response.RspObject.PictureUrl;
                t.PictureNetUrl = response.RspObject.PictureNetUrl;
                t.CreateUser = RenneZa.His.Common.His.his.UserId.ToString();
                // Status "1" is set only on this success path.
                t.Status = "1";
                #endregion
                return t;
            }
            catch (Exception ex)
            {
                // Every exception, including the one raised for an unsuccessful response, is
                // passed on to the caller, so no partial InvoiceTable is ever returned.
                throw ex;
            }
        }
        #endregion
    }
}

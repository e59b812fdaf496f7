/*
 * Builds and submits an inpatient settlement electronic invoice. It loads the header row and
 * detail rows for the settlement ID through the DAO and maps them onto a hospitalized bill
 * request. It sends that request through a bill client built from the url, appId and appkey values
 * held by the class. The returned batch code, bill number, check code, QR code and picture links
 * are copied into an InvoiceTable. Missing data or an unsuccessful response raises an exception
 * instead of returning a partial result.
 */
using RenneZa.Common;
using RenneZa.Common.Util;
using System;
using System.Runtime.CompilerServices;
using RenneZa.His.Common;
using RenneZa.His.Models;
using System.Collections.Generic;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Api.MedicalEleBill.Request;
using RenneZa.ThirdParty.Interface.Utils;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using RenneZa.ThirdParty.Api.MedicalEleBill.CusEnums;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Dao;
using RenneZa.ThirdParty.Api.MedicalEleBill;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.LiaoNing
{
    /// <summary>
    /// 辽宁省大连市电子发票V1.0
    /// </summary>
    public partial class DlElectronicInvoiceV1Plug : InvoiceBase
    {
        #region 住院结算开票
        /// <summary>
        /// 住院结算开票
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override InvoiceTable ZyJieSuanKaiPiao(InvoiceInfo invoice)
        {
            #region "产生电子发票明细数据"
            // A null response is treated as a failed load for this settlement ID and stops the
            // method before anything is built or sent.
            ResponseEntityV2 data = ElectronicInvoiceDao.GetZyElectronicInvoiceData(invoice.JieSuanID);

            if (data == null)
            {
                throw new Exception("获取电子发票明细数据失败，请检查");
            }

            // Both values are dynamic, so every column read below is bound at run time by name and
            // a misspelled column still compiles.
            var JIESUAN_C = data.One<dynamic>("JIESUAN_C", true);
            var CHACHONG_C = data.List<dynamic>("CHACHONG_C", true);

            // Only null is rejected here; an empty detail list passes this check and reaches the
            // detail helpers as it is.
            if (JIESUAN_C == null || (CHACHONG_C == null))
            {
                throw new Exception("获取电子发票明细数据失败，请检查");
            }
            #endregion


            #region "构造数据访问对象"
            var result = new InvoiceTable();
            // A new client is created on every call from the class-level connection values, so
            // nothing is reused between invoices.
            var client = new DefaultWdMEBClient(url, appId, appkey);
            var request = new BelviVexMEBInvEBillHospitalizedRequest();

            var invoiceData = new RenneZa.ThirdParty.Api.MedicalEleBill.Domain.InvEBillHospitalized();

            #region "基本信息"
            invoiceData.BusNo = JIESUAN_C.JIESUANZY_IP; //就诊号
            invoiceData.BusTypeData = MEBBusTypeEnum.ZhuYuan;
            invoiceData.Payer = JIESUAN_C.YONGHUXM_C; //付款人
            // The print time is sent with milliseconds in the yyyyMMddHHmmssfff format, while the
            // consultation, admission and discharge dates below keep only yyyyMMdd.
            invoiceData.BusDateTime = DateTimeUtil.GetDateTime(JIESUAN_C.PRINT_DATE).ToString("yyyyMMddHHmmssfff"); //开票时间
            invoiceData.PlaceCode = RenneZa.His.Common.His.his.FpTzh;
            invoiceData.Payee = JIESUAN_C.Payee; //收款人
            invoiceData.Author = RenneZa.His.Common.His.his.FpUser;
            invoiceData.Checker = JIESUAN_C.Checker;
            // Math.Round on a decimal rounds half to even, so 1234.567 becomes 1234.57 but
            // 1234.565 becomes 1234.56; every amount below is rounded the same way.
            invoiceData.TotalAmt = Math.Round(NumberUtil.ToDecimal(JIESUAN_C.ZFY_XIAOJI), 2);
            // The same rounded total is also stored in the class field toatalAmt, where other
            // members of the partial class can read it after this call.
            toatalAmt = Math.Round(NumberUtil.ToDecimal(JIESUAN_C.ZFY_XIAOJI), 2);
            // The settlement number fills the {0} slot, and the \n puts the rest of the remark on
            // a second line.
            invoiceData.Remark = string.Format("本机构科室ID{0}\n截止开票时医疗费总额（不含个人支付部分）；个人支付", JIESUAN_C.JIESUAN_NO);
            invoiceData.AlipayCode = JIESUAN_C.AlipayCode;
            invoiceData.WeChatOrderNo = JIESUAN_C.WeChatOrderNo;
            invoiceData.WeChatMedTransNo = JIESUAN_C.WeChatMedTransNo;
            invoiceData.OpenID = JIESUAN_C.OpenID;
            invoiceData.Tel = JIESUAN_C.LIANXIDH_C;
            invoiceData.Email = JIESUAN_C.Email;
            // PayerType is always sent as 1 on this path, whatever the header row holds.
            invoiceData.PayerType = 1;
            invoiceData.IdCardType = JIESUAN_C.QHTYPE_C;
            invoiceData.IdCardNo = JIESUAN_C.SHENFENZHQH_C;
            invoiceData.CardType = JIESUAN_C.KA;
            invoiceData.CardNo = JIESUAN_C.CARDNO_C;
            invoiceData.MedicalInstitution = JIESUAN_C.JIGOU_DISEASE;
            invoiceData.MedCareInstitution = JIESUAN_C.MedCareInstitution;
            invoiceData.MedCareTypeCode = JIESUAN_C.MedCareTypeCode;
            invoiceData.MedicalCareType = JIESUAN_C.MedicalCareType;
            invoiceData.MedicalInsuranceID = JIESUAN_C.ACCOUNT_NO;
            invoiceData.MedicalCareAreaCode = JIESUAN_C.OutOrgCode;
            invoiceData.Category = JIESUAN_C.QRYTYPE_C;
            invoiceData.CategoryCode = JIESUAN_C.QRYTYPE;
            invoiceData.LeaveCategory = JIESUAN_C.QRYTYPE_C; //出院科别
            invoiceData.LeaveCategoryCode = JIESUAN_C.QRYTYPE; //出院科别
            invoiceData.HospitalNo = JIESUAN_C.HospitalNo;
            invoiceData.VisitNo = JIESUAN_C.VisitNo;
            invoiceData.ConsultationDate = DateTimeUtil.GetDateTime(JIESUAN_C.ConsultationDate).ToString("yyyyMMdd");
            invoiceData.PatientId = JIESUAN_C.BINGLINAO; //病案号
            invoiceData.PatientNo = JIESUAN_C.PatientNo;  //病案号
            invoiceData.Sex = JIESUAN_C.XINGBIE_C;
            invoiceData.Age = JIESUAN_C.Age;
            invoiceData.HospitalArea = JIESUAN_C.HospitalArea;
            invoiceData.BedNo = JIESUAN_C.ChuangH;
            invoiceData.CaseNumber = JIESUAN_C.CaseNumber;
            invoiceData.ICD = JIESUAN_C.JIESUAN_DISEASE_NAME;
            invoiceData.InHospitalDate = DateTimeUtil.GetDateTime(JIESUAN_C.InHospitalDate).ToString("yyyyMMdd");
            invoiceData.OutHospitalDate = DateTimeUtil.GetDateTime(JIESUAN_C.OutHospitalDate).ToString("yyyyMMdd");
            // The day count uses the full date and time, and TimeSpan.Days truncates. An admission
            // at 08:00 and a discharge at 07:00 three calendar days later span 71 hours and give
            // 2. A discharge earlier than the admission gives a negative count.
            invoiceData.HospitalDays = (DateTimeUtil.GetDateTime(JIESUAN_C.OutHospitalDate) - DateTimeUtil.GetDateTime(JIESUAN_C.InHospitalDate)).Days;
            // The voucher list is sent empty rather than null.
            invoiceData.PayMentVoucherData = new List<PayMentVoucher>();
            invoiceData.AccountPay = Math.Round(NumberUtil.ToDecimal(JIESUAN_C.ZHFY_XIAOJI), 2); //总账户支付
            invoiceData.FundPay = Math.Round(NumberUtil.ToDecimal(JIESUAN_C.JJZF_XIAOJI), 2);   //统筹基金支付
            invoiceData.OtherfundPay = Math.Round(NumberUtil.ToDecimal(JIESUAN_C.GWY_XIAOJI), 2); //其他基金支付
            invoiceData.OwnPay = Math.Round(NumberUtil.ToDecimal(JIESUAN_C.XJZF_XIAOJI), 2);  //现金支付
            invoiceData.SelfConceitedAmt = Math.Round(NumberUtil.ToDecimal(JIESUAN_C.ZICXX_XIAOJI), 2);
            invoiceData.SelfPayAmt = Math.Round(NumberUtil.ToDecimal(JIESUAN_C.SelfPayAmt), 2); //个人自付金额
            invoiceData.SelfCashPay = Math.Round(NumberUtil.ToDecimal(JIESUAN_C.SelfCashPay), 2);  //个人现金自付小计（由选医疗机构填写）
            invoiceData.CashPay = Math.Round(NumberUtil.ToDecimal(JIESUAN_C.CashPay), 2);  //机构现金支付金额	（根据登记管理的机构基本信息确认）
            invoiceData.CashRecharge = Math.Round(NumberUtil.ToDecimal(JIESUAN_C.CashRecharge), 2);  //现金充值金额
            invoiceData.CashRefund = Math.Round(NumberUtil.ToDecimal(JIESUAN_C.CashRefund), 2);  //现金退费金额(患者取药/取款退出金额、医疗中使用现金的退款)
            invoiceData.OwnAcBalance = Math.Round(NumberUtil.ToDecimal(JIESUAN_C.ZHZF_XIAOJI), 2);  //个人账户余额	（医疗机构出示的电子医疗账户余额）
            invoiceData.ReimbursementAmt = Math.Round(NumberUtil.ToDecimal(JIESUAN_C.BAOXIAO_XIAOJI), 2);  //报销金额（扣除个人影响后医保报销金额）
            invoiceData.BalancedNumber = JIESUAN_C.BalancedNumber; //平衡单号
            // This field is explicitly sent as null.
            invoiceData.OtherMedicalListData = null;
            // The helper receives the unrounded reimbursement and cash amounts. The ?. operator
            // passes null instead of throwing when PayType is missing.
            invoiceData.PayChannelDetailData = GetPayChannelDetail(NumberUtil.ToDecimal(JIESUAN_C.BAOXIAO_XIAOJI), NumberUtil.ToDecimal(JIESUAN_C.XJZF_XIAOJI), JIESUAN_C.PayType?.ToString());  //支付渠道详情
            invoiceData.EBillRelateNo = JIESUAN_C.EBillRelateNo;
            invoiceData.IsArrears = JIESUAN_C.SfQiannf; //是否欠费
            invoiceData.ArrearsReason = JIESUAN_C.QForResult;
            // The charge detail and list detail are both built from the same CHACHONG_C rows with
            // the same second argument, 2.
            invoiceData.ChargeDetailData = GetChargeDetail(CHACHONG_C, 2); //费用明细
            invoiceData.ListDetailData = GetListDetai(CHACHONG_C, 2);  //清单明细
            request.InvEBillHospitalizedData = invoiceData;
            #endregion

            #endregion

            #region "调用His渠道发票接口"

            try
            {
                // The request is logged before the call, so the input is recorded even when
                // Execute throws.
                BiiLogger.Log(ID, "辽宁省大连市电子发票生成入参", JsonConvert.SerializeObject(request),"");

                BelviVexMEBInvEBillHospitalizedResponse response = client.Execute<BelviVexMEBInvEBillHospitalizedResponse>(request);
                BiiLogger.Log(ID, "辽宁省大连市电子发票生成出参","", JsonConvert.SerializeObject(response));

                // The error text is built from response.Data, while the success path below reads
                // response.RspObject.
                if (!response.Success)
                {
                    throw new Exception(string.Format("Result:{0},Message:{1}", response.Data.Result, response.Data.Message));
                }

                // The settlement ID comes from the caller's InvoiceInfo, not from the response, so
                // the result stays linked to the settlement that was invoiced.
                result.JsID = invoice.JieSuanID;
                result.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                result.BatchCode = response.RspObject.BillBatchCode;
                result.No = response.RspObject.BillNo;
                result.CheckCode = response.RspObject.Random;
                result.CreateTime = response.RspObject.CreateTime;
                // QRCodePath is left empty, and the returned code content goes into QRCode.
                result.QRCodePath = "";
                result.QRCode = response.RspObject.BillQRCode;
                result.PictureUrl = response.RspObject.PictureUrl;
                result.PictureNetUrl = response.RspObject.PictureNetUrl;
                // CreateUser records the currently signed-in HIS user ID as a string.
                result.CreateUser = RenneZa.His.Common.His.his.UserId.ToString();
                result.Status = "发票已生成";

                return result;
            }
            catch (Exception fex)
            {
                // Every exception from the call or the result mapping reaches the caller, and no
                // InvoiceTable is returned in that case.
                throw fex;
            }
            #endregion
        }
        #endregion
    }
}

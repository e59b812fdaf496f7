/*
 * Issues an inpatient electronic bill for one completed settlement and returns the issued bill's
 * identifiers. It loads a header record and a list of charge rows for the settlement ID, then
 * copies the header fields onto an InvEBillHospitalized object, rounding amounts to two decimals
 * and formatting dates as text. Pay channel and charge details come from GetPayChannelDetail and
 * GetChargeDetail. The request is logged, sent through a client built from the instance's url,
 * appId and appkey, and its response is logged. A successful response fills an InvoiceTable, and a
 * failed one throws. The rounded total is also stored in the instance field toatalAmt, so it
 * outlives the call.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.MedicalEleBill;
using RenneZa.ThirdParty.Api.MedicalEleBill.CusEnums;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain.EBill;
using RenneZa.ThirdParty.Api.MedicalEleBill.Request;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response.Base;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Dao;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.Utils;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.GuiZhou
{
    public partial class GzHxElectronicInvoicePlug : InvoiceBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override InvoiceTable ZyJieSuanKaiPiao(InvoiceInfo invoice)
        {
            // The settlement ID is the only lookup key, and a null result is treated as an unknown
            // settlement.
            ResponseEntityV2 invNL = ElectronicInvoiceDao.GetZyElectronicInvoiceData(invoice.JieSuanID);
            if (invNL == null)
            {
                throw new Exception("接口数据错误。（JIE_SUAN_ID不存在）");
            }
            // TAB_0 supplies the single header record that feeds almost every field below, and
            // TAB_1 supplies the rows passed to GetChargeDetail. Both must be present, or the same
            // error is raised.
            var invInfo = invNL.One<dynamic>("TAB_0");
            var otherMedicalList = invNL.List<dynamic>("TAB_1");
            if (invInfo == null || otherMedicalList == null)
            {
                throw new Exception("接口数据错误。（JIE_SUAN_ID不存在）");
            }

            InvoiceTable invoiceTableMod = new InvoiceTable();

            //结算后开票
            //电子票据流程1.电子票据写入
            Api.IEltaLia client = new DefaultWdMEBClient(url, appId, appkey);
            BelviVexMEBInvEBillHospitalizedRequest request = new BelviVexMEBInvEBillHospitalizedRequest();
            InvEBillHospitalized invEBillHospitalized = new InvEBillHospitalized();
            invEBillHospitalized.BusNo = invInfo.JieSuanNo;
            invEBillHospitalized.BusTypeData = MEBBusTypeEnum.ZhuYuan;

            invEBillHospitalized.Payer = invInfo.Payer;
            invEBillHospitalized.BusDateTime = DateTimeUtil.GetDateTime(invInfo.BusTime).ToString("yyyy-MM-dd HH:mm:ss");
            // The place code comes from the instance, not from the settlement data.
            invEBillHospitalized.PlaceCode = zyPlaceCode;

            invEBillHospitalized.Payee = invInfo.Payee;
            invEBillHospitalized.Author = invInfo.Author;
            invEBillHospitalized.Checker = invInfo.Checker;

            // Math.Round on a decimal defaults to banker's rounding, so 12.345 becomes 12.34 and
            // 12.355 becomes 12.36. The same rounding applies to every amount below.
            invEBillHospitalized.TotalAmt = Math.Round(NumberUtil.ToDecimal(invInfo.EbillAmount), 2);
            // This shared field is overwritten with the same rounded total on every call, even if
            // the bill later fails.
            toatalAmt = Math.Round(NumberUtil.ToDecimal(invInfo.EbillAmount), 2);

            invEBillHospitalized.Remark = invInfo.Remark;
            invEBillHospitalized.AlipayCode = invInfo.AlipayCode;
            invEBillHospitalized.WeChatOrderNo = invInfo.WeChatOrderNo;
            invEBillHospitalized.WeChatMedTransNo = invInfo.WeChatMedTransNo;
            invEBillHospitalized.OpenID = invInfo.OpenID;
            invEBillHospitalized.Tel = invInfo.Tel;
            invEBillHospitalized.Email = invInfo.Email;
            invEBillHospitalized.PayerType = 1; //1个人，2公司

            invEBillHospitalized.IdCardType = invInfo.IdCardType;
            invEBillHospitalized.IdCardNo = invInfo.IdCardNo;
            invEBillHospitalized.CardType = invInfo.CardType;
            invEBillHospitalized.CardNo = invInfo.CardNo;
            invEBillHospitalized.MedicalInstitution = invInfo.MedicalInstitution;
            invEBillHospitalized.MedCareInstitution = invInfo.MedCareInstitution;
            invEBillHospitalized.MedCareTypeCode = invInfo.MedCareTypeCode;
            invEBillHospitalized.MedicalCareType = invInfo.MedicalCareType;
            invEBillHospitalized.MedicalInsuranceID = invInfo.MedicalInsuranceID;

            invEBillHospitalized.Category = invInfo.Category;
            invEBillHospitalized.CategoryCode = invInfo.CategoryCode;
            invEBillHospitalized.LeaveCategoryCode = invInfo.LeaveCategoryCode;
            invEBillHospitalized.HospitalNo = invInfo.HospitalNo;
            invEBillHospitalized.VisitNo = invInfo.VisitNo;
            invEBillHospitalized.ConsultationDate = DateTimeUtil.GetDateTime(invInfo.FirstVisitDate).ToString("yyyy-MM-dd");
            invEBillHospitalized.PatientId = invInfo.PatientId;
            invEBillHospitalized.PatientNo = invInfo.PatientNo;
            invEBillHospitalized.Sex = invInfo.Sex;
            invEBillHospitalized.Age = invInfo.Age;
            invEBillHospitalized.HospitalArea = invInfo.HospitalArea;
            invEBillHospitalized.BedNo = invInfo.BedNo;
            invEBillHospitalized.CaseNumber = invInfo.CaseNumber; //病例号
            invEBillHospitalized.ICD = invInfo.ICD;
            invEBillHospitalized.InHospitalDate = DateTimeUtil.GetDateTime(invInfo.InHospitalDate).ToString("yyyy-MM-dd");
            invEBillHospitalized.OutHospitalDate = DateTimeUtil.GetDateTime(invInfo.OutHospitalDate).ToString("yyyy-MM-dd");
            // The stay length is a fractional TotalDays value. An admission at midnight with a
            // discharge four and a half days later gives 4.5, and a discharge on the admission day
            // gives a value below 1.
            invEBillHospitalized.HospitalDays = (DateTimeUtil.GetDateTime(invInfo.OutHospitalDate) - DateTimeUtil.GetDateTime(invInfo.InHospitalDate)).TotalDays;

            // The voucher list starts empty and nothing in this method adds to it.
            invEBillHospitalized.PayMentVoucherData = new List<PayMentVoucher>();

            invEBillHospitalized.AccountPay = Math.Round(NumberUtil.ToDecimal(invInfo.DgAccount), 2);
            invEBillHospitalized.FundPay = Math.Round(NumberUtil.ToDecimal(invInfo.BalancedAmount), 2);
            invEBillHospitalized.OtherfundPay = Math.Round(NumberUtil.ToDecimal(invInfo.OtherAmount), 2);
            invEBillHospitalized.OwnPay = Math.Round(NumberUtil.ToDecimal(invInfo.SelfPayAmount), 2);
            invEBillHospitalized.SelfConceitedAmt = Math.Round(NumberUtil.ToDecimal(invInfo.SelfConceitedAmt), 2);
            invEBillHospitalized.SelfPayAmt = Math.Round(NumberUtil.ToDecimal(invInfo.DgOwnAmount), 2);
            invEBillHospitalized.SelfCashPay = Math.Round(NumberUtil.ToDecimal(invInfo.PrzffAmount), 2);
            invEBillHospitalized.CashPay = Math.Round(NumberUtil.ToDecimal(invInfo.XjAmount), 2);
            invEBillHospitalized.CashRecharge = Math.Round(NumberUtil.ToDecimal(invInfo.XjczAmount), 2);
            invEBillHospitalized.CashRefund = Math.Round(NumberUtil.ToDecimal(invInfo.TkAmount), 2);
            invEBillHospitalized.OwnAcBalance = Math.Round(NumberUtil.ToDecimal(invInfo.YdxAmount), 2);
            invEBillHospitalized.ReimbursementAmt = Math.Round(NumberUtil.ToDecimal(invInfo.Najeamt), 2);
            invEBillHospitalized.BalancedNumber = invInfo.BalancedNumber;

            // The helper receives the unrounded reimbursement and self-pay values, while
            // ReimbursementAmt and OwnPay above hold the rounded ones.
            invEBillHospitalized.PayChannelDetailData = GetPayChannelDetail(NumberUtil.ToDecimal(invInfo.Najeamt), NumberUtil.ToDecimal(invInfo.SelfPayAmount));

            // The TAB_1 rows are sent only as charge details, and the other-medical list is
            // explicitly set to null.
            invEBillHospitalized.ChargeDetailData = GetChargeDetail(otherMedicalList, 2);
            invEBillHospitalized.OtherMedicalListData = null;
            invEBillHospitalized.EBillRelateNo = invInfo.EBillRelateNo;
            invEBillHospitalized.IsArrears = invInfo.IsArrears;
            invEBillHospitalized.ArrearsReason = invInfo.ArrearsReason;

            request.InvEBillHospitalizedData = invEBillHospitalized;
            try
            {
                // The request is serialized before sending and the response after, so the log
                // keeps both sides even when the call then fails.
                BiiLogger.Log(ID, "【接口请求】开立票据", JsonConvert.SerializeObject(request), "");
                BelviVexMEBInvEBillHospitalizedResponse response = client.Execute(request);
                BiiLogger.Log(ID, "【接口返回】开立票据", "", JsonConvert.SerializeObject(response));
                // A failure is read from response.Data, and only the success branch reads
                // RspObject.
                if (!response.Success)
                {
                    throw new Exception(string.Format("开立票据失败:{0}{1}", response.Data.Result, response.Data.Message));
                }
                else
                {
                    // The returned record ties the issued bill back to the settlement ID and to
                    // the current hospital and user.
                    invoiceTableMod.JsID = invoice.JieSuanID;
                    invoiceTableMod.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                    invoiceTableMod.BatchCode = response.RspObject.BillBatchCode;
                    invoiceTableMod.No = response.RspObject.BillNo;
                    invoiceTableMod.CheckCode = response.RspObject.Random;
                    invoiceTableMod.CreateTime = response.RspObject.CreateTime;
                    // QRCodePath stays empty because the bill's QR content is carried in QRCode
                    // instead.
                    invoiceTableMod.QRCodePath = "";
                    invoiceTableMod.QRCode = response.RspObject.BillQRCode;
                    invoiceTableMod.PictureUrl = response.RspObject.PictureUrl;
                    invoiceTableMod.PictureNetUrl = response.RspObject.PictureNetUrl;
                    invoiceTableMod.CreateUser = RenneZa.His.Common.His.his.UserId.ToString();

                    // Status is set only on this success path. Every other path leaves the method
                    // by throwing, without returning a record.
                    invoiceTableMod.Status = "1";

                    return invoiceTableMod;
                }
            }
            catch (Exception e)
            {
                // Errors from Execute and the failure exception above both propagate to the
                // caller.
                throw e;
            }
        }
    }
}

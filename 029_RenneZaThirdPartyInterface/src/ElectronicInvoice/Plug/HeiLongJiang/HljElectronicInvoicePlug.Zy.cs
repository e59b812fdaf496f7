using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Api.MedicalEleBill;
using RenneZa.ThirdParty.Api.MedicalEleBill.CusEnums;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using RenneZa.ThirdParty.Api.MedicalEleBill.Request;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Dao;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.Utils;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.HeiLongJiang
{
    public partial class HljElectronicInvoicePlug : InvoiceBase
    {
        /// <summary>
        /// 住院结算开具电子票据: the inpatient counterpart of MzJieSuanKaiPiao, on the same settlement
        /// fields ("jsxx", "jsmx") sent as an inpatient bill, with the inpatient insurance
        /// settlement (GetZyOtherInfo) when the settlement is an insured one (JZLSH "1").
        /// </summary>
        public override InvoiceTable ZyJieSuanKaiPiao(InvoiceInfo invoice)
        {
            var zybalance = ElectronicInvoiceDao.GetZyElectronicInvoiceData(invoice.JieSuanID);
            if (zybalance == null)
            {
                throw new Exception("结算信息不存在");
            }
            var o = zybalance.One<dynamic>("jsxx", true);
            var c = zybalance.List<dynamic>("jsmx", true);
            if (o == null || c == null)
            {
                throw new Exception("结算信息不存在");
            }
            List<YbZyJsxx02> d = null;
            if (string.Equals(o.JZLSH?.ToString(), "1"))
            {
                d = YbZyJsxx02Api.ListPatientYbJsxx02(RenneZa.His.Common.His.his.HospitalCode, invoice.JieSuanID, 1, (string)o.W_JZLSH?.ToString());
            }

            var client = new DefaultWdMEBClient(url, appId, appkey);
            client.SetDisableTrace(false);
            var inv = new InvEBillHospitalized();
            inv.BusNo = string.Format("{0}_{1}", o.JSLSH, RenneZa.His.Common.His.his.HospitalCode);
            inv.BusTypeData = MEBBusTypeEnum.ZhuYuan;
            inv.Payer = o.JSLSH;
            inv.PayerType = 1;
            inv.BusDateTime = DateTimeUtil.GetDateTime(o.JSRQ?.ToString()).ToString("yyyy-MM-dd HH:mm:ss");
            inv.PlaceCode = placeCode;
            inv.Payee = o.CZY;
            inv.Author = o.CZY;
            inv.Checker = o.CZY;
            inv.TotalAmt = NumberUtil.ToDecimal(o.JE);
            toatalAmt = NumberUtil.ToDecimal(o.JE);
            inv.Remark = o.JSBZ;
            inv.Tel = o.W_DH;
            inv.IdCardType = o.W_ZJLXBM;
            inv.IdCardNo = o.W_ZJCH;
            inv.CardType = o.W_CARDTYPE;
            inv.CardNo = o.W_CZH;
            inv.MedicalInstitution = o.W_YLJGDM;
            inv.MedCareInstitution = o.W_YBJGDM;
            inv.MedCareTypeCode = o.JZLSH;
            inv.MedicalCareType = o.W_YBLXBM;
            inv.MedicalInsuranceID = o.W_YBDM;
            inv.HospitalNo = o.W_JZLSH;
            inv.VisitNo = o.W_JZLSH;
            inv.PatientId = o.W_BRID;
            inv.PatientNo = o.W_JZLSH;
            inv.Sex = o.W_BRXB;
            inv.Age = o.W_BRNL;
            inv.CaseNumber = o.W_BLH;
            inv.ICD = o.W_JBBM;
            inv.InHospitalDate = DateTimeUtil.GetDateTime(o.RYRQ?.ToString()).ToString("yyyy-MM-dd");
            inv.OutHospitalDate = DateTimeUtil.GetDateTime(o.CYRQ?.ToString()).ToString("yyyy-MM-dd");
            inv.HospitalDays = (DateTimeUtil.GetDateTime(o.CYRQ?.ToString()) - DateTimeUtil.GetDateTime(o.RYRQ?.ToString())).TotalDays;
            inv.AccountPay = NumberUtil.ToDecimal(o.W_GRZHZF);
            inv.FundPay = NumberUtil.ToDecimal(o.W_JJZF);
            inv.OtherfundPay = NumberUtil.ToDecimal(o.W_JKJE) - NumberUtil.ToDecimal(o.W_JJZF);
            inv.OwnPay = NumberUtil.ToDecimal(o.BZF);
            inv.SelfConceitedAmt = NumberUtil.ToDecimal(o.NCGAMT);
            inv.SelfPayAmt = NumberUtil.ToDecimal(o.XJZF);
            inv.SelfCashPay = NumberUtil.ToDecimal(o.QTYSZFGHF);
            inv.CashPay = NumberUtil.ToDecimal(o.ZHZF);
            inv.CashRecharge = NumberUtil.ToDecimal(o.W_XJCZ);
            inv.CashRefund = NumberUtil.ToDecimal(o.W_XJTF);
            inv.OwnAcBalance = NumberUtil.ToDecimal(o.W_GRZHYE);
            inv.ReimbursementAmt = NumberUtil.ToDecimal(o.W_JKJE);
            inv.BalancedNumber = o.W_JSHM;
            inv.EBillRelateNo = o.W_JSLSH;
            inv.PayMentVoucherData = new List<PayMentVoucher>();
            inv.PayChannelDetailData = GetPayChannelDetail(NumberUtil.ToDecimal(o.W_JKJE), NumberUtil.ToDecimal(o.BZF));
            inv.ChargeDetailData = GetChargeDetail(c, 2);
            inv.ListDetailData = GetListDetai(c, 2);
            inv.OtherInfoData = GetZyOtherInfo(d);
            var bill = new BelviVexMEBInvEBillHospitalizedRequest { InvEBillHospitalizedData = inv };

            BiiLogger.Log(ID, "住院发票请求接口", JsonConvert.SerializeObject(bill), "");
            var rsq = client.Execute<BelviVexMEBInvEBillHospitalizedResponse>(bill);
            BiiLogger.Log(ID, "住院发票接口返回:", "", JsonConvert.SerializeObject(rsq));
            if (!rsq.Success)
            {
                throw new Exception(string.Format("调用接口返回失败,Data.Result:{0},Message{1}", rsq.Data.Result, rsq.Data.Message));
            }
            return new InvoiceTable
            {
                JsID = invoice.JieSuanID,
                HospitalCode = RenneZa.His.Common.His.his.HospitalCode,
                BatchCode = rsq.RspObject.BillBatchCode,
                No = rsq.RspObject.BillNo,
                CheckCode = rsq.RspObject.Random,
                CreateTime = rsq.RspObject.CreateTime,
                QRCodePath = "",
                QRCode = rsq.RspObject.BillQRCode,
                PictureUrl = rsq.RspObject.PictureUrl,
                PictureNetUrl = rsq.RspObject.PictureNetUrl,
                CreateUser = RenneZa.His.Common.His.his.UserId.ToString(),
                Status = "1"
            };
        }
    }
}

/*
 * Issues an electronic bill for one outpatient settlement. It loads the settlement header and
 * detail rows by settlement ID and copies header fields into an outpatient bill request. Helper
 * methods of the same partial class fill the pay-channel, charge, list and other-info sections.
 * The request is sent through a client built from the plugin's url, appId and appkey, and the
 * returned batch code, bill number, check code, QR code and image links are mapped into an
 * InvoiceTable. A missing settlement or an unsuccessful response ends in an exception instead of a
 * returned table.
 */
using Newtonsoft.Json;
using RenneZa.His.Common;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.Api.V2.His;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Api.MedicalEleBill;
using RenneZa.ThirdParty.Api.MedicalEleBill.CusEnums;
using RenneZa.ThirdParty.Api.MedicalEleBill.Request;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Dao;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.Utils;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.HeiLongJiang
{
    /// <summary>
    /// 黑龙江省电子发票服务插件
    /// </summary>
    public partial class HljElectronicInvoicePlug : InvoiceBase
    {
        /// <summary>
        /// 门诊结算开具电子票据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override InvoiceTable MzJieSuanKaiPiao(InvoiceInfo invoice)
        {
            // A null result means no settlement data exists for this ID, so nothing can be billed.
            var mzbalance = ElectronicInvoiceDao.GetMzElectronicInvoiceData(invoice.JieSuanID);
            if (mzbalance == null)
            {
                throw new Exception("结算信息不存在");
            }
            // "jsxx" is read as the single header row and "jsmx" as the list of detail rows. Both
            // are dynamic, so every o.X access below is resolved at run time.
            var o = mzbalance.One<dynamic>("jsxx",true);
            var c = mzbalance.List<dynamic>("jsmx", true);
            if (o == null || c == null)
            {
                throw new Exception("结算信息不存在");
            }
            // d stays null unless JZLSH is the string "1". In that case the insurance settlement
            // rows are fetched by hospital code, settlement ID and that same value, and d is later
            // handed to GetMzOtherInfo.
            List<YbMzJsxx02> d = null;
            // ToString through ?. yields null for a missing JZLSH, and string.Equals then returns
            // false instead of throwing.
            if (string.Equals(o.JZLSH?.ToString(), "1"))
            {
                d = YbMzJsxx02Api.ListPatientYbJsxx02(RenneZa.His.Common.His.his.HospitalCode, invoice.JieSuanID, o.JZLSH?.ToString());
            }
            var invoiceTable = new InvoiceTable();

            // A new client is created on every call, from the plugin's url, appId and appkey.
            var request = new DefaultWdMEBClient(url, appId, appkey);
            request.SetDisableTrace(false);
            var bill = new BelviVexMEBInvoiceEBillOutpatientRequest();
            bill.InvoiceEBillOutpatientData = new RenneZa.ThirdParty.Api.MedicalEleBill.Domain.EBill.InvoiceEBillOutpatient();
            // The business number joins the settlement serial number and the hospital code with an
            // underscore, so serial 880012 at hospital A01 gives "880012_A01".
            bill.InvoiceEBillOutpatientData.BusNo = string.Format("{0}_{1}", o.JSLSH, RenneZa.His.Common.His.his.HospitalCode);
            bill.InvoiceEBillOutpatientData.BusTypeData = MEBBusTypeEnum.MenZhen;
            bill.InvoiceEBillOutpatientData.Payer = o.JSLSH;
            bill.InvoiceEBillOutpatientData.PayerType = 1;
            // The settlement date is parsed and sent as date and time, while ConsultationDate
            // below sends only the date part of CKSJ.
            bill.InvoiceEBillOutpatientData.BusDateTime = DateTimeUtil.GetDateTime(o.JSRQ?.ToString()).ToString("yyyy-MM-dd HH:mm:ss");//交易时间
            bill.InvoiceEBillOutpatientData.PlaceCode = placeCode;//开票点编码
            bill.InvoiceEBillOutpatientData.Payee = o.CZY;
            bill.InvoiceEBillOutpatientData.Author = o.CZY;
            bill.InvoiceEBillOutpatientData.Checker = o.CZY;
            // The same JE total is written to the request and to the instance field toatalAmt.
            bill.InvoiceEBillOutpatientData.TotalAmt = NumberUtil.ToDecimal(o.JE);//总金额
            toatalAmt = NumberUtil.ToDecimal(o.JE);//总金额
            bill.InvoiceEBillOutpatientData.Remark = o.JSBZ;
            bill.InvoiceEBillOutpatientData.AlipayCode = o.A_ZFBJYH;
            bill.InvoiceEBillOutpatientData.WeChatOrderNo = o.W_WXDDH;
            bill.InvoiceEBillOutpatientData.WeChatMedTransNo = o.W_YLJYH;
            bill.InvoiceEBillOutpatientData.OpenID = o.W_OPENID;
            bill.InvoiceEBillOutpatientData.Tel = o.W_DH;
            bill.InvoiceEBillOutpatientData.Email = o.W_DZ;
            bill.InvoiceEBillOutpatientData.IdCardType = o.W_ZJLXBM;
            bill.InvoiceEBillOutpatientData.IdCardNo = o.W_ZJCH;
            bill.InvoiceEBillOutpatientData.CardType = o.W_CARDTYPE;
            bill.InvoiceEBillOutpatientData.CardNo = o.W_CZH;
            bill.InvoiceEBillOutpatientData.MedicalInstitution = o.W_YLJGDM;
            bill.InvoiceEBillOutpatientData.MedCareInstitution = o.W_YBJGDM;
            bill.InvoiceEBillOutpatientData.MedCareTypeCode = o.JZLSH;
            bill.InvoiceEBillOutpatientData.MedicalCareType = o.W_YBLXBM;
            bill.InvoiceEBillOutpatientData.MedicalInsuranceID = o.W_YBDM;
            bill.InvoiceEBillOutpatientData.MedicalCareAreaCode = RenneZa.His.Common.His.his.YBCenterCode;
            bill.InvoiceEBillOutpatientData.ConsultationDate = DateTimeUtil.GetDateTime(o.CKSJ?.ToString()).ToString("yyyy-MM-dd");
            bill.InvoiceEBillOutpatientData.PatientCategory = HisUtils.FindMedicalTypeName(o.W_BRLBDM?.ToString());//病人类别
            bill.InvoiceEBillOutpatientData.PatientCategoryCode = o.W_BRLBDM;
            bill.InvoiceEBillOutpatientData.PatientNo = o.W_JZLSH;
            bill.InvoiceEBillOutpatientData.PatientId = o.W_BRID;
            bill.InvoiceEBillOutpatientData.Sex = o.W_BRXB;
            bill.InvoiceEBillOutpatientData.Age = o.W_BRNL;
            bill.InvoiceEBillOutpatientData.CaseNumber = o.W_BLH;
            bill.InvoiceEBillOutpatientData.ICD = o.W_JBBM;//疾病编码字段，当为门诊特定门诊时记录疾病分类编码，住院时则记录疾病编码/多个用逗号分隔
            bill.InvoiceEBillOutpatientData.SpecialDiseasesName = o.W_TSMZMC;
            bill.InvoiceEBillOutpatientData.AccountPay = NumberUtil.ToDecimal(o.W_GRZHZF);  //个人账户支付
            bill.InvoiceEBillOutpatientData.FundPay = NumberUtil.ToDecimal(o.W_JJZF);       //基金支付
            // Other fund pay is the reimbursement amount minus the fund payment, so W_JKJE 150.00
            // and W_JJZF 120.00 give 30.00. The result goes negative if the fund payment is
            // larger.
            bill.InvoiceEBillOutpatientData.OtherfundPay = NumberUtil.ToDecimal(o.W_JKJE) - NumberUtil.ToDecimal(o.W_JJZF);      //其它支付
            bill.InvoiceEBillOutpatientData.OwnPay = NumberUtil.ToDecimal(o.BZF);          //自费
            bill.InvoiceEBillOutpatientData.SelfConceitedAmt = NumberUtil.ToDecimal(o.NCGAMT);          //自负现金支付
            bill.InvoiceEBillOutpatientData.SelfPayAmt = NumberUtil.ToDecimal(o.XJZF);          //自负现金支付
            bill.InvoiceEBillOutpatientData.SelfCashPay = NumberUtil.ToDecimal(o.QTYSZFGHF);   //个人现金支付
            bill.InvoiceEBillOutpatientData.CashPay = NumberUtil.ToDecimal(o.ZHZF);          //现金支付
            bill.InvoiceEBillOutpatientData.CashRecharge = NumberUtil.ToDecimal(o.W_XJCZ);       //现金充值
            bill.InvoiceEBillOutpatientData.CashRefund = NumberUtil.ToDecimal(o.W_XJTF);         //现金退费
            bill.InvoiceEBillOutpatientData.OwnAcBalance = NumberUtil.ToDecimal(o.W_GRZHYE);       //个人账户余额
            bill.InvoiceEBillOutpatientData.ReimbursementAmt = NumberUtil.ToDecimal(o.W_JKJE);      //医保拨款金额
            bill.InvoiceEBillOutpatientData.BalancedNumber = o.W_JSHM;//结算号
            bill.InvoiceEBillOutpatientData.EBillRelateNo = o.W_JSLSH;//结算流水号
            // The pay-channel section is derived only from the reimbursement amount W_JKJE and the
            // BZF amount.
            bill.InvoiceEBillOutpatientData.PayChannelDetailData = GetPayChannelDetail(NumberUtil.ToDecimal(o.W_JKJE), NumberUtil.ToDecimal(o.BZF));
            // Charge detail and list detail are both built from the same detail rows c, each with
            // 1 as the second argument.
            bill.InvoiceEBillOutpatientData.ChargeDetailData = GetChargeDetail(c, 1);
            bill.InvoiceEBillOutpatientData.ListDetailData = GetListDetai(c, 1);
            // d may be null here when JZLSH was not "1".
            bill.InvoiceEBillOutpatientData.OtherInfoData = GetMzOtherInfo(d);
            try
            {
                // The request is logged before it is sent, so the payload is recorded even if
                // Execute throws.
                BiiLogger.Log(ID, "发票请求接口", JsonConvert.SerializeObject(bill), "");
                BelviVexMEBInvoiceEBillOutpatientResponse rsq = request.Execute<BelviVexMEBInvoiceEBillOutpatientResponse>(bill);
                // The response is logged before Success is checked, so failed replies are recorded
                // too.
                BiiLogger.Log(ID, "调用接口返回:", "请求链接:" + rsq.ReqUrl + "，数据：" + rsq.ReqBody, "交易返回：" + JsonConvert.SerializeObject(rsq));
                if (!rsq.Success)
                {
                    // On failure, the result code and message from rsq.Data go into the exception
                    // text, and none of the invoiceTable fields are set.
                    throw new Exception(string.Format("调用接口返回失败,Data.Result:{0},Message{1}", rsq.Data.Result, rsq.Data.Message));
                }
                // The table is filled only after a successful response. Its key is the caller's
                // settlement ID, together with the current hospital code.
                invoiceTable.JsID = invoice.JieSuanID;
                invoiceTable.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                invoiceTable.BatchCode = rsq.RspObject.BillBatchCode;
                invoiceTable.No = rsq.RspObject.BillNo;
                invoiceTable.CheckCode = rsq.RspObject.Random;
                invoiceTable.CreateTime = rsq.RspObject.CreateTime;
                invoiceTable.QRCodePath = ""; //二维码地址生成后回置二维码文件路径
                invoiceTable.QRCode = rsq.RspObject.BillQRCode; //二维码
                invoiceTable.PictureUrl = rsq.RspObject.PictureUrl;
                invoiceTable.PictureNetUrl = rsq.RspObject.PictureNetUrl;
                // The creating user is the current session user, not the operator CZY sent as
                // payee.
                invoiceTable.CreateUser = RenneZa.His.Common.His.his.UserId.ToString();
                invoiceTable.Status = "1";//电子发票状态,1正常，2红冲
            }
            catch (Exception e)
            {
                // Every exception from logging, the remote call or the mapping reaches the caller,
                // so a partly filled table is never returned.
                throw e;
            }

            // Reaching this line means the bill was issued and the table holds the values returned
            // for it.
            return invoiceTable;
        }
        
    }
}

/*
 * Builds and submits an inpatient settlement electronic invoice, then returns the issued bill's
 * details as an InvoiceTable. It loads settlement data for invoice.JieSuanID through
 * ElectronicInvoiceDao, maps the single ds1 record onto an InvEBillHospitalized, and builds the
 * charge and list details from the dt2 rows. It sends the request through a DefaultWdMEBClient
 * built from the class's url, appId and appkey. Along the way it reads zyPlaceCode and ID and
 * writes toatalAmt on the instance. Missing data, a failed call or an unsuccessful response all
 * end in an exception, so a record is returned only for an issued bill.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Renneza.Service.Client;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.MedicalEleBill;
using RenneZa.ThirdParty.Api.MedicalEleBill.CusEnums;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using RenneZa.ThirdParty.Api.MedicalEleBill.Request;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.Utils;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.GuiZhou
{
    /// <summary>
    /// 电子发票插件(国标贵州版)
    /// </summary>
    public partial class GzElectronicInvoicePlug : InvoiceBase
    {
        /// <summary>
        /// 住院解算开电子发票
        /// </summary>
        public override InvoiceTable ZyJieSuanKaiPiao(InvoiceInfo invoice)
        {
            ResponseEntityV2 responseEntity = null;

            //取发票数据
            responseEntity = Dao.ElectronicInvoiceDao.GetZyElectronicInvoiceData(invoice.JieSuanID);
            // A null response stops the method before any request is built.
            if (responseEntity == null)
                throw new Exception("获取电子发票解算数据失败");
            // ds1 is read as one dynamic record and dt2 as a list of dynamic rows, so every ds1
            // property below is resolved at run time, and a missing column fails only when its
            // line runs.
            var ds1 = responseEntity.One<dynamic>("ds1", true);
            var dt2 = responseEntity.List<dynamic>("dt2", true);
            if (ds1 == null || dt2 == null)
            {
                throw new Exception("获取电子发票解算数据失败");
            }

            // The return record is filled only after the service reports success.
            var insertInfo = new InvoiceTable();

            // A new client is created on every call from the class-level connection settings.
            IEltaLia eltaLia = new DefaultWdMEBClient(url, appId, appkey);
            BelviVexMEBInvEBillHospitalizedRequest belviVexMEBInvEBillHospitalizedRequest = new BelviVexMEBInvEBillHospitalizedRequest();
            InvEBillHospitalized inv = new InvEBillHospitalized();
            // BusNo and Payer both take ZHYHXM.
            inv.BusNo = ds1.ZHYHXM;
            inv.BusTypeData = MEBBusTypeEnum.ZhuYuan;

            inv.Payer = ds1.ZHYHXM;
            // The business time keeps seconds, while the consultation, admission and discharge
            // dates use DateTimeUtil.DateFormatShort.
            inv.BusDateTime = DateTimeUtil.GetDateTime(ds1.CLSJ).ToString("yyyy-MM-dd HH:mm:ss");
            inv.PlaceCode = zyPlaceCode; //医疗机构编码
            inv.Payee = ds1.ZHSKY;
            inv.Author = ds1.ZHFHY; //复核人
            inv.Checker = ds1.AH_MZDA_BZ; //开票人
            // Rounded to two decimals, so 1234.567 becomes 1234.57. The same rounded total is also
            // kept in toatalAmt for other members of this partial class.
            inv.TotalAmt = Math.Round(NumberUtil.ToDecimal(ds1.HJZFY), 2);
            toatalAmt = Math.Round(NumberUtil.ToDecimal(ds1.HJZFY), 2);
            inv.Remark = ds1.ZHBZ;
            inv.AlipayCode = ds1.BH_ZSSJSFS_DBR2; //支付宝凭据码
            inv.WeChatOrderNo = ds1.BH_ZSSJSFS_SHR; //微信订单号
            inv.WeChatMedTransNo = ds1.BH_ZSSJSFS; //微信就医序列号
            inv.OpenID = ds1.BH_ZSSJSFS_SH; //微信OpenId
            inv.Tel = ds1.BH_DABQRQ; //消费者电话
            inv.Email = ds1.GRBHSMZQM; //消费者EMAIL
            // PayerType is fixed at 1 for every invoice.
            inv.PayerType = 1; //缴费方类型
            inv.IdCardType = ds1.ZJLXMC; //证件类型
            inv.IdCardNo = ds1.ZJHM; //证件号码
            inv.CardType = ds1.KLX;
            inv.CardNo = ds1.KH;
            inv.MedicalInstitution = ds1.YLJGLX;
            inv.MedCareInstitution = ds1.ZHGZDW;
            inv.MedCareTypeCode = ds1.YBRYLBDM; //医疗人员类别代码
            inv.MedicalCareType = ds1.YBRYLBMC; //医疗人员类别名称
            inv.MedicalInsuranceID = ds1.YBLSH; //医保流水号
            inv.Category = ds1.BH_ZSSJSFS_JYZ; //病种名称
            inv.CategoryCode = ds1.BH_ZSSJSFS_JYZH; //病种简码
            inv.LeaveCategoryCode = ds1.BH_ZSSJSFS_SSSQY; //出院病种简码
            // BH_ZSSJSFS also feeds WeChatMedTransNo, VisitNo and PatientNo.
            inv.HospitalNo = ds1.BH_ZSSJSFS; //住院号
            inv.VisitNo = ds1.BH_ZSSJSFS; //就诊号
            inv.ConsultationDate = DateTimeUtil.GetDateTime(ds1.CYRQ).ToString(DateTimeUtil.DateFormatShort); //就诊日期
            inv.PatientId = ds1.JZKH; //就诊卡号
            inv.PatientNo = ds1.BH_ZSSJSFS; //病案号
            inv.Sex = ds1.XBMC; //性别
            inv.Age = ds1.NLDJ; //年龄
            inv.HospitalArea = ds1.BH_ZSSJSFS_SHY; //病房号
            inv.BedNo = ds1.BQMC; //病床号
            inv.CaseNumber = ds1.AH_MZDA_BZ; //病案号
            inv.ICD = ds1.BH_ZSSJSFS_DBR1; //疾病编码
            inv.InHospitalDate = DateTimeUtil.GetDateTime(ds1.RYRQ).ToString(DateTimeUtil.DateFormatShort); //住院日期
            inv.OutHospitalDate = DateTimeUtil.GetDateTime(ds1.CYRQ).ToString(DateTimeUtil.DateFormatShort); //出院日期
            // TotalDays keeps fractions, so admission and discharge times 36 hours apart give 1.5.
            // A discharge time earlier than the admission time gives a negative value.
            inv.HospitalDays = (DateTimeUtil.GetDateTime(ds1.CYRQ) - DateTimeUtil.GetDateTime(ds1.RYRQ)).TotalDays;
            // The voucher list is sent empty, since nothing is added to it here.
            inv.PayMentVoucherData = new List<PayMentVoucher>();
            // The payment fields from here through CashRefund are all the rounded ZFZFY value.
            // OwnAcBalance comes from ZHYE and ReimbursementAmt from GRBXJE.
            inv.AccountPay = Math.Round(NumberUtil.ToDecimal(ds1.ZFZFY), 2); //账户支付
            inv.FundPay = Math.Round(NumberUtil.ToDecimal(ds1.ZFZFY), 2); //统筹基金支付
            inv.OtherfundPay = Math.Round(NumberUtil.ToDecimal(ds1.ZFZFY), 2); //其他支付
            inv.OwnPay = Math.Round(NumberUtil.ToDecimal(ds1.ZFZFY), 2); //	本人实际支付
            inv.SelfConceitedAmt = Math.Round(NumberUtil.ToDecimal(ds1.ZFZFY), 2); //	本人自费金额
            inv.SelfPayAmt = Math.Round(NumberUtil.ToDecimal(ds1.ZFZFY), 2); //本人自付金额
            inv.SelfCashPay = Math.Round(NumberUtil.ToDecimal(ds1.ZFZFY), 2); //	本人现金支付
            inv.CashPay = Math.Round(NumberUtil.ToDecimal(ds1.ZFZFY), 2); //	本次现金支付金额
            inv.CashRecharge = Math.Round(NumberUtil.ToDecimal(ds1.ZFZFY), 2); //交账本人现金（充值）
            inv.CashRefund = Math.Round(NumberUtil.ToDecimal(ds1.ZFZFY), 2); //交账本人现金（找零）
            inv.OwnAcBalance = Math.Round(NumberUtil.ToDecimal(ds1.ZHYE), 2); //本次账户结余金额
            inv.ReimbursementAmt = Math.Round(NumberUtil.ToDecimal(ds1.GRBXJE), 2); //个人报销(垫付)金额
            inv.BalancedNumber = ds1.RYJS_DJH;
            // OtherMedicalListData is sent as null rather than as an empty list.
            inv.OtherMedicalListData = null;
            inv.EBillRelateNo = ds1.SFZXDM_YF;
            inv.IsArrears = ds1.BH_ZSSJSFS_QSBZY; // 欠费标志
            inv.ArrearsReason = ds1.BH_ZSSJSFS_ZYZH; // 欠费原因
            // GetPayChannelDetail receives the unrounded GRBXJE and ZFZFY amounts, unlike the
            // rounded fields above.
            inv.PayChannelDetailData = GetPayChannelDetail(NumberUtil.ToDecimal(ds1.GRBXJE), NumberUtil.ToDecimal(ds1.ZFZFY));

            // The charge and list details are built from the same dt2 rows, each with the argument
            // 2.
            inv.ChargeDetailData = GetChargeDetail(dt2, 2);
            inv.ListDetailData = GetListDetai(dt2, 2);
            belviVexMEBInvEBillHospitalizedRequest.InvEBillHospitalizedData = inv;

            try
            {
                // The serialized request is logged under ID before sending, and the serialized
                // response after it. This way both are recorded even when the response is
                // unsuccessful.
                BiiLogger.Log(ID, "8001短信申请日志", JsonConvert.SerializeObject(belviVexMEBInvEBillHospitalizedRequest), "");
                var rsp = eltaLia.Execute<BelviVexMEBInvEBillHospitalizedResponse>(belviVexMEBInvEBillHospitalizedRequest);
                BiiLogger.Log(ID, "8007短信回执日志", "", JsonConvert.SerializeObject(rsp));

                // On failure the message combines rsp.Data.Result and rsp.Data.Message. The catch
                // below rethrows this and any other exception to the caller.
                if (!rsp.Success)
                {
                    throw new Exception(string.Format("开电子发票接口失败：{0}-{1}.", rsp.Data.Result, rsp.Data.Message));
                }

                //插入历史表
                insertInfo.JsID = invoice.JieSuanID; //解算流水号
                // The hospital code and operator come from the global His.his object, not from the
                // invoice argument.
                insertInfo.HospitalCode = RenneZa.His.Common.His.his.HospitalCode; //医疗机构编码
                insertInfo.BatchCode = rsp.RspObject.BillBatchCode; //电子票据代码
                insertInfo.No = rsp.RspObject.BillNo; //电子票据号码
                insertInfo.CheckCode = rsp.RspObject.Random; //检验码
                insertInfo.CreateTime = rsp.RspObject.CreateTime; //开票时间
                // QRCodePath is left empty, and only the QR code content from the response is
                // stored.
                insertInfo.QRCodePath = ""; //二维码存放位置
                insertInfo.QRCode = rsp.RspObject.BillQRCode; //发票二维码，内容为长度固定23位的数字和字母下划线组成的字符，供微信调用
                insertInfo.PictureUrl = rsp.RspObject.PictureUrl; //电子发票文件地址
                insertInfo.PictureNetUrl = rsp.RspObject.PictureNetUrl; //电子发票外网地址
                insertInfo.CreateUser = RenneZa.His.Common.His.his.UserId.ToString(); //操作员ID
                // Every returned record starts with Status "0".
                insertInfo.Status = "0"; //状态
                return insertInfo;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}

/*
 * Adapts the hospital system's invoice plug interface to an external electronic-invoice service
 * reached through the static BwEleInvoiceRequest. Init reads a semicolon-separated system
 * parameter and configures that request class with one segment plus the hospital name and tax
 * number. Outpatient and inpatient issuance load a header row and detail rows from
 * ElectronicInvoiceDao, build one BwInvoicingRequest keyed by the settlement ID, and map the
 * service response into an InvoiceTable. Undo cancels by the stored invoice number, and requery
 * variants fetch an existing result instead of resending. Printing either opens the stored PDF URL
 * in a browser or falls back to the bill report.
 */
using log4net;
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.Utils;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Dao;
using Renneza.Service.Client;
using RenneZa.His.Models.Model.Third.EleInvoice.GzBw.Req;
using RenneZa.His.Models.Model.Third.EleInvoice.GzBw.Res;
using RenneZa.ThirdParty.Api.Busi.EleInvoice.Bw;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.GuiZhou
{
    using His = RenneZa.His.Common.His;
    /// <summary>
    /// Plug registered under ID 5202; the outpatient and inpatient flows share the same request
    /// building and response mapping, differing only in the DAO query and the report type used for
    /// printing.
    /// </summary>
    public class GzBwElectronicInvoicePlug : InvoiceBase
    {
        #region 初始化

        /// <summary>
        /// 初始化
        /// </summary>
        static GzBwElectronicInvoicePlug()
        {
            // A static readonly field can only be assigned in the static constructor, so the plug
            // identifier is fixed here before any instance exists.
            ID = 5202;

            // Registers a dedicated log4net logger under the plug ID so request logging for this
            // plug is kept apart from other plugs.
            BiiLogger.RegisterLog(ID, LogManager.GetLogger("Log.Gz.EleInvoice.Req"));
        }
        #endregion

        #region 初始化建立连接
        /// <summary>
        /// 插件标识
        /// </summary>
        private static readonly int ID;
        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public override bool Init()
        {
            //初始化单位代码和范围码
            string initParam = HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100071, "", false);
            //初始化参数
            if (string.IsNullOrWhiteSpace(initParam))
            {
                // Init fails outright when the parameter is blank, so the plug cannot run with an
                // unconfigured request class.
                throw new Exception();
            }
            // Spaces are stripped and the value is split on ';', and only the third segment is
            // passed on; for "a;b;c" array[2] is "c", and a value with fewer than three segments
            // throws an index exception.
            string[] array = initParam.Replace(" ", "").Split(';');
            // Configures the static BwEleInvoiceRequest that every other method in this plug
            // calls, before the base initialisation runs.
            BwEleInvoiceRequest.InitParam(array[2], His.his.HospitalName, His.his.HospitalTIN);
            return base.Init();
        }
        #endregion

        #region 获取发票
        /// <summary>
        /// 获取发票类型
        /// </summary>
        /// <returns></returns>
        public override string GetInvoiceType()
        {
            return "四川贵州贵阳示例医院第三方电子发票";
        }

        /// <summary>
        /// 是否已经连接电票系统服务
        /// </summary>
        /// <returns></returns>
        public override bool IsConnection()
        {
            // Connection state comes entirely from the request class's login status; nothing is
            // cached in the plug.
            return BwEleInvoiceRequest.LoginStatus();
        }
        #endregion

        #region 门诊结算操作
        /// <summary>
        /// 门诊结算开票
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        public override InvoiceTable MzJieSuanKaiPiao(InvoiceInfo invoice)
        {
            #region 组装信息请求
            // Both branches assign the response, which is then mapped the same way regardless of
            // how it was obtained.
            BwInvoicingResponse res = null;

            // In requery mode nothing new is issued; the service is asked for the result stored
            // under this settlement ID, which matches the OrderNo sent when issuing.
            if (invoice.IsRequeryResult)
            {
                res = BwEleInvoiceRequest.Query(invoice.JieSuanID, "");
            }
            else
            {
                ResponseEntityV2 resList = ElectronicInvoiceDao.GetMzElectronicInvoiceData(invoice.JieSuanID);
                if (resList == null)
                {
                    throw new Exception("未传输结果集");
                }

                // The header row and the detail list are read from the same result set, and both
                // must be present or issuance stops with the same message.
                dynamic zhuyuanxiao_fei_dan = resList.One<dynamic>("zhuyuanxiao_fei_dan", true);
                var mingxi = resList.List<dynamic>("list", true);
                if (zhuyuanxiao_fei_dan == null || mingxi == null)
                {
                    throw new Exception("未传输结果集");
                }
                // The settlement ID becomes the order number, which is the key the requery branch
                // later uses to find this invoice.
                string bchargingno = invoice.JieSuanID;
                var requrest = new BwInvoicingRequest();
                requrest.OrderNo = bchargingno;
                // The order time is the moment of issuance on this machine, not a time taken from
                // the settlement data.
                requrest.OrderDateTime = DateTime.Now.ToString(DateTimeUtil.DateFormatLong);
                requrest.TaxNo = His.his.HospitalTIN;
                requrest.SellerName = His.his.HospitalName;
                // The header is dynamic, so these member names are resolved at run time and a
                // missing column fails as a runtime binder error, not at compile time.
                requrest.Drawer = zhuyuanxiao_fei_dan.zhuyuanxiao_fei_dan_kaiheren;
                requrest.Payee = zhuyuanxiao_fei_dan.zhuyuanxiao_fei_dan_shoukuanren;
                requrest.Checker = zhuyuanxiao_fei_dan.zhuyuanxiao_fei_dan_fuheren;
                requrest.BuyerName = zhuyuanxiao_fei_dan.zhuyuanxiao_fei_dan_xingming;
                // Invoice type, type code, price-tax mark and list mark are fixed for every
                // invoice from this plug; the inpatient path sends the same values.
                requrest.InvoiceType = "1";
                requrest.InvoiceTypeCode = "04";
                requrest.PriceTaxMark = "0";
                requrest.InvoiceListMark = "";
                requrest.PushEmail = zhuyuanxiao_fei_dan.zhuyuanxiao_fei_dan_yjdz;
                requrest.PushPhone = zhuyuanxiao_fei_dan.zhuyuanxiao_fei_dan_sjhm;
                // Each detail row becomes one invoice line; the second argument is forwarded to
                // the charge-code lookup.
                requrest.InvoiceDetails = GetListDetai(mingxi,1);

                #endregion

                res = BwEleInvoiceRequest.Invoicing(requrest);
            }
            // SerialNo is stored as BatchCode and InvoiceNo as No; undo later relies on these,
            // requerying by BatchCode and cancelling by No. The PDF URL fills every picture and QR
            // field, and Status "1" marks an issued invoice.
            return new InvoiceTable
            {
                JsID = invoice.JieSuanID,
                HospitalCode = His.his.HospitalCode,
                BatchCode = res.SerialNo,
                No = res.InvoiceNo,
                CheckCode = res.OrderNo,
                CreateTime = res.InvoiceTime,
                QRCodePath = "",
                QRCode = res.PdfUrl,
                PictureUrl = res.PdfUrl,
                PictureNetUrl = res.PdfUrl,
                CreateUser = His.his.UserId.ToString(),
                Status = "1"
            };
        }


        /// <summary>
        /// 门诊结算作废
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        public override InvoiceTable MzJieSuanUndo(ReturnInvoiceInfo invoice)
        {

            BwInvoicingResponse res=null;
            if (invoice.IsRequeryResult)
            {
                // Requery after an undo looks up by the serial number saved as BatchCode, with an
                // empty order number.
                res = BwEleInvoiceRequest.Query("", invoice.InvoiceTable.BatchCode);
            }
            else
            {
                // Cancellation is requested with the invoice number saved when the invoice was
                // issued.
                res = BwEleInvoiceRequest.InvoicingUndo(invoice.InvoiceTable.No);
            }
            // Same mapping as issuance, but Status "0" marks the record as voided.
            return new InvoiceTable
            {
                JsID = invoice.JieSuanID,
                HospitalCode = His.his.HospitalCode,
                BatchCode = res.SerialNo,
                No = res.InvoiceNo,
                CheckCode = res.OrderNo,
                CreateTime = res.InvoiceTime,
                QRCodePath = "",
                QRCode = res.PdfUrl,
                PictureUrl = res.PdfUrl,
                PictureNetUrl = res.PdfUrl,
                CreateUser = His.his.UserId.ToString(),
                Status = "0",
            };
        }
        #endregion

        #region 门诊打印票据
        /// <summary>
        /// 门诊打印票据
        /// </summary>
        /// <param name="invoice"></param>
        /// <param name="isShowPreview"></param>
        public override void MzPrintInvoice(InvoiceInfo invoice, bool isShowPreview = false)
        {

            // Nothing to print without a stored invoice record, so the call returns silently.
            if (invoice == null || invoice.InvoiceTable == null)
            {
                return;
            }


            // The print-mode parameter is read on every call, so a change takes effect without
            // reinitialising the plug.
            string printMode = HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100116, "", false);
            if (string.Equals(printMode, "1"))
            {
                // In browser mode a missing PDF URL means nothing is shown; there is no fallback
                // to the report.
                if (string.IsNullOrWhiteSpace(invoice.InvoiceTable.PictureUrl))
                {
                    return;
                }
                WdCommUtil.OpenChromeBrowserUrl(invoice.InvoiceTable.PictureUrl);
                return;
            }
            // Any print-mode value other than "1", including empty, prints the outpatient bill
            // voucher.
            BillReportUtil.PrintBillVoucher(invoice, SysConstant.MZ, isShowPreview);
        }
        #endregion

        #region 住院结算开票
        /// <summary>
        /// 住院结算开票
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        public override InvoiceTable ZyJieSuanKaiPiao(InvoiceInfo invoice)
        {

            #region 组装结算请求
            BwInvoicingResponse res = null;

            if (invoice.IsRequeryResult)
            {
                res = BwEleInvoiceRequest.Query(invoice.JieSuanID, "");
            }
            else
            {
                // Identical to the outpatient path except that the data comes from the inpatient
                // query.
                ResponseEntityV2 resList = ElectronicInvoiceDao.GetZyElectronicInvoiceData(invoice.JieSuanID);
                if (resList == null)
                {
                    throw new Exception("未传输结果集");
                }
                dynamic zhuyuanxiao_fei_dan = resList.One<dynamic>("zhuyuanxiao_fei_dan", true);
                var mingxi = resList.List<dynamic>("list", true);
                if (zhuyuanxiao_fei_dan == null || mingxi == null)
                {
                    throw new Exception("未传输结果集");
                }
                string bchargingno = invoice.JieSuanID;
                var requrest = new BwInvoicingRequest();
                requrest.OrderNo = bchargingno;
                requrest.OrderDateTime = DateTime.Now.ToString(DateTimeUtil.DateFormatLong);
                requrest.TaxNo = His.his.HospitalTIN;
                requrest.SellerName = His.his.HospitalName;
                requrest.Drawer = zhuyuanxiao_fei_dan.zhuyuanxiao_fei_dan_kaiheren;
                requrest.Payee = zhuyuanxiao_fei_dan.zhuyuanxiao_fei_dan_shoukuanren;
                requrest.Checker = zhuyuanxiao_fei_dan.zhuyuanxiao_fei_dan_fuheren;
                requrest.BuyerName = zhuyuanxiao_fei_dan.zhuyuanxiao_fei_dan_xingming;
                requrest.InvoiceType = "1";
                requrest.InvoiceTypeCode = "04";
                requrest.PriceTaxMark = "0";
                requrest.InvoiceListMark = "";
                requrest.PushEmail = zhuyuanxiao_fei_dan.zhuyuanxiao_fei_dan_yjdz;
                requrest.PushPhone = zhuyuanxiao_fei_dan.zhuyuanxiao_fei_dan_sjhm;
                requrest.InvoiceDetails = GetListDetai(mingxi, 1);
                #endregion

                res = BwEleInvoiceRequest.Invoicing(requrest);
            }
            return new InvoiceTable
            {
                JsID = invoice.JieSuanID,
                HospitalCode = His.his.HospitalCode,
                BatchCode = res.SerialNo,
                No = res.InvoiceNo,
                CheckCode = res.OrderNo,
                CreateTime = res.InvoiceTime,
                QRCodePath = "",
                QRCode = res.PdfUrl,
                PictureUrl = res.PdfUrl,
                PictureNetUrl = res.PdfUrl,
                CreateUser = His.his.UserId.ToString(),
                Status = "1"
            };

        }
        #endregion

        #region 住院结算作废开票
        /// <summary>
        /// 住院结算作废开票
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        public override InvoiceTable ZyJieSuanUndo(ReturnInvoiceInfo invoice)
        {
            // Cancellation does not depend on visit type here, so the outpatient undo, including
            // its requery branch, is reused unchanged.
            return MzJieSuanUndo(invoice);
        }
        #endregion

        #region 打印票据
        /// <summary>
        /// 打印票据
        /// </summary>
        /// <param name="invoice"></param>
        /// <param name="isShowPreview"></param> 
        public override void ZyPrintInvoice(InvoiceInfo invoice, bool isShowPreview = false)
        {

            if (invoice == null || invoice.InvoiceTable == null)
            {
                return;
            }


            string printMode = HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100116, "", false);
            if (string.Equals(printMode, "1"))
            {
                if (string.IsNullOrWhiteSpace(invoice.InvoiceTable.PictureUrl))
                {
                    return;
                }
                WdCommUtil.OpenChromeBrowserUrl(invoice.InvoiceTable.PictureUrl);
                return;
            }
            // Same print logic as outpatient, but the report is printed with the inpatient type.
            BillReportUtil.PrintBillVoucher(invoice, SysConstant.ZY, isShowPreview);
        }
        #endregion

        #region 方法

        /// <summary>
        /// 挂号费详情
        /// </summary>
        private List<BwInvoicingDetail> GetChargeDetail(object detailList, int mzOrZy)
        {
            return null;

        }
        /// <summary>
        /// Converts each dynamic detail row into a zero-tax invoice line; an empty list yields an
        /// empty detail list. For a row with chargenum 2, chargeprice 5.5 and xiaojiheji 11,
        /// quantity is "2", price "5.5", both totals "11" and tax "0".
        /// </summary>
        private List<BwInvoicingDetail> GetListDetai(dynamic detailList, int mzOrZy, bool isBack = false)
        {


            List<BwInvoicingDetail> list = new List<BwInvoicingDetail>();
            var index = 1;
            foreach (dynamic item in detailList)
            {
                BwInvoicingDetail detail = new BwInvoicingDetail();
                detail.GoodsName = item.chargedetailname;
                detail.GoodsCode = GetChargeCode(item.chargeprojcode.ToString(), mzOrZy);
                detail.GoodsQuantity = item.chargenum.ToString();
                detail.GoodsPrice = item.chargeprice.ToString();
                detail.GoodsTotalTax = "0";
                // The subtotal is used both with and without tax because the tax amount is always
                // zero and the rate is "0.00".
                detail.GoodsTotalPriceTax = item.xiaojiheji.ToString();
                detail.GoodsTotalPrice = item.xiaojiheji.ToString();
                detail.GoodsTaxRate = "0.00";
                // A null specification is kept as null instead of calling ToString on it, which
                // would throw.
                detail.GoodsSpecification = item.chargespec == null ? null : item.chargespec.ToString();
                detail.GoodsUnit = item.chargeunit;
                detail.InvoiceLineNature = "0";
                detail.FreeTaxMark = "1";
                detail.PreferentialMark = "1";
                detail.VatSpecialManagement = "";
                list.Add(detail);
                index++;
            }
            return list;
        }
        #endregion






    }
}

/*
 * Issues and reverses outpatient electronic invoices through two different remote services. Init
 * reads one system parameter and passes one segment of it to GzEleInvoiceRequest before the base
 * setup runs. MzJieSuanKaiPiao loads a settlement's invoice data and fee details, sends them as
 * one JSON invoicing request under a newly generated batch code, and maps the reply into an
 * InvoiceTable with status "0". MzJieSuanUndo sends a write-off for an earlier invoice through
 * DefaultWdMEBClient, built from the static connection fields, and returns the resulting
 * red-letter bill with status "1".
 */
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.Common;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.Utils;
using RenneZa.ThirdParty.Api.MedicalEleBill;
using RenneZa.ThirdParty.Api.MedicalEleBill.Request;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Dao;
using Renneza.Service.Client;
using RenneZa.ThirdParty.Api.Busi.EleInvoice.GzHx;
using RenneZa.ThirdParty.Api.Busi.MedicalEleBill.GzHx.Req;
using RenneZa.His.Models.Model.Third.GzHx.Req;
using RenneZa.His.Models.Model.Third.GzHx.Res;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.GuiZhou
{
    /// <summary>
    /// 贵州电子发票
    /// </summary>
    public partial class GzHxElectronicInvoicePlug : InvoiceBase
    {
        /// <summary>
        /// These static fields are shared by every instance; MzJieSuanUndo reads them to build its
        /// client and to set the place code.
        /// </summary>
        private static string url;
        private static string appId;
        private static string appkey;
        private static string mzPlaceCode;
        private static string zyPlaceCode;

        /// <summary>
        /// The key under which this plug's log entries are registered and written; MzJieSuanUndo
        /// passes it to BiiLogger.Log.
        /// </summary>
        private static readonly int ID;
        static GzHxElectronicInvoicePlug()
        {
            // The static constructor runs once, before first use of the type, so the
            // "MedicalEleInvoice" logger is registered before any call logs under this ID.
            ID = 5202;
            BiiLogger.RegisterLog(ID, LogManager.GetLogger("MedicalEleInvoice"));
        }

        public override bool Init()
        {
            string param = HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100071, "", false);
            if (string.IsNullOrWhiteSpace(param))
            {
                throw new Exception();
            }
            // Full-width commas become ASCII commas, and the text is split on ';' with the third
            // segment kept, so "a;b;c，d" passes "c,d"; fewer than three segments makes the index
            // throw.
            GzEleInvoiceRequest.InitParam(param.Replace('，',',').Split(';')[2]);
            return base.Init();
        }

        public override bool IsConnection()
        {
            var rsp = GzEleInvoiceRequest.LoginStatus();
            // Only a reply of exactly "0" counts as connected; anything else, including null,
            // gives false.
            return "0".Equals(rsp);
        }

        public override InvoiceTable MzJieSuanKaiPiao(InvoiceInfo invoice)
        {
            // A null result, or a missing header row or fee-detail list below, stops issuing with
            // the same "invoice data is empty" error.
            ResponseEntityV2 result_mzExtmzSetlSparelog = ElectronicInvoiceDao.GetMzElectronicInvoiceData(invoice.JieSuanID);
            if (result_mzExtmzSetlSparelog == null)
            {
                throw new Exception("发票数据为空");
            }
            dynamic mzExtmzSetlSparelog = result_mzExtmzSetlSparelog.One<dynamic>("mz_ext_mz_setl_sparelog", true);
            List<dynamic> feeDetail = result_mzExtmzSetlSparelog.List<dynamic>("fee_Detail", true);
            if (mzExtmzSetlSparelog == null || feeDetail == null)
            {
                throw new Exception("发票数据为空");
            }
            Guid guid = Guid.NewGuid();
            // Format "N" yields 32 hex digits without hyphens, so the whole GUID is kept; the same
            // value is sent as fpqqlsh and stored as BatchCode, linking the saved row to the
            // request.
            String batchCode = guid.ToString("N").Substring(0, 32);
            InvoicingRequest request = new InvoicingRequest
            {
                gfmc = mzExtmzSetlSparelog.purU_NAME,
                gfsh = "",
                gfsj = mzExtmzSetlSparelog.patI_TEL,
                gfdzdh = "",
                gfyhzh = "",
                fpqqlsh = batchCode,
                zdh = "",
                xfyhzh = "",
                xfdzdh = RenneZa.His.Common.His.his.HospitalName,
                kplx = "0",
                bz = mzExtmzSetlSparelog.reA_SPRT_REMK,
                kpshbz = "0",
                kpy = mzExtmzSetlSparelog.chrG_USR_NAME,
                sky = mzExtmzSetlSparelog.payeE_NAME,
                fhr = mzExtmzSetlSparelog.chK_USR_NAME,
                yfpdm = "",
                yfphm = "",
                gfemail = mzExtmzSetlSparelog.patI_EMAIL_ADDR,
                jffs = "01",
                xhqd = "0",
                qdxmmc = "",
                dkbz = "0",
                fpzldm = "026",
                byzd1 = "",
                byzd2 = "",
                tdys = "N",
                jzfw_tdys = new List<Object>(),
                bdctdysfp_list = new List<Object>(),
                lkysfw_tdys = new List<Object>(),
                fpmxs = GetListDetai(feeDetail, 1, false)
            };
            // The reply's PDF data is stored in QRCode and its PDF URL in both picture URL fields.
            InvoicingResponse response = GzEleInvoiceRequest.Invoicing(JsonConvert.SerializeObject(request), batchCode);

            var resp = new InvoiceTable
            {
                JsID = invoice.JieSuanID,
                HospitalCode = RenneZa.His.Common.His.his.HospitalCode,
                BatchCode = batchCode,
                No = response.BillCode,
                CheckCode = response.CheckCode,
                CreateTime = response.OpenDate,
                QRCodePath = "",
                QRCode = response.PdfData,
                PictureUrl = response.PdfUrl,
                PictureNetUrl= response.PdfUrl,
                CreateUser = RenneZa.His.Common.His.his.UserId.ToString(),
                Status = "0"
            };
            return resp;
        }

        public override InvoiceTable MzJieSuanUndo(ReturnInvoiceInfo invoice)
        {
            // A new client is created on every reversal from the static url, appId and appkey
            // values.
            DefaultWdMEBClient client = new DefaultWdMEBClient(url, appId, appkey);
            BelviVexMEBWriteOffEBillRequest request = new BelviVexMEBWriteOffEBillRequest();
            request.BillBatchCode = invoice.InvoiceTable.BatchCode;
            request.BillNo = invoice.InvoiceTable.No;
            request.Reason = invoice.Reason;
            request.Operator = invoice.InvoiceTable.CreateUser;
            // Only the current local date is sent, with no time of day.
            request.BusDateTime = DateTime.Now.ToString("yyyy-MM-dd");
            request.PlaceCode = mzPlaceCode;

            BiiLogger.Log(ID, "请求湖北省医保中心医保电子票据平台 - 门诊票据红冲", JsonConvert.SerializeObject(request), "");
            BelviVexMEBWriteOffEBillResponse rst = client.Execute(request);
            BiiLogger.Log(ID, "响应湖北省医保中心医保电子票据平台 - 门诊票据红冲", "", JsonConvert.SerializeObject(rst));

            // On an error reply the platform's message is thrown and no InvoiceTable is returned.
            if (rst.IsError)
            {
                throw new Exception(rst.Data.Message);
            }

            // The reversal row keeps the original settlement ID but takes its batch code, number
            // and check code from the red-letter bill, and Status "1" marks it as a reversal.
            var resp = new InvoiceTable
            {
                JsID = invoice.JieSuanID,
                HospitalCode = RenneZa.His.Common.His.his.HospitalCode,
                BatchCode = rst.RspObject.EScarletBillBatchCode,
                No = rst.RspObject.EScarletBillNo,
                CheckCode = rst.RspObject.EScarletRandom,
                CreateTime = rst.RspObject.CreateTime,
                QRCodePath = "",
                QRCode = rst.RspObject.BillQRCode,
                PictureUrl = rst.RspObject.PictureUrl,
                PictureNetUrl = rst.RspObject.PictureNetUrl,
                CreateUser = RenneZa.His.Common.His.his.UserId.ToString(),
                Status = "1"
            };
            return resp;
        }
    }
}

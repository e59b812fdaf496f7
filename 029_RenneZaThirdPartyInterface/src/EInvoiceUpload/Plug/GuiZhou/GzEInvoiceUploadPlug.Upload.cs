using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.MedicalEleBill;
using RenneZa.ThirdParty.Api.MedicalEleBill.Request;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Interface.EInvoiceUpload.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Dao;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.Utils;

namespace RenneZa.ThirdParty.Interface.EInvoiceUpload.Plug.GuiZhou
{
    /// <summary>
    /// Uploads the settlement's issued e-invoice (the record the invoice service saved) to the
    /// Guizhou medical-insurance e-bill platform, on the same connection settings as the
    /// e-invoice plug (system parameter 100071: ";;url;appId;appKey").
    /// </summary>
    public partial class GzEInvoiceUploadPlug : EInvoiceUploadBase
    {
        private static readonly int ID = 5203;
        private string url, appId, appKey;

        static GzEInvoiceUploadPlug()
        {
            BiiLogger.RegisterLog(ID, log4net.LogManager.GetLogger("医保电子票据上传-" + ID));
        }

        public override bool Init()
        {
            var param = HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100071, "", false);
            var vs = (param ?? "").Split(';');
            if (vs.Length < 5 || string.IsNullOrWhiteSpace(vs[2]))
            {
                throw new Exception("请检查医保电子票据上传参数设置");
            }
            url = vs[2];
            appId = vs[3];
            appKey = vs[4];
            return true;
        }

        public override bool UploadInvoice(InvoiceInfo invoice, int mzZy)
        {
            var table = StoredInvoice(invoice, mzZy);
            if (table == null)
            {
                return false;
            }
            var request = new EInvoiceUploadRequest
            {
                BusNo = invoice.JieSuanID,
                BusType = mzZy == (int)EInvoiceMzZy.EZy ? "01" : "02",
                BillBatchCode = table.BatchCode,
                BillNo = table.No,
                Random = table.CheckCode,
                CreateTime = table.CreateTime,
                PictureUrl = table.PictureUrl
            };
            BiiLogger.Log(ID, "电子票据上传请求", JsonConvert.SerializeObject(request), "");
            var response = new DefaultWdMEBClient(url, appId, appKey).Execute(request);
            BiiLogger.Log(ID, "电子票据上传返回", "", JsonConvert.SerializeObject(response));
            return response.Success;
        }

        /// <summary>Whether the platform holds the bill: its state query answers for it.</summary>
        public override bool QueryUploadResult(InvoiceInfo invoice, int mzZy)
        {
            var table = StoredInvoice(invoice, mzZy);
            if (table == null)
            {
                return false;
            }
            var request = new BelviVexMEBGetEBillStatesByBillInfoRequest { BillBatchCode = table.BatchCode, BillNo = table.No };
            var response = new DefaultWdMEBClient(url, appId, appKey).Execute(request);
            BiiLogger.Log(ID, "电子票据上传结果查询", JsonConvert.SerializeObject(request), JsonConvert.SerializeObject(response));
            return response.Success;
        }

        public override bool ReUploadInvoice(InvoiceInfo invoice, int mzZy)
        {
            return UploadInvoice(invoice, mzZy);
        }

        /// <summary>
        /// The bill to upload: the one the caller holds, else the one saved for the settlement
        /// (outpatient or inpatient by mzZy); null when neither has a bill number.
        /// </summary>
        private static InvoiceTable StoredInvoice(InvoiceInfo invoice, int mzZy)
        {
            if (!string.IsNullOrWhiteSpace(invoice?.InvoiceTable?.No))
            {
                return invoice.InvoiceTable;
            }
            if (mzZy == (int)EInvoiceMzZy.EZy)
            {
                var zy = ElectronicInvoiceDao.GetZyInvoiceFromService(invoice.JieSuanID);
                return zy == null ? null : new InvoiceTable { BatchCode = zy.BatchCode, No = zy.No, CheckCode = zy.CheckCode, CreateTime = zy.CreateTime, PictureUrl = zy.PictureUrl };
            }
            var mz = ElectronicInvoiceDao.GetMzInvoiceFromService(invoice.JieSuanID);
            return mz == null ? null : new InvoiceTable { BatchCode = mz.BatchCode, No = mz.No, CheckCode = mz.CheckCode, CreateTime = mz.CreateTime, PictureUrl = mz.PictureUrl };
        }

        /// <summary>The platform's bill upload call ("{url}/services/uploadEBill").</summary>
        private class EInvoiceUploadRequest : WdRequestBase<BelviVexMEBGetEBillStatesByBillInfoResponse>
        {
            public string BusNo { get; set; }
            public string BusType { get; set; }
            public string BillBatchCode { get; set; }
            public string BillNo { get; set; }
            public string Random { get; set; }
            public string CreateTime { get; set; }
            public string PictureUrl { get; set; }

            public override string ServiceName => "uploadEBill";

            protected override void PrepareParam(IDictionary<string, object> paramters)
            {
                paramters.Add("BusNo", BusNo);
                paramters.Add("BusType", BusType);
                paramters.Add("BillBatchCode", BillBatchCode);
                paramters.Add("BillNo", BillNo);
                paramters.Add("Random", Random);
                paramters.Add("CreateTime", CreateTime);
                paramters.Add("PictureUrl", PictureUrl);
            }
        }
    }
}

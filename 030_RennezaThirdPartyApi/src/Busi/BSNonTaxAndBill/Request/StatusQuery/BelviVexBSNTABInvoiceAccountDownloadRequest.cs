/*
 * Builds a request to download one incoming-invoice ledger entry, identified by bill batch code,
 * bill number and check code, with the file type in DataType. It shares the download base class
 * and the response type with the batch download request; only the service name and the four
 * parameters differ. PrepareParam adds the four values under keys equal to the property names.
 * Validate runs the base checks and then passes each of the four fields to
 * RequestValidator.ValidateRequired, in the same order they are added.
 */
using System.Collections.Generic;
using System.Web;
using System.Collections;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Base;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.StatusQuery;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.StatusQuery
{
    /// <summary>
    /// 状态查询
    /// 查询进项发票台账下载接口
    /// </summary>
    public  class BelviVexBSNTABInvoiceAccountDownloadRequest : WdBSTABDownloadRequestBase<WdBSTABReponse>
    {

        /// <summary>
        /// 开票批次编号 Yes
        /// </summary>
        private string billBatchCode;

        /// <summary>
        /// 票据号码 Yes
        /// </summary>
        private string billNo;

        /// <summary>
        /// 校验码 Yes
        /// </summary>
        private string checkCode;

        /// <summary>
        /// 文件类型 Yes
        /// </summary>
        private string dataType;


        /// <summary>
        /// 服务名
        /// </summary>
        public override string ServiceName
        {
            get
            {
                // Fixed for the class, so callers cannot change which service the request targets.
                return "InvoiceAccountDownloadRequest";
            }
        }

        /// <summary>
        /// 开票批次编号 Yes
        /// </summary>
        public string BillBatchCode { get => billBatchCode; set => billBatchCode = value; }

        /// <summary>
        /// 票据号码 Yes
        /// </summary>
        public string BillNo { get => billNo; set => billNo = value; }

        /// <summary>
        /// 校验码 Yes
        /// </summary>
        public string CheckCode { get => checkCode; set => checkCode = value; }

        /// <summary>
        /// 文件类型 Yes
        /// </summary>
        public string DataType { get => dataType; set => dataType = value; }


        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // Values go in as they stand, null included. Nothing here trims or checks them, so a
            // request prepared without calling Validate can carry nulls.
            paramters.Add("BillBatchCode", BillBatchCode);
            paramters.Add("BillNo", BillNo);
            paramters.Add("CheckCode", CheckCode);
            paramters.Add("DataType", DataType);

        }

        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("BillBatchCode", BillBatchCode);
            RequestValidator.ValidateRequired("BillNo", BillNo);
            RequestValidator.ValidateRequired("CheckCode", CheckCode);
            RequestValidator.ValidateRequired("DataType", DataType);


        }
    }
}

/*
 * Builds the request for the BelviVexBSNTABInvoiceWriteOffBySNDo service, which voids a paper
 * invoice given its serial number and returns a BelviVexBSNTABInvoiceWriteOffBySNDoResponse. The
 * caller sets the properties. Validate runs the base checks and then requires serialNumber and
 * writeoffReason. PrepareParam writes all eight properties into the parameter dictionary. Unlike
 * the BelviVexBSNTABInvoiceWriteOffDo request, this one has no billBatchCode or billNo and
 * identifies the invoice by serialNumber instead.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invalidate
{
    using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invalidate;

    /// <summary>
    /// 发票空白作废
    /// </summary>
    public class BelviVexBSNTABInvoiceWriteOffBySNDoRequest : WdRequestBase<BelviVexBSNTABInvoiceWriteOffBySNDoResponse>
    {
        #region Public Properties

        /// <summary>
        /// 服务名
        /// </summary>
        [JsonIgnore]
        public override string ServiceName
        {
            // The service name is a constant. Because the property carries JsonIgnore, it is not
            // part of the serialized body.
            get { return "BelviVexBSNTABInvoiceWriteOffBySNDo"; }
        }

        /// <summary>
        /// 纸质发票-发票流水号
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// 被作废传红票据代码
        /// </summary>
        public string ScarletBillCode { get; set; }

        /// <summary>
        /// 被作废传红票据批次代码
        /// </summary>
        public string ScarletBillBatchCode { get; set; }

        /// <summary>
        /// 被作废传红发票号码
        /// </summary>
        public string ScarletBillNo { get; set; }

        /// <summary>
        /// 作废纸质票据代码
        /// </summary>
        public string PaperBillCode { get; set; }

        /// <summary>
        /// 作废纸质票据批次代码
        /// </summary>
        public string PaperBillBatchCode { get; set; }

        /// <summary>
        /// 作废纸质发票号码
        /// </summary>
        public string PaperBillNo { get; set; }

        /// <summary>
        /// 作废原因
        /// </summary>
        public string WriteoffReason { get; set; }

        #endregion


        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="paramters"></param>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // All eight keys are added whether or not they are set. The Scarlet and Paper code,
            // batch and number fields are not validated, so they can go in as null. A key already
            // in the dictionary would make Add throw.
            paramters.Add("serialNumber", SerialNumber);
            paramters.Add("scarletBillCode", ScarletBillCode);
            paramters.Add("scarletBillBatchCode", ScarletBillBatchCode);
            paramters.Add("scarletBillNo", ScarletBillNo);
            paramters.Add("paperBillCode", PaperBillCode);
            paramters.Add("paperBillBatchCode", PaperBillBatchCode);
            paramters.Add("paperBillNo", PaperBillNo);
            paramters.Add("writeoffReason", WriteoffReason);
        }

        /// <summary>
        /// 检查必填参数
        /// </summary>
        public override void Validate()
        {
            // The base checks come first, then the serial number and the reason. These two are the
            // only fields this request insists on.
            base.Validate();
            RequestValidator.ValidateRequired("serialNumber", SerialNumber);
            RequestValidator.ValidateRequired("writeoffReason", WriteoffReason);
        }

    }
}

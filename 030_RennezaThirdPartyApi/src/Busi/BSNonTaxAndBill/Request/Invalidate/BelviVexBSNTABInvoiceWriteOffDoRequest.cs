/*
 * Builds the request for the BelviVexBSNTABInvoiceWriteOffDo service, which voids a blank bill
 * identified by billBatchCode and billNo and returns a BelviVexBSNTABInvoiceWriteOffDoResponse. It
 * also implements ICallDllInterface. Validate runs the base checks and then requires
 * billBatchCode, billNo and writeoffReason. PrepareParam copies all nine properties into the
 * parameter dictionary, using camel-case keys that match the property names.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Base;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invalidate;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invalidate
{
    using Newtonsoft.Json;
    using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Interfaces;

    /// <summary>
    /// 空白票据作废
    /// </summary>
    public class BelviVexBSNTABInvoiceWriteOffDoRequest : WdRequestBase<BelviVexBSNTABInvoiceWriteOffDoResponse>,ICallDllInterface
    {

        #region Public Properties

        /// <summary>
        /// 服务名
        /// </summary>
        [JsonIgnore]
        public override string ServiceName => "BelviVexBSNTABInvoiceWriteOffDo";
        #region 

        /// <summary>
        /// 票据类别编号  MachineAllocation 里面返回的号码
        /// </summary>
        public string BillBatchCode { get; set; }

        /// <summary>
        /// 票号
        /// </summary>
        public string BillNo { get; set; }

        /// <summary>
        /// 传红票据代码
        /// </summary>
        public string ScarletBillCode { get; set; }

        /// <summary>
        /// 传红票据批次代码
        /// </summary>
        public string ScarletBillBatchCode { get; set; }

        /// <summary>
        /// 传红发票号码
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

        #endregion

        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="paramters"></param>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // The keys match those of the BySN request, except that billBatchCode and billNo take
            // the place of serialNumber. Unset optional fields are still added, with null values.
            // Any key already present in the dictionary would make IDictionary.Add throw.
            paramters.Add("billBatchCode", BillBatchCode);
            paramters.Add("billNo", BillNo);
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
            base.Validate();

            // Three fields are required: the batch code and bill number that locate the bill, and
            // the reason for voiding it. The Scarlet and Paper fields are left unchecked and may
            // be null.
            RequestValidator.ValidateRequired("billBatchCode", BillBatchCode);
            RequestValidator.ValidateRequired("billNo", BillNo);
            RequestValidator.ValidateRequired("writeoffReason", WriteoffReason);
        }



    }
}

/*
 * Builds the request for the BelviVexBSNTABInvoicePInvalidateDo service, which reverses an issued
 * invoice and returns a WdBSTABReponse. The caller sets the five string properties. Validate runs
 * the base checks and then requires billBatchCode and billNo. PrepareParam copies all five
 * properties into the parameter dictionary under camel-case keys. ServiceName carries JsonIgnore,
 * so Newtonsoft leaves it out of the serialized body.
 */
using Newtonsoft.Json;

using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invalidate;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invalidate
{
    /// <summary>
    /// 代开票冲红
    /// </summary>
    public class BelviVexBSNTABInvoicePInvalidateDoRequest : WdRequestBase<WdBSTABReponse>
    {
        #region Public Properties

        /// <summary>
        /// 服务名
        /// </summary>
        [JsonIgnore]
        public override string ServiceName => "BelviVexBSNTABInvoicePInvalidateDo";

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
        #endregion


        #region Protected Methods

        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="paramters"></param>
        protected override void PrepareParam(System.Collections.Generic.IDictionary<string, object> paramters)
        {
            // All five keys are added even when a property is unset, so the three Scarlet fields
            // can go in as null values. IDictionary.Add throws if a key is already present, so
            // these names must not clash with any key the base class adds.
            paramters.Add("billBatchCode", BillBatchCode);
            paramters.Add("billNo", BillNo);
            paramters.Add("scarletBillCode", ScarletBillCode);
            paramters.Add("scarletBillBatchCode", ScarletBillBatchCode);
            paramters.Add("scarletBillNo", ScarletBillNo);
        }
        #endregion

        /// <summary>
        /// 检查必填参数
        /// </summary>
        public override void Validate()
        {
            // The base checks run first. After them only the batch code and bill number are
            // required, and the Scarlet fields stay optional.
            base.Validate();
            RequestValidator.ValidateRequired("billBatchCode", BillBatchCode);
            RequestValidator.ValidateRequired("billNo", BillNo);
        }
    }
}

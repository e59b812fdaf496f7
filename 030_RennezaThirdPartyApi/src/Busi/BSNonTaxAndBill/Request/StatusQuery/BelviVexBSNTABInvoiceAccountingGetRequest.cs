/*
 * Builds a query for incoming-invoice ledger data on one bill. It goes through the general request
 * base rather than the download base and has its own response type. PrepareParam copies the four
 * strings (bill batch code, bill number, check code and ledger type) into the parameter
 * dictionary. After the base checks, Validate passes each of them to the required-field check.
 * AccountType is a free string: its field comment gives "1" as the payee-side ledger, but no value
 * is enforced here.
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
    /// 查询进项发票台账接口
    /// </summary>
    public  class BelviVexBSNTABInvoiceAccountingGetRequest : WdRequestBase<BelviVexBSNTABInvoiceAccountingGetResponse>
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
        /// 验证码 Yes
        /// </summary>
        private string checkCode;

        /// <summary>
        /// 账本类型；1：受票方统计 Yes
        /// </summary>
        private string accountType;


        /// <summary>
        /// 服务名
        /// </summary>
        public override string ServiceName
        {
            get
            {
                return "InvoiceAccountingGetRequest";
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
        /// 验证码 Yes
        /// </summary>
        public string CheckCode { get => checkCode; set => checkCode = value; }

        /// <summary>
        /// 账本类型；1：受票方统计 Yes
        /// </summary>
        public string AccountType { get => accountType; set => accountType = value; }


        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("BillBatchCode", BillBatchCode);
            paramters.Add("BillNo", BillNo);
            paramters.Add("CheckCode", CheckCode);
            // Sent as text such as "1", not as a number; any other string passes through
            // unchanged.
            paramters.Add("AccountType", AccountType);

        }

        public override void Validate()
        {
            // Base checks come first, so they run even when every field below is filled.
            base.Validate();
            RequestValidator.ValidateRequired("BillBatchCode", BillBatchCode);
            RequestValidator.ValidateRequired("BillNo", BillNo);
            RequestValidator.ValidateRequired("CheckCode", CheckCode);
            RequestValidator.ValidateRequired("AccountType", AccountType);


        }
    }
}

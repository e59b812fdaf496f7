using System.Collections.Generic;
using System.Web;
using System.Collections;
using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Base;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Stock;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.StatusQuery;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Stock
{
    /// <summary>
    /// 出入库
    ///
    /// 无票单位-发票作废失效 接口 
    /// </summary>
    public  class BelviVexBSNTABStockInvalidateDoRequest : BelviVexBSNTABPlaceCodeQueryBase<WdBSTABReponse>
    {

        /// <summary>
        /// 开票批次编号 必填
        /// </summary>
        private string billBatchCode;

        /// <summary>
        /// 作废类型
        /// 1按批次作废
        /// 2按发票号作废
        /// 3未打印指定发票号段作废
        /// 必填
        /// </summary>
        private string invalidType;

        /// <summary>
        /// 发票起始号码	字符型	数字发票代码
        /// </summary>
        private string bgnNo;

        /// <summary>
        /// 发票结束号码	字符型	数字发票代码
        /// </summary>
        private string endNo;


        /// <summary>
        /// 服务名
        /// </summary>
        public override string ServiceName
        {
            get
            {
                return "StockInvalidateDoRequest";
            }
        }

        /// <summary>
        /// 开票批次编号 必填
        /// </summary>
        public string BillBatchCode { get => billBatchCode; set => billBatchCode = value; }

        /// <summary>
        /// 作废类型
        /// 1按批次作废
        /// 2按发票号作废
        /// 3未打印指定发票号段作废
        /// 必填
        /// </summary>
        public string InvalidType { get => invalidType; set => invalidType = value; }

        /// <summary>
        /// 发票起始号码	字符型	数字发票代码
        /// </summary>
        public string BgnNo { get => bgnNo; set => bgnNo = value; }

        /// <summary>
        /// 发票结束号码	字符型	数字发票代码
        /// </summary>
        public string EndNo { get => endNo; set => endNo = value; }


        /// <summary>
        /// Base parameters are added first. IDictionary.Add throws on a duplicate key, so these
        /// four names must not repeat a key the base adds.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            base.PrepareParam(paramters);
            paramters.Add("BillBatchCode", BillBatchCode);
            paramters.Add("BgnNo", BgnNo);
            paramters.Add("EndNo", EndNo);
            // InvalidType is a string, so the codes go out as the text "1", "2" or "3", not as
            // numbers.
            paramters.Add("InvalidType", InvalidType);

        }

        /// <summary>
        /// BillBatchCode and InvalidType are always required; BgnNo and EndNo are required only
        /// when InvalidType is not "1" (voiding by batch).
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("BillBatchCode", BillBatchCode);
            if (InvalidType != "1")
            {
                RequestValidator.ValidateRequired("BgnNo", BgnNo);
                RequestValidator.ValidateRequired("EndNo", EndNo);
            }
            RequestValidator.ValidateRequired("InvalidType", InvalidType);


        }
    }
}

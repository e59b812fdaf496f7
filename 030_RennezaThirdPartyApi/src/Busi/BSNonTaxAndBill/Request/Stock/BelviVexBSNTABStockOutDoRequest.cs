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
    /// 无票单位-开票接口 
    /// </summary>
    public  class BelviVexBSNTABStockOutDoRequest : BelviVexBSNTABPlaceCodeQueryBase<BelviVexBSNTABStockOutDoResponse>
    {

        /// <summary>
        /// 开票人 必填
        /// </summary>
        private string operatorName;

        /// <summary>
        /// 明细列表 必填
        /// </summary>
        private List<BillDetail> billDetailList;


        /// <summary>
        /// 服务名
        /// </summary>
        public override string ServiceName
        {
            get
            {
                return "StockOutDoRequest";
            }
        }

        /// <summary>
        /// 开票人 必填
        /// </summary>
        public string Operator { get => operatorName; set => operatorName = value; }

        /// <summary>
        /// 明细列表 必填
        /// </summary>
        public List<BillDetail> BillDetailList { get => billDetailList; set => billDetailList = value; }


        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            base.PrepareParam(paramters);
            // The key is "Operator" to match the property. The field is called operatorName
            // because operator is a C# keyword.
            paramters.Add("Operator", Operator);
            // The list itself is added, not a string, so its shape on the wire depends on how the
            // parameter dictionary is serialised.
            paramters.Add("BillDetailList", BillDetailList);

        }

        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("Operator", Operator);
            // Each detail is checked through BelviVexUtils.BatchValidateObject. Operator is the only
            // field of this class checked directly.
            BelviVexUtils.BatchValidateObject(BillDetailList, false);


        }
    }
}

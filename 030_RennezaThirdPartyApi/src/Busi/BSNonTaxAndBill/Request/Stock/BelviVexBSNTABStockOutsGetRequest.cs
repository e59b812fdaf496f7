/*
 * Builds a query for billing records issued between a start time and an end time, through the
 * place-code query base shared with the stock requests. PrepareParam lets the base add its entries
 * first and then formats both nullable dates as text. Validate runs the base checks and then
 * requires both dates.
 */
using System;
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
    /// 无票单位-开票信息查询接口
    /// </summary>
    public  class BelviVexBSNTABStockOutsGetRequest : BelviVexBSNTABPlaceCodeQueryBase<BelviVexBSNTABStockOutsGetResponse>
    {

        /// <summary>
        /// 开具起始日期 Yes
        /// </summary>
        private DateTime? bgnDate;

        /// <summary>
        /// 开具截止日期 Yes
        /// </summary>
        private DateTime? endTime;


        /// <summary>
        /// 服务名
        /// </summary>
        public override string ServiceName
        {
            get
            {
                return "StockOutsGetRequest";
            }
        }

        /// <summary>
        /// 开具起始日期 Yes
        /// </summary>
        public DateTime? BgnDate { get => bgnDate; set => bgnDate = value; }

        /// <summary>
        /// 开具截止日期 Yes
        /// </summary>
        public DateTime? EndTime { get => endTime; set => endTime = value; }


        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            base.PrepareParam(paramters);
            // No IFormatProvider is passed, so ':' becomes the current culture's time separator.
            // HH gives a 24-hour clock. Through '?.', an unset date yields a null value rather
            // than an exception.
            paramters.Add("BgnDate", BgnDate?.ToString("yyyy-MM-dd HH:mm:ss"));
            paramters.Add("EndTime", EndTime?.ToString("yyyy-MM-dd HH:mm:ss"));

        }

        public override void Validate()
        {
            base.Validate();
            // The nullable is boxed when passed, so an unset date arrives as null.
            RequestValidator.ValidateRequired("BgnDate", BgnDate);
            RequestValidator.ValidateRequired("EndTime", EndTime);


        }
    }
}

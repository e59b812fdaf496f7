/*
 * Asks the service to generate stub copies for payment books issued up to EndDate, with the reply
 * read as BelviVexBSNTABPaybookRemitGenerateDoResponse. It extends
 * BelviVexBSNTABPlaceCodeQueryBase, so Validate and PrepareParam call the base first and then
 * handle EndDate, Type and the PlaceInfo list. Type decides whether that list is required and how
 * it is batch-validated.
 */
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Base;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Invoice;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Invoice
{

    /// <summary>
    ///  生成存根联
    /// </summary>
    public class BelviVexBSNTABPaybookRemitGenerateDoRequest : BelviVexBSNTABPlaceCodeQueryBase<BelviVexBSNTABPaybookRemitGenerateDoResponse>
    {
        #region 属性
        public override string ServiceName { get { return "bnlc-A_010-paybook-generate"; } }
        /// <summary>
        /// This field backs EndDate, despite its name.
        /// </summary>
        private DateTime date;
        /// <summary>
        ///  开具截至日期
        /// </summary>
        public DateTime EndDate
        {
            get { return date; }
            set { date = value; }
        }
        private string type;
        /// <summary>
        ///  取值为1时设置证除税征义务发生时间为【开始日期】到【结束日期】
        /// </summary>
        public string Type
        {
            get { return type; }
            set { type = value; }
        }
        private List<PlaceInfo> placeInfos;
        /// <summary>
        /// 缴款书手开凭证信息
        /// </summary>
        public List<PlaceInfo> PlaceInfos
        {
            get { return placeInfos; }
            set { placeInfos = value; }
        }
        #endregion
        #region 重写父类
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            // The base entries go in first. A key the base has already added would clash with the
            // three keys below.
            base.PrepareParam(paramters);
            paramters.Add("endDate", EndDate.ToString("yyyyMMdd"));
            paramters.Add("type", Type);
            // The list object itself is placed in the dictionary and is not converted to text
            // here.
            paramters.Add("placeInfos", PlaceInfos);
        }

        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("endDate", EndDate);
            RequestValidator.ValidateRequired("type", Type);
            // This is an exact string comparison, so only "1" takes this branch; null, " 1" or
            // "01" go to the else branch. In this branch PlaceInfos must be present, and the items
            // are batch-validated with the flag false.
            if (this.Type == "1")
            {
                RequestValidator.ValidateRequired("placeInfos", PlaceInfos);
                BelviVexUtils.BatchValidateObject(PlaceInfos, false);
            }
            else
            {
                // For any other Type, the list is still batch-validated with the flag true, but it
                // is not first required to be present.
                BelviVexUtils.BatchValidateObject<PlaceInfo>(PlaceInfos, true);
            }
        }
        #endregion
    }
}

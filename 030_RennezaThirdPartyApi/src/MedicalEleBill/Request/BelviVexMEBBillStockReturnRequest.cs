/*
 * Builds the invoice return upload request for the ehelpGdMedInvElec_billStockReturn service. The
 * caller sets the site code, returner, reason, remark and the invoice numbers to return. Validate
 * requires every field except the remark, and PrepareParam writes all five into the parameter
 * dictionary. It mirrors the stock-out request, with returner and reason in place of operator.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
namespace RenneZa.ThirdParty.Api.MedicalEleBill.Request
{
    /// <summary>
    /// 发票回退上传
    /// </summary>
    public class BelviVexMEBBillStockReturnRequest : WdRequestBase<BelviVexMEBBillStockReturnResponse>
    {
        /// <summary>
        /// 出库网点代码
        /// </summary>
        public string PlaceCode { get; set; }

        /// <summary>
        /// 回退人
        /// </summary>
        public string Returner { get; set; }

        /// <summary>
        /// 回退说明
        /// </summary>
        public string Reason { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 需回退的发票号码明细
        /// </summary>
        public List<BillStockNo> BillNoList { get; set; }

        /// <summary>
        /// 服务名称
        /// </summary>
        public override string ServiceName
        {
            get
            {
                return "ehelpGdMedInvElec_billStockReturn";
            }
        }

        /// <summary>
        /// Every property is added, including a null Remark, so all five keys are always sent. The
        /// list goes in by reference, so edits made to it after this call are visible through the
        /// dictionary.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("placeCode", PlaceCode);
            paramters.Add("returner", Returner);
            paramters.Add("reason", Reason);
            paramters.Add("remark", Remark);
            paramters.Add("billNoList", BillNoList);
        }

        /// <summary>
        /// Reason is required here alongside the returner, while the remark stays optional.
        /// </summary>
        public override void Validate()
        {
            RequestValidator.ValidateRequired("placeCode", this.PlaceCode);
            RequestValidator.ValidateRequired("returner", this.Returner);
            RequestValidator.ValidateRequired("reason", this.Reason);
            RequestValidator.ValidateRequired("billNoList", this.BillNoList);
        }
    }
}

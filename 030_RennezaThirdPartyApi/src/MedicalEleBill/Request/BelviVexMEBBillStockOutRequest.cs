/*
 * Builds the invoice stock-out upload request for the ehelpGdMedInvElec_billStockOut service. The
 * caller fills in the site code, operator, remark and list of invoice numbers, and Validate checks
 * the required ones. PrepareParam then copies all four into the parameter dictionary under
 * camel-case keys.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
namespace RenneZa.ThirdParty.Api.MedicalEleBill.Request
{
    /// <summary>
    /// 发票出库上传
    /// </summary>
    public class BelviVexMEBBillStockOutRequest : WdRequestBase<BelviVexMEBBillStockOutResponse>
    {
        /// <summary>
        /// 出库网点代码
        /// </summary>
        public string PlaceCode { get; set; }

        /// <summary>
        /// 出库操作人
        /// </summary>
        public string Operator { get; set; }

        /// <summary>
        /// 出库备注信息
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 出库的发票号码明细
        /// </summary>
        public List<BillStockNo> BillNoList { get; set; }

        /// <summary>
        /// 服务名称
        /// </summary>
        public override string ServiceName
        {
            get
            {
                return "ehelpGdMedInvElec_billStockOut";
            }
        }

        /// <summary>
        /// Remark is added even when it is null, so the "remark" key is always present. BillNoList
        /// is added as the List object itself, so later changes to the list are visible through the
        /// dictionary.
        /// </summary>
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("placeCode", PlaceCode);
            paramters.Add("operator", Operator);
            paramters.Add("remark", Remark);
            paramters.Add("billNoList", BillNoList);
        }

        /// <summary>
        /// Remark is the only field left optional. The key names checked here are the same ones
        /// PrepareParam uses.
        /// </summary>
        public override void Validate()
        {
            RequestValidator.ValidateRequired("placeCode", this.PlaceCode);
            RequestValidator.ValidateRequired("operator", this.Operator);
            RequestValidator.ValidateRequired("billNoList", this.BillNoList);
        }
    }
}

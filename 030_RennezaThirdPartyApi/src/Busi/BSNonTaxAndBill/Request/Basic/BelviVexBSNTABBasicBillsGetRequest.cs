using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Base;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Basic;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Basic
{
    /// <summary>
    /// 获取机构票种信息(返回：BelviVexBSNTABBasicBillsGetResponse)
    /// </summary>
    public class BelviVexBSNTABBasicBillsGetRequest : BelviVexBSNTABPlaceCodeQueryBase<BelviVexBSNTABBasicBillsGetResponse>
    {
        #region Public Properties

        /// <summary>
        /// 服务名
        /// </summary>
        [JsonIgnore]
        public override string ServiceName => "BelviVexBSNTABBasicBillsGet";
        #endregion

    }
}

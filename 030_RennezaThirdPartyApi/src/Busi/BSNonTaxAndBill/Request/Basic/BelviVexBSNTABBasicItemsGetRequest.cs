using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Base;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Basic;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Basic
{
    /// <summary>
    /// 根据项目类别获取项目信息(返回：BelviVexBSNTABBasicItemsGetResponse)
    /// </summary>
    public class BelviVexBSNTABBasicItemsGetRequest : BelviVexBSNTABPlaceCodeQueryBase<BelviVexBSNTABBasicItemsGetResponse>
    {
        #region Public Properties

        /// <summary>
        /// 服务名
        /// </summary>
        [JsonIgnore]
        public override string ServiceName => "BelviVexBSNTABBasicItemsGet";
        #endregion
    }
}

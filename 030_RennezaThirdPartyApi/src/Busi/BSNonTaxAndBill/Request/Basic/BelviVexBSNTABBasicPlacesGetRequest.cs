using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Base;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Basic;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Request.Basic
{
    /// <summary>
    /// 根据机关代码获取征收地点集合(返回：BelviVexBSNTABBasicPlacesGetResponse)
    /// </summary>
    public class BelviVexBSNTABBasicPlacesGetRequest : BelviVexBSNTABPlaceCodeQueryBase<BelviVexBSNTABBasicPlacesGetResponse>
    {
        #region Public Properties

        /// <summary>
        /// 服务名
        /// </summary>
        [JsonIgnore]
        public override string ServiceName => "BelviVexBSNTABBasicPlacesGet";
        #endregion
    }
}

/*
 * Wraps one StockOutInfo object read from the JSON field "stockout", together with the inherited
 * error and success fields; StockOut stays null if that field is absent.
 */
using Newtonsoft.Json;
using System;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Stock
{
    [Serializable]
    public class BelviVexBSNTABStockOutsGetResponse : WdBSTABReponse
    {
        private StockOutInfo _StockOut;
        [JsonProperty(PropertyName = "stockout")]
        public StockOutInfo StockOut
        {
            get => _StockOut;
            set => _StockOut = value;
        }

        public BelviVexBSNTABStockOutsGetResponse() : base()
        {
        }
    }
}

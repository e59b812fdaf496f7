/*
 * Adds no fields, so only the inherited error and success fields are filled.
 */
using System;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.Stock
{
    [Serializable]
    public class BelviVexBSNTABStockOutDoResponse : WdBSTABReponse
    {
        public BelviVexBSNTABStockOutDoResponse() : base()
        {
        }
    }
}

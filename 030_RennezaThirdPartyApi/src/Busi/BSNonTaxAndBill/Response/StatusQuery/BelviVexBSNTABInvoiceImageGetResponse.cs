/*
 * Carries the invoice image as one base64 string, which callers must decode, for example with
 * Convert.FromBase64String, before using the bytes.
 */
using Newtonsoft.Json;
using System;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Response.StatusQuery
{
    [Serializable]
    public class BelviVexBSNTABInvoiceImageGetResponse : WdBSTABReponse
    {
        [JsonProperty(PropertyName = "image")] //base64发票图片
        public string Image { get; set; }  
    }

   
}

/*
 * Cancels a bill in the native bill system through PDelPj, passing Flag and collecting the reply
 * text from a 500-character buffer.
 */
using System.Text;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.GXFinanceBill.Request
{
        /// <summary>
        /// 作废妇幼保健票据回写请求类
        /// </summary>
        public class BelviVexGXFBTrashBillRequest : GXFBRequestBase<Response.BelviVexGXFBTrashBillResponse>
        {
                public override string ServiceName => "PDelPj";

                /// <summary>
                /// 作废标志(作废的票据号和作废表明) 
                /// </summary>
                public string Flag { get; set; }


                public override void HandleRequest(Response.BelviVexGXFBTrashBillResponse response)
                {
                        var v = new StringBuilder(500);
                        // Flag is passed unchanged, and Validate requires it to be set.
                        var resultCode = Busi.GXFinanceBill.Core.BillAccessHelper.PDelPj(this.Flag, v);
                        // Same clamp as the other native calls: when text was written, ResultCode
                        // never exceeds its length in the 500-char buffer.
                        if (v.Length > 0 && resultCode > v.Length)
                        {
                                // For a return of 12 with "done" written, ResultCode becomes "4";
                                // when nothing is written, the raw return is kept.
                                resultCode = v.Length;
                        }
                        response.ResultCode = resultCode.ToString();

                        // As with the write-back request, the response's IsError reads this text
                        // when Message is null and looks for 回写成功.
                        response.ResBody = v.ToString();
                }

                public override void Validate()
                {
                        base.Validate();

                        RequestValidator.ValidateRequired("Flag", this.Flag);
                }

                protected override void PrepareParam(IDictionary<string, object> paramters)
                {
                        paramters.Add("Flag", this.Flag);
                }
        }

}

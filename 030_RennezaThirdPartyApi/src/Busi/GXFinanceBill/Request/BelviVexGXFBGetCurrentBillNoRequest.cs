/*
 * Asks the native bill system for the current bill number of one bill type through PGetCurPh and
 * reads the reply from a 500-character buffer.
 */
using System.Text;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.GXFinanceBill.Request
{
        /// <summary>
        /// 广西区妇幼获取当前票据号请求类
        /// </summary>
        public class BelviVexGXFBGetCurrentBillNoRequest : GXFBRequestBase<Response.BelviVexGXFBGetCurrentBillNoResponse>
        {
                public override string ServiceName => "PGetCurPh";

                /// <summary>
                /// 票据代码 
                /// </summary>
                public string Pjlx { get; set; }

                public override void HandleRequest(Response.BelviVexGXFBGetCurrentBillNoResponse response)
                {
                        // 500 is the initial capacity of the buffer that the native function
                        // writes into.
                        var v = new StringBuilder(500);
                        var resultCode = Busi.GXFinanceBill.Core.BillAccessHelper.PGetCurPh(this.Pjlx, v);

                        // The native return is clamped to the length of the text so that Substring
                        // cannot run past it. A return of 10 with "12345678" in the buffer becomes
                        // 8, and BillNo is "12345678"; a return of 5 gives "12345".
                        if (resultCode > v.Length)
                        {
                                resultCode = v.Length;
                        }
                        // ResultCode holds the clamped number, and the response reports IsError
                        // false only when that number is "0".
                        response.ResultCode = resultCode.ToString();

                        response.ResBody = v.ToString();

                        response.BillNo = v.ToString().Substring(0, resultCode);
                }

                protected override void PrepareParam(IDictionary<string, object> paramters)
                {
                        paramters.Add("Pjlx", this.Pjlx);
                }

                /// <summary>
                /// Pjlx is not checked here, so a null bill type reaches the native call.
                /// </summary>
                public override void Validate()
                {
                        base.Validate();
                }

        }

}

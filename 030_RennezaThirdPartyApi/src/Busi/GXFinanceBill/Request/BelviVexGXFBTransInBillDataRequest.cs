/*
 * Writes bill details into the native bill system through PZrPj and can ask it to print the bill.
 * The native reply text is kept so that the response can judge the outcome.
 */
using System.Text;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.GXFinanceBill.Request
{
        /// <summary>
        /// 妇幼保健票据回写入库请求类
        /// </summary>
        public class BelviVexGXFBTransInBillDataRequest : GXFBRequestBase<Response.BelviVexGXFBTransInBillDataResponse>
        {
                public override string ServiceName => "PZrPj";

                /// <summary>
                /// 入库明细信息
                /// </summary>
                public string ZrTxt { get; set; }

                /// <summary>
                /// 是否自动打印发票 
                /// </summary>
                public int? IsPrn { get; set; }

                /// <summary>
                /// 票据代码 
                /// </summary>
                public string PjLx { get; set; }

                /// <summary>
                /// 备注 
                /// </summary>
                public string Bz { get; set; }

                protected override void PrepareParam(IDictionary<string, object> paramters)
                {
                        paramters.Add("ZrTxt", this.ZrTxt);
                        paramters.Add("IsPrn", this.IsPrn);
                        paramters.Add("PjLx", this.PjLx);
                        paramters.Add("Bz", this.Bz);
                }

                public override void Validate()
                {

                        // ZrTxt and IsPrn are required, and base.Validate is not called. Because
                        // IsPrn is required, HandleRequest can read IsPrn.Value.
                        RequestValidator.ValidateRequired("ZrTxt", this.ZrTxt);
                        RequestValidator.ValidateRequired("IsPrn", this.IsPrn);

                }

                public override void HandleRequest(Response.BelviVexGXFBTransInBillDataResponse response)
                {
                        var v = new StringBuilder(500);
                        var resultCode = Busi.GXFinanceBill.Core.BillAccessHelper.PZrPj(ZrTxt, IsPrn.Value, PjLx, Bz, v);

                        // Here the clamp applies even when no text came back, so a positive return
                        // with an empty buffer becomes ResultCode "0".
                        if (resultCode > v.Length)
                        {
                                resultCode = v.Length;
                        }
                        response.ResultCode = resultCode.ToString();

                        // The response decides IsError from this text, or from Message when it is
                        // set, by looking for 回写成功; ResultCode plays no part.
                        response.ResBody = v.ToString();
                }
        }

}

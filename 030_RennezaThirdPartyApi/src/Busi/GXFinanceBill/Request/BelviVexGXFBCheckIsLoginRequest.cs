/*
 * Models a login request to the bill system. HandleRequest calls PAdvConnect with the request's
 * own user, password and tzh and stores the native return, as text, in ResultCode, where the
 * response reads "0" as success.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Util;
using RenneZa.ThirdParty.Api.Core;

namespace RenneZa.ThirdParty.Api.Busi.GXFinanceBill.Request
{
        /// <summary>
        /// 广西区妇幼票据登录请求类
        /// </summary>
        public class BelviVexGXFBCheckIsLoginRequest : GXFBRequestBase<Response.BelviVexGXFBCheckIsLoginResponse>
        {
                public override string ServiceName => "UPAdvLogin";

                /// <summary>
                /// 用户 
                /// </summary>
                public string User { get; set; }

                /// <summary>
                /// 密码 
                /// </summary>
                public string Password { get; set; }

                /// <summary>
                /// 通正号 
                /// </summary>
                public string Tzh { get; set; }

                public override void HandleRequest(Response.BelviVexGXFBCheckIsLoginResponse response)
                {
                        // This login uses the request's credentials, not the client's, and it runs
                        // while the session that Execute opened with the client's credentials is
                        // still open.
                        var resultCode = Busi.GXFinanceBill.Core.BillAccessHelper.PAdvConnect(this.User, this.Password, this.Tzh);
                        response.ResultCode = resultCode.ToString();
                }

                protected override void PrepareParam(IDictionary<string, object> paramters)
                {
                        paramters.Add("User", this.User);
                        // Only the traced copy is masked: a null or empty password is recorded as
                        // it is, and any other value as "******".
                        paramters.Add("Password", string.IsNullOrEmpty(this.Password) ? this.Password : "******");
                        paramters.Add("Tzh", this.Tzh);
                }

                public override void Validate()
                {
                        // Each field goes through ValidateRequired after the base checks, and
                        // Execute turns a WdException thrown here into code "1410".
                        base.Validate();

                        RequestValidator.ValidateRequired("User", this.User);
                        RequestValidator.ValidateRequired("Password", this.Password);
                        RequestValidator.ValidateRequired("Tzh", this.Tzh);
                }

        }

}

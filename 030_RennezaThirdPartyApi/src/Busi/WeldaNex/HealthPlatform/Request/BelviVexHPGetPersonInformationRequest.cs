/*
 * Builds the request for looking up a person by ID card number. PrepareParam supplies three
 * parameters, and Validate runs the base check first and then requires the card number.
 */
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform.Response;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform.Request
{
    public class BelviVexHPGetPersonInformationRequest : WdRequestBase<BelviVexHPGetPersonInformationResponse>
    {
        private string cardNo;

        /**
        * 登录用户名 此参数请传空字符串
        */
        private string userName;

        /**
        * 登录密码 此参数请传空字符串
        */
        private string password;

        /// <summary>
        /// Returns the same ApiMethodImp._006 value that the client passes as the method when
        /// building its command.
        /// </summary>
        public override string ServiceName { get { return ApiMethodImp._006; } }
        public string CardNo
        {
            get
            {
                return this.cardNo;
            }
            set
            {
                this.cardNo = value;
            }
        }
        public string UserName
        {
            get
            {
                return this.userName;
            }
            set
            {
                this.userName = value;
            }
        }
        public string Password
        {
            get
            {
                return this.password;
            }
            set
            {
                this.password = value;
            }
        }
        protected override void PrepareParam(IDictionary<string, object> paramters)
        {
            paramters.Add("idcard_no", this.CardNo);
            // A null user name or password is sent as an empty string. The client replaces
            // opera_user with its call account whenever the key is present, and it always is here.
            paramters.Add("opera_user", (this.UserName == null ? "" : this.UserName));
            paramters.Add("opera_password", (this.Password == null ? "" : this.Password));
        }
        public override void Validate()
        {
            base.Validate();
            RequestValidator.ValidateRequired("idcard_no", this.CardNo);

        }
    }
}

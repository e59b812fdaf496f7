/*
 * Base response for the health platform calls, adding a result code and message to WdResponse and
 * deriving IsError from the code.
 */
using System;

namespace RenneZa.ThirdParty.Api.Busi.WeldaNex.HealthPlatform
{
    public class WdHPResponse : WdResponse
    {

        private string resultCode;
        private string message;

        public string ResultCode
        {
            get
            {
                return this.resultCode;
            }
            set
            {
                this.resultCode = value;
            }
        }

        public string Message
        {
            get
            {
                return this.message;
            }
            set
            {
                this.message = value;
            }
        }
        public override bool IsError
        {
            get
            {
                // Only a code of "0" after trimming counts as success: " 0 " gives false, while
                // null or "1" gives true.
                return ("0") != this.ResultCode?.Trim();
            }
        }
    }
}

/*
 * Base for these response types, adding error, success and raw-message fields to WdResponse and
 * deciding failure from the error text alone.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill
{
    [Serializable]
    public class WdBSTABReponse : WdResponse
    {
        private string _errorCode;
        private string _errMsg;

        private string _succCode;
        private string _succMsg;

        private JObject _message;

        /// <summary>
        /// ErrorCode and ErrMsg carry JsonIgnore, so Json.NET neither reads nor writes them; code
        /// must set them after deserialization.
        /// </summary>
        [JsonIgnore]
        public string ErrorCode
        {
            get => _errorCode;
            set => _errorCode = value;
        }

        [JsonIgnore]
        public string ErrMsg
        {
            get => _errMsg;
            set => _errMsg = value;
        }

        public string SuccCode
        {
            get => _succCode;
            set => _succCode = value;
        }

        public string SuccMsg
        {
            get => _succMsg;
            set => _succMsg = value;
        }

        public JObject Message
        {
            get => _message;
            set => _message = value;
        }

        public override bool IsError
        {
            get
            {
                // An ErrorCode with a null or empty ErrMsg still counts as success; for example,
                // ErrMsg "" gives false.
                return !string.IsNullOrEmpty(ErrMsg);
            }
        }

        public WdBSTABReponse() : base()
        {
        }

    }
}

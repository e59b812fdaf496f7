/*
 * An exception type that can carry a separate error code and error message alongside the standard
 * Exception data.
 */
using System;
using System.Runtime.Serialization;

namespace RenneZa.ThirdParty.Api.Core
{
    public class WdException : Exception
    {
        /// <summary>
        /// Both fields are set only by the two-string constructor; every other constructor,
        /// including deserialization, leaves them null.
        /// </summary>
        private string errorCode;
        private string errorMsg;

        public WdException()
        {
        }

        public WdException(string message)
            : base(message)
        {
        }

        protected WdException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public WdException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Carries the code and message that the clients copy into their error responses.
        /// </summary>
        public WdException(string errorCode, string errorMsg)
            : base(errorMsg)
        {
            this.errorCode = errorCode;
            this.errorMsg = errorMsg;
        }

        public string ErrorCode
        {
            get { return errorCode; }
        }

        /// <summary>
        /// ErrorMsg equals Message when set, since that constructor passes errorMsg to the base.
        /// </summary>
        public string ErrorMsg
        {
            get { return errorMsg; }
        }
    }
}

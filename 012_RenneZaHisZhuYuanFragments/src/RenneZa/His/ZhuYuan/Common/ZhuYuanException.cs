/*
 * Exception type that keeps its own error code and message properties; the message-only
 * constructor is for errors with no specific code.
 */
using System;

namespace RenneZa.His.ZhuYuan.Common
{
    public class ZhuYuanException : Exception
    {
        public ZhuYuanException(string code, string msg)
        {
            ErrorCode = code;
            ErrorMsg = msg;
        }
        public ZhuYuanException(string msg)
        {
            ErrorCode = "";
            ErrorMsg = msg;
        }
        public string ErrorCode { get; set; }
        public string ErrorMsg { get; set; }
    }
}

/*
 * Exception with a numeric Code; CallingService throws it with 404 for an unknown queue.
 */
using System;

namespace RenneZa.Calling.Core.Model
{
    /// <summary>
    /// 异常消息
    /// </summary>
    public class CallingServiceException:Exception
    {
        public int Code { get; set; }

        public CallingServiceException(int code,string msg):base(msg)
        {
            this.Code = code;
        }
    }
}

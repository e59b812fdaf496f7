/*
 * Reply a display returns: Code 200 means success, and -1 is set locally when a reply cannot be
 * parsed, with Exception holding the cause.
 */
using System;

namespace RenneZa.Calling.Core.Model
{
    /// <summary>
    /// 服务请求响应实体
    /// </summary>
    public class CallingResponseEntity
    {
        /// <summary>
        /// 响应码
        /// </summary>
        public int Code { get; set; }
        /// <summary>
        /// 响应消息
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 响应结果
        /// </summary>
        public string Data { get; set; }

        public Exception Exception { get; set; }
    }
}

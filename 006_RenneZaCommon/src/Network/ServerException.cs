using System;

namespace RenneZa.Common.Network
{
    /// <summary>
    /// 服务端异常：服务已响应，但返回了失败状态或错误信息
    /// </summary>
    public class ServerException : Exception
    {
        public ServerException(string message) : base(message)
        {
        }
    }
}

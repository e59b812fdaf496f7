using System;

namespace RenneZa.Common.Network
{
    /// <summary>
    /// 网络异常：服务地址无法请求，或返回了非成功的HTTP状态
    /// </summary>
    public class NetworkException : Exception
    {
        public NetworkException(string message) : base(message)
        {
        }
    }
}

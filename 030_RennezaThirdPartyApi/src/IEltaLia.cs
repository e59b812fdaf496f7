namespace RenneZa.ThirdParty.Api
{
    /// <summary>
    /// 客户端接口
    /// </summary>
    public interface IEltaLia
    {
        /// <summary>
        /// 发送请求返回
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        T Execute<T>(IWdRequest<T> request) where T : WdResponse, new();
    }
}

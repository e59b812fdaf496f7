using System.Collections.Specialized;

namespace RenneZa.Common.Interfaces
{
    /// <summary>
    /// 登陆后的参数处理
    /// </summary>
    public interface IPostParamsInterface
    {
        /// <summary>
        /// 处理上传的参数
        /// </summary>
        /// <param name="postData">上传的参数</param>
        void PostParams(NameValueCollection postData);
    }
}

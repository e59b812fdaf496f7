using System.Threading.Tasks;

namespace RenneZa.Common.Command
{
    /// <summary>
    /// 支持动态调用接口
    /// </summary>
    public interface IRemoteInterface
    {
        /// <summary>
        /// 远程调用方法
        /// </summary>
        /// <param name="cmd">远程命令</param>
        /// <param name="ps">命令参数</param>
        /// <returns></returns>
        Task<object> OnRemoteInvoke(string cmd, params object[] ps);
    }
}

using RenneZa.Common.Constant;

namespace RenneZa.Common.Interfaces
{
    /// <summary>
    /// 消息提示器
    /// </summary>
    public interface IMessager
    {
        /// <summary>
        /// 消息提示
        /// </summary>
        /// <param name="message">消息内容</param>
        /// <param name="type">消息类型</param>
        void Send(string message, IconType type = IconType.None);

        /// <summary>
        /// 通知显示
        /// </summary>
        /// <param name="message">消息内容</param>
        void Info(string message);

        /// <summary>
        /// 通知显示
        /// </summary>
        /// <param name="message">消息内容</param>
        void Success(string message);

        /// <summary>
        /// 通知显示
        /// </summary>
        /// <param name="message">消息内容</param>
        void Warning(string message);

        /// <summary>
        /// 通知显示
        /// </summary>
        /// <param name="message">消息内容</param>
        void Error(string message);
    }
}
